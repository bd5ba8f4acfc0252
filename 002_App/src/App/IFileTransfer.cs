/*
 * Callback-based file access: each operation reports its outcome through a callback rather than a
 * return value. Reads deliver raw bytes and the other operations deliver a MessageBuffer.
 */
namespace App
{
    public interface IFileTransfer
    {
        void Open(System.Action<MessageBuffer> callback);
        void Close(System.Action<MessageBuffer> callback);

        void Read(uint offset, uint length, System.Action<byte[]> callback);
        void Flush(System.Action<MessageBuffer> callback);

        void ReadHeader(System.Action<byte[]> callback);

        void ReadAll(System.Action<byte[]> callback);

        void Seek(uint position, System.Action<MessageBuffer> callback);
        void Delete(uint index, System.Action<MessageBuffer> callback, bool force = false);
    }
}
