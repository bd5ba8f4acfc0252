namespace App
{
    using SoloController;

    /// <summary>
    /// The running half of an item: Start resets the item and arms it with the caller's
    /// callback, every status refresh steps it once, and Finish hands the callback its result.
    /// </summary>
    public abstract partial class ControllerBase
    {
        public void Start(System.Action callback)
        {
            Initialize();
            IsActive = true;
            lock (SyncLock)
            {
                Completed = callback;
            }
        }

        /// <summary>
        /// Deactivates the item and puts it back into its first state.
        /// </summary>
        public virtual void Stop()
        {
            IsActive = false;
            Initialize();
        }

        /// <summary>
        /// Steps the item's state machine once; called from the coordinator's status refresh.
        /// </summary>
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Ends the run with the given result and calls the callback outside the lock.
        /// </summary>
        protected void Finish(SoloErrorCode result)
        {
            System.Action callback;
            lock (SyncLock)
            {
                LastError = result;
                callback = Completed;
            }
            IsActive = false;
            // An aborted run ends without its completion callback; the abort has its own.
            if (callback != null && result != SoloErrorCode.AbortRequested)
            {
                callback();
            }
        }

        protected virtual void DisposeCore(bool disposing)
        {
            if (disposing)
            {
                Completed = null;
            }
        }

        bool IJobStatus.IsRunning { get { return CanStart; } }
        bool IJobStatus.IsReady { get { return CanStop; } }
        bool IJobStatus.IsPaused { get { return CanPause; } }
        bool IJobStatus.IsFinished { get { return CanResume; } }
        SoloErrorCode IJobStatus.LastError { get { return LastErrorCode; } }
        bool IJobStatus.IsEnabled { get { return IsActive; } set { IsActive = value; } }
    }
}
