using App;

namespace SoloController
{
    /// <summary>
    /// The build is paused by the user.
    /// </summary>
    public sealed class State_Paused_User : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Paused_User"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Paused_User(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Paused_User, controller, settings, view, machine, reader, StateKind.Paused)
        {
        }

        /// <summary>
        /// Back to Building on resume; an abort ends in PartAborted.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Paused_User
            if (retVal == SoloStateCode.Paused_User)
            {
                if (Printer.IsCancelled)
                {
                    retVal = SoloStateCode.PartAborted;
                }
                else if (!Printer.IsPaused)
                {
                    retVal = SoloStateCode.Building;
                }
            }

            return retVal;
        }
    }
}
