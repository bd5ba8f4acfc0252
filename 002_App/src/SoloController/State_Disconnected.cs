using App;

namespace SoloController
{
    /// <summary>
    /// No printer is attached.
    /// </summary>
    public sealed class State_Disconnected : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Disconnected"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Disconnected(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Disconnected, controller, settings, view, machine, reader, StateKind.Startup)
        {
        }

        /// <summary>
        /// Waits for the printer to be attached.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = base.GetNextState();

            // still in Disconnected
            if (retVal == SoloStateCode.Disconnected)
            {
                if (View.IsEnabled)
                {
                    retVal = SoloStateCode.Connecting;
                }
            }

            return retVal;
        }
    }
}
