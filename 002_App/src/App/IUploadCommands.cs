/*
 * Upload in three callback steps: begin with a size, then one call per block index, then end.
 */
using System;

namespace App
{
    public interface IUploadCommands
    {
        void BeginUpload(uint size, System.Action<MessageBuffer> callback);

        void UploadBlock(uint index, System.Action<MessageBuffer> callback);

        void EndUpload(System.Action<MessageBuffer> callback);
    }
}
