using App;

namespace SoloController
{
    /// <summary>
    /// The firmware updating state.
    /// </summary>
    public sealed class State_Updating : SoloStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="State_Updating"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public State_Updating(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
            : base(SoloStateCode.Updating, controller, settings, view, machine, reader, StateKind.Halted)
        {
        }

        public override void OnEnter(SoloStateCode nextstate)
        {
            // base
            base.OnEnter(nextstate);
        }

        public override void OnLeave(SoloStateCode preState)
        {
            base.OnLeave(preState);
        }

        /// <summary>
        /// Printer errors end the update, except command failures, which are ignored while an
        /// update runs.
        /// </summary>
        public override SoloStateCode GetNextState()
        {
            SoloStateCode retVal = base.GetNextState();

            // still in Updating
            if (retVal == SoloStateCode.Updating)
            {
                // printer command fail
                if (Printer.HasError && (Printer.ErrorCode != SoloErrorCode.PrinterCmdFail))
                {
                    Reader.SetError(Reader.TranslateError((int)Printer.ErrorCode));

                    retVal = SoloStateCode.Error;
                }
                else if (!View.IsSelected && !Printer.IsUpdating)
                {
                    // upgrading or the firmware upgrading has been just completed
                    if (Machine.FirmwareJustUpdated)
                    {
                        // Firmware update just completed: this fixed error code is translated and
                        // set before the switch to Error.
                        Reader.SetError(Reader.TranslateError(2037));

                        retVal = SoloStateCode.Error;
                    }
                    // bootloader upgrading was just completed
                    else if (Machine.BootloaderJustUpdated)
                    {
                        // Bootloader update just completed: this fixed error code is translated
                        // and set before the switch to Error.
                        Reader.SetError(Reader.TranslateError(2045));

                        retVal = SoloStateCode.Error;
                    }
                    else
                    {
                        retVal = SoloStateCode.Idle;
                    }
                }
            }

            return retVal;
        }
    }
}
