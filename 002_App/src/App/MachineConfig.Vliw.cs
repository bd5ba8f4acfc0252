/*
 * Keeps the printer's output state under syncRoot. A channel write goes into the VLIW image bfi
 * and sets that channel's changed flag. On each pass the session's worker calls HasField and
 * GetFieldValue for every index, which clears the flag and yields either the value or null for a
 * disabled channel. The Edict methods record hand-set values in edicts and write bfi and the
 * changed flag the same way, while ClearEdict disables the channel so the next pass clears it on
 * the printer. SetXYZOffsets, SetChamberLED and StartPurge only store values the worker picks up
 * on a later pass.
 */
using System;
using System.Collections.Generic;

using SoloCommon;

namespace App
{
    /// <summary>
    /// The output half of the configuration: the VLIW image kept in bfi, its per-channel changed
    /// and disabled (edict cleared) flags, the edicts set by hand, and the VLCW layout in bfj for
    /// the field lists. The session's worker takes the changed channels through HasField and
    /// GetFieldValue and sends them to the printer.
    /// </summary>
    public sealed partial class MachineConfig
    {
        /// <summary>
        /// The VLIW image holds one typed value per channel, and every access in this class takes
        /// syncRoot; the indexes below vliwCount are the channels the Edict methods accept.
        /// </summary>
        private ChannelTable<VLIW.VLIWstruct> bfi;
        /// <summary>
        /// The VLCW layout; the code here reads only its names and types, in GetVLCWFieldsList.
        /// </summary>
        private ChannelTable<VLCW.VLCWstruct> bfj;
        /// <summary>
        /// Hand-set edicts by channel index, each widened to double whatever the channel's type;
        /// GetEdictsList hands out a copy, never this dictionary.
        /// </summary>
        private readonly Dictionary<int, double> edicts = new Dictionary<int, double>();
        /// <summary>
        /// Tells whether the three offsets below hold a usable tip offset; GetXYZOffsets returns 1
        /// while it is false.
        /// </summary>
        private bool xyzOffsetsValid;
        private double xOffset;
        private double yOffset;
        private double zOffset;
        /// <summary>
        /// The session's worker sets this from its device configuration when the printer is first
        /// seen attached.
        /// </summary>
        private IUploadCommands uploads;

        /// <summary>
        /// The printer's self-test commands, handed over by the session that owns the device.
        /// </summary>
        public IUploadCommands Uploads
        {
            get { lock (this.syncRoot) { return this.uploads; } }
            set { lock (this.syncRoot) { this.uploads = value; } }
        }

        /// <summary>
        /// Reads one channel of bfi under syncRoot and leaves its changed flag untouched.
        /// </summary>
        private ChannelValue __n0c5490ca2f6d61c2d410e790(int index)
        {
            lock (this.syncRoot) { return this.bfi.GetValue(index); }
        }

        /// <summary>
        /// Stores a raw integer and marks the channel changed, so the worker's next SendEdicts pass
        /// sends it; VacPumpState and EdictUInt write through here.
        /// </summary>
        private void bjv(int index, uint value)
        {
            lock (this.syncRoot) { this.bfi.SetValue(index, value); this.changedFlags[index] = true; }
        }

        /// <summary>
        /// Float version of the write above; EdictFloat goes through it.
        /// </summary>
        private void bjv(int index, float value)
        {
            lock (this.syncRoot) { this.bfi.SetValue(index, value); this.changedFlags[index] = true; }
        }

        /// <summary>
        /// Writes a setpoint to its channel and to the matching power channel, both as one change.
        /// </summary>
        private void bjv(int setpointIndex, int powerIndex, float value)
        {
            // Both values and both flags are written under one lock, so no reader that also takes
            // syncRoot sees the setpoint written without its power channel.
            lock (this.syncRoot)
            {
                this.bfi.SetValue(setpointIndex, value);
                this.bfi.SetValue(powerIndex, value);
                this.changedFlags[setpointIndex] = true;
                this.changedFlags[powerIndex] = true;
            }
        }

        /// <summary>
        /// Enables a channel (its value is sent again) or disables it (its edict is cleared).
        /// </summary>
        private void bjv(int index, bool enabled)
        {
            // Only the flags change and bfi keeps its value. Enabling again therefore resends the
            // last stored value, while disabling makes GetFieldValue return null and the worker
            // send a clear.
            lock (this.syncRoot) { this.disabledFlags[index] = !enabled; this.changedFlags[index] = true; }
        }

        public bool VacPumpState
        {
            // True is stored as layout.OffValue and false as layout.OnValue; the getter reads back
            // through the same mapping, so setting true and reading gives true.
            get { return (int)this.__n0c5490ca2f6d61c2d410e790(this.layout.VacPumpIndex) == this.layout.OffValue; }
            set { this.bjv(this.layout.VacPumpIndex, value ? this.layout.OffValue : this.layout.OnValue); }
        }

        public bool VacPumpEnabled
        {
            // Reads the disabled flag directly; setting goes through the bool write, which also
            // marks the channel changed.
            get { lock (this.syncRoot) { return this.disabledFlags[this.layout.VacPumpIndex] == false; } }
            set { this.bjv(this.layout.VacPumpIndex, value); }
        }

        /// <summary>
        /// A job stamp that is set tells the build time subscribers; the start and the end of a
        /// job also tell the visualizer subscribers.
        /// </summary>
        private void OnStamp(DateTime value, bool jobStartOrEnd)
        {
            // DateTime.MinValue stands for an unset stamp and raises no event.
            if (value == DateTime.MinValue)
            {
                return;
            }

            // stateChanged fires only for stamps passed as job start or end, and in that case
            // before configChanged; each handler is copied to a local before its null check.
            System.EventHandler handler = jobStartOrEnd ? this.stateChanged : null;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            handler = this.configChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool HasField(int index)
        {
            // The worker calls this for each index below VliwCount and fetches only the channels
            // whose flag is set.
            lock (this.syncRoot) { return this.changedFlags[index]; }
        }

        /// <summary>
        /// Takes the channel's value for sending and clears its changed flag; null when the channel
        /// is disabled, so its edict is cleared instead.
        /// </summary>
        public object GetFieldValue(int index, out Type type)
        {
            lock (this.syncRoot)
            {
                // The flag is cleared and the value read under one lock, so a write that lands
                // after this call sets the flag again and goes out on the next pass instead of
                // being lost.
                this.changedFlags[index] = false;
                // The type is reported even for a disabled channel; the worker uses it to choose
                // between float bits and an integer for the edict.
                type = this.bfi.GetFieldType(index);
                return this.disabledFlags[index] ? null : this.bfi.GetValue(index).ToObject();
            }
        }

        public int EdictUInt(int index, uint value)
        {
            // An index outside 0 to vliwCount-1 returns 1 and changes nothing; with vliwCount 64,
            // index 63 is accepted and 64 refused. Success returns 0.
            if (index < 0 || index >= this.vliwCount) return 1;
            // The edict is recorded and the channel re-enabled before the value is written, so an
            // edict set after ClearEdict is sent as a value and not cleared again.
            lock (this.syncRoot) { this.edicts[index] = value; this.disabledFlags[index] = false; }
            this.bjv(index, value);
            return 0;
        }

        public int EdictSInt(int index, int value)
        {
            if (index < 0 || index >= this.vliwCount) return 1;
            // The write is inline because an int argument would bind to the float overload of bjv,
            // the only one an int converts to implicitly. Here the channel gets the int itself,
            // and the edict, the enabling and the changed flag all change under one lock.
            lock (this.syncRoot)
            {
                this.edicts[index] = value;
                this.disabledFlags[index] = false;
                this.bfi.SetValue(index, value);
                this.changedFlags[index] = true;
            }
            return 0;
        }

        public int EdictFloat(int index, float value)
        {
            if (index < 0 || index >= this.vliwCount) return 1;
            lock (this.syncRoot) { this.edicts[index] = value; this.disabledFlags[index] = false; }
            this.bjv(index, value);
            return 0;
        }

        public int ClearEdict(int index)
        {
            if (index < 0 || index >= this.vliwCount) return 1;
            // Removing an absent index does nothing, but the channel is still disabled and marked
            // changed, so every call makes the worker send a clear.
            lock (this.syncRoot) { this.edicts.Remove(index); }
            this.bjv(index, false);
            return 0;
        }

        public int GetEdictsList(out KeyValuePair<int, double>[] edictList)
        {
            // The copy is taken under the lock, so callers can walk it while edicts change; the
            // return is always 0.
            lock (this.syncRoot) { edictList = new List<KeyValuePair<int, double>>(this.edicts).ToArray(); }
            return 0;
        }

        public int GetVLIWFieldsList(out SoloController.VLIWFieldInfo[] vliwFields)
        {
            // Lists every channel below vliwCount with its name and type code; always returns 0.
            vliwFields = FieldsOf(this.bfi, this.vliwCount);
            return 0;
        }

        public int GetVLCWFieldsList(out SoloController.VLIWFieldInfo[] vliwFields)
        {
            // The same listing over the VLCW layout, bounded by vlcwCount.
            vliwFields = FieldsOf(this.bfj, this.vlcwCount);
            return 0;
        }

        private static SoloController.VLIWFieldInfo[] FieldsOf<T>(ChannelTable<T> table, int count) where T : struct
        {
            SoloController.VLIWFieldInfo[] fields = new SoloController.VLIWFieldInfo[count];
            for (int i = 0; i < count; ++i)
            {
                // Type.GetTypeCode turns the channel's CLR type into a TypeCode, so a float
                // channel reports Single and a uint channel UInt32.
                fields[i] = new SoloController.VLIWFieldInfo { FieldIndex = i, FieldName = table.GetName(i), FieldType = Type.GetTypeCode(table.GetFieldType(i)) };
            }
            return fields;
        }

        public int GetXYZOffsets(ref bool valid, ref double x, ref double y, ref double z)
        {
            // All four values are copied under one lock, so the caller gets a matching set.
            lock (this.syncRoot) { valid = this.xyzOffsetsValid; x = this.xOffset; y = this.yOffset; z = this.zOffset; }
            // The values are filled in even when invalid; the return is 0 for valid offsets and 1
            // otherwise.
            return valid ? 0 : 1;
        }

        /// <summary>
        /// Stores the tip offsets; when store is set they are also marked (Tuned) for the session
        /// to send to the printer.
        /// </summary>
        public int SetXYZOffsets(bool valid, double x, double y, double z, bool store)
        {
            lock (this.syncRoot)
            {
                this.xyzOffsetsValid = valid;
                this.xOffset = x;
                this.yOffset = y;
                this.zOffset = z;
                // With store false only the local copy changes. With store true, tuned makes the
                // worker read the offsets back through GetXYZOffsets and send them as float bits.
                if (store) this.tuned = true;
            }
            return 0;
        }

        /// <summary>
        /// The chamber light has no VLIW channel: the session's worker sends DataSink when it
        /// changes.
        /// </summary>
        public void SetChamberLED(ToggleState state)
        {
            // The worker compares this with the last state it sent and sends only on a difference;
            // it also sends again after the link comes back up.
            lock (this.syncRoot) { this.dataSink = state; }
        }

        /// <summary>
        /// After a stop the printer's status is cleared before it goes on (FlagThree), as after a
        /// reset.
        /// </summary>
        public bool StartPurge(bool force)
        {
            lock (this.syncRoot)
            {
                // Always returns true.
                this.flagThree = true;
                return true;
            }
        }

        /// <summary>
        /// FirstStamp and ThirdStamp raise both stateChanged and configChanged when set to a real
        /// time, while SecondStamp raises only configChanged; the stored value is written before
        /// subscribers are told.
        /// </summary>
        public System.DateTime FirstStamp { get { return this.StartTime; } set { this.StartTime = value; this.OnStamp(value, true); } }
        public System.DateTime SecondStamp { get { return this.LastCalibrationTime; } set { this.LastCalibrationTime = value; this.OnStamp(value, false); } }
        public System.DateTime ThirdStamp { get { return this.LastServiceTime; } set { this.LastServiceTime = value; this.OnStamp(value, true); } }
        /// <summary>
        /// These properties forward to the members named in their bodies and add no logic;
        /// PartTankVolume and SupportTankVolume can only be read.
        /// </summary>
        public double FirstModelSeconds { get { return this.MinTemperature; } set { this.MinTemperature = value; } }
        public double FirstSupportSeconds { get { return this.MaxTemperature; } set { this.MaxTemperature = value; } }
        public double SecondModelSeconds { get { return this.PartTargetTemp; } set { this.PartTargetTemp = value; } }
        public double SecondSupportSeconds { get { return this.SuppTargetTemp; } set { this.SuppTargetTemp = value; } }
        public double ModelBaselineSeconds { get { return this.OvenTargetTemp; } set { this.OvenTargetTemp = value; } }
        public double SupportBaselineSeconds { get { return this.LowLimit; } set { this.LowLimit = value; } }
        public double ThirdModelSeconds { get { return this.Offset; } set { this.Offset = value; } }
        public double ThirdSupportSeconds { get { return this.Gain; } set { this.Gain = value; } }
        public SoloController.SoloErrorCode Result { get { return this.LastError; } set { this.LastError = value; } }
        public bool IsCompleted { get { return this.Stopped; } set { this.Stopped = value; } }
        public bool IsCanceled { get { return this.Aborted; } set { this.Aborted = value; } }
        public bool PartFilamentSensorEnabled { get { return this.Primed; } set { this.Primed = value; } }
        public bool SupportFilamentSensorEnabled { get { return this.Latched; } set { this.Latched = value; } }
        /// <summary>
        /// The worker clears each change flag before it reads and sends the matching sensor's
        /// enabled state, so a change made during the send is picked up on the next pass.
        /// </summary>
        public bool PartFilamentSensorChanged { get { return this.Flagged; } set { this.Flagged = value; } }
        public bool SupportFilamentSensorChanged { get { return this.Polled; } set { this.Polled = value; } }
        public uint PartTankVolume { get { return this.Counter; } }
        public uint SupportTankVolume { get { return this.Rate; } }
        public bool ResetPending { get { return this.FlagThree; } set { this.FlagThree = value; } }

        /// <summary>
        /// Through IMachineSettings, Exists and Loaded can only be read; setting them, or calling
        /// any method below, throws NotSupportedException.
        /// </summary>
        bool IMachineSettings.Exists { get { return this.Exists; } set { throw new NotSupportedException(); } }
        bool IMachineSettings.Loaded { get { return this.Loaded; } set { throw new NotSupportedException(); } }
        void IMachineSettings.SaveOfflineSettings() { throw new NotSupportedException(); }
        void IMachineSettings.MarkMaterialLoaded(DateTime time) { throw new NotSupportedException(); }
        void IMachineSettings.SaveOnlineSettings() { throw new NotSupportedException(); }
        bool IMachineSettings.EnableModelHeater(bool enable) { throw new NotSupportedException(); }
        bool IMachineSettings.EnableSupportHeater(bool enable) { throw new NotSupportedException(); }
        bool IMachineSettings.ConfigureMaterial(int material, bool enable) { throw new NotSupportedException(); }
        bool IMachineSettings.CalculatePressures() { throw new NotSupportedException(); }
        void IMachineSettings.SetFlashed(bool flashed) { throw new NotSupportedException(); }
        bool IMachineSettings.ValidateMessage(uint message) { throw new NotSupportedException(); }
        bool IMachineSettings.ApplyConfig(uint config, IConfigSink sink) { throw new NotSupportedException(); }
        bool IMachineSettings.SaveConfig() { throw new NotSupportedException(); }
        bool IMachineSettings.SetModelAutoLoad(bool enable) { throw new NotSupportedException(); }
        bool IMachineSettings.SetSupportAutoLoad(bool enable) { throw new NotSupportedException(); }
        void IMachineSettings.SetModelMaterial(SoloController.MaterialCode code) { throw new NotSupportedException(); }
        bool IMachineSettings.LockModelMaterial(bool locked) { throw new NotSupportedException(); }
        void IMachineSettings.SetModelSensor(bool enable) { throw new NotSupportedException(); }
        void IMachineSettings.SetSupportMaterial(SoloController.MaterialCode code) { throw new NotSupportedException(); }
        bool IMachineSettings.LockSupportMaterial(bool locked) { throw new NotSupportedException(); }
        bool IMachineSettings.Toggle(bool on) { throw new NotSupportedException(); }
    }
}
