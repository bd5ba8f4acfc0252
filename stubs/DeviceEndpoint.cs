// Stand-in for the printer's USB device interface as the WinUSB/CreateFile layer exposes it to
// FileChunkReader: a command pipe out, a packet pipe in (64-byte replies and events) and a bulk
// data pipe each way. It opens the in-process simulated printer (SimulatedPrinter) instead of a
// device path; Open fails when appSettings SimulatedPrinterAttached is false.
using System;

namespace App
{
    public sealed class DeviceEndpoint : IDisposable
    {
        private SimulatedPrinter printer;

        public DeviceEndpoint(Guid interfaceGuid)
        {
        }

        /// <summary>
        /// Opens the attached printer.
        /// </summary>
        public bool Open()
        {
            printer = SimulatedPrinter.Find();
            if (printer != null)
            {
                printer.Connect();
            }
            return printer != null;
        }

        /// <summary>
        /// Sends one 64-byte command packet.
        /// </summary>
        public void WritePacket(byte[] packet)
        {
            Device.ReceiveCommand(packet);
        }

        /// <summary>
        /// Waits up to timeoutMs for the next 64-byte packet from the device; returns the bytes
        /// copied, 0 on timeout.
        /// </summary>
        public int ReadPacket(byte[] buffer, int offset, int timeoutMs)
        {
            SimulatedPrinter device = printer;
            if (device == null)
            {
                return 0;
            }
            byte[] packet = device.TakePacket(timeoutMs);
            if (packet == null)
            {
                return 0;
            }
            int count = Math.Min(packet.Length, buffer.Length - offset);
            Buffer.BlockCopy(packet, 0, buffer, offset, count);
            return count;
        }

        /// <summary>
        /// Reads the data phase of the last command; returns the bytes copied.
        /// </summary>
        public int ReadBulk(byte[] buffer, int offset, int count)
        {
            byte[] data = Device.TakeBulkIn();
            int copied = Math.Min(Math.Min(count, data.Length), buffer.Length - offset);
            Buffer.BlockCopy(data, 0, buffer, offset, copied);
            return copied;
        }

        /// <summary>
        /// Writes the data phase of the next command.
        /// </summary>
        public void WriteBulk(byte[] buffer, int offset, int count)
        {
            byte[] data = new byte[count];
            Buffer.BlockCopy(buffer, offset, data, 0, count);
            Device.PutBulkOut(data);
        }

        public void Dispose()
        {
            printer = null;
        }

        private SimulatedPrinter Device
        {
            get
            {
                SimulatedPrinter device = printer;
                if (device == null)
                {
                    throw new System.IO.IOException("device not open");
                }
                return device;
            }
        }
    }
}
