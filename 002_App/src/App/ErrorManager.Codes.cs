/*
 * Keeps one queue of IErrorInfo per ErrorCategory, fed by the printer's condition-test events
 * through OnStatusChanged and by direct SetError calls. Each entry is added under m_Lock, and the
 * matching category event is raised after the lock is released; BroadcastError raises the event
 * without queuing anything. The code getters return the code at the head of a queue, or 0 when it
 * is empty, and the Clear methods empty a whole queue, so a code stays current until its category
 * is cleared. ErrorCatalog fills the shared code table once from the SoloErrorCode members.
 */
using System;
using System.Collections.Generic;
using SoloController;

namespace App
{
    /// <summary>
    /// The code half of the error manager: the printer's fault and warning events are queued by
    /// category, the head of each queue is the current code of that category, and every queued
    /// error raises the event of its category.
    /// </summary>
    public sealed partial class ErrorManager
    {
        /// <summary>
        /// Reads without locking; callers go through PeekLocked. The oldest queued entry is the
        /// head: with fault 12 queued before fault 34, the fault code stays 12 until the queue is
        /// cleared.
        /// </summary>
        private int PeekErrorCode( ErrorCategory eCategory )
        {
            Queue<IErrorInfo> queue = m_ErrorQueues[eCategory];
            // An empty queue yields 0 instead of the exception Queue.Peek would throw.
            return queue.Count == 0 ? 0 : queue.Peek().MessageCode;
        }

        private int PeekLocked( ErrorCategory eCategory )
        {
            lock( m_Lock )
            {
                return PeekErrorCode( eCategory );
            }
        }

        private void ClearQueue( ErrorCategory eCategory )
        {
            lock( m_Lock )
            {
                m_ErrorQueues[eCategory].Clear();
            }
        }

        /// <summary>
        /// Queues the printer's fault and warning events; a code the catalog knows keeps the
        /// catalog's category.
        /// </summary>
        private void OnStatusChanged( object sender, DataReceivedEventArgs e )
        {
            MessageBuffer buffer = new MessageBuffer( e.Data );
            ErrorCategory eCategory;
            switch( buffer.EventCode )
            {
            case EventCode.eConditionalTestFaultTimer:
            case EventCode.eVLIWConditionalTestFault:
            case EventCode.eBackgroundConditionalTestFault:
                eCategory = ErrorCategory.eFault;
                break;
            case EventCode.eConditionalTestWarningTimer:
            case EventCode.eVLIWConditionalTestWarning:
            case EventCode.eBackgroundConditionalTestWarning:
                eCategory = ErrorCategory.eWarning;
                break;
            // Every other event code is ignored, so only the six condition-test events above ever
            // reach the queues.
            default:
                return;
            }

            // The error code is the word at LevelIndex.DataStart, cast to int.
            int nCode = (int)buffer[LevelIndex.DataStart];
            IErrorInfo info;
            if( !m_ErrorTable.TryGetValue( nCode, out info ) )
            {
                // An unknown code takes the category of the event it arrived in, unlike
                // TranslateError, which makes every unknown code a software error; its message is
                // the code written in decimal.
                info = new SoloError( nCode, nCode.ToString(), eCategory );
            }

            SetError( info );
        }

        private void Raise( IErrorInfo info )
        {
            EventHandler<MessageEventArgs> handler;
            switch( info.Category )
            {
            case ErrorCategory.eWarning:
                handler = WarningRaised;
                break;
            case ErrorCategory.ePause:
                handler = PauseRaised;
                break;
            case ErrorCategory.eFault:
                handler = FaultRaised;
                break;
            // eSWError and any category not named above go to SwErrorRaised.
            default:
                handler = SwErrorRaised;
                break;
            }

            // Copying the delegate before the null check keeps an unsubscribe on another thread,
            // between the check and the call, from leaving a null to invoke.
            if( handler != null )
            {
                handler( this, new MessageEventArgs( info.MessageCode, info.Message ) );
            }
        }

        public int GetSoftwareErrorCode()
        {
            return PeekLocked( ErrorCategory.eSWError );
        }

        public int GetFaultCode()
        {
            return PeekLocked( ErrorCategory.eFault );
        }

        public int GetPauseCode()
        {
            return PeekLocked( ErrorCategory.ePause );
        }

        /// <summary>
        /// GetErrorCode reads the same queue as GetSoftwareErrorCode, and ClearError and
        /// ClearErrorCode both empty that queue.
        /// </summary>
        public int GetErrorCode()
        {
            return PeekLocked( ErrorCategory.eSWError );
        }

        public void ClearErrorCode()
        {
            ClearQueue( ErrorCategory.eSWError );
        }

        public void ClearFaultCode()
        {
            ClearQueue( ErrorCategory.eFault );
        }

        public void ClearPauseCode()
        {
            ClearQueue( ErrorCategory.ePause );
        }

        public void ClearError()
        {
            ClearQueue( ErrorCategory.eSWError );
        }

        public void ClearFault()
        {
            ClearQueue( ErrorCategory.eFault );
        }

        public bool IsSystemFault
        {
            get { return HasFatalError; }
        }

        public bool IsMachineStopped
        {
            get { return !IsOperational; }
        }

        /// <summary>
        /// IsRecoverable and IsFatal return IsOperational and HasFatalError, as IsMachineStopped
        /// and IsSystemFault above do.
        /// </summary>
        bool IResponseReader.IsRecoverable
        {
            get { return IsOperational; }
        }

        bool IResponseReader.IsFatal
        {
            get { return HasFatalError; }
        }

        /// <summary>
        /// Looks the code up in the catalog; a code it does not hold becomes a software error
        /// named after the code.
        /// </summary>
        public IErrorInfo TranslateError( int nCode )
        {
            IErrorInfo info;
            if( !m_ErrorTable.TryGetValue( nCode, out info ) )
            {
                info = new SoloError( nCode, nCode.ToString(), ErrorCategory.eSWError );
            }

            return info;
        }

        /// <summary>
        /// Forwards to TranslateError, so an unknown code becomes a software error here too.
        /// </summary>
        public IErrorInfo ReturnSimulateErrorHex( int nCode )
        {
            return TranslateError( nCode );
        }

        /// <summary>
        /// Queues the error under its category and raises that category's event.
        /// </summary>
        public void SetError( IErrorInfo info )
        {
            lock( m_Lock )
            {
                // Nothing here removes entries; they leave a queue only through the Clear methods.
                m_ErrorQueues[info.Category].Enqueue( info );
            }

            // Raised after the lock is released, so subscribers run without holding m_Lock and do
            // not block other threads using the queues.
            Raise( info );
        }

        /// <summary>
        /// Tells the subscribers of the error without queuing it.
        /// </summary>
        public void BroadcastError( IErrorInfo info )
        {
            // Nothing is queued, so the code getters never see this error.
            Raise( info );
        }

        private void Dispose( bool disposing )
        {
            // Setting m_Notifier to null makes a second call do nothing.
            if( disposing && m_Notifier != null )
            {
                // A new delegate for the same target and method compares equal to the one added
                // earlier, so this removes that subscription.
                m_Notifier.StatusChanged -= new EventHandler<DataReceivedEventArgs>( OnStatusChanged );
                m_Notifier = null;
            }
        }

        /// <summary>
        /// Subscribers to ErrorRaised are added to the software-error event, and subscribers to
        /// MessageRaised to the pause event.
        /// </summary>
        event EventHandler<MessageEventArgs> IErrorEvents.ErrorRaised
        {
            add { SwErrorRaised += value; }
            remove { SwErrorRaised -= value; }
        }

        event EventHandler<MessageEventArgs> IErrorEvents.MessageRaised
        {
            add { PauseRaised += value; }
            remove { PauseRaised -= value; }
        }

        /// <summary>
        /// These IResponseReader members throw NotSupportedException on every call.
        /// </summary>
        string IResponseReader.ReadText() { throw new NotSupportedException(); }
        string IResponseReader.ReadStatusText() { throw new NotSupportedException(); }
        string IResponseReader.ReadErrorText() { throw new NotSupportedException(); }
        string IResponseReader.ReadVersionText() { throw new NotSupportedException(); }
        string IResponseReader.GetDescription( int nCode ) { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.TranslateError( MessageBuffer buffer ) { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.TranslateError( byte[] data ) { throw new NotSupportedException(); }
        void IResponseReader.SetError( MessageBuffer buffer ) { throw new NotSupportedException(); }
        void IResponseReader.SetError( byte[] data ) { throw new NotSupportedException(); }
        int IResponseReader.ReadLength() { throw new NotSupportedException(); }
        int IResponseReader.ReadOffset() { throw new NotSupportedException(); }
        int IResponseReader.ReadFlags() { throw new NotSupportedException(); }
        int IResponseReader.ReadChecksum() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckConnection() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckFirmware() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckHardware() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckMotion() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckThermal() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckMaterial() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckTray() { throw new NotSupportedException(); }
        IErrorInfo IResponseReader.CheckSettings() { throw new NotSupportedException(); }
    }

    public sealed partial class ErrorCatalog
    {
        /// <summary>
        /// Fills the shared table once: every SoloErrorCode as a software error named after its
        /// member.
        /// </summary>
        private static void LoadErrors( string szPath )
        {
            // Only the first call builds the table; later calls return at once.
            if( s_ErrorTable != null )
            {
                return;
            }

            // The table is filled in a local and assigned to s_ErrorTable only when complete.
            Dictionary<int, IErrorInfo> table = new Dictionary<int, IErrorInfo>();
            foreach( SoloErrorCode eCode in Enum.GetValues( typeof( SoloErrorCode ) ) )
            {
                // Indexer assignment lets a value that appears twice overwrite its entry rather
                // than throw, as Add would.
                table[(int)eCode] = new SoloError( (int)eCode, eCode.ToString(), ErrorCategory.eSWError );
            }

            s_ErrorTable = table;
        }
    }
}
