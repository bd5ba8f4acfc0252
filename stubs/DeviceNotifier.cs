// Stand-in for the Windows device-interface notification (RegisterDeviceNotification for an
// interface GUID) that tells FileChunkReader when the printer arrives, leaves or changes state.
// It listens to the in-process simulated printer (SimulatedPrinter).
using System;

namespace App
{
    public sealed class DeviceNotifier : IDisposable
    {
        private SimulatedPrinter printer;

        public DeviceNotifier(Guid interfaceGuid)
        {
            printer = SimulatedPrinter.Find();
            if (printer != null)
            {
                printer.StateChanged += OnPrinterStateChanged;
            }
        }

        public event EventHandler StateChanged;

        private void OnPrinterStateChanged(object sender, EventArgs e)
        {
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void Dispose()
        {
            if (printer != null)
            {
                printer.StateChanged -= OnPrinterStateChanged;
                printer = null;
            }
        }
    }
}
