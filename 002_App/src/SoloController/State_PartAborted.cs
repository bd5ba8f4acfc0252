using App;

namespace SoloController
{
    /// <summary>
    /// The part aborted state.
    /// </summary>
    public sealed class State_PartAborted : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_PartAborted"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_PartAborted(IPrinterController controller,
            IMachineSettings settings,
            IViewState view,
            IMachineState machine,
            IResponseReader reader)
            : base(SoloStateCode.PartAborted, controller, settings, view, machine, reader, StateKind.Finished)
        {
        }

        /// <summary>
        /// Same entry as PartDone: the base runs first, then the build is stopped.
        /// </summary>
        public override void OnEnter(SoloStateCode nextstate)
        {
            base.OnEnter(nextstate);

            // change to IDLE
            StopBuildProcess();
        }

        public override void OnLeave(SoloStateCode preState)
        {
            base.OnLeave(preState);
        }

        /// <summary>
        /// Unlike PartDone, any idle machine ends the state here, whether or not a stop was asked
        /// for in this state.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = base.GetNextState();

            // still in PartAborted
            if (retVal == SoloStateCode.PartAborted)
            {
                if (Machine.IsFaulted)
                {
                    retVal = SoloStateCode.Fault;
                }
                else if (Printer.HasError)
                {
                    // The error is handed to the reader before the switch so that the Error state
                    // finds it set.
                    Reader.SetError(Reader.TranslateError((int)Printer.ErrorCode));

                    retVal = SoloStateCode.Error;
                }
                else if (StopCmdAlreadyIssued() && !Machine.IsBusy)
                {
                    // Marks a reset as pending and keeps the state; Idle is reached on a later
                    // call once the machine reports idle.
                    Settings.ResetPending = true;
                }
                // done?
                else if (Machine.IsIdle)
                {
                    // go back to IDLE state
                    retVal = SoloStateCode.Idle;
                }
            }

            return retVal;
        }
    }
}
