using System;
using System.Collections.Generic;
using SoloController;

namespace App
{
    /// <summary>
    /// This class carries a message and its code to the handlers of the
    /// error events.
    /// </summary>
    public sealed class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new message event
        /// </summary>
        /// <param name="nCode">The ordinal value of the message code</param>
        /// <param name="szErrorMessage">The pre generated message</param>
        public MessageEventArgs( int nCode, string szErrorMessage )
        {
            MessageCode = nCode;
            Message = szErrorMessage;
        }

        /// <summary>
        /// This property contains the code of the message.
        /// </summary>
        public int MessageCode { get; private set; }

        /// <summary>
        /// Contains the message of the event
        /// </summary>
        public string Message { get; private set; }
    }

    /// <summary>
    /// This class keeps the errors reported by the controller, sorted by
    /// their category, and raises an event for each category.
    /// </summary>
    public sealed partial class ErrorManager : IResponseReader, IDisposable, IErrorEvents
    {
        /// <summary>
        /// Points to the catalog's shared static table, so every manager uses the same dictionary
        /// instance.
        /// </summary>
        private readonly Dictionary<int, IErrorInfo> m_ErrorTable;

        /// <summary>
        /// One queue for each category; every category used with PeekErrorCode must be added in the
        /// constructor.
        /// </summary>
        private Dictionary<ErrorCategory, Queue<IErrorInfo>> m_ErrorQueues;

        private IStatusNotifier m_Notifier;

        private readonly string m_ErrorFile = "";

        private object m_Lock = new object();

        /// <summary>
        /// Creates a new error manager that listens to the given notifier.
        /// </summary>
        /// <param name="notifier">The source of the status changes</param>
        public ErrorManager( IStatusNotifier notifier )
        {
            lock( m_Lock )
            {
                // The catalog is given an empty path here.
                IErrorCatalog catalog = new ErrorCatalog( m_ErrorFile );
                m_ErrorTable = catalog.ErrorTable;

                Dictionary<ErrorCategory, Queue<IErrorInfo>> queues = new Dictionary<ErrorCategory, Queue<IErrorInfo>>();
                queues.Add( ErrorCategory.eWarning, new Queue<IErrorInfo>() );
                queues.Add( ErrorCategory.ePause, new Queue<IErrorInfo>() );
                queues.Add( ErrorCategory.eFault, new Queue<IErrorInfo>() );
                queues.Add( ErrorCategory.eSWError, new Queue<IErrorInfo>() );
                m_ErrorQueues = queues;

                m_Notifier = notifier;
                // Subscribing last means no status event can arrive before the table and queues
                // exist.
                m_Notifier.StatusChanged += new EventHandler<DataReceivedEventArgs>( OnStatusChanged );
            }
        }

        /// <summary>
        /// Returns ``false`` when a known software error stops the machine.
        /// </summary>
        public bool IsOperational
        {
            get
            {
                bool bOperational = true;
                // Zero means no pending software error.
                int nCode = 0;

                lock( m_Lock )
                {
                    // Only the head of the software error queue is examined; errors behind it do
                    // not affect the result.
                    nCode = PeekErrorCode( ErrorCategory.eSWError );
                }

                if( nCode != 0 )
                {
                    // Codes that are not members of SoloErrorCode never make the machine
                    // non-operational.
                    if( Enum.IsDefined( typeof( SoloErrorCode ), nCode ) )
                    {
                        // HasFatalError reads the queue head again under a second lock, so the two
                        // reads can see different errors if the queue changes in between.
                        if( HasFatalError || nCode == 2037 )
                        {
                            bOperational = false;
                        }
                    }
                }

                return bOperational;
            }
        }

        /// <summary>
        /// Returns ``true`` when the pending software error is a fatal one.
        /// </summary>
        public bool HasFatalError
        {
            get
            {
                bool bFatal = false;
                int nCode = 0;

                lock( m_Lock )
                {
                    nCode = PeekErrorCode( ErrorCategory.eSWError );
                }

                if( nCode != 0 )
                {
                    if( Enum.IsDefined( typeof( SoloErrorCode ), nCode ) )
                    {
                        // Only these four defined codes count as fatal; every other software error
                        // leaves this false.
                        if( nCode == 2045 || nCode == 2015 || nCode == 2016 || nCode == 2017 )
                        {
                            bFatal = true;
                        }
                    }
                }

                return bFatal;
            }
        }

        /// <summary>
        /// Raised for a warning.
        /// </summary>
        public event EventHandler<MessageEventArgs> WarningRaised;

        /// <summary>
        /// Raised for a pause.
        /// </summary>
        public event EventHandler<MessageEventArgs> PauseRaised;

        /// <summary>
        /// Raised for a fault.
        /// </summary>
        public event EventHandler<MessageEventArgs> FaultRaised;

        /// <summary>
        /// Raised for a software error.
        /// </summary>
        public event EventHandler<MessageEventArgs> SwErrorRaised;

        /// <summary>
        /// Releases the resources of this object.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            // Dispose(true) has already done the cleanup, so the finalizer does not need to run.
            GC.SuppressFinalize( this );
        }
    }

}
