// Stand-in for the printer itself (its firmware behind the USB link). It keeps the two blocks the
// firmware keeps: the VLIW (setpoints and outputs, changed by the commands it is sent) and the VLCW
// (status, recomputed from the VLIW and its own state every tick). It answers each command packet
// with the replies the controller's dispatcher counts (3 for a command, 1 for a command with a data
// phase in, 4 for one with a data phase out), raises the unsolicited events the controller waits
// for (and any event it is asked for with eSendEvent), runs the toolpaths it is loaded with one
// layer per second, and keeps what is written to its flash, material EEPROMs, system data and tip
// offsets. No physics: a setpoint is reached at once, a move ends at its target. appSettings
// SimulatedPrinterAttached (default true) false means no printer is attached.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using SoloController;

namespace App
{
    public sealed class SimulatedPrinter
    {
        private const int PacketSize = 64;
        private const int TickMs = 200;
        /// <summary>
        /// A running toolpath advances one layer per second.
        /// </summary>
        private const int TicksPerLayer = 5;
        private const int EepromSize = 256;
        private const int ConditionHeaderSize = 64;

        private static readonly object instanceLock = new object();
        private static SimulatedPrinter instance;

        private readonly object syncRoot = new object();
        private readonly BlockingCollection<byte[]> packetsIn = new BlockingCollection<byte[]>();
        private readonly ChannelTable<VLIW.VLIWstruct> vliw = new ChannelTable<VLIW.VLIWstruct>();
        private readonly ChannelTable<VLCW.VLCWstruct> vlcw = new ChannelTable<VLCW.VLCWstruct>();
        private readonly ChannelTable<VLIW.VLIWshort> record = new ChannelTable<VLIW.VLIWshort>();
        private readonly Dictionary<uint, byte[]> toolpaths = new Dictionary<uint, byte[]>();
        private readonly Dictionary<uint, byte[]> flash = new Dictionary<uint, byte[]>();
        private readonly Dictionary<uint, uint> flashLoads = new Dictionary<uint, uint>();
        private readonly byte[][] eeprom = new byte[][] { new byte[EepromSize], new byte[EepromSize] };
        private readonly List<uint> postResults = new List<uint>();
        private readonly List<KeyValuePair<DateTime, uint[]>> pendingEvents = new List<KeyValuePair<DateTime, uint[]>>();
        private readonly Timer timer;
        private readonly DateTime poweredOn = DateTime.UtcNow;
        private readonly float firmwareVersion;

        private byte[] bulkIn = new byte[0];
        private byte[] bulkOut;
        private bool ledOn;
        private bool[] filamentSensors = new bool[] { true, true };
        private uint serialNumber;
        private uint gender;
        private uint extraData;
        private uint captureInterval = 1;
        private uint traceMask;
        private float[] tipOffsets = new float[3];
        private uint homingMoves;
        private uint runningToolpath;
        private int runningRecord = -1;
        private bool paused;
        private double buildSeconds;
        private uint sequence;
        private int layerTicks;
        private bool faulted;
        private DateTime lastTick = DateTime.UtcNow;

        private SimulatedPrinter()
        {
            Version version = typeof(SimulatedPrinter).Assembly.GetName().Version;
            // The firmware that came with this controller: M.mmbb.
            firmwareVersion = (float)(version.Major + version.Minor / 100.0 + version.Build / 10000.0);
            // The on/off outputs power up off (open).
            foreach (string output in new string[] { "RS20736", "RS20803", "RS20836", "RS20869", "RS20902" })
            {
                vliw.SetValue(vliw.IndexOf(output), 1u);
            }
            UpdateStatus();
            timer = new Timer(OnTick, null, TickMs, TickMs);
        }

        /// <summary>
        /// The host opened the link: drop what an earlier host left unread and announce both
        /// engines.
        /// </summary>
        public void Connect()
        {
            lock (syncRoot)
            {
                byte[] stale;
                while (packetsIn.TryTake(out stale))
                {
                }
                QueueEngineStatus(0);
                QueueEngineStatus(1);
            }
        }

        /// <summary>
        /// The attached printer, or null when none is attached.
        /// </summary>
        public static SimulatedPrinter Find()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    string attached = ConfigurationManager.AppSettings["SimulatedPrinterAttached"];
                    bool isAttached;
                    if (string.IsNullOrEmpty(attached) || !bool.TryParse(attached, out isAttached))
                    {
                        isAttached = true;
                    }
                    if (!isAttached)
                    {
                        return null;
                    }
                    instance = new SimulatedPrinter();
                }
                return instance;
            }
        }

        public event EventHandler StateChanged;

        public byte[] TakePacket(int timeoutMs)
        {
            byte[] packet;
            return packetsIn.TryTake(out packet, timeoutMs) ? packet : null;
        }

        public byte[] TakeBulkIn()
        {
            lock (syncRoot)
            {
                byte[] data = bulkIn;
                bulkIn = new byte[0];
                return data;
            }
        }

        public void PutBulkOut(byte[] data)
        {
            lock (syncRoot)
            {
                bulkOut = data;
            }
        }

        /// <summary>
        /// Carries out one command packet and queues its replies.
        /// </summary>
        public void ReceiveCommand(byte[] packet)
        {
            MessageBuffer command = new MessageBuffer(packet);
            uint[] data = new uint[12];
            ErrorCode result;
            int replies;
            lock (syncRoot)
            {
                byte[] payload = bulkOut;
                bulkOut = null;
                bool readsData;
                try
                {
                    result = Execute(command, payload, data, out readsData);
                }
                catch (Exception)
                {
                    // A malformed packet (index or size out of range) is refused, not fatal.
                    readsData = false;
                    result = ErrorCode.eInvalidArgument;
                }
                replies = payload != null ? 4 : (readsData ? 1 : 3);
                UpdateStatus();
            }
            for (int phase = 1; phase <= replies; ++phase)
            {
                uint[] words = new uint[16];
                words[0] = (uint)command.Header;
                words[1] = command[1];
                words[2] = (uint)result;
                words[3] = (uint)phase;
                if (phase == replies)
                {
                    Array.Copy(data, 0, words, 4, data.Length);
                }
                packetsIn.Add(ToPacket(words));
            }
        }

        private ErrorCode Execute(MessageBuffer command, byte[] payload, uint[] data, out bool readsData)
        {
            readsData = false;
            uint wparm = command[3];
            uint lparm = command[4];
            switch ((OpCode)(int)command[1])
            {
                case OpCode.eSetEdict:
                    if (wparm >= vliw.Count) return ErrorCode.eIndexOutOfBounds;
                    vliw.SetValue((int)wparm, new ChannelValue(lparm, vliw.GetFieldType((int)wparm)));
                    break;
                case OpCode.eClearEdict:
                    if (wparm >= vliw.Count) return ErrorCode.eIndexOutOfBounds;
                    vliw.SetValue((int)wparm, vliw.GetFieldType((int)wparm) == typeof(uint) ? 1u : 0u);
                    break;
                case OpCode.eSetChamberLed:
                    ledOn = wparm != 0;
                    break;
                case OpCode.eSetFilamentSensor:
                    if (wparm > 1) return ErrorCode.eInvalidArgument;
                    filamentSensors[wparm] = lparm != 0;
                    break;
                case OpCode.eFindHome:
                    SetPosition("XPOS", 0f);
                    SetPosition("YPOS", 0f);
                    ++homingMoves;
                    QueueCalibrationEvent();
                    break;
                case OpCode.eFindZHome:
                    {
                        float travelled = (float)vliw.GetValue("ZPOS");
                        SetPosition("ZPOS", 0f);
                        ++homingMoves;
                        QueueEvent(EventCode.eFindZHomeEvent, 0, Bits(travelled), Bits(travelled), Bits(TickMs / 1000f), Bits(TickMs / 1000f));
                    }
                    break;
                case OpCode.eCalibrateXYZTipOffsets:
                case OpCode.eConditionerCalibrateToggle:
                    QueueCalibrationEvent();
                    break;
                case OpCode.eSetXYZTipOffsets:
                    tipOffsets = new float[] { Float(wparm), Float(lparm), Float(command[5]) };
                    break;
                case OpCode.eRunPOST:
                    // One result per VLIW channel; with no physics every channel applies what it is
                    // sent, so each passes.
                    postResults.Clear();
                    for (int index = 0; index < vliw.Count; ++index)
                    {
                        postResults.Add((uint)ErrorCode.eSuccess);
                    }
                    QueueEvent(EventCode.ePOSTTest, 0, (uint)postResults.Count, (uint)postResults.FindAll(r => r != 0).Count);
                    break;
                case OpCode.eGetPOST:
                    data[0] = (uint)postResults.Count;
                    data[1] = wparm;
                    data[2] = wparm < postResults.Count ? postResults[(int)wparm] : (uint)ErrorCode.eIndexOutOfBounds;
                    break;
                case OpCode.eClearPOST:
                    postResults.Clear();
                    break;
                case OpCode.eGetOdometers:
                    data[0] = (uint)(DateTime.UtcNow - poweredOn).TotalSeconds;
                    data[1] = (uint)buildSeconds;
                    break;
                case OpCode.eSetSystemData:
                    serialNumber = wparm; gender = lparm; extraData = command[5];
                    break;
                case OpCode.eGetSystemData:
                    data[0] = serialNumber; data[1] = gender; data[2] = extraData;
                    break;
                case OpCode.eSetConditionDataCaptureInterval:
                    captureInterval = wparm;
                    break;
                case OpCode.eTraceControl:
                    traceMask = lparm != 0 ? traceMask | (1u << (int)wparm) : traceMask & ~(1u << (int)wparm);
                    data[0] = traceMask;
                    break;
                case OpCode.eSendEvent:
                    if (wparm == (uint)EventCode.eVersionInfoEvent)
                    {
                        QueueEvent(EventCode.eVersionInfoEvent, 0, 0, Bits(firmwareVersion), LoadsOf(FlashRegion.eHeadPic), LoadsOf(FlashRegion.eHanPic),
                            LoadsOf(FlashRegion.eFPGAImage), Bits(0f), Bits((float)(DateTime.UtcNow - poweredOn).TotalSeconds), Bits(0f));
                    }
                    else if (wparm >= (uint)EventCode.eFirstEvent && wparm <= (uint)EventCode.eLastEvent)
                    {
                        // Any other event is sent back as asked, with the given data words.
                        bool background = wparm == (uint)EventCode.eBackgroundConditionalTestFault || wparm == (uint)EventCode.eBackgroundConditionalTestWarning;
                        uint[] words = new uint[11];
                        for (int i = 0; i < words.Length; ++i) words[i] = command[4 + i];
                        QueueEvent((EventCode)(int)wparm, background ? (uint)EventType.eBackgroundConditional : 0u, words);
                        // A fault stops the printer until its status is cleared.
                        faulted |= wparm == (uint)EventCode.eConditionalTestFaultTimer || wparm == (uint)EventCode.eVLIWConditionalTestFault
                            || wparm == (uint)EventCode.eBackgroundConditionalTestFault;
                    }
                    else
                    {
                        return ErrorCode.eInvalidArgument;
                    }
                    break;
                case OpCode.eReadMaterialEeprom:
                    if (wparm > 1 || lparm > EepromSize) return ErrorCode.eInvalidArgument;
                    readsData = true;
                    bulkIn = new byte[Math.Min((int)command[5], EepromSize - (int)lparm)];
                    Buffer.BlockCopy(eeprom[wparm], (int)lparm, bulkIn, 0, bulkIn.Length);
                    break;
                case OpCode.eWriteMaterialEeprom:
                    if (wparm > 1 || payload == null || lparm + payload.Length > EepromSize) return ErrorCode.eMaterialWriteError;
                    Buffer.BlockCopy(payload, 0, eeprom[wparm], (int)lparm, payload.Length);
                    QueueEngineStatus((int)wparm);
                    break;
                case OpCode.eGetLastCompleteConditionDataSectorIndex:
                    readsData = true;
                    bulkIn = new byte[ConditionHeaderSize];
                    Buffer.BlockCopy(BitConverter.GetBytes(sequence), 0, bulkIn, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes((uint)vlcw.Count * 4), 0, bulkIn, 4, 4);
                    break;
                case OpCode.eGetConditionDataSector:
                    readsData = true;
                    {
                        byte[] block = vlcw.ToBytes();
                        int offset = (int)Math.Min(wparm, (uint)block.Length);
                        bulkIn = new byte[Math.Min((int)lparm, block.Length - offset)];
                        Buffer.BlockCopy(block, offset, bulkIn, 0, bulkIn.Length);
                    }
                    break;
                case OpCode.eEraseFlashMemory:
                    flash[wparm] = new byte[lparm];
                    break;
                case OpCode.eWriteFlashMemory:
                    if (payload == null || !flash.ContainsKey(wparm) || lparm + payload.Length > flash[wparm].Length) return ErrorCode.eAttemptToWriteOutsideOfFlashRange;
                    Buffer.BlockCopy(payload, 0, flash[wparm], (int)lparm, payload.Length);
                    break;
                case OpCode.eLoadFlashRegion:
                    if (!flash.ContainsKey(wparm)) return ErrorCode.eFlashError;
                    flashLoads[wparm] = LoadsOf((FlashRegion)wparm) + 1;
                    break;
                case OpCode.eDeleteToolpath:
                    if (runningRecord >= 0 && runningToolpath == wparm) return ErrorCode.eAgain;
                    toolpaths.Remove(wparm);
                    break;
                case OpCode.eAllocateToolpathSectors:
                    toolpaths[wparm] = new byte[lparm];
                    break;
                case OpCode.eLoadToolpathSector:
                    if (payload == null || !toolpaths.ContainsKey(wparm) || lparm + payload.Length > toolpaths[wparm].Length) return ErrorCode.eToolpathSectorWriteFailure;
                    Buffer.BlockCopy(payload, 0, toolpaths[wparm], (int)lparm, payload.Length);
                    break;
                case OpCode.eRunToolpath:
                    if (!toolpaths.ContainsKey(wparm)) return ErrorCode.eToolpathNotFound;
                    if (runningRecord >= 0) return ErrorCode.eAgain;
                    runningToolpath = wparm;
                    runningRecord = 0;
                    layerTicks = 0;
                    paused = false;
                    break;
                case OpCode.ePause:
                    if (runningRecord >= 0) paused = true;
                    break;
                case OpCode.eContinue:
                    if (runningRecord >= 0) paused = false;
                    break;
                case OpCode.eAbort:
                    if (runningRecord >= 0)
                    {
                        runningRecord = -1;
                        paused = false;
                        QueueEvent(EventCode.eToolpathComplete, 0, runningToolpath, (uint)ErrorCode.eKilled);
                    }
                    break;
                case OpCode.eClearStatusBit:
                    faulted = false;
                    break;
                default:
                    // Commands without an effect on the simulated state are accepted as they come.
                    break;
            }
            return ErrorCode.eSuccess;
        }

        private void OnTick(object state)
        {
            EventHandler handler;
            lock (syncRoot)
            {
                DateTime now = DateTime.UtcNow;
                double seconds = (now - lastTick).TotalSeconds;
                lastTick = now;
                if (runningRecord >= 0 && !paused && !faulted)
                {
                    buildSeconds += seconds;
                    if (++layerTicks >= TicksPerLayer)
                    {
                        layerTicks = 0;
                        StepToolpath();
                    }
                }
                for (int i = pendingEvents.Count - 1; i >= 0; --i)
                {
                    if (pendingEvents[i].Key <= now)
                    {
                        packetsIn.Add(ToPacket(pendingEvents[i].Value));
                        pendingEvents.RemoveAt(i);
                    }
                }
                UpdateStatus();
                handler = StateChanged;
            }
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs the records of one layer of the running toolpath.
        /// </summary>
        private void StepToolpath()
        {
            byte[] path = toolpaths[runningToolpath];
            int recordSize = record.Count * 4;
            int records = path.Length / recordSize;
            uint layer = uint.MaxValue;
            while (runningRecord < records)
            {
                byte[] bytes = new byte[recordSize];
                Buffer.BlockCopy(path, runningRecord * recordSize, bytes, 0, recordSize);
                record.Load(bytes);
                uint recordLayer = (uint)record.GetValue("LAYER");
                if (layer != uint.MaxValue && recordLayer != layer)
                {
                    break;
                }
                layer = recordLayer;
                for (int index = 0; index < record.Count; ++index)
                {
                    vliw.SetValue(vliw.IndexOf(record.GetName(index)), record.GetValue(index));
                }
                ++runningRecord;
            }
            if (runningRecord >= records)
            {
                uint finished = runningToolpath;
                runningRecord = -1;
                QueueEvent(EventCode.eEmbeddedTaskComplete, 0, finished);
                QueueEvent(EventCode.eToolpathComplete, 0, finished, (uint)ErrorCode.eSuccess);
            }
        }

        /// <summary>
        /// Recomputes the status block from the setpoints and the printer's own state.
        /// </summary>
        private void UpdateStatus()
        {
            SetStatus("UNINITIALISED", 0u);
            // An on/off output is driven (on, closed) while its channel is 0.
            // door (0x800) and cover (0x400) closed, 0x1000 vacuum pump running
            SetStatus("CONTROLREQ", 0x800u | 0x400u | (IsDriven("RS20902") ? 0x1000u : 0u));
            int latch = IsDriven("RS20736") ? 140 : 0;
            // 0x400 faulted, 0x1000000 chamber light on
            SetStatus("EPID", latch | (faulted ? 0x400 : 0) | (ledOn ? 0x1000000 : 0));
            // 0x1 busy running a toolpath, 0x4 paused, 0x100/0x200 part/support engine ready
            SetStatus("SOFTWARE_STATUS_BMP", (runningRecord >= 0 ? 0x1u : 0u) | (paused ? 0x4u : 0u) | 0x100u | 0x200u);
            // The fan words carry the fan channels as sent: bit 0 clear = running.
            SetStatus("TABFL", (uint)vliw.GetValue("RS20803") & 1u);
            SetStatus("TABCC", (uint)vliw.GetValue("RS20836") & 1u);
            SetStatus("TABML", (uint)vliw.GetValue("RS20869") & 1u);
            SetStatus("LASTBURPVOLUME", IsDriven("RS20902") ? 2f : 0f);
            float part = Setpoint("RS20978", "RS20929");
            float support = Setpoint("RS21084", "RS21035");
            float oven = Setpoint("RS21190", "RS21141");
            SetStatus("MEAN_EXT_PRESSURE", part);
            SetStatus("MEAN_EXT_PRESSURE_L", support);
            SetStatus("MEAN_EXT_PRESSURE_ERR", oven);
            SetStatus("MEAN_EXT_PRESSURE_ERR_L", part > 0f ? 100 : 0);
            SetStatus("VALVETRANS", support > 0f ? 100 : 0);
            SetStatus("LAST_VISC", oven > 0f ? 100f : 0f);
            SetStatus("MEAN_EXT_PRESSURE_REQ_L", (float)vliw.GetValue("XPOS"));
            SetStatus("LAST_PROFILE", (float)vliw.GetValue("YPOS"));
            SetStatus("SIDE_DELAY", (float)vliw.GetValue("ZPOS"));
            SetStatus("CBHT", (float)vliw.GetValue("RS21247"));
            SetStatus("MAX_PRES", (float)vliw.GetValue("RS21355"));
            SetStatus("END_DELAY", (float)vliw.GetValue("SUPPPUMP"));
            SetStatus("TURRET_PERIOD", 1f);
            SetStatus("SOCKETMODE", (uint)vliw.GetValue("LAYER"));
            SetStatus("ARCFILEID", runningRecord >= 0 ? runningToolpath : 0u);
            SetStatus("CYCLEID", (uint)Math.Max(runningRecord, 0));
            SetStatus("TARGETTTCS", runningRecord >= 0 ? (uint)(toolpaths[runningToolpath].Length / (record.Count * 4)) : 0u);
            SetStatus("COOL_DOWN_ANGLE_ERROR", firmwareVersion);
            SetStatus("LOW_PRESSURE_START", LoadsOf(FlashRegion.eHeadPic));
            SetStatus("MRKR", LoadsOf(FlashRegion.eHanPic));
            SetStatus("ON2", (float)LoadsOf(FlashRegion.eFPGAImage));
            SetStatus("BALLID", LoadsOf(FlashRegion.eEnigmaWorking));
            SetStatus("BALLIDSTEP", LoadsOf(FlashRegion.eEnigmaSafe));
            SetStatus("MOLD_TRANS_ACT_STEP", captureInterval);
            ++sequence;
        }

        private float Setpoint(string first, string second)
        {
            float value = (float)vliw.GetValue(first);
            return value != 0f ? value : (float)vliw.GetValue(second);
        }

        private bool IsDriven(string output)
        {
            return (uint)vliw.GetValue(output) == 0u;
        }

        private void SetStatus(string name, object value)
        {
            vlcw.SetValue(vlcw.IndexOf(name), value);
        }

        private void SetPosition(string name, float value)
        {
            vliw.SetValue(vliw.IndexOf(name), value);
        }

        /// <summary>
        /// The firmware revision of a flash region: the number of times it was loaded, 1 for the
        /// image it came with.
        /// </summary>
        private uint LoadsOf(FlashRegion region)
        {
            uint loads;
            return flashLoads.TryGetValue((uint)region, out loads) ? loads : 1u;
        }

        private void QueueCalibrationEvent()
        {
            QueueEvent(EventCode.eCalibrationEvent, 0, 1u, homingMoves, homingMoves, Bits(tipOffsets[0]), Bits(tipOffsets[1]), Bits(tipOffsets[2]));
        }

        /// <summary>
        /// Engine status for a bay, from its material EEPROM record: presence, hardware code,
        /// status, material type, last use, manufacture date, percent left, volume, lot number.
        /// </summary>
        private void QueueEngineStatus(int bay)
        {
            uint[] words = new uint[12];
            words[0] = 1u;
            for (int i = 1; i < 12; ++i)
            {
                words[i] = BitConverter.ToUInt32(eeprom[bay], (i - 1) * 4);
            }
            QueueEvent(bay == 0 ? EventCode.eModelEngineStatusUpdate : EventCode.eSupportEngineStatusUpdate, 0, words);
        }

        private void QueueEvent(EventCode code, uint type, params uint[] data)
        {
            uint[] words = new uint[16];
            words[0] = type;
            words[1] = (uint)code;
            Array.Copy(data, 0, words, 4, Math.Min(data.Length, 12));
            // Events follow the replies of the command that caused them.
            pendingEvents.Add(new KeyValuePair<DateTime, uint[]>(DateTime.UtcNow.AddMilliseconds(TickMs), words));
        }

        private static byte[] ToPacket(uint[] words)
        {
            byte[] packet = new byte[PacketSize];
            for (int i = 0; i < 16; ++i)
            {
                byte[] word = BitConverter.GetBytes(words[i]);
                Array.Reverse(word);
                Buffer.BlockCopy(word, 0, packet, i * 4, 4);
            }
            return packet;
        }

        private static uint Bits(float value)
        {
            return BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
        }

        private static float Float(uint bits)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
        }
    }
}
