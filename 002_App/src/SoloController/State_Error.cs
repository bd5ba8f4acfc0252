using System;

using App;

namespace SoloController
{
    /// <summary>
    /// The recoverable fault state.
    /// </summary>
    public sealed class State_Error : SoloStateBase
    {
        //
        // fields
        //
        private bool m_stopRequested;

        /// <summary>
        /// Initializes a new instance of the <see cref="State_Error"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Error(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Error, controller, settings, view, machine, reader, StateKind.Halted)
        {
        }

        /// <summary>
        /// Logs the error name and code, keeps the build mode when the build was running, then
        /// stops the build.
        /// </summary>
        public override void OnEnter(SoloStateCode nextstate)
        {
            base.OnEnter(nextstate);

            // the error code
            int code = Reader.GetErrorCode();

            // the error code string
            string name = Enum.IsDefined(typeof(SoloErrorCode), code) ? ((SoloErrorCode)code).ToString() : ResourceStrings.Get(565);

            Log.Write(
                Log.Category.eInfo,
                String.Concat(
                    ResourceStrings.Get(590),
                    name,
                    ResourceStrings.Get(631),
                    code.ToString(),
                    ResourceStrings.Get(634)));

            if (nextstate == SoloStateCode.Building)
            {
                // entering Error while building: keep the build mode,
                // so that the build can be resumed later
                int result = Printer.SetBuildMode(true, null);
            }

            StopBuildProcess();
        }

        /// <summary>
        /// The error is cleared only on leaving, so the code can still be read while this state
        /// lasts.
        /// </summary>
        public override void OnLeave(SoloStateCode preState)
        {
            base.OnLeave(preState);

            Reader.ClearError();
        }

        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = base.GetNextState();

            // still in Error
            if (retVal == SoloStateCode.Error)
            {
                // A fatal error leaves this state only for a firmware update and never goes to
                // Idle on its own.
                if (Reader.IsFatal)
                {
                    if (View.IsSelected || Printer.IsUpdating)
                    {
                        retVal = SoloStateCode.Updating;
                    }
                }
                else if (Reader.IsRecoverable)
                {
                    // First pass after the stop command: a reset is marked pending and the stop is
                    // remembered for a later call.
                    if (StopCmdAlreadyIssued() && !Machine.IsBusy)
                    {
                        Settings.ResetPending = true;
                        m_stopRequested = true;
                    }
                    else if (m_stopRequested && Machine.IsIdle)
                    {
                        // go back to IDLE state
                        retVal = SoloStateCode.Idle;

                        m_stopRequested = false;
                    }
                    // recoverable events are all resumable
                    // (triggered by the operator manually)
                    else if (Reader.GetErrorCode() == 0)
                    {
                        retVal = SoloStateCode.Idle;
                    }
                }
            }

            return retVal;
        }
    }
}
