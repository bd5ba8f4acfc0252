using App;

namespace SoloController
{
    public sealed partial class SoloControllerImpl
    {
        /// <summary>
        /// Receives the notifications that no service contract carries.
        /// </summary>
        private readonly IBuildCallbackSink _BuildCallbackSink;

        /// <summary>
        /// The printer's identity and reserved toolpath windows; _PrinterIdentity is the same object.
        /// </summary>
        private readonly CallbackSink _CallbackSink;

        private readonly CallbackSink _PrinterIdentity;

        /// <summary>
        /// True from the end of the constructor, when the state timer runs, until the resources
        /// are released.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                System.Timers.Timer timer = _DBVarUpdateTimer;
                return (timer != null) && timer.Enabled;
            }
        }
    }
}
