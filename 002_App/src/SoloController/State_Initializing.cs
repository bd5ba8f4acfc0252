using App;

namespace SoloController
{
    /// <summary>
    /// The printer reports its status and is brought up.
    /// </summary>
    public sealed class State_Initializing : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Initializing"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Initializing(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Initializing, controller, settings, view, machine, reader, StateKind.Startup)
        {
        }

        /// <summary>
        /// Ends in Fault, Error or Updating when the printer reports them, else in Idle once the
        /// machine is idle.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Initializing
            if (retVal == SoloStateCode.Initializing)
            {
                if (View.IsSelected || Printer.IsUpdating)
                {
                    retVal = SoloStateCode.Updating;
                }
                else if (Machine.IsIdle)
                {
                    retVal = SoloStateCode.Idle;
                }
            }

            return retVal;
        }
    }
}
