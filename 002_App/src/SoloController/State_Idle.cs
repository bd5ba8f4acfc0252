using App;

namespace SoloController
{
    /// <summary>
    /// The printer is ready for a job or a command.
    /// </summary>
    public sealed class State_Idle : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Idle"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Idle(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Idle, controller, settings, view, machine, reader, StateKind.Ready)
        {
        }

        /// <summary>
        /// A job that starts leads to Prebuild, a purge to Maintenance, any other command to Busy.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Idle
            if (retVal == SoloStateCode.Idle)
            {
                if (View.IsSelected || Printer.IsUpdating)
                {
                    retVal = SoloStateCode.Updating;
                }
                else if (Printer.IsPrinting)
                {
                    retVal = SoloStateCode.Prebuild;
                }
                else if (Printer.IsPurging)
                {
                    retVal = SoloStateCode.Maintenance;
                }
                else if (Printer.IsBusy)
                {
                    retVal = SoloStateCode.Busy;
                }
            }

            return retVal;
        }
    }
}
