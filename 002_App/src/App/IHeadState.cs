/*
 * Head state: loading, failure and the last error code are read-only status. Start, Cancel and
 * Verify each return a bool rather than taking a callback.
 */
namespace App
{
    /// <summary>
    /// Flash operation state for a head: CurrentRegion, DirectoryPath and AutoLoad.
    /// </summary>
    public interface IHeadState
    {
        bool IsLoading
        {
            get;
        }

        bool HasFailed
        {
            get;
        }

        SoloController.SoloErrorCode LastErrorCode
        {
            get;
        }
        SoloController.FlashRegion CurrentRegion
        {
            get;
            set;
        }

        string DirectoryPath
        {
            get;
            set;
        }

        bool AutoLoad
        {
            get;
            set;
        }
        bool Start();
        bool Cancel();
        bool Verify();
    }
}
