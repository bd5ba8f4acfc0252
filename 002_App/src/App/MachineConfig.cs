/*
 * Holds one machine's settings and run state. Output channels such as the latch, fans, heaters and
 * toggle motors are looked up once, by name, in a VLIW channel table; their properties read
 * through __n0c5490ca2f6d61c2d410e790 and write through bjv, using those stored indices. Whether a
 * channel is enabled comes from a per-channel disabledFlags entry, and paired channels (heat with
 * temp, toggle motor with position) are switched together. Most plain state properties take the
 * private syncRoot lock on every get and set. The three private events are exposed only through
 * explicit IMachineEvents members under other names.
 */
using System;

using SoloCommon;

namespace App
{
    public sealed partial class MachineConfig : IMachineSettings, IMachineEvents
    {
        /// <summary>
        /// Channel indices resolved once in the constructor; every channel property reads its index
        /// from here instead of looking up the name again on each access.
        /// </summary>
        private readonly MachineConfig.ChannelLayout layout;
        /// <summary>
        /// Taken from bfi.__n01ba4719c80b6fe911b091a7 during construction and readonly afterwards,
        /// so VliwCount can return it without the lock.
        /// </summary>
        private readonly int vliwCount;
        /// <summary>
        /// Taken the same way from the VLCW table bfj right after it is built.
        /// </summary>
        private readonly int vlcwCount;
        /// <summary>
        /// Sized to 1024 entries in the constructor, so any channel index used with it must lie in
        /// 0..1023 or the access throws IndexOutOfRangeException.
        /// </summary>
        private bool[] changedFlags;
        /// <summary>
        /// A true entry means that channel is disabled; the Enabled and Allowed getters return the
        /// negation, so every channel starts enabled. Indexed by the ChannelLayout indices, which
        /// must therefore be below 1024.
        /// </summary>
        private bool[] disabledFlags;
        private bool isReady;
        /// <summary>
        /// Either null or non-empty; the ProgramName setter stores null for an empty string and
        /// keeps programNameSet in step.
        /// </summary>
        private string programName;
        private bool programNameSet;
        private bool validated;
        private bool dirty;
        private bool stopped;
        private bool paused;
        private SoloController.SoloErrorCode lastError;
        private int retryCount;
        private bool homed;
        private bool calibrated;
        private bool tuned;
        private bool isSealed;
        private bool verified;
        private bool loaded;
        private bool enabled;
        private bool locked;
        private bool logged;
        private bool aborted;
        private uint startTick;
        private uint stopTick;
        private DateTime startTime;
        /// <summary>
        /// This and the other double limits and targets below start at -1 in the constructor rather
        /// than 0.
        /// </summary>
        private double minTemperature;
        private double maxTemperature;
        private DateTime lastCalibrationTime;
        private double partTargetTemp;
        private double suppTargetTemp;
        private double ovenTargetTemp;
        private double lowLimit;
        private DateTime lastServiceTime;
        private double offset;
        private double gain;
        private string label;
        /// <summary>
        /// Starts at FlashRegion.eFlashRegionCount, the enum's count member, rather than at one of
        /// the regions.
        /// </summary>
        private SoloController.FlashRegion flashTarget;
        private bool autoRestart;
        private bool bypassed;
        private bool overridden;
        private bool inverted;
        private SoloController.SoloErrorCode pendingError;
        private bool exists;
        private bool primed;
        private bool latched;
        private bool hidden;
        private bool reset;
        private uint timeoutMs;
        private uint retryDelayMs;
        /// <summary>
        /// Starts as an 8-entry array; the Samples setter can replace it with an array of any
        /// length, including null.
        /// </summary>
        private uint[] samples;
        private bool samplesReady;
        private uint minSample;
        private uint maxSample;
        /// <summary>
        /// Starts as an 8-entry array and, like samples, can be swapped whole through its property.
        /// </summary>
        private uint[] histogram;
        private bool accepted;
        private bool rejected;
        private SoloController.CalibrationType calibrationMode;
        private bool calibrationDone;
        private uint revision;
        public uint serialNumber;
        public MachineGender gender;
        public bool flagOne;
        public bool flagTwo;
        public bool flagThree;
        public bool flagFour;
        public bool flagFive;
        public bool flagSix;
        public bool flagSeven;
        public bool flagEight;
        public bool flagNine;
        public bool flagTen;
        public bool flagEleven;
        private bool flagged;
        private bool polled;
        private bool muted;
        private bool pinned;
        private uint cycles;
        private bool sensorsValid;
        private double partSensorTemp;
        private double suppSensorTemp;
        private double ovenSensorTemp;
        private bool filtered;
        private bool throttled;
        private bool clamped;
        private bool scaled;
        private bool sampling;
        private bool auxOne;
        private bool auxTwo;
        private bool auxThree;
        private bool recording;
        private uint counter;
        private uint rate;
        /// <summary>
        /// Created in the constructor as an ErrorCatalog2 and handed out by Transport without
        /// taking the lock.
        /// </summary>
        private IConfigSink transport;
        private uint baseChannel;
        private uint channel;
        private SoloController.MaterialCode primaryMaterial;
        private bool primaryMaterialKnown;
        private bool tracking;
        private SoloController.MaterialCode secondaryMaterial;
        private bool secondaryMaterialKnown;
        private bool verbose;
        private ToggleState dataSink;
        private bool statusPending;
        /// <summary>
        /// Private lock object, so no outside code can take the same lock; it guards single reads
        /// and writes, not sequences of calls made by a caller.
        /// </summary>
        private object syncRoot;

        /// <summary>
        /// Sets defaults, then builds the channel tables and the layout, then the flag arrays and
        /// the lock. The table has to exist before ChannelLayout resolves indices from it, and the
        /// readonly fields can only be assigned here.
        /// </summary>
        public MachineConfig()
        {
            // DateTime.MinValue marks the time fields as unset; the DateTime setters store
            // MinValue and MaxValue without passing them through ValueHolder103.chr.
            startTime = DateTime.MinValue;
            minTemperature = -1;
            maxTemperature = -1;
            lastCalibrationTime = DateTime.MinValue;
            partTargetTemp = -1;
            suppTargetTemp = -1;
            ovenTargetTemp = -1;
            lowLimit = -1;
            lastServiceTime = DateTime.MinValue;
            offset = -1;
            gain = -1;
            flashTarget = SoloController.FlashRegion.eFlashRegionCount;
            // The only bool state field given a true default here; all the others start false.
            autoRestart = true;
            // Both arrays get 8 entries; their elements start at 0.
            samples = new uint[8];
            histogram = new uint[8];
            revision = 1;

            // The VLIW table must be created first: the layout resolves its channel indices from
            // it on the next line, and vliwCount is read from it after that.
            bfi = new ChannelTable<VLIW.VLIWstruct>();
            layout = new MachineConfig.ChannelLayout(bfi);
            vliwCount = bfi.__n01ba4719c80b6fe911b091a7;
            // The VLCW table is built after the VLIW layout; only its count is captured here.
            bfj = new ChannelTable<VLCW.VLCWstruct>();
            vlcwCount = bfj.__n01ba4719c80b6fe911b091a7;

            // Both flag arrays share the 1024 size, so a channel index valid for one is valid for
            // the other.
            changedFlags = new bool[1024];
            disabledFlags = new bool[1024];
            // syncRoot is created only after this point, so no property that takes the lock may be
            // called earlier in this constructor.
            transport = new ErrorCatalog2();
            syncRoot = new object();
            // Writes false into every entry of both arrays, leaving every channel enabled and
            // unmarked.
            for (int i = 0; i < changedFlags.Length; ++i)
            {
                changedFlags[i] = disabledFlags[i] = false;
            }
        }   // _ctor

        /// <summary>
        /// Subscribed only through IMachineEvents.StorageChanged; the accessors below forward add
        /// and remove straight to this private event.
        /// </summary>
        private event System.EventHandler stateChanged;
        /// <summary>
        /// Explicit interface event, so callers must cast to IMachineEvents to subscribe; the
        /// subscription lands on stateChanged.
        /// </summary>
        event System.EventHandler IMachineEvents.StorageChanged
        {
            add { stateChanged += value; }
            remove { stateChanged -= value; }
        }

        /// <summary>
        /// Subscribers reach this event through IMachineEvents.BuildTimeChanged.
        /// </summary>
        private event System.EventHandler configChanged;
        event System.EventHandler IMachineEvents.BuildTimeChanged
        {
            add { configChanged += value; }
            remove { configChanged -= value; }
        }

        /// <summary>
        /// Subscribers reach this event through IMachineEvents.Failed.
        /// </summary>
        private event System.EventHandler statusChanged;
        event System.EventHandler IMachineEvents.Failed
        {
            add { statusChanged += value; }
            remove { statusChanged -= value; }
        }

        /// <summary>
        /// Maps each named output channel to its index in the VLIW table, plus the raw off and on
        /// values those channels use. It is built once per MachineConfig and keeps no reference to
        /// the table afterwards.
        /// </summary>
        private sealed class ChannelLayout
        {
            #region outputs

            /// <summary>
            /// Each index comes from the table's __nca358758f6d27e6cf4527293 lookup, keyed by a
            /// name from ResourceStrings.afm. The results are used directly as array indices into
            /// disabledFlags, so each must fall within 0..1023.
            /// </summary>
            internal ChannelLayout(ChannelTable<VLIW.VLIWstruct> table)
            {
                LatchIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(20736));
                PartFanIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(20803));
                SuppFanIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(20836));
                OvenFanIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(20869));
                VacPumpIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(20902));

                // Heaters take two channels each, a heat channel and a temp channel; the HeatPower
                // and HeatAllowed properties address both.
                PartHeatIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(20929));
                PartTempIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(20978));
                SuppHeatIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21035));
                SuppTempIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21084));
                OvenHeatIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21141));
                OvenTempIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21190));

                // Toggle motors also use two channels each: a motor channel and a position
                // channel.
                PartTogMtrIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21247));
                PartTogPosIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21290));

                SuppTogMtrIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21355));
                SuppTogPosIndex = table.__nca358758f6d27e6cf4527293(ResourceStrings.afm(21398));
            }

            internal int LatchIndex { get; private set; }
            internal int PartFanIndex { get; private set; }
            internal int SuppFanIndex { get; private set; }
            internal int OvenFanIndex { get; private set; }
            internal int VacPumpIndex { get; private set; }
            internal int PartHeatIndex { get; private set; }
            internal int PartTempIndex { get; private set; }
            internal int SuppHeatIndex { get; private set; }
            internal int SuppTempIndex { get; private set; }
            internal int OvenHeatIndex { get; private set; }
            internal int OvenTempIndex { get; private set; }
            internal int PartTogMtrIndex { get; private set; }
            internal int PartTogPosIndex { get; private set; }
            internal int SuppTogMtrIndex { get; private set; }
            internal int SuppTogPosIndex { get; private set; }
            /// <summary>
            /// Raw channel values: 0 for off and 1 for on. The State properties below map a bool
            /// onto these two values.
            /// </summary>
            internal uint OffValue { get { return 0; } }
            internal uint OnValue { get { return 1; } }

            #endregion
        }

        /// <summary>
        /// Reads the readonly count without locking, since it cannot change after construction.
        /// </summary>
        public int VliwCount
        {
            get { return this.vliwCount; }
        }

        /// <summary>
        /// Locks only to read or write the field; no channel is touched.
        /// </summary>
        public bool Enabled
        {
            get { lock (this.syncRoot) { return this.enabled; } }
            set { lock (this.syncRoot) { this.enabled = value; } }
        }
        public bool Locked
        {
            get { lock (this.syncRoot) { return this.locked; } }
            set { lock (this.syncRoot) { this.locked = value; } }
        }
        /// <summary>
        /// True corresponds to the raw OffValue. Setting true writes 0 and setting false writes 1;
        /// reading back raw 0 gives true and raw 1 gives false, so a set followed by a get
        /// round-trips.
        /// </summary>
        public bool LatchState
        {
            // The raw value is cast to int and then compared with the uint OffValue, so only a raw
            // value that casts to 0 reads as true.
            get { return (int)this.__n0c5490ca2f6d61c2d410e790(this.layout.LatchIndex) == this.layout.OffValue; }
            set { this.bjv(this.layout.LatchIndex, value ? this.layout.OffValue : this.layout.OnValue); }
        }

        /// <summary>
        /// The getter reads the lock-guarded disabledFlags entry, and true means the entry is
        /// false. The setter hands the bool to the two-argument bjv overload with the latch index.
        /// </summary>
        public bool LatchEnabled
        {
            get { lock (this.syncRoot) { return this.disabledFlags[this.layout.LatchIndex] == false; } }
            set { this.bjv(this.layout.LatchIndex, value); }
        }

        /// <summary>
        /// Same mapping as LatchState: true writes OffValue (0), and a raw 0 reads back as true.
        /// </summary>
        public bool PartFanState
        {
            get { return (int)this.__n0c5490ca2f6d61c2d410e790(this.layout.PartFanIndex) == this.layout.OffValue; }
            set { this.bjv(this.layout.PartFanIndex, value ? this.layout.OffValue : this.layout.OnValue); }
        }

        /// <summary>
        /// Same pattern as LatchEnabled, applied to the part fan channel.
        /// </summary>
        public bool PartFanEnabled
        {
            get { lock (this.syncRoot) { return this.disabledFlags[this.layout.PartFanIndex] == false; } }
            set { this.bjv(this.layout.PartFanIndex, value); }
        }

        /// <summary>
        /// Same true-to-OffValue mapping, applied to the supp fan channel.
        /// </summary>
        public bool SuppFanState
        {
            get { return (int)this.__n0c5490ca2f6d61c2d410e790(this.layout.SuppFanIndex) == this.layout.OffValue; }
            set { this.bjv(this.layout.SuppFanIndex, value ? this.layout.OffValue : this.layout.OnValue); }
        }

        public bool SuppFanEnabled
        {
            get { lock (this.syncRoot) { return this.disabledFlags[this.layout.SuppFanIndex] == false; } }
            set { this.bjv(this.layout.SuppFanIndex, value); }
        }

        /// <summary>
        /// Same true-to-OffValue mapping, applied to the oven fan channel.
        /// </summary>
        public bool OvenFanState
        {
            get { return (int)this.__n0c5490ca2f6d61c2d410e790(this.layout.OvenFanIndex) == this.layout.OffValue; }
            set { this.bjv(this.layout.OvenFanIndex, value ? this.layout.OffValue : this.layout.OnValue); }
        }

        public bool OvenFanEnabled
        {
            get { lock (this.syncRoot) { return this.disabledFlags[this.layout.OvenFanIndex] == false; } }
            set { this.bjv(this.layout.OvenFanIndex, value); }
        }

        /// <summary>
        /// The getter reads only the heat channel, but the setter passes the temp index first and
        /// the heat index second to the three-argument bjv overload. Any change to the argument
        /// order must match that overload.
        /// </summary>
        public float PartHeatPower
        {
            get { return (float)this.__n0c5490ca2f6d61c2d410e790(this.layout.PartHeatIndex); }
            set { this.bjv(this.layout.PartTempIndex, this.layout.PartHeatIndex, value); }
        }

        /// <summary>
        /// True while at least one of the heat and temp channels is enabled. For example, heat
        /// disabled and temp enabled gives false || true, which is true. Both entries are read
        /// under one lock, so the pair is seen consistently.
        /// </summary>
        public bool PartHeatAllowed
        {
            get
            {
                lock (this.syncRoot)
                {
                    return !this.disabledFlags[this.layout.PartHeatIndex] || !this.disabledFlags[this.layout.PartTempIndex];
                }
            }
            // Applies the same value to both channels, heat first and then temp, in two separate
            // bjv calls.
            set { this.bjv(this.layout.PartHeatIndex, value); this.bjv(this.layout.PartTempIndex, value); }
        }

        /// <summary>
        /// Same two-channel write as PartHeatPower: temp index, then heat index, then the value.
        /// </summary>
        public float SuppHeatPower
        {
            get { return (float)this.__n0c5490ca2f6d61c2d410e790(this.layout.SuppHeatIndex); }
            set { this.bjv(this.layout.SuppTempIndex, this.layout.SuppHeatIndex, value); }
        }

        /// <summary>
        /// True if either the supp heat or the supp temp channel is enabled; the setter switches
        /// both, heat first.
        /// </summary>
        public bool SuppHeatAllowed
        {
            get
            {
                lock (this.syncRoot)
                {
                    return !this.disabledFlags[this.layout.SuppHeatIndex] || !this.disabledFlags[this.layout.SuppTempIndex];
                }
            }
            set { this.bjv(this.layout.SuppHeatIndex, value); this.bjv(this.layout.SuppTempIndex, value); }
        }

        /// <summary>
        /// Same two-channel write as the other heaters, using the oven temp and heat indices.
        /// </summary>
        public float OvenHeatPower
        {
            get { return (float)this.__n0c5490ca2f6d61c2d410e790(this.layout.OvenHeatIndex); }
            set { this.bjv(this.layout.OvenTempIndex, this.layout.OvenHeatIndex, value); }
        }

        /// <summary>
        /// Checks the temp channel before the heat channel, but with || the result is the same
        /// either way: false only when both are disabled.
        /// </summary>
        public bool OvenHeatAllowed
        {
            get
            {
                lock (this.syncRoot)
                {
                    return !this.disabledFlags[this.layout.OvenTempIndex] || !this.disabledFlags[this.layout.OvenHeatIndex];
                }
            }
            set { this.bjv(this.layout.OvenHeatIndex, value); this.bjv(this.layout.OvenTempIndex, value); }
        }

        /// <summary>
        /// Speed is read from and written to the motor channel only; the position channel is left
        /// untouched.
        /// </summary>
        public float PartTogMtrSpeed
        {
            get { return (float)this.__n0c5490ca2f6d61c2d410e790(this.layout.PartTogMtrIndex); }
            set { this.bjv(this.layout.PartTogMtrIndex, value); }
        }

        /// <summary>
        /// True while either the position or the motor channel is enabled; the setter enables or
        /// disables both, motor first.
        /// </summary>
        public bool PartTogMtrEnabled
        {
            get
            {
                lock (this.syncRoot)
                {
                    return !this.disabledFlags[this.layout.PartTogPosIndex] || !this.disabledFlags[this.layout.PartTogMtrIndex];
                }
            }
            set { this.bjv(this.layout.PartTogMtrIndex, value); this.bjv(this.layout.PartTogPosIndex, value); }
        }

        /// <summary>
        /// Reads and writes only the supp motor channel.
        /// </summary>
        public float SuppTogMtrSpeed
        {
            get { return (float)this.__n0c5490ca2f6d61c2d410e790(this.layout.SuppTogMtrIndex); }
            set { this.bjv(this.layout.SuppTogMtrIndex, value); }
        }

        /// <summary>
        /// Same either-channel rule as PartTogMtrEnabled, applied to the supp motor and position
        /// pair.
        /// </summary>
        public bool SuppTogMtrEnabled
        {
            get
            {
                lock (this.syncRoot)
                {
                    return !this.disabledFlags[this.layout.SuppTogPosIndex] || !this.disabledFlags[this.layout.SuppTogMtrIndex];
                }
            }
            set { this.bjv(this.layout.SuppTogMtrIndex, value); this.bjv(this.layout.SuppTogPosIndex, value); }
        }

        /// <summary>
        /// A plain lock-guarded flag, not tied to any channel.
        /// </summary>
        public bool IsReady
        {
            get { lock (this.syncRoot) { return this.isReady; } }
            set { lock (this.syncRoot) { this.isReady = value; } }
        }

        /// <summary>
        /// Never returns null: an unset name reads as string.Empty. Setting "" or null stores null
        /// and clears programNameSet; setting "A1" stores it and sets the flag. So ProgramNameSet
        /// follows from this setter.
        /// </summary>
        public string ProgramName
        {
            get { lock (this.syncRoot) { return !string.IsNullOrEmpty(this.programName) ? this.programName : string.Empty; } }
            set { lock (this.syncRoot) { if (string.IsNullOrEmpty(value)) { this.programNameSet = false; this.programName = null; } else { this.programName = value; this.programNameSet = true; } } }
        }

        public int RetryCount
        {
            get { lock (this.syncRoot) { return this.retryCount; } }
            set { lock (this.syncRoot) { this.retryCount = value; } }
        }

        /// <summary>
        /// The setter writes only the flag and leaves programName as it is, so the two can differ
        /// after a direct set.
        /// </summary>
        public bool ProgramNameSet
        {
            get { lock (this.syncRoot) { return this.programNameSet; } }
            set { lock (this.syncRoot) { this.programNameSet = value; } }
        }

        public bool Validated
        {
            get { lock (this.syncRoot) { return this.validated; } }
            set { lock (this.syncRoot) { this.validated = value; } }
        }

        public bool Dirty
        {
            get { lock (this.syncRoot) { return this.dirty; } }
            set { lock (this.syncRoot) { this.dirty = value; } }
        }

        public bool Paused
        {
            get { lock (this.syncRoot) { return this.paused; } }
            set { lock (this.syncRoot) { this.paused = value; } }
        }

        public bool Stopped
        {
            get { lock (this.syncRoot) { return this.stopped; } }
            set { lock (this.syncRoot) { this.stopped = value; } }
        }

        public bool Aborted
        {
            get { lock (this.syncRoot) { return this.aborted; } }
            set { lock (this.syncRoot) { this.aborted = value; } }
        }

        public SoloController.SoloErrorCode LastError
        {
            get { lock (this.syncRoot) { return this.lastError; } }
            set { lock (this.syncRoot) { this.lastError = value; } }
        }

        public bool Homed
        {
            get { lock (this.syncRoot) { return this.homed; } }
            set { lock (this.syncRoot) { this.homed = value; } }
        }

        public uint StartTick
        {
            get { lock (this.syncRoot) { return this.startTick; } }
            set { lock (this.syncRoot) { this.startTick = value; } }
        }

        public uint StopTick
        {
            get { lock (this.syncRoot) { return this.stopTick; } }
            set { lock (this.syncRoot) { this.stopTick = value; } }
        }

        /// <summary>
        /// DateTime.MinValue and DateTime.MaxValue are stored exactly as given. Any other value is
        /// stored as returned by ValueHolder103.chr, which receives the value by ref.
        /// </summary>
        public DateTime StartTime
        {
            get { lock (this.syncRoot) { return this.startTime; } }
            set
            {
                lock (this.syncRoot)
                {
                    if (DateTime.MinValue == value || DateTime.MaxValue == value)
                    {
                        this.startTime = value;
                    }
                    else
                    {
                        this.startTime = ValueHolder103.chr(ref value);
                    }
                }
            }
        }

        /// <summary>
        /// Starts at -1; this and MaxTemperature are stored as given, with no check that min is at
        /// most max.
        /// </summary>
        public double MinTemperature
        {
            get { lock (this.syncRoot) { return this.minTemperature; } }
            set { lock (this.syncRoot) { this.minTemperature = value; } }
        }
        public double MaxTemperature
        {
            get { lock (this.syncRoot) { return this.maxTemperature; } }
            set { lock (this.syncRoot) { this.maxTemperature = value; } }
        }

        /// <summary>
        /// Same rule as StartTime: the two extremes are stored directly, and other values pass
        /// through ValueHolder103.chr.
        /// </summary>
        public DateTime LastCalibrationTime
        {
            get { lock (this.syncRoot) { return this.lastCalibrationTime; } }
            set
            {
                lock (this.syncRoot)
                {
                    if (DateTime.MinValue == value || DateTime.MaxValue == value)
                    {
                        this.lastCalibrationTime = value;
                    }
                    else
                    {
                        this.lastCalibrationTime = ValueHolder103.chr(ref value);
                    }
                }
            }
        }

        /// <summary>
        /// The three target temperatures and LowLimit start at -1 and are stored without any range
        /// check.
        /// </summary>
        public double PartTargetTemp
        {
            get { lock (this.syncRoot) { return this.partTargetTemp; } }
            set { lock (this.syncRoot) { this.partTargetTemp = value; } }
        }
        public double SuppTargetTemp
        {
            get { lock (this.syncRoot) { return this.suppTargetTemp; } }
            set { lock (this.syncRoot) { this.suppTargetTemp = value; } }
        }
        public double OvenTargetTemp
        {
            get { lock (this.syncRoot) { return this.ovenTargetTemp; } }
            set { lock (this.syncRoot) { this.ovenTargetTemp = value; } }
        }
        public double LowLimit
        {
            get { lock (this.syncRoot) { return this.lowLimit; } }
            set { lock (this.syncRoot) { this.lowLimit = value; } }
        }

        /// <summary>
        /// Same extremes-pass-through rule as StartTime and LastCalibrationTime.
        /// </summary>
        public DateTime LastServiceTime
        {
            get { lock (this.syncRoot) { return this.lastServiceTime; } }
            set
            {
                lock (this.syncRoot)
                {
                    if (DateTime.MinValue == value || DateTime.MaxValue == value)
                    {
                        this.lastServiceTime = value;
                    }
                    else
                    {
                        this.lastServiceTime = ValueHolder103.chr(ref value);
                    }
                }
            }
        }

        /// <summary>
        /// Offset and Gain start at -1 and are stored as given.
        /// </summary>
        public double Offset
        {
            get { lock (this.syncRoot) { return this.offset; } }
            set { lock (this.syncRoot) { this.offset = value; } }
        }
        public double Gain
        {
            get { lock (this.syncRoot) { return this.gain; } }
            set { lock (this.syncRoot) { this.gain = value; } }
        }

        public bool Calibrated
        {
            get { lock (this.syncRoot) { return this.calibrated; } }
            set { lock (this.syncRoot) { this.calibrated = value; } }
        }
        public bool Tuned
        {
            get { lock (this.syncRoot) { return this.tuned; } }
            set { lock (this.syncRoot) { this.tuned = value; } }
        }
        public bool Sealed
        {
            get { lock (this.syncRoot) { return this.isSealed; } }
            set { lock (this.syncRoot) { this.isSealed = value; } }
        }
        public bool Verified
        {
            get { lock (this.syncRoot) { return this.verified; } }
            set { lock (this.syncRoot) { this.verified = value; } }
        }
        /// <summary>
        /// Read-only here, with no setter in this class body.
        /// </summary>
        public bool Loaded
        {
            get { lock (this.syncRoot) { return this.loaded; } }
        }
        public bool Logged
        {
            get { lock (this.syncRoot) { return this.logged; } }
            set { lock (this.syncRoot) { this.logged = value; } }
        }
        /// <summary>
        /// The setter stores null or "" as given, but the getter returns string.Empty in both
        /// cases, so callers never see null.
        /// </summary>
        public string Label
        {
            get { lock (this.syncRoot) { return !string.IsNullOrEmpty(this.label) ? this.label : string.Empty; } }
            set { lock (this.syncRoot) { this.label = value; } }
        }
        /// <summary>
        /// Reads FlashRegion.eFlashRegionCount until something sets a region.
        /// </summary>
        public SoloController.FlashRegion FlashTarget
        {
            get { lock (this.syncRoot) { return this.flashTarget; } }
            set { lock (this.syncRoot) { this.flashTarget = value; } }
        }
        /// <summary>
        /// Defaults to true in the constructor.
        /// </summary>
        public bool AutoRestart
        {
            get { lock (this.syncRoot) { return this.autoRestart; } }
            set { lock (this.syncRoot) { this.autoRestart = value; } }
        }
        public bool Overridden
        {
            get { lock (this.syncRoot) { return this.overridden; } }
            set { lock (this.syncRoot) { this.overridden = value; } }
        }
        public bool Inverted
        {
            get { lock (this.syncRoot) { return this.inverted; } }
            set { lock (this.syncRoot) { this.inverted = value; } }
        }
        public bool Bypassed
        {
            get { lock (this.syncRoot) { return this.bypassed; } }
            set { lock (this.syncRoot) { this.bypassed = value; } }
        }
        /// <summary>
        /// Held separately from LastError; neither setter changes the other.
        /// </summary>
        public SoloController.SoloErrorCode PendingError
        {
            get { lock (this.syncRoot) { return this.pendingError; } }
            set { lock (this.syncRoot) { this.pendingError = value; } }
        }
        public bool Primed
        {
            get { lock (this.syncRoot) { return this.primed; } }
            set { lock (this.syncRoot) { this.primed = value; } }
        }
        public bool Latched
        {
            get { lock (this.syncRoot) { return this.latched; } }
            set { lock (this.syncRoot) { this.latched = value; } }
        }
        public bool Flagged
        {
            get { lock (this.syncRoot) { return this.flagged; } }
            set { lock (this.syncRoot) { this.flagged = value; } }
        }
        public bool Polled
        {
            get { lock (this.syncRoot) { return this.polled; } }
            set { lock (this.syncRoot) { this.polled = value; } }
        }
        public bool Muted
        {
            get { lock (this.syncRoot) { return this.muted; } }
            set { lock (this.syncRoot) { this.muted = value; } }
        }
        public bool Pinned
        {
            get { lock (this.syncRoot) { return this.pinned; } }
            set { lock (this.syncRoot) { this.pinned = value; } }
        }
        public uint Cycles
        {
            get { lock (this.syncRoot) { return this.cycles; } }
            set { lock (this.syncRoot) { this.cycles = value; } }
        }

        public bool Reset
        {
            get { lock (this.syncRoot) { return this.reset; } }
            set { lock (this.syncRoot) { this.reset = value; } }
        }
        public bool Hidden
        {
            get { lock (this.syncRoot) { return this.hidden; } }
            set { lock (this.syncRoot) { this.hidden = value; } }
        }
        public uint TimeoutMs
        {
            get { lock (this.syncRoot) { return this.timeoutMs; } }
            set { lock (this.syncRoot) { this.timeoutMs = value; } }
        }
        public uint RetryDelayMs
        {
            get { lock (this.syncRoot) { return this.retryDelayMs; } }
            set { lock (this.syncRoot) { this.retryDelayMs = value; } }
        }
        /// <summary>
        /// Returns the stored array itself, not a copy. The lock covers only swapping the
        /// reference, so callers that change elements do so outside syncRoot.
        /// </summary>
        public uint[] Samples
        {
            get { lock (this.syncRoot) { return this.samples; } }
            set { lock (this.syncRoot) { this.samples = value; } }
        }
        public bool SamplesReady
        {
            get { lock (this.syncRoot) { return this.samplesReady; } }
            set { lock (this.syncRoot) { this.samplesReady = value; } }
        }
        public uint MinSample
        {
            get { lock (this.syncRoot) { return this.minSample; } }
            set { lock (this.syncRoot) { this.minSample = value; } }
        }
        public uint MaxSample
        {
            get { lock (this.syncRoot) { return this.maxSample; } }
            set { lock (this.syncRoot) { this.maxSample = value; } }
        }
        /// <summary>
        /// Same as Samples: the getter returns the live array, and the setter replaces the
        /// reference.
        /// </summary>
        public uint[] Histogram
        {
            get { lock (this.syncRoot) { return this.histogram; } }
            set { lock (this.syncRoot) { this.histogram = value; } }
        }
        public bool Accepted
        {
            get { lock (this.syncRoot) { return this.accepted; } }
            set { lock (this.syncRoot) { this.accepted = value; } }
        }
        public bool Rejected
        {
            get { lock (this.syncRoot) { return this.rejected; } }
            set { lock (this.syncRoot) { this.rejected = value; } }
        }
        public SoloController.CalibrationType CalibrationMode
        {
            get { lock (this.syncRoot) { return this.calibrationMode; } }
            set { lock (this.syncRoot) { this.calibrationMode = value; } }
        }
        public bool CalibrationDone
        {
            get { lock (this.syncRoot) { return this.calibrationDone; } }
            set { lock (this.syncRoot) { this.calibrationDone = value; } }
        }
        /// <summary>
        /// Starts at 1 in the constructor, not 0.
        /// </summary>
        public uint Revision
        {
            get { lock (this.syncRoot) { return this.revision; } }
            set { lock (this.syncRoot) { this.revision = value; } }
        }
        /// <summary>
        /// Read-only here; Counter, Rate, PrimaryMaterial, SecondaryMaterial and DataSink below are
        /// read-only in the same way.
        /// </summary>
        public bool Exists
        {
            get { lock (this.syncRoot) { return this.exists; } }
        }
        public bool Recording
        {
            get { lock (this.syncRoot) { return this.recording; } }
            set { lock (this.syncRoot) { this.recording = value; } }
        }
        public bool Sampling
        {
            get { lock (this.syncRoot) { return this.sampling; } }
            set { lock (this.syncRoot) { this.sampling = value; } }
        }
        public uint Counter
        {
            get { lock (this.syncRoot) { return this.counter; } }
        }
        public uint Rate
        {
            get { lock (this.syncRoot) { return this.rate; } }
        }
        /// <summary>
        /// Returns the constructor's ErrorCatalog2 without taking the lock.
        /// </summary>
        public IConfigSink Transport
        {
            get { return this.transport; }
        }
        public uint Channel
        {
            get { lock (this.syncRoot) { return this.channel; } }
            set { lock (this.syncRoot) { this.channel = value; } }
        }
        public uint BaseChannel
        {
            get { lock (this.syncRoot) { return this.baseChannel; } }
            set { lock (this.syncRoot) { this.baseChannel = value; } }
        }
        /// <summary>
        /// Reads and writes the field without syncRoot, unlike most properties here.
        /// </summary>
        public bool Tracking
        {
            get { return this.tracking; }
            set { this.tracking = value; }
        }
        public SoloController.MaterialCode PrimaryMaterial
        {
            get { lock (this.syncRoot) { return this.primaryMaterial; } }
        }
        /// <summary>
        /// Also unlocked, like Tracking.
        /// </summary>
        public bool Verbose
        {
            get { return this.verbose; }
            set { this.verbose = value; }
        }
        public SoloController.MaterialCode SecondaryMaterial
        {
            get { lock (this.syncRoot) { return this.secondaryMaterial; } }
        }
        public ToggleState DataSink
        {
            get { lock (this.syncRoot) { return this.dataSink; } }
        }
        /// <summary>
        /// The backing field is public; this property adds the lock around it.
        /// </summary>
        public uint SerialNumber
        {
            get { lock (this.syncRoot) { return this.serialNumber; } }
            set { lock (this.syncRoot) { this.serialNumber = value; } }
        }
        /// <summary>
        /// Same lock-guarded access over the public gender field.
        /// </summary>
        public MachineGender Gender
        {
            get { lock (this.syncRoot) { return this.gender; } }
            set { lock (this.syncRoot) { this.gender = value; } }
        }
        /// <summary>
        /// FlagOne through FlagEleven each wrap their matching public field with the same
        /// lock-guarded get and set.
        /// </summary>
        public bool FlagOne
        {
            get { lock (this.syncRoot) { return this.flagOne; } }
            set { lock (this.syncRoot) { this.flagOne = value; } }
        }
        public bool FlagTwo
        {
            get { lock (this.syncRoot) { return this.flagTwo; } }
            set { lock (this.syncRoot) { this.flagTwo = value; } }
        }
        public bool FlagThree
        {
            get { lock (this.syncRoot) { return this.flagThree; } }
            set { lock (this.syncRoot) { this.flagThree = value; } }
        }
        public bool FlagFour
        {
            get { lock (this.syncRoot) { return this.flagFour; } }
            set { lock (this.syncRoot) { this.flagFour = value; } }
        }
        public bool FlagFive
        {
            get { lock (this.syncRoot) { return this.flagFive; } }
            set { lock (this.syncRoot) { this.flagFive = value; } }
        }
        public bool FlagSix
        {
            get { lock (this.syncRoot) { return this.flagSix; } }
            set { lock (this.syncRoot) { this.flagSix = value; } }
        }
        public bool FlagSeven
        {
            get { lock (this.syncRoot) { return this.flagSeven; } }
            set { lock (this.syncRoot) { this.flagSeven = value; } }
        }
        public bool FlagEight
        {
            get { lock (this.syncRoot) { return this.flagEight; } }
            set { lock (this.syncRoot) { this.flagEight = value; } }
        }
        public bool FlagNine
        {
            get { lock (this.syncRoot) { return this.flagNine; } }
            set { lock (this.syncRoot) { this.flagNine = value; } }
        }
        public bool FlagTen
        {
            get { lock (this.syncRoot) { return this.flagTen; } }
            set { lock (this.syncRoot) { this.flagTen = value; } }
        }
        public bool FlagEleven
        {
            get { lock (this.syncRoot) { return this.flagEleven; } }
            set { lock (this.syncRoot) { this.flagEleven = value; } }
        }
        /// <summary>
        /// Throttled, Filtered, Scaled and Clamped are plain lock-guarded flags with no link to the
        /// channel table.
        /// </summary>
        public bool Throttled
        {
            get { lock (this.syncRoot) { return this.throttled; } }
            set { lock (this.syncRoot) { this.throttled = value; } }
        }
        public bool Filtered
        {
            get { lock (this.syncRoot) { return this.filtered; } }
            set { lock (this.syncRoot) { this.filtered = value; } }
        }
        public bool Scaled
        {
            get { lock (this.syncRoot) { return this.scaled; } }
            set { lock (this.syncRoot) { this.scaled = value; } }
        }
        public bool Clamped
        {
            get { lock (this.syncRoot) { return this.clamped; } }
            set { lock (this.syncRoot) { this.clamped = value; } }
        }
    }
}
