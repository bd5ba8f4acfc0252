using App;

namespace SoloController
{
    /// <summary>
    /// The printer builds the part.
    /// </summary>
    public sealed class State_Building : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Building"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Building(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Building, controller, settings, view, machine, reader, StateKind.Running)
        {
        }

        /// <summary>
        /// A pause leads to Paused_User or Paused_Machine, an abort to PartAborted and the end of
        /// the build to Cooldown.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Building
            if (retVal == SoloStateCode.Building)
            {
                if (Printer.IsCancelled)
                {
                    retVal = SoloStateCode.PartAborted;
                }
                else if (Printer.IsPaused)
                {
                    retVal = SoloStateCode.Paused_User;
                }
                else if (Reader.GetPauseCode() != 0)
                {
                    retVal = SoloStateCode.Paused_Machine;
                }
                else if (!Printer.IsPrinting)
                {
                    retVal = SoloStateCode.Cooldown;
                }
            }

            return retVal;
        }
    }
}
