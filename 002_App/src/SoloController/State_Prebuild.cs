using App;

namespace SoloController
{
    /// <summary>
    /// The job is compiled and the printer prepared (homing, heating, calibration).
    /// </summary>
    public sealed class State_Prebuild : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Prebuild"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Prebuild(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Prebuild, controller, settings, view, machine, reader, StateKind.Running)
        {
        }

        /// <summary>
        /// Building starts when the pre-build is over; a job that ends before ends in PartAborted.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = FaultOrError(base.GetNextState());

            // still in Prebuild
            if (retVal == SoloStateCode.Prebuild)
            {
                if (!Printer.IsPrinting)
                {
                    // the job ended before its build started: it was aborted
                    retVal = SoloStateCode.PartAborted;
                }
                else if (!Printer.IsHeating)
                {
                    retVal = SoloStateCode.Building;
                }
            }

            return retVal;
        }
    }
}
