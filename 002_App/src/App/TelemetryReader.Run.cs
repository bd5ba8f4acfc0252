using System;
using System.Threading;
using VLCW;
using ShdMem;

namespace App {
    /// <summary>
    /// The reload half of the reader: the block is read again from the shared memory every
    /// 250 ms, and the status words it carries raise the user pause and resume events.
    /// SOFTWARE_STATUS_BMP bits: 0x1 busy, 0x4 paused by the user, 0x100/0x200 part/support
    /// engine ready, bits 16-23/24-31 part/support engine conditions.
    /// </summary>
    public sealed partial class TelemetryReader {
        private RingBuffer<ShdMem.VLCW_Shm> ringBuffer;
        private ChannelTable<VLCW.VLCWstruct> channelTable;
        private IChannelSettings settings;
        private Timer reloadTimer;
        private bool userPaused;

        /// <summary>
        /// Reads the latest block from the shared memory and raises UserPaused or UserResumed
        /// when the printer's user pause bit changed.
        /// </summary>
        public void Refresh() {
            bool paused;
            lock (syncRoot) {
                ringBuffer.Read(block, true);
                channelTable.Load(block);
                paused = ((uint)channelTable.GetValue("SOFTWARE_STATUS_BMP") & 0x4) != 0;
                if (paused == userPaused || !running) {
                    userPaused = paused;
                    return;
                }
                userPaused = paused;
            }

            var handler = paused ? refreshed : statusChanged;
            if (handler != null) {
                handler(this, new UserInitiatedEventArgs(true));
            }
        }

        /// <summary>
        /// Starts watching a build: from now on the user pause bit raises the events.
        /// </summary>
        public void StartSimulation() {
            lock (syncRoot) {
                running = true;
                userPaused = false;
            }
        }

        private void StartReload() {
            reloadTimer = new Timer(state => { try { Refresh(); } catch (Exception ex) { Log.Write(Log.Category.eWarning, ex.ToString()); } }, null, 250, 250);
        }

        private void Dispose(bool disposing) {
            if (disposing && reloadTimer != null) {
                reloadTimer.Dispose();
                reloadTimer = null;
            }
        }

        float IMachineState.PartTemperature { get { return Voltage; } }
        float IMachineState.SupportTemperature { get { return Current; } }
        float IMachineState.OvenTemperature { get { return Temperature; } }
        /// <summary>
        /// Idle is ready: nothing runs and no fault is pending.
        /// </summary>
        bool IMachineState.IsIdle { get { return !IsBusy && !IsFaulted; } }
        float IMachineState.TrayTemperature { get { throw new NotSupportedException(); } }

        public bool IsBusy { get { return (PrimaryStatus & 0x1) != 0; } }
        public bool IsPartReady { get { return (PrimaryStatus & 0x100) != 0; } }
        public bool IsSupportReady { get { return (PrimaryStatus & 0x200) != 0; } }
        public uint PartEngineConditions { get { return (PrimaryStatus >> 16) & 0xFF; } }
        public uint SupportEngineConditions { get { return (PrimaryStatus >> 24) & 0xFF; } }
        public uint PartMaterialUsed { get { return (uint)Math.Max(0.0, Distance); } }
        public uint SupportMaterialUsed { get { return (uint)Math.Max(0.0, Displacement); } }
        /// <summary>
        /// The firmware now in the printer is newer than this service knows (PCSWOlderThanPrinterFW).
        /// </summary>
        public bool FirmwareJustUpdated { get { return IsOlderThanRequired; } }

        /// <summary>
        /// The firmware now in the printer is one this service does not accept (PrinterFWOlderThanPCSW).
        /// </summary>
        public bool BootloaderJustUpdated { get { return !IsSupported; } }

        public uint GetVLCWFieldUInt(int index) {
            lock (syncRoot) {
                return (uint)channelTable.GetValue(index);
            }
        }

        public int GetVLCWFieldInt(int index) {
            lock (syncRoot) {
                return (int)channelTable.GetValue(index);
            }
        }

        public float GetVLCWFieldFloat(int index) {
            lock (syncRoot) {
                return (float)channelTable.GetValue(index);
            }
        }
    }
}
