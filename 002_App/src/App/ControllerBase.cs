namespace App
{
    using System.Threading;

    using SoloController;

    /// <summary>
    /// Provides a base for request sessions with an error code
    /// </summary>
    public abstract partial class ControllerBase : IJobStatus, System.IDisposable
    {
        /// <summary>
        /// Holds the active state of the request
        /// </summary>
        protected bool Active;

        /// <summary>
        /// Holds the complete event callback
        /// </summary>
        protected System.Action Completed;

        /// <summary>
        /// Holds the relevent error code for the request session
        /// </summary>
        protected SoloErrorCode LastError;

        /// <summary>
        /// Used to handle transmit completed, transitions to recieve waiting cycle
        /// If Receive wait cycle returns true, completes the session
        /// </summary>
        public abstract void Initialize();


        /// <summary>
        /// Provides a sync object for the session request and error codes
        /// </summary>
        protected object SyncLock = new object();

        /// <summary>
        /// Constructs an error value action session
        /// </summary>
        protected ControllerBase()
        {
        }

        #region Interface System.IDisposable

        public void Dispose()
        { DisposeCore(true); System.GC.SuppressFinalize(this); }

        #endregion Interface System.IDisposable

        /// <summary>
        /// Gets a flag indicating if the request can start
        /// </summary>
        public virtual bool CanStart
        { get { return false; } }

        /// <summary>
        /// Gets a flag indicating if the request can stop
        /// </summary>
        public virtual bool CanStop
        { get { return false; } }

        /// <summary>
        /// Gets a flag indicating if the request can pause
        /// </summary>
        public virtual bool CanPause
        { get { return false; } }

        /// <summary>
        /// Gets a flag indicating if the request can resume
        /// </summary>
        public virtual bool CanResume
        { get { return false; } }

        /// <summary>
        /// Gets the error code relevent to this class
        /// </summary>
        public virtual SoloErrorCode LastErrorCode
        {
            get
            {
                bool lockTaken = false;
                SoloErrorCode result;
                object sync = SyncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    // LastError is read under the same lock as Active, so the two stay consistent
                    // with each other.
                    result = LastError;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }

            protected set
            {
                bool lockTaken = false;
                object sync = SyncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    LastError = value;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
            }
        }

        /// <summary>
        /// Gets or sets the state of this request
        /// </summary>
        public virtual bool IsActive
        {
            get
            {
                bool lockTaken = false;
                bool result;
                object sync = SyncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    result = Active;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }

            set
            {
                bool lockTaken = false;
                object sync = SyncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    Active = value;
                    // Deactivating drops the completion callback under the lock, so a request that
                    // ends inactive never calls it afterward.
                    if (!Active) Completed = null;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
            }
        }
    }
}
