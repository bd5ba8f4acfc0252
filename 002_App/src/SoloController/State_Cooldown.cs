using App;

namespace SoloController
{
    /// <summary>
    /// The build is over and the printer finishes it.
    /// </summary>
    public sealed class State_Cooldown : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Cooldown"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Cooldown(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Cooldown, controller, settings, view, machine, reader, StateKind.Running)
        {
        }

        /// <summary>
        /// The part is done once the printer is idle.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Cooldown
            if (retVal == SoloStateCode.Cooldown)
            {
                if (Machine.IsIdle)
                {
                    retVal = SoloStateCode.PartDone;
                }
            }

            return retVal;
        }
    }
}
