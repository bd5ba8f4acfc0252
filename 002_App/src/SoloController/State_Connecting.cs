using App;

namespace SoloController
{
    /// <summary>
    /// The printer is attached and the session is being set up.
    /// </summary>
    public sealed class State_Connecting : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Connecting"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Connecting(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Connecting, controller, settings, view, machine, reader, StateKind.Startup)
        {
        }

        /// <summary>
        /// Waits until the session has the printer's first status block and engine status.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = base.GetNextState();

            // still in Connecting
            if (retVal == SoloStateCode.Connecting)
            {
                if (View.IsVisible)
                {
                    retVal = SoloStateCode.Initializing;
                }
            }

            return retVal;
        }
    }
}
