using App;

namespace SoloController
{
    /// <summary>
    /// The build is paused by the printer.
    /// </summary>
    public sealed class State_Paused_Machine : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Paused_Machine"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Paused_Machine(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Paused_Machine, controller, settings, view, machine, reader, StateKind.Paused)
        {
        }

        /// <summary>
        /// Back to Building when the printer resumes; an abort ends in PartAborted.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Paused_Machine
            if (retVal == SoloStateCode.Paused_Machine)
            {
                if (Printer.IsCancelled)
                {
                    retVal = SoloStateCode.PartAborted;
                }
                else if (Reader.GetPauseCode() == 0)
                {
                    retVal = SoloStateCode.Building;
                }
            }

            return retVal;
        }
    }
}
