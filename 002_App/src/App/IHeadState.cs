namespace App
{
    /// <summary>
    /// Flash operation state for a head: region, image path and whether it can be flashed.
    /// </summary>
    public interface IHeadState
    {
        bool IsReady
        {
            get;
        }

        bool IsCancelled
        {
            get;
        }

        SoloController.SoloErrorCode Result
        {
            get;
        }
        SoloController.FlashRegion Region
        {
            get;
            set;
        }

        string ImagePath
        {
            get;
            set;
        }

        bool IsFlashable
        {
            get;
            set;
        }
        /// <summary>
        /// Start, Cancel and Verify each return whether the request went through.
        /// </summary>
        bool Start();
        bool Cancel();
        bool Verify();
    }
}
