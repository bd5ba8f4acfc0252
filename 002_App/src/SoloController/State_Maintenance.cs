using App;

namespace SoloController
{
    /// <summary>
    /// A maintenance purge runs.
    /// </summary>
    public sealed class State_Maintenance : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Maintenance"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Maintenance(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Maintenance, controller, settings, view, machine, reader, StateKind.Ready)
        {
        }

        /// <summary>
        /// Back to Idle when the purge has ended.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Maintenance
            if (retVal == SoloStateCode.Maintenance)
            {
                if (!Printer.IsPurging)
                {
                    retVal = SoloStateCode.Idle;
                }
            }

            return retVal;
        }
    }
}
