using System;
using System.Reflection;
using System.Threading;
using VLCW;
using ShdMem;

namespace App {
    /// <summary>
    /// Reads machine status values from the VLCW shared memory block.
    /// </summary>
    public sealed partial class TelemetryReader : IMachineState, IDataEvents, IDisposable {
        /// <summary>
        /// The block VLCW.
        /// </summary>
        private byte[] block;
        private bool running;
        /// <summary>
        /// The VLCW structure properties.
        /// </summary>
        private readonly int channelCount;
        private readonly uint majorVersion;
        private readonly uint minorVersion;
        private readonly uint buildVersion;
        /// <summary>
        /// Synchronization object.
        /// </summary>
        private object syncRoot;
        private uint primaryCache;
        private uint secondaryCache;
        private uint lastPrimaryStatus;
        private uint lastSecondaryStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="TelemetryReader" /> class.
        /// </summary>
        /// <param name="channelSettings">The channel settings.</param>
        public TelemetryReader(IChannelSettings channelSettings) {
            // Create connection to VLCW shared memory and read the block.
            ringBuffer = new RingBuffer<ShdMem.VLCW_Shm>(10000, ShdMem.ShmClient.ControllerSvc);
            // The buffer is sized from the ring buffer's block size, so every read fits into it.
            block = new byte[ringBuffer.BlockSize];
            channelTable = new ChannelTable<VLCW.VLCWstruct>();

            settings = channelSettings;
            // The channel count is taken right after construction, before Load runs.
            channelCount = channelTable.Count;
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            // These hold the service's own assembly version for comparison with the firmware
            // parts. Build is compared with the firmware patch. A version part that is not set
            // reads as -1 and would wrap to uint.MaxValue in these casts.
            majorVersion = (uint)version.Major;
            minorVersion = (uint)version.Minor;
            buildVersion = (uint)version.Build;

            // syncRoot must exist before any property is used. Every getter locks on it, and a
            // null value would throw from Monitor.Enter.
            syncRoot = new object();
            // The first read fills block before the table is loaded. The table is loaded from this
            // buffer, so the read must come first.
            ringBuffer.Read(block, true);
            channelTable.Load(block);
            StartReload();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose() {
            // Dispose(true) runs before the finalizer is suppressed. If Dispose throws, the
            // finalizer stays registered.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region VLCW

        /// <summary>
        /// Occurs when the data is refreshed.
        /// </summary>
        private event System.EventHandler<UserInitiatedEventArgs> refreshed;
        /// <summary>
        /// This is an explicit interface implementation. Handlers are attached to the private field
        /// and are reachable only through IDataEvents.
        /// </summary>
        event System.EventHandler<UserInitiatedEventArgs> IDataEvents.UserPaused {
            add {
                refreshed += value;
            }

            remove {
                refreshed -= value;
            }
        }

        /// <summary>
        /// Occurs when the status changes.
        /// </summary>
        private event System.EventHandler<UserInitiatedEventArgs> statusChanged;
        /// <summary>
        /// As with Refreshed, subscribers reach this event only through IDataEvents.
        /// </summary>
        event System.EventHandler<UserInitiatedEventArgs> IDataEvents.UserResumed {
            add {
                statusChanged += value;
            }

            remove {
                statusChanged -= value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the shared memory buffer is ready.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the shared memory buffer is ready; otherwise, <c>false</c>.
        /// </value>
        public bool IsReady {
            get {
                var isReady = false;
                var taken = false;
                try {
                    // Monitor.Enter with the ref flag sets taken only once the lock is held. This
                    // lets the finally block release the lock only when it was actually acquired.
                    // The same pattern is repeated in every property below.
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // Readiness reflects only whether the ring buffer is attached. It says nothing
                    // about whether the loaded values are current.
                    isReady = ringBuffer.IsAttached;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return isReady;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader"/> is Buffer Write Status to true.
        /// </summary>
        /// <value>
        ///   <c>true</c> if buffer write status is set; otherwise, <c>false</c>.
        /// </value>
        public bool IsDegraded {
            get {
                // When EPID bit 0x400 is set, the instance reports degraded regardless of the
                // status word.
                if (IsFaulted)
                    return true;

                uint status;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // The status word lives under the channel name UNINITIALISED. Identifier
                    // returns the same raw word.
                    status = (uint)channelTable.GetValue("UNINITIALISED");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                // Only bit 0x10000000 of the UNINITIALISED word is checked here. All other bits
                // are ignored.
                if ((status & 0x10000000) != 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader"/> is IsBuffAvailable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if IsBuffAvailable; otherwise, <c>false</c>.
        /// </value>
        public bool IsAlarmActive {
            get {
                // When faulted, no alarm is ever reported, even if the status bits below are set.
                if (IsFaulted)
                    return false;

                uint status;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    status = (uint)channelTable.GetValue("UNINITIALISED");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                // Bits 0x01, 0x04 and 0x10 of the status word each raise the alarm on their own,
                // but only while the instance is not degraded.
                var processingActive = (status & 0x01) != 0;
                var readyToBall = (status & 0x04) != 0;
                var bufferReadActive = (status & 0x10) != 0;

                // IsDegraded reads the status word again and checks IsFaulted again. A reload in
                // between can make these checks disagree with the status value read above.
                if (IsDegraded == false)
                    if (processingActive || readyToBall || bufferReadActive)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader"/> is IsCycleActive.
        /// </summary>
        /// <value>
        ///   <c>true</c> if IsCycleActive; otherwise, <c>false</c>.
        /// </value>
        public bool IsInRange {
            get {
                bool isCycleActive = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // A ChannelId of -1 turns every archive/cycle window off. In that case the
                    // table is not read at all.
                    if ((int)settings.ChannelId == -1) {
                        isCycleActive = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // The archive id must match exactly, and the cycle must fall within
                        // start..end with both ends inclusive. If start is greater than end, the
                        // test never matches.
                        if (archieveId == settings.RangeArchiveId && cycleId >= settings.RangeCycleStart && cycleId <= settings.RangeCycleEnd) {
                            isCycleActive = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return isCycleActive;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader"/> is abort requested.
        /// </summary>
        /// <value>
        ///   <c>true</c> if abort requested; otherwise, <c>false</c>.
        /// </value>
        public bool IsLimitExceeded {
            get {
                var abortRequest = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (uint)channelTable.GetValue("CONTROLREQ");
                    // Bit 0x0800 of CONTROLREQ is checked. IsWarning uses the neighbouring bit
                    // 0x0400 of the same word.
                    abortRequest = (bitField & 0x0800) != 0;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return abortRequest;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is hold requested.
        /// </summary>
        /// <value>
        ///   <c>true</c> if hold requested; otherwise, <c>false</c>.
        /// </value>
        public bool IsWarning {
            get {
                var holdRequested = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (uint)channelTable.GetValue("CONTROLREQ");
                    // Bit 0x0400 of CONTROLREQ is checked, independent of bit 0x0800.
                    holdRequested = (bitField & 0x0400) != 0;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return holdRequested;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is end position step definition error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if end position step definition error; otherwise, <c>false</c>.
        /// </value>
        public bool IsNearTarget {
            get {
                var endPositionStepDefinitionError = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (int)channelTable.GetValue("EPID");
                    // This is true for EPID values 136 through 144 inclusive, that is 140 ± 4,
                    // compared as a signed int.
                    if (Math.Abs(bitField - 140) <= 4) {
                        endPositionStepDefinitionError = true;
                    }

                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return endPositionStepDefinitionError;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is extrusion step definition error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if extrusion step definition error; otherwise, <c>false</c>.
        /// </value>
        public bool IsNearZero {
            get {
                var extrusionStepDefinitionError = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (int)channelTable.GetValue("EPID");
                    // This is true for EPID values -4 through 4 inclusive, treating the field as
                    // signed.
                    if (Math.Abs(bitField) <= 4) {
                        extrusionStepDefinitionError = true;
                    }

                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return extrusionStepDefinitionError;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is feed not running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if feed not running; otherwise, <c>false</c>.
        /// </value>
        public bool IsManualOff {
            get {
                var feedNotRunning = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (uint)channelTable.GetValue("TABFL");
                    // A clear bit 0 means not running. Any value with bit 0 set, such as 3, counts
                    // as running.
                    feedNotRunning = (bitField & 0x1) == 0;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return feedNotRunning;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is catch cord not running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if catch cord not running; otherwise, <c>false</c>.
        /// </value>
        public bool IsAutoOff {
            get {
                var catchCordNotRunning = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (uint)channelTable.GetValue("TABCC");
                    // This uses the same bit-0 rule as IsManualOff, but applies it to TABCC.
                    catchCordNotRunning = (bitField & 0x1) == 0;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return catchCordNotRunning;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is draw not running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is draw not running; otherwise, <c>false</c>.
        /// </value>
        public bool IsStandby {
            get {
                var drawNotRunning = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (uint)channelTable.GetValue("TABML");
                    // This uses the same bit-0 rule, but applies it to TABML.
                    drawNotRunning = (bitField & 0x1) == 0;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return drawNotRunning;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the vacuum pump runs (bit 0x1000 of CONTROLREQ).
        /// </summary>
        public bool IsReserved {
            get {
                var fifteenIdentifier = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (uint)channelTable.GetValue("CONTROLREQ");
                    fifteenIdentifier = (bitField & 0x1000) != 0;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return fifteenIdentifier;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is burped.
        /// </summary>
        /// <value>
        ///   <c>true</c> if burped; otherwise, <c>false</c>.
        /// </value>
        public bool IsOverThreshold {
            get {
                var hasBend = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var burpVolume = (float)channelTable.GetValue("LASTBURPVOLUME");
                    // This compares strictly greater than 1.0, so a volume of exactly 1.0 gives
                    // false.
                    hasBend = burpVolume > 1.0f;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return hasBend;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is extruding.
        /// </summary>
        /// <value>
        ///   <c>true</c> if extruding; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled {
            get {
                // Bit 0x1000000 of EPID marks this state. The read is made without taking
                // syncRoot, unlike the other EPID reads.
                var isExtruding = ((uint)channelTable.GetValue("EPID") & 0x1000000) != 0;
                return isExtruding;
            }
        }

        /// <summary>
        /// Gets the mean extrusion pressure.
        /// </summary>
        /// <value>
        /// The mean extrusion pressure.
        /// </value>
        public float Voltage {
            get {
                float pressure = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    pressure = (float)channelTable.GetValue("MEAN_EXT_PRESSURE");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return pressure;
            }
        }

        /// <summary>
        /// Gets the last mean extrusion pressure.
        /// </summary>
        /// <value>
        /// The last mean extrusion pressure.
        /// </value>
        public float Current {
            get {
                float pressure = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    pressure = (float)channelTable.GetValue("MEAN_EXT_PRESSURE_L");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return pressure;
            }
        }

        /// <summary>
        /// Gets the mean extrusion pressure error.
        /// </summary>
        /// <value>
        /// The mean extrusion pressure error.
        /// </value>
        public float Temperature {
            get {
                float pressure = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    pressure = (float)channelTable.GetValue("MEAN_EXT_PRESSURE_ERR");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return pressure;
            }
        }

        /// <summary>
        /// Gets the last mean extrusion pressure error.
        /// </summary>
        /// <value>
        /// The last mean extrusion pressure error.
        /// </value>
        public int StatusCode {
            get {
                var pressureError = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    pressureError = (int)channelTable.GetValue("MEAN_EXT_PRESSURE_ERR_L");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return pressureError;
            }
        }

        /// <summary>
        /// Gets the valve transition step.
        /// </summary>
        /// <value>
        /// The valve transition step.
        /// </value>
        public int ErrorCount {
            get {
                var valveTransitionStep = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    valveTransitionStep = (int)channelTable.GetValue("VALVETRANS");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return valveTransitionStep;
            }
        }

        /// <summary>
        /// Gets the Viscosity.
        /// </summary>
        /// <value>
        /// The Viscosity.
        /// </value>
        public int Rpm {
            get {
                var viscosity = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // The float is truncated toward zero, not rounded. For example, 12.9 gives 12
                    // and -1.5 gives -1.
                    viscosity = (int)(float)channelTable.GetValue("LAST_VISC");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return viscosity;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has flash altered.
        /// </summary>
        /// <value>
        /// Always <c>false</c>.
        /// </value>
        public bool IsPending {
            get {
                // The lock is taken and released, but nothing is read, so the result is always
                // false.
                var flashAltered = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return flashAltered;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is feed menu partial update activated.
        /// </summary>
        /// <value>
        ///   Always <c>false</c>.
        /// </value>
        public bool IsLocked {
            get {
                // This always returns false. The lock guards no read.
                var FeedMenuPartialUpdateActivated = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return FeedMenuPartialUpdateActivated;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is draw menu partial update activated.
        /// </summary>
        /// <value>
        ///   Always <c>false</c>.
        /// </value>
        public bool IsCalibrated {
            get {
                // This always returns false, like IsLocked.
                var DrawMenuPartialUpdateActivated = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return DrawMenuPartialUpdateActivated;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is catch cord partial update activated.
        /// </summary>
        /// <value>
        ///   Always <c>false</c>.
        /// </value>
        public bool IsSynchronized {
            get {
                // This always returns false, like IsLocked.
                var CatchCordPartialUpdateActivated = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return CatchCordPartialUpdateActivated;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is archive in progress.
        /// </summary>
        /// <value>
        /// <c>true</c> if archive in progress; otherwise, <c>false</c>.
        /// </value>
        public bool HasValidData {
            get {
                var archiveInProgress = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        archiveInProgress = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        // A ChannelId of -1 disables the check. Otherwise the data counts as valid
                        // only when ARCFILEID is strictly below ValidArchiveLimit, so a limit of 0
                        // never gives true.
                        archiveInProgress = (archieveId < settings.ValidArchiveLimit) ? true : false;
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return archiveInProgress;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is cycling.
        /// </summary>
        /// <value>
        ///   <c>true</c> if cycling; otherwise, <c>false</c>.
        /// </value>
        public bool IsInOperatingWindow {
            get {
                var cycling = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        cycling = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // This uses the same inclusive window rule as IsInRange, but with the
                        // Operating settings.
                        if (archieveId == settings.OperatingArchiveId && cycleId >= settings.OperatingCycleStart && cycleId <= settings.OperatingCycleEnd) {
                            cycling = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return cycling;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current cycle lies in the second window.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the cycle lies in the second window; otherwise, <c>false</c>.
        /// </value>
        public bool IsInSecondWindow {
            get {
                var cyclingCode = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        cyclingCode = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // This uses the same inclusive window rule, but with the Second window
                        // settings.
                        if (archieveId == settings.SecondArchiveId && cycleId >= settings.SecondCycleStart && cycleId <= settings.SecondCycleEnd) {
                            cyclingCode = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return cyclingCode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current cycle lies in either window.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the cycle lies in either window; otherwise, <c>false</c>.
        /// </value>
        public bool IsInAnyWindow {
            get {
                bool inAnyWindow = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // Both window properties take syncRoot again on the same thread, which Monitor
                    // permits. The outer lock makes both checks see the same block. The second
                    // check is skipped when the first one matches.
                    if (IsInOperatingWindow || IsInSecondWindow) {
                        inAnyWindow = true;
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return inAnyWindow;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current cycle lies in the first band.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the cycle lies in the first band; otherwise, <c>false</c>.
        /// </value>
        public bool IsInFirstBand {
            get {
                bool identifier = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        identifier = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // This uses the inclusive window rule with the FirstBand settings.
                        if ((archieveId == settings.FirstBandArchiveId && cycleId >= settings.FirstBandCycleStart && cycleId <= settings.FirstBandCycleEnd)) {
                            identifier = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return identifier;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current cycle lies in the second band.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the cycle lies in the second band; otherwise, <c>false</c>.
        /// </value>
        public bool IsInSecondBand {
            get {
                bool isIdentifier = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        isIdentifier = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // This uses the inclusive window rule with the SecondBand settings.
                        if (archieveId == settings.SecondBandArchiveId && cycleId >= settings.SecondBandCycleStart && cycleId <= settings.SecondBandCycleEnd) {
                            isIdentifier = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return isIdentifier;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current cycle lies in the third band.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the cycle lies in the third band; otherwise, <c>false</c>.
        /// </value>
        public bool IsInThirdBand {
            get {
                bool turboStartupCycle = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        turboStartupCycle = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // This uses the inclusive window rule with the ThirdBand settings.
                        if (archieveId == settings.ThirdBandArchiveId && cycleId >= settings.ThirdBandCycleStart && cycleId <= settings.ThirdBandCycleEnd) {
                            turboStartupCycle = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return turboStartupCycle;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TelemetryReader" /> is purge or pre brew code.
        /// </summary>
        /// <value>
        ///   <c>true</c> if purge or pre brew code; otherwise, <c>false</c>.
        /// </value>
        public bool IsInAnyBand {
            get {
                bool PurgeOrPreBrew = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        PurgeOrPreBrew = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // These ranges are half-open: start is inclusive and end is exclusive. For
                        // example, with PrimaryCycleStart 10 and PrimaryCycleEnd 20, cycles 10..19
                        // match and cycle 20 does not. The second and third ranges both test
                        // against SecondaryArchiveId.
                        if ((archieveId == settings.PrimaryArchiveId && (cycleId >= settings.PrimaryCycleStart && cycleId < settings.PrimaryCycleEnd)) ||
                            (archieveId == settings.SecondaryArchiveId && (cycleId >= settings.SecondaryCycleStart && cycleId < settings.SecondaryCycleEnd)) ||
                            (archieveId == settings.SecondaryArchiveId && (cycleId >= settings.TertiaryCycleStart && cycleId < settings.TertiaryCycleEnd))
                            ) {
                            PurgeOrPreBrew = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return PurgeOrPreBrew;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is menu code.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is menu code; otherwise, <c>false</c>.
        /// </value>
        public bool IsFaulted {
            get {
                bool IsMenu = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    var bitField = (uint)channelTable.GetValue("EPID");
                    // Bit 0x400 of EPID decides this flag. IsDegraded and IsAlarmActive both check
                    // it first.
                    if ((bitField & 0x400) != 0) {
                        IsMenu = true;
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return IsMenu;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is normal ball code.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is normal ball code; otherwise, <c>false</c>.
        /// </value>
        public bool IsInUpperBand {
            get {
                bool IsNormalBall = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        IsNormalBall = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // This starts at PrimaryCycleEnd inclusive, so it picks up exactly the
                        // cycle that IsInAnyBand's primary range excludes. UpperCycleEnd is
                        // inclusive.
                        if ((archieveId == settings.PrimaryArchiveId && cycleId >= settings.PrimaryCycleEnd && cycleId <= settings.UpperCycleEnd)) {
                            IsNormalBall = true;
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return IsNormalBall;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is text codes.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is text codes; otherwise, <c>false</c>.
        /// </value>
        public bool IsInLowerBand {
            get {
                bool IsTextCode = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        IsTextCode = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        // Both ends of this range are inclusive, and the upper bound is
                        // SecondaryCycleLimit. With LowerCycleStart 5 and a limit of 9, cycles
                        // 5..9 match.
                        if (archieveId == settings.SecondaryArchiveId) {
                            if (cycleId >= settings.LowerCycleStart && cycleId <= settings.SecondaryCycleLimit) {
                                IsTextCode = true;
                            }
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return IsTextCode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current cycle lies in the middle band.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the cycle lies in the middle band; otherwise, <c>false</c>.
        /// </value>
        public bool IsInMidBand {
            get {
                bool textCodes = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    if ((int)settings.ChannelId == -1) {
                        textCodes = false;
                    } else {
                        var archieveId = (uint)channelTable.GetValue("ARCFILEID");
                        var cycleId = (uint)channelTable.GetValue("CYCLEID");
                        if (archieveId == settings.SecondaryArchiveId) {
                            // This shares SecondaryCycleLimit as the inclusive upper bound with
                            // IsInLowerBand. Only the start of the range differs.
                            if (cycleId >= settings.MidCycleStart && cycleId <= settings.SecondaryCycleLimit) {
                                textCodes = true;
                            }
                        }
                    }
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return textCodes;
            }
        }

        /// <summary>
        /// Gets the mean extrusion pressure requested.
        /// </summary>
        /// <value>
        /// The mean extrusion pressure requested.
        /// </value>
        public float Speed {
            get {
                var pressureTarget = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    pressureTarget = (float)channelTable.GetValue("MEAN_EXT_PRESSURE_REQ_L");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return pressureTarget;
            }
        }

        /// <summary>
        /// Gets the last profile.
        /// </summary>
        /// <value>
        /// The last profile.
        /// </value>
        public float Heading {
            get {
                var lastProfile = 0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    lastProfile = (float)channelTable.GetValue("LAST_PROFILE");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return lastProfile;
            }
        }

        /// <summary>
        /// Gets the side delay 1.
        /// </summary>
        /// <value>
        /// The side delay 1.
        /// </value>
        public float Altitude {
            get {
                float sideDelay = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    sideDelay = (float)channelTable.GetValue("SIDE_DELAY");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return sideDelay;
            }
        }

        /// <summary>
        /// Gets the side drift.
        /// </summary>
        /// <value>
        /// The side drift.
        /// </value>
        public double Distance {
            get {
                double sideDrift = 0.0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    double sideDelay = (float)channelTable.GetValue("SIDE_DELAY");
                    double turretPeriod = (float)channelTable.GetValue("TURRET_PERIOD");
                    // This is the product of TURRET_PERIOD and SIDE_DELAY, computed in double. For
                    // example, a period of 0.5 and a delay of 4 give 2.0. Both values are read
                    // under one lock, so they come from the same block.
                    sideDrift = turretPeriod * sideDelay;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return sideDrift;
            }
        }

        /// <summary>
        /// Gets the end drift.
        /// </summary>
        /// <value>
        /// The end drift.
        /// </value>
        public double Displacement {
            get {
                double endDrift = 0.0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    double endDelay = (float)channelTable.GetValue("END_DELAY");
                    double turretPeriod = (float)channelTable.GetValue("TURRET_PERIOD");
                    // This is the same product as Distance, but uses END_DELAY. For example, a
                    // period of 0.25 and a delay of 8 give 2.0.
                    endDrift = turretPeriod * endDelay;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return endDrift;
            }
        }

        /// <summary>
        /// Gets the Control to ball height.
        /// </summary>
        /// <value>
        /// The Control to ball height.
        /// </value>
        public float Latitude {
            get {
                var cbht = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    cbht = (float)channelTable.GetValue("CBHT");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return cbht;
            }
        }

        /// <summary>
        /// Gets the maximum extrusion pressure in candy step.
        /// </summary>
        /// <value>
        /// The maximum extrusion pressure in candy step.
        /// </value>
        public float Longitude {
            get {
                var maxPressure = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    maxPressure = (float)channelTable.GetValue("MAX_PRES");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return maxPressure;
            }
        }

        /// <summary>
        /// Gets the EPID value as a number.
        /// </summary>
        /// <value>
        /// The EPID value.
        /// </value>
        public float Bearing {
            get {
                var lastExtMeanProfile = 0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // EPID is read as an int and widened to float. Values above 2^24 in magnitude
                    // can lose their low bits in the float.
                    lastExtMeanProfile = (int)channelTable.GetValue("EPID");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return lastExtMeanProfile;
            }
        }

        /// <summary>
        /// Gets the value the control socket should be running at i.e. "mode".
        /// </summary>
        /// <value>
        /// The control  socket mode.
        /// </value>
        public uint LatestCount {
            get {
                uint socketMode = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    socketMode = (uint)channelTable.GetValue("SOCKETMODE");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return socketMode;
            }
        }

        /// <summary>
        /// Gets the current archive file identifier.
        /// </summary>
        /// <value>
        /// The archive file identifier.
        /// </value>
        public uint Counter {
            get {
                uint address = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    address = (uint)channelTable.GetValue("ARCFILEID");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return address;
            }
        }

        /// <summary>
        /// Gets the current cycle identifier.
        /// </summary>
        /// <value>
        /// The cycle identifier.
        /// </value>
        public uint Tally {
            get {
                uint address = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    address = (uint)channelTable.GetValue("CYCLEID");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return address;
            }
        }

        /// <summary>
        /// Gets the socket mode last read while the data was valid.
        /// </summary>
        /// <value>
        /// The cached socket mode.
        /// </value>
        public uint RecentCount {
            get {
                uint address = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // The cached socket mode is refreshed only while HasValidData is true.
                    // Otherwise the last cached value is returned, which is 0 until the first
                    // valid read. The nested properties take syncRoot again, which Monitor allows
                    // on the same thread.
                    if (HasValidData)
                        primaryCache = LatestCount;
                    address = primaryCache;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return address;
            }
        }

        /// <summary>
        /// Gets the archive file identifier last read while the data was valid.
        /// </summary>
        /// <value>
        /// The cached archive file identifier.
        /// </value>
        public uint RecentTotal {
            get {
                uint address = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // This works like RecentCount, but caches ARCFILEID. It keeps the last archive
                    // id seen below ValidArchiveLimit, or 0 if none has been seen yet.
                    if (HasValidData)
                        secondaryCache = Counter;
                    address = secondaryCache;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return address;
            }
        }

        /// <summary>
        /// Gets the target time to contact stage.
        /// </summary>
        /// <value>
        /// The target time to contact stage.
        /// </value>
        public uint Total {
            get {
                uint target = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    target = (uint)channelTable.GetValue("TARGETTTCS");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return target;
            }
        }

        /// <summary>
        /// Gets the ball temperature in 3 step.
        /// </summary>
        /// <value>
        /// The ball temperature in 3 step.
        /// </value>
        public float Ratio {
            get {
                float ball3StepTemperature = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    ball3StepTemperature = (float)channelTable.GetValue("ON3");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return ball3StepTemperature;
            }
        }

        /// <summary>
        /// Gets the feed target position.
        /// </summary>
        /// <value>
        /// The feed target position.
        /// </value>
        public uint Mask {
            get {
                uint position = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    position = (uint)channelTable.GetValue("FEED_TARGET_POS");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return position;
            }
        }

        /// <summary>
        /// Gets the flash signature.
        /// </summary>
        /// <value>
        /// The flash signature.
        /// </value>
        public uint Flags {
            get {
                uint signature = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    signature = (uint)(channelTable.GetValue("SGNTR"));
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return signature;
            }
        }

        /// <summary>
        /// Gets the flash signature combined with the feed target position.
        /// </summary>
        /// <value>
        /// The signature in the upper 32 bits and the feed target position in the lower 32 bits.
        /// </value>
        public ulong CombinedId {
            get {
                ulong signature = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // Both words are read under one lock, so the two halves come from the same
                    // loaded block.
                    var upperWord = (uint)channelTable.GetValue("SGNTR");
                    var lowerWord = (uint)channelTable.GetValue("FEED_TARGET_POS");
                    // The signature fills the upper 32 bits and the feed target position the lower
                    // 32 bits. For example, SGNTR 0x12 and FEED_TARGET_POS 0x34 give
                    // 0x0000001200000034. The upper word is widened to ulong before the shift,
                    // because shifting a uint by 32 would leave it unchanged.
                    signature = lowerWord | ((ulong)upperWord << 32);
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return signature;
            }
        }

        /// <summary>
        /// Gets the posture detected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [posture detected]; otherwise, <c>false</c>.
        /// </value>
        public bool IsNotMode {
            get {
                bool result = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // This is false only when the low two bits of the posture equal 01. The values
                    // 00, 10 and 11 all give true. Mode locks again on the same thread, which
                    // Monitor allows.
                    result = (Mode & 0x3) == 0x1 ? false : true;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the candy posture.
        /// </summary>
        /// <value>
        /// The candy posture.
        /// </value>
        public uint Mode {
            get {
                uint posture = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    posture = (uint)channelTable.GetValue("CANDY_POSTURE");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return posture;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is low pressure started.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is low pressure started; otherwise, <c>false</c>.
        /// </value>
        public bool IsExtended {
            get {
                var LowPressureStarted = false;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // This is true only when bit 0x4000000 of TWID is set. ExtendedFlags re-enters
                    // the same lock.
                    LowPressureStarted = (ExtendedFlags & 0x4000000) == 0x4000000;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return LowPressureStarted;
            }
        }

        /// <summary>
        /// Gets the low pressure TWID.
        /// </summary>
        /// <value>
        /// The low pressure TWID.
        /// </value>
        public uint ExtendedFlags {
            get {
                uint lowPressureTWID = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    lowPressureTWID = (uint)channelTable.GetValue("TWID");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return lowPressureTWID;
            }
        }

        /// <summary>
        /// Gets the raw buffer status word.
        /// </summary>
        /// <value>
        /// The buffer status word.
        /// </value>
        public uint Identifier {
            get {
                uint ceGTWID = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // This is the same word that IsDegraded and IsAlarmActive test bit by bit.
                    ceGTWID = (uint)(channelTable.GetValue("UNINITIALISED"));
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return ceGTWID;
            }
        }

        /// <summary>
        /// Gets the AWCH.
        /// </summary>
        /// <value>
        /// The AWCH.
        /// </value>
        public uint Revision {
            get {
                uint aWCH = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    aWCH = (uint)(channelTable.GetValue("AWCH"));
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return aWCH;
            }
        }


        /// <summary>
        /// Gets the epid.
        /// </summary>
        /// <value>
        /// The epid.
        /// </value>
        public uint Serial {
            get {
                uint epid = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    epid = (uint)channelTable.GetValue("EPID");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return epid;
            }
        }

        /// <summary>
        /// Gets the maximum difference between the current and final turret angles during cool down.
        /// </summary>
        /// <value>
        /// The cool down angle error.
        /// </value>
        public float Weight {
            get {
                float coolDownAngleError = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    coolDownAngleError = (float)channelTable.GetValue("COOL_DOWN_ANGLE_ERROR");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return coolDownAngleError;
            }
        }

        /// <summary>
        /// Gets the firmware major version.
        /// </summary>
        /// <value>
        /// The firmware major version.
        /// </value>
        public uint MajorIndex {
            get {
                uint majorIndex = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    float rawVersion = (float)channelTable.GetValue("COOL_DOWN_ANGLE_ERROR");
                    // The firmware parts are derived from the float read just above. Each index
                    // property decodes it separately, so Major, Minor and Patch can come from
                    // different reads.
                    var firmware = new FirmwareInfo(rawVersion);
                    majorIndex = firmware.FirmwareVersionMajor;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return majorIndex;
            }
        }

        /// <summary>
        /// Gets the low pressure start step.
        /// </summary>
        /// <value>
        /// The low pressure start step.
        /// </value>
        public uint Offset {
            get {
                uint lowPressureStartStep = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    lowPressureStartStep = (uint)channelTable.GetValue("LOW_PRESSURE_START");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return lowPressureStartStep;
            }
        }

        /// <summary>
        /// Gets the transfer mould actuation step.
        /// </summary>
        /// <value>
        /// The transfer mould actuation step.
        /// </value>
        public uint Interval {
            get {
                uint transferMouldActuationStep = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    transferMouldActuationStep = (uint)channelTable.GetValue("MOLD_TRANS_ACT_STEP");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return transferMouldActuationStep;
            }
        }

        /// <summary>
        /// Gets the marker flag.
        /// </summary>
        /// <value>
        /// The marker flag.
        /// </value>
        public uint Period {
            get {
                uint markerFlag = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    markerFlag = (uint)channelTable.GetValue("MRKR");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return markerFlag;
            }
        }

        /// <summary>
        /// Gets the ball temperature in 2 step.
        /// </summary>
        /// <value>
        /// The ball temperature in 2 step.
        /// </value>
        public float Gain {
            get {
                float firstTwoStepTemperature = 0.0f;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    firstTwoStepTemperature = (float)channelTable.GetValue("ON2");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return firstTwoStepTemperature;
            }
        }

        /// <summary>
        /// Gets the ball measurement state.
        /// </summary>
        /// <value>
        /// The ball measurement state.
        /// </value>
        public uint Index {
            get {
                uint ballMeasurementState = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    ballMeasurementState = (uint)channelTable.GetValue("BALLID");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return ballMeasurementState;
            }
        }

        /// <summary>
        /// Gets the ball sub step.
        /// </summary>
        /// <value>
        /// The ball sub step.
        /// </value>
        public uint Limit {
            get {
                uint ballSubStep = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    ballSubStep = (uint)channelTable.GetValue("BALLIDSTEP");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return ballSubStep;
            }
        }

        /// <summary>
        /// Gets the firmware minor version.
        /// </summary>
        /// <value>
        /// The firmware minor version.
        /// </value>
        public uint MinorIndex {
            get {
                uint minorIndex = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    float rawVersion = (float)channelTable.GetValue("COOL_DOWN_ANGLE_ERROR");
                    // The minor part comes from the same decoding as MajorIndex, but from its own
                    // read.
                    var firmware = new FirmwareInfo(rawVersion);
                    minorIndex = firmware.FirmwareVersionMinor;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return minorIndex;
            }
        }

        /// <summary>
        /// Gets the firmware patch version.
        /// </summary>
        /// <value>
        /// The firmware patch version.
        /// </value>
        public uint PatchIndex {
            get {
                uint patchIndex = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    float rawVersion = (float)channelTable.GetValue("COOL_DOWN_ANGLE_ERROR");
                    // The patch part is compared against the service build number in the version
                    // checks.
                    var firmware = new FirmwareInfo(rawVersion);
                    patchIndex = firmware.FirmwareVersionBuild;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return patchIndex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this service's version is older than the firmware version.
        /// </summary>
        /// <value>
        /// <c>true</c> if this service's version is older; otherwise, <c>false</c>.
        /// </value>
        public bool IsOlderThanRequired {
            get {
                // No lock is taken here. Each index property locks on its own, so the three
                // firmware parts may come from different block contents.
                bool timeUpdated = false;
                // This is a lexicographic compare of major, then minor, then build against the
                // firmware's major, minor and patch. It is true only when the service is strictly
                // older. For example, 2.3.4 against firmware 2.3.5 gives true, and 2.4.0 against
                // 2.3.9 gives false. Equal versions give false.
                if (majorVersion < MajorIndex) {
                    timeUpdated = true;
                } else if ((majorVersion == MajorIndex) && (minorVersion < MinorIndex)) {
                    timeUpdated = true;
                } else if ((majorVersion == MajorIndex) && (minorVersion == MinorIndex)) {
                    if (buildVersion < PatchIndex) {
                        timeUpdated = true;
                    }
                }

                return timeUpdated;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the firmware version and status are accepted.
        /// </summary>
        /// <value>
        /// <c>true</c> if accepted; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupported {
            get {
                bool supported = false;
                uint status = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // Only EPID is read under the lock here. MajorIndex, MinorIndex, PatchIndex,
                    // Offset and Period each take the lock again on their own. Because the block
                    // can be reloaded between those reads, the parts compared are not guaranteed
                    // to come from one snapshot.
                    status = (uint)channelTable.GetValue("EPID");
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                // The checks run in order and the first match wins. A newer service major or minor
                // version accepts at once. The build rule applies only when major and minor are
                // equal. The EPID flag 0x80 and the Offset/Period ranges are reached only when
                // none of the version branches matched.
                if (majorVersion > MajorIndex) {
                    supported = true;
                } else if ((majorVersion == MajorIndex) && (minorVersion > MinorIndex)) {
                    supported = true;
                } else if ((majorVersion == MajorIndex) && (minorVersion == MinorIndex) && (buildVersion > PatchIndex)) {
                    // With all three version parts equal up to this point, the service build must
                    // be strictly higher than the firmware patch. An even build is accepted
                    // outright. An odd build is refused only when the patch sits exactly one below
                    // it. For example, build 6 with patch 5 is accepted, build 7 with patch 4 is
                    // accepted, and build 7 with patch 6 is refused.
                    supported = (buildVersion % 2 == 0) || (PatchIndex != (buildVersion - 1));
                } else if ((status & 0x80) != 0) {
                    supported = true;
                } else if (((Offset > 0) && (Offset < 271)) || ((Period > 0) && (Period < 46343))) {
                    supported = true;
                }

                return supported;
            }
        }

        /// <summary>
        /// Gets the feed crc status bmp.
        /// </summary>
        /// <value>
        /// The feed crc status bmp.
        /// </value>
        public uint PrimaryStatus {
            get {
                uint status = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    status = (uint)channelTable.GetValue("SOFTWARE_STATUS_BMP");
                    // The cached copy is updated only when bit 0x2 is set. The live word is
                    // returned either way, and the cached value stays 0 until such a word has been
                    // read.
                    if ((status & 0x2) > 0)
                        lastPrimaryStatus = status;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return status;
            }
        }

        /// <summary>
        /// Gets the draw crc status bmp.
        /// </summary>
        /// <value>
        /// The draw crc status bmp.
        /// </value>
        public uint SecondaryStatus {
            get {
                uint status = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    status = (uint)channelTable.GetValue("SOFTWARE_STATUS_BMP_L");
                    // This follows the same rule as PrimaryStatus, but for the secondary word.
                    // Only words with bit 0x2 set are kept.
                    if ((status & 0x2) > 0)
                        lastSecondaryStatus = status;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return status;
            }
        }

        /// <summary>
        /// Gets the last  feed crc status bmp.
        /// </summary>
        /// <value>
        ///  The last feed crc status bmp.
        /// </value>
        public uint CachedPrimaryStatus {
            get {
                uint status = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // This returns the last primary word seen with bit 0x2 set, as recorded by
                    // PrimaryStatus. It is never refreshed from the block here.
                    status = lastPrimaryStatus;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return status;
            }
        }

        /// <summary>
        /// Gets the last draw crc status bmp.
        /// </summary>
        /// <value>
        /// The last draw crc status bmp.
        /// </value>
        public uint CachedSecondaryStatus {
            get {
                uint status = 0;
                var taken = false;
                try {
                    System.Threading.Monitor.Enter(syncRoot, ref taken);
                    // This returns the last secondary word seen with bit 0x2 set. It changes only
                    // when SecondaryStatus is read.
                    status = lastSecondaryStatus;
                } finally {
                    if (taken)
                        System.Threading.Monitor.Exit(syncRoot);
                }

                return status;
            }
        }

    }
    #endregion
}
