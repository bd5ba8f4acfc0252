/*
 * Declares a receiver for a file path, a timeout and a profile buffer.
 */
namespace App
{
    public interface IConfigSink
    {
        void SetFilePath(string path);
        void SetTimeout(int timeout);
        void ApplyProfile(MessageBuffer profile);
    }
}
