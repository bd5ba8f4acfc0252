using App;

namespace SoloController
{
    /// <summary>
    /// The printer runs a command (motion, calibration, self-test...).
    /// </summary>
    public sealed class State_Busy : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Busy"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Busy(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Busy, controller, settings, view, machine, reader, StateKind.Ready)
        {
        }

        /// <summary>
        /// Back to Idle when the command has ended; a job that starts leads to Prebuild.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Busy
            if (retVal == SoloStateCode.Busy)
            {
                if (View.IsSelected || Printer.IsUpdating)
                {
                    retVal = SoloStateCode.Updating;
                }
                else if (Printer.IsPrinting)
                {
                    retVal = SoloStateCode.Prebuild;
                }
                else if (!Printer.IsBusy)
                {
                    retVal = SoloStateCode.Idle;
                }
            }

            return retVal;
        }
    }
}
