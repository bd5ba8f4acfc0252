using System;
using System.Threading;
using SoloController;

namespace App
{
    /// <summary>
    /// The session's worker serves the requests the rest of the controller leaves in the machine
    /// settings (VLIW edits, chamber light, filament sensors, material EEPROM read and write,
    /// calibration and homing, condition-data interval, system data, clearing printer faults, and
    /// toolpath runs with pause and abort) and sends them to the printer. The session also tracks
    /// the link: A = printer attached, B = printer initialised (status block and engine status
    /// received), C = a flash load runs.
    /// </summary>
    public sealed partial class MachineSession
    {
        /// <summary>
        /// How often the worker looks for requests, in milliseconds.
        /// </summary>
        private const int WorkerIntervalMs = 50;

        /// <summary>
        /// How long a direct command waits for the printer's answer, in milliseconds.
        /// </summary>
        private const int CommandTimeoutMs = 5000;

        /// <summary>
        /// The printer's number for a job's toolpath: toolpath 1 above the offset the status block
        /// counts toolpaths from.
        /// </summary>
        private const int JobToolpath = 43689 + 1;

        private IBuildCallbackSink bwp;

        private IChannelSettings bxd;

        private ToggleState sentChamberLed = (ToggleState)(-1);

        private bool versionQueried;

        private bool engineStatusSeen;

        private bool disposed;

        private bool pauseSent;

        #region IViewState
        bool IViewState.IsEnabled
        {
            get { return HasPendingA; }
        }

        bool IViewState.IsVisible
        {
            get { return HasPendingB; }
        }

        bool IViewState.IsSelected
        {
            get { return HasPendingC; }
        }

        /// <summary>
        /// Starts the worker if it is not running yet.
        /// </summary>
        public void Enable()
        {
            lock (stopEvent)
            {
                if (disposed || workerThread != null) return;
                workerThread = new Thread(Work);
                workerThread.IsBackground = true;
                workerThread.Name = "MachineSession";
                workerThread.Start();
            }
        }

        /// <summary>
        /// Asks the printer again for its odometers, system data and versions.
        /// </summary>
        public void Refresh()
        {
            if (!HasPendingA) return;
            pollingScheduler.Refresh();
            queryCallbacks.QueryVersion(null);
        }
        #endregion IViewState

        /// <summary>
        /// Sends a raw control packet and waits for the printer's answer; returns its error code.
        /// </summary>
        public int ControlCommand(ControlParam[] parameters)
        {
            ControlBlock block = new ControlBlock(parameters);
            block.Setting0 = DeviceConfig.NewBlock(OpCode.eNoOp).Setting0;
            return Await(callback => firmwareCommands.Begin(block, callback));
        }

        /// <summary>
        /// Switches one of the printer's trace categories; returns the printer's error code.
        /// </summary>
        public int ControlCommand(TraceCategory category, bool enable)
        {
            return Await(callback => deviceConfig.Command(OpCode.eTraceControl, callback, (uint)category, enable ? 1u : 0u));
        }

        private int Await(Action<Action<MessageBuffer>> send)
        {
            if (!HasPendingA) return (int)SoloErrorCode.NoPrinter;
            int result = (int)ErrorCode.eTimeout;
            using (ManualResetEvent answered = new ManualResetEvent(false))
            {
                send(message =>
                {
                    result = (int)message.ErrorCode;
                    try { answered.Set(); } catch (ObjectDisposedException) { }
                });
                answered.WaitOne(CommandTimeoutMs);
            }
            return result;
        }

        /// <summary>
        /// The status block was updated (from the memory monitor), or an event came from the
        /// printer (from the dispatcher).
        /// </summary>
        private void byj(object sender, EventArgs e)
        {
            DataReceivedEventArgs data = e as DataReceivedEventArgs;
            if (data == null)
            {
                if (HasPendingA && engineStatusSeen) Interlocked.Exchange(ref pendingB, 1L);
                return;
            }
            MessageBuffer message = new MessageBuffer(data.Data);
            switch (message.EventCode)
            {
                case EventCode.eModelEngineStatusUpdate:
                case EventCode.eSupportEngineStatusUpdate:
                    engineStatusSeen = true;
                    break;
                case EventCode.eCalibrationEvent:
                    machineSettings.Calibrated = true;
                    machineSettings.Homed = true;
                    break;
                case EventCode.eFindZHomeEvent:
                    machineSettings.Homed = true;
                    break;
                case EventCode.eToolpathComplete:
                    TrajectoryTask task = trajectoryTask;
                    if (task != null) task.OnEvent(message);
                    break;
            }
            lastBuffer = message;
        }

        /// <summary>
        /// The link came up or went down.
        /// </summary>
        private void byk(object sender, EventArgs e)
        {
            bool attached = !controlChannel.IsBusy;
            Interlocked.Exchange(ref pendingA, attached ? 1L : 0L);
            if (!attached)
            {
                Interlocked.Exchange(ref pendingB, 0L);
                engineStatusSeen = false;
                versionQueried = false;
            }
            else
            {
                sentChamberLed = (ToggleState)(-1);
            }
            if (stopEvent != null) Enable();
        }

        private void Work()
        {
            while (!stopEvent.WaitOne(WorkerIntervalMs))
            {
                try
                {
                    if (!HasPendingA) continue;
                    if (!versionQueried)
                    {
                        versionQueried = true;
                        machineSettings.Uploads = deviceConfig;
                        queryCallbacks.QueryVersion(null);
                        QueryGender();
                    }
                    ServeFlash();
                    SendEdicts();
                    SendOutputs();
                    ServeEeprom();
                    ServeCalibration();
                    ServeSystemData();
                    ServeToolpath();
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Category.eError, ValueHolder236.crx(ex));
                }
            }
        }

        /// <summary>
        /// Every changed VLIW channel goes to the printer as an edict; a disabled one clears its
        /// edict.
        /// </summary>
        private void SendEdicts()
        {
            int count = machineSettings.VliwCount;
            for (int index = 0; index < count; ++index)
            {
                if (!machineSettings.HasField(index)) continue;
                Type type;
                object value = machineSettings.GetFieldValue(index, out type);
                if (value == null)
                {
                    deviceConfig.Command(OpCode.eClearEdict, null, (uint)index);
                }
                else
                {
                    deviceConfig.Command(OpCode.eSetEdict, null, (uint)index, type == typeof(float)
                        ? BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToSingle(value)), 0)
                        : unchecked((uint)Convert.ToInt64(value)));
                }
            }
        }

        /// <summary>
        /// The chamber light and the filament sensors, when they changed.
        /// </summary>
        private void SendOutputs()
        {
            ToggleState led = machineSettings.DataSink;
            if (led != sentChamberLed)
            {
                sentChamberLed = led;
                deviceConfig.Command(OpCode.eSetChamberLed, null, (uint)led);
            }
            if (machineSettings.PartFilamentSensorChanged)
            {
                machineSettings.PartFilamentSensorChanged = false;
                deviceConfig.Command(OpCode.eSetFilamentSensor, null, (uint)MaterialBay.Part, machineSettings.PartFilamentSensorEnabled ? 1u : 0u);
            }
            if (machineSettings.SupportFilamentSensorChanged)
            {
                machineSettings.SupportFilamentSensorChanged = false;
                deviceConfig.Command(OpCode.eSetFilamentSensor, null, (uint)MaterialBay.Support, machineSettings.SupportFilamentSensorEnabled ? 1u : 0u);
            }
        }

        /// <summary>
        /// Material EEPROM: a read (SamplesReady; bay MinSample, address MaxSample, as many words
        /// as Histogram holds) answers with Accepted; a write (Hidden; bay TimeoutMs, address
        /// RetryDelayMs, words Samples).
        /// </summary>
        private void ServeEeprom()
        {
            if (machineSettings.SamplesReady)
            {
                machineSettings.SamplesReady = false;
                uint bay = machineSettings.MinSample;
                uint address = machineSettings.MaxSample;
                int length = machineSettings.Histogram.Length * 4;
                deviceConfig.ReadData(OpCode.eReadMaterialEeprom, length, data =>
                {
                    if (data.Length != length) return;
                    uint[] words = new uint[length / 4];
                    for (int index = 0; index < words.Length; ++index) words[index] = BitConverter.ToUInt32(data, index * 4);
                    machineSettings.Histogram = words;
                    machineSettings.Accepted = true;
                }, bay, address, (uint)length);
            }
            if (machineSettings.Hidden)
            {
                machineSettings.Hidden = false;
                uint[] words = machineSettings.Samples;
                byte[] data = new byte[words.Length * 4];
                for (int index = 0; index < words.Length; ++index) Buffer.BlockCopy(BitConverter.GetBytes(words[index]), 0, data, index * 4, 4);
                deviceConfig.WriteData(OpCode.eWriteMaterialEeprom, data, 0, data.Length, null, machineSettings.TimeoutMs, machineSettings.RetryDelayMs);
            }
        }

        /// <summary>
        /// Calibration and homing (Rejected, by CalibrationMode), the condition-data capture
        /// interval (CalibrationDone, Revision), storing the tip offsets (Tuned) and clearing the printer's faults (FlagThree).
        /// </summary>
        private void ServeCalibration()
        {
            if (machineSettings.Rejected)
            {
                machineSettings.Rejected = false;
                OpCode opcode;
                switch (machineSettings.CalibrationMode)
                {
                    case CalibrationType.eFindHome: opcode = OpCode.eFindHome; break;
                    case CalibrationType.eFindZHome: opcode = OpCode.eFindZHome; break;
                    case CalibrationType.eCalibrateXYZTipOffsets: opcode = OpCode.eCalibrateXYZTipOffsets; break;
                    default: opcode = OpCode.eConditionerCalibrateToggle; break;
                }
                deviceConfig.Command(opcode, null, (uint)machineSettings.CalibrationMode);
            }
            if (machineSettings.CalibrationDone)
            {
                machineSettings.CalibrationDone = false;
                deviceConfig.Command(OpCode.eSetConditionDataCaptureInterval, null, machineSettings.Revision);
            }
            if (machineSettings.Tuned)
            {
                machineSettings.Tuned = false;
                bool valid = false;
                double x = 0, y = 0, z = 0;
                machineSettings.GetXYZOffsets(ref valid, ref x, ref y, ref z);
                deviceConfig.Command(OpCode.eSetXYZTipOffsets, null, Bits((float)x), Bits((float)y), Bits((float)z));
            }
            if (machineSettings.FlagThree)
            {
                machineSettings.FlagThree = false;
                deviceConfig.Command(OpCode.eClearStatusBit, null, uint.MaxValue);
            }
        }

        private static uint Bits(float value)
        {
            return BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
        }

        /// <summary>
        /// System data: FlagTwo sends serial number and gender, FlagOne reads them back.
        /// </summary>
        private void ServeSystemData()
        {
            if (machineSettings.FlagTwo)
            {
                machineSettings.FlagTwo = false;
                deviceConfig.Command(OpCode.eSetSystemData, null, machineSettings.SerialNumber, (uint)machineSettings.Gender);
            }
            if (machineSettings.FlagOne)
            {
                machineSettings.FlagOne = false;
                pollingScheduler.Refresh();
                QueryGender();
            }
        }

        /// <summary>
        /// The printer's gender, from its system data.
        /// </summary>
        private void QueryGender()
        {
            queryCallbacks.QueryConfig(message =>
            {
                if (message.ErrorCode == ErrorCode.eSuccess) bxd.Gender = (SoloCommon.MachineGender)(int)message[LevelIndex.DataStart + 1];
            });
        }

        /// <summary>
        /// Flash loads: Overridden starts loading the file Label into FlashTarget; the outcome is
        /// PendingError with Bypassed (loaded) or Inverted (failed). C is set meanwhile.
        /// </summary>
        private void ServeFlash()
        {
            if (machineSettings.Overridden)
            {
                IHeadState loader = flashLoader;
                loader.CurrentRegion = machineSettings.FlashTarget;
                loader.DirectoryPath = machineSettings.Label;
                Interlocked.Exchange(ref pendingC, 1L);
                isLoading = true;
                machineSettings.Overridden = false;
                loader.Start();
                return;
            }
            if (isLoading && !flashLoader.IsLoading)
            {
                isLoading = false;
                machineSettings.PendingError = flashLoader.LastErrorCode;
                machineSettings.Bypassed = !flashLoader.HasFailed;
                machineSettings.Inverted = flashLoader.HasFailed;
                Interlocked.Exchange(ref pendingC, 0L);
            }
        }

        /// <summary>
        /// Toolpath runs: Dirty starts ProgramName, Paused pauses and continues, Stopped aborts;
        /// the outcome is IsReady (complete) or Aborted with LastError.
        /// </summary>
        private void ServeToolpath()
        {
            TrajectoryTask task = trajectoryTask;
            if (machineSettings.Dirty && (task == null || task.IsFinished))
            {
                machineSettings.IsReady = false;
                machineSettings.Aborted = false;
                machineSettings.LastError = SoloErrorCode.Success;
                machineSettings.Stopped = false;
                pauseSent = machineSettings.Paused = false;
                if (task != null) task.Dispose();
                task = new TrajectoryTask(machineSettings.ProgramName, deviceConfig, JobToolpath, ReadMode.Buffered, false, false);
                trajectoryTask = task;
                machineSettings.Dirty = false;
                isCompleted = false;
                task.Start();
                return;
            }
            if (task == null) return;
            if (task.IsFinished)
            {
                if (!isCompleted)
                {
                    isCompleted = true;
                    if (task.State == TPState.Complete)
                    {
                        machineSettings.IsReady = true;
                    }
                    else
                    {
                        machineSettings.LastError = task.LastError;
                        machineSettings.Aborted = true;
                    }
                    machineSettings.Stopped = false;
                }
                return;
            }
            isCompleted = false;
            if (machineSettings.Stopped)
            {
                machineSettings.Stopped = false;
                task.Abort();
            }
            if (machineSettings.Paused != pauseSent)
            {
                pauseSent = machineSettings.Paused;
                task.Pause(pauseSent);
            }
        }

        /// <summary>
        /// Stops the worker and takes the device stack down, top first.
        /// </summary>
        private void byj(bool disposing)
        {
            Thread worker;
            lock (stopEvent)
            {
                if (disposed) return;
                disposed = true;
                worker = workerThread;
            }
            stopEvent.Set();
            if (disposing)
            {
                if (worker != null && worker != Thread.CurrentThread) worker.Join(2000);
                memoryMonitor.Updated -= byj;
                statusSource.StatusChanged -= byk;
                statusNotifier.StatusChanged -= byj;
                if (trajectoryTask != null) trajectoryTask.Dispose();
                pollingScheduler.Dispose();
                memoryMonitor.Dispose();
                dispatcher.Dispose();
                chunkReader.Dispose();
            }
        }
    }
}
