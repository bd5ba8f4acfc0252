using System;

using App;

namespace SoloController
{
    /// <summary>
    /// The fault state.
    /// </summary>
    public sealed class State_Fault : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Fault"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Fault(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Fault, controller, settings, view, machine, reader, StateKind.Halted)
        {
        }

        /// <summary>
        /// Reads the fault code on entry and logs it once per visit.
        /// </summary>
        public override void OnEnter(SoloStateCode nextstate)
        {
            // base
            base.OnEnter(nextstate);

            // the fault code
            int code = Reader.GetFaultCode();

            Log.Write(
                Log.Category.eInfo,
                String.Concat(ResourceStrings.Get(524), code.ToString()));
        }

        /// <summary>
        /// The fault is cleared only on leaving, so it can still be read for as long as this state
        /// lasts.
        /// </summary>
        public override void OnLeave(SoloStateCode preState)
        {
            base.OnLeave(preState);

            Reader.ClearFault();
        }

        /// <summary>
        /// An update, whether selected in the view or reported by the printer, comes before the
        /// idle check; otherwise the state waits for the machine to be idle.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = base.GetNextState();

            // still in Fault
            if (retVal == SoloStateCode.Fault)
            {
                // depends on the actual error
                if (View.IsSelected || Printer.IsUpdating)
                {
                    retVal = SoloStateCode.Updating;
                }
                else if (Machine.IsIdle)
                {
                    retVal = SoloStateCode.Idle;
                }
            }

            return retVal;
        }
    }
}
