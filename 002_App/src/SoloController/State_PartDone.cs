using App;

namespace SoloController
{
    /// <summary>
    /// The part done state.
    /// </summary>
    public sealed class State_PartDone : SoloStateBase
    {
        //
        // fields
        //
        private bool m_stopRequested;

        /// <summary>
        /// Initializes a new instance of the <see cref="State_PartDone"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_PartDone(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.PartDone, controller, settings, view, machine, reader, StateKind.Finished)
        {
        }

        /// <summary>
        /// Runs the base entry first, then asks the printer to stop the build so that it can go
        /// back to idle.
        /// </summary>
        public override void OnEnter(SoloStateCode nextstate)
        {
            // base
            base.OnEnter(nextstate);

            // change to IDLE
            StopBuildProcess();
        }

        public override void OnLeave(SoloStateCode preState)
        {
            base.OnLeave(preState);
        }

        /// <summary>
        /// Checks in a fixed order: fault, then printer error, then stop handling. The first match
        /// wins, so a fault hides a pending error.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = base.GetNextState();

            // still in PartDone
            if (retVal == SoloStateCode.PartDone)
            {
                if (Machine.IsFaulted)
                {
                    retVal = SoloStateCode.Fault;
                }
                else if (Printer.HasError)
                {
                    // The error is handed to the reader before the switch so that the Error state
                    // finds it set when it is entered.
                    Reader.SetError(Reader.TranslateError((int)Printer.ErrorCode));

                    retVal = SoloStateCode.Error;
                }
                else if (StopCmdAlreadyIssued() && !Machine.IsBusy)
                {
                    Settings.ResetPending = true;
                    m_stopRequested = true;
                }
                else if (m_stopRequested && Machine.IsIdle)
                {
                    retVal = SoloStateCode.Idle;

                    // Cleared so that the next visit to this state starts again without a
                    // remembered stop.
                    m_stopRequested = false;
                }
            }

            return retVal;
        }
    }
}
