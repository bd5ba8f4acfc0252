/*
 * Tracks one CMB job file and packages its data for controller messaging. CmbJobTracker parses the
 * job name and version from the file name and accepts the file only if its header version matches
 * the expected one. It copies header values into readonly fields and resets the shared machine
 * settings stamps to "not set" sentinels. It then derives elapsed time, status and phase durations
 * from those stamps and from pause bookkeeping read under syncRoot. MessageBuffer and ControlBlock
 * are fixed 16-slot records addressed by named indices, StatusLabels holds command labels, and
 * ResultRetriever keeps retrieval state behind its own lock.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using SoloCommon;
using SoloController;

namespace App
{
    public sealed partial class CmbJobTracker : IDisposable
    {
        /// <summary>
        /// Expects names like Bracket_@_(owner=ops)(ver=12).cmb.gz, where the first group captures
        /// Bracket and the version group captures 12. Group names come from resource strings, so
        /// the constructor looks groups up by the same keys. The first group is greedy, so it
        /// extends to the last _@_(owner= that still lets the rest match.
        /// </summary>
        private static readonly string FileNamePattern = @"(?<" + ResourceStrings.Get(37761) + @">([\w\W]+))_@_\(owner=(?<Owner>([\w\W]+))\)\(ver=(?<" + ResourceStrings.Get(37776) + @">(\d+))\)(.cmb.gz|.cmb)";
        /// <summary>
        /// Static count of trackers constructed in this process. It is incremented only after the
        /// header check passes, so rejected files are not counted.
        /// </summary>
        private static int instanceCount = 0;
        
        private readonly string filePath;
        private readonly string fileBaseName;
        private readonly string jobName;
        private readonly string version;

        #region members from Batch (Job) Header

        private readonly int cartridgeOnSeconds;
        private readonly double estimatedTicks;
        private readonly double searchTicks;

        private readonly string startDate;
        private readonly string creationDate;
        private readonly string duration;
        private readonly string firmwareVersion;
        private readonly int serpentineCount;
        private readonly double modelMagnitude;
        private readonly double supportMagnitude;
        private readonly double sideEdgesEstimateTicks;
        private readonly double waypointSearchTicks;
        private readonly double patternMatchTime;
        private readonly double processTime;
        private readonly string owner;
        private readonly string batchName;

        /// <summary>
        /// Entries as returned by the reader; JobInfo hands out copies rather than this array.
        /// </summary>
        private readonly string[] entries;

        #endregion

        /// <summary>
        /// MinValue means no pause is in progress; ElapsedTime and RemainingTime then use the end
        /// time or the current time instead.
        /// </summary>
        private DateTime pauseStart = DateTime.MinValue;
        /// <summary>
        /// Total paused time, subtracted from the reference time when durations are computed.
        /// </summary>
        private TimeSpan pausedTotal = TimeSpan.Zero;
        /// <summary>
        /// Final status text once a job has completed or been canceled; null or empty means not yet
        /// settled.
        /// </summary>
        private string cachedStatus;
        /// <summary>
        /// Held whenever pauseStart, pausedTotal and cachedStatus are read, and whenever
        /// cachedStatus is written, in this class.
        /// </summary>
        private object syncRoot = new object();

        private readonly IDataEvents dataEvents;
        private readonly IMachineSettings settings;

        static CmbJobTracker()
        {
        }

        private CmbJobTracker()
        {
        }

        public CmbJobTracker(string path, IDataEvents events, IMachineSettings machineSettings)
        {
            dataEvents = events;
            settings = machineSettings;
            filePath = path;
            fileBaseName = Path.GetFileNameWithoutExtension(path);
            // IgnoreCase lets the extension and the owner and ver tags match in any letter case.
            var regex = new System.Text.RegularExpressions.Regex(FileNamePattern, RegexOptions.IgnoreCase);
            var match = regex.Match(Path.GetFileName(path));
            // On no match, the whole base name becomes the job name and version is empty. For
            // Part.cmb.gz, GetFileNameWithoutExtension strips only .gz, giving a job name of
            // Part.cmb.
            if (match.Success)
            {
                jobName = match.Groups[ResourceStrings.Get(37761)].Value;
                version = match.Groups[ResourceStrings.Get(37776)].Value;
            }
            else
            {
                jobName = fileBaseName;
                version = String.Empty;
            }

            // Opened before any header field is set. If the version check below fails, the
            // constructor throws, so no settings reset or event subscription happens.
            CMBReader reader = new CMBReader(filePath);

            // Compared as strings. A non-string header entry becomes null through "as" and fails
            // the equality, which leads to CMBNotMojoException.
            if (string.Equals(reader.Header["MojoVersion"] as string, Common.Properties.Message.MojoVersion))
            {
                // These casts are unboxing conversions, so each header entry must hold exactly the
                // cast type; a boxed int read as double throws InvalidCastException.
                double dblTicks = (double)reader.Header["ModelEngineCartridgeOnSeconds"];
                double dblIntTicks = dblTicks;

                // Clamps to Int32.MaxValue before the int cast: 3.0e9 becomes 2147483647, while
                // 1234.7 truncates to 1234.
                cartridgeOnSeconds = (dblIntTicks < Int32.MaxValue) ? (int)dblIntTicks : Int32.MaxValue;

                // estimatedTicks and sideEdgesEstimateTicks read the same header key, as do
                // searchTicks and waypointSearchTicks, so each pair always holds equal values.
                estimatedTicks = (double)reader.Header["MapSideEdgesEstimateLengthTicks"];
                searchTicks = (double)reader.Header["MapAreaMinimumWaypointsSearchDurationTicks"];

                startDate = (string)reader.Header["JobStartDate"];
                creationDate = (string)reader.Header["JobCreationDate"];
                duration = (string)reader.Header["ModelEngineCartridgeOnDuration"];
                firmwareVersion = (string)reader.Header["MojoVersion"];
                serpentineCount = (int)reader.Header["SerpentineCount"];
                modelMagnitude = (double)reader.Header["ModelMagnitude"];
                supportMagnitude = (double)reader.Header["SupportMagnitude"];
                sideEdgesEstimateTicks = (double)reader.Header["MapSideEdgesEstimateLengthTicks"];
                waypointSearchTicks = (double)reader.Header["MapAreaMinimumWaypointsSearchDurationTicks"];
                patternMatchTime = (double)reader.Header["MapConfigAndProcessWaypoints"];
                processTime = (double)reader.Header["MaxZ"];
                owner = (string)reader.Header["JobOwner"];
                batchName = (string)reader.Header["JobName"];
                entries = reader.Entries;
            }
            else
            {
                throw new SoloCommon.CMBNotMojoException(ResourceStrings.Get(37787));
            }

            instanceCount++;

            // Resets the shared settings to sentinels. The getters below treat MinValue stamps and
            // -1 seconds as "not set", so a new job starts with zero durations and the default
            // status.
            if (settings != null)
            {
                settings.Result = SoloErrorCode.Success;
                settings.FirstStamp = DateTime.MinValue;
                settings.FirstModelSeconds = -1.0;
                settings.FirstSupportSeconds = -1.0;
                settings.SecondStamp = DateTime.MinValue;
                settings.SecondModelSeconds = -1.0;
                settings.SecondSupportSeconds = -1.0;
                settings.ThirdStamp = DateTime.MinValue;
                settings.ThirdModelSeconds = -1.0;
                settings.ThirdSupportSeconds = -1.0;
            }
            else
            {
                Log.Write(Log.Category.eError, ResourceStrings.Get(37854));
            }

            // Pause and resume handlers are attached only when an event source exists; otherwise
            // an error is logged and the handlers stay unattached.
            if (dataEvents != null)
            {
                dataEvents.UserPaused += new EventHandler<UserInitiatedEventArgs>(OnUserPaused);
                dataEvents.UserResumed += new EventHandler<UserInitiatedEventArgs>(OnUserResumed);
            }
            else
            {
                Log.Write(Log.Category.eError, ResourceStrings.Get(37967));
            }
        }

        public void Dispose()
        {
            // Dispose(true) performs the cleanup, then SuppressFinalize tells the GC to skip
            // finalizing this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public SoloController.JobInfo JobInfo
        {
            get
            {
                // Builds a fresh snapshot on every call. Header fields are readonly after
                // construction, so they are copied without taking the lock.
                SoloController.JobInfo info = new SoloController.JobInfo();
                info.JobName = jobName;
                info.Version = version;
                info.CartridgeOnSeconds = cartridgeOnSeconds;
                info.EstimatedTicks = estimatedTicks;
                info.SearchTicks = searchTicks;
                info.StartDate = startDate;
                info.CreationDate = creationDate;
                info.Duration = duration;
                info.FirmwareVersion = firmwareVersion;
                info.SerpentineCount = serpentineCount;
                info.ModelMagnitude = modelMagnitude;
                info.SupportMagnitude = supportMagnitude;
                info.SideEdgesEstimateTicks = sideEdgesEstimateTicks;
                info.WaypointSearchTicks = waypointSearchTicks;
                info.PatternMatchTime = patternMatchTime;
                info.ProcessTime = processTime;
                info.Owner = owner;
                info.BatchName = batchName;
                // Cloned so callers cannot change this tracker's array; the string elements
                // themselves are immutable.
                info.Entries = (string[])entries.Clone();
                bool lockTaken = false;
                object lockObject = null;
                try
                {
                    // Time and status values are read together under syncRoot so they form one
                    // consistent set. The getters called here take the same lock again, which
                    // Monitor allows because it is reentrant for the owning thread.
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    info.InstanceCount = instanceCount;
                    info.EndTime = EndTime;
                    info.ElapsedTime = ElapsedTime;
                    info.StartTime = StartTime;
                    info.Status = StatusText;
                    info.FirstPhaseSeconds = FirstPhaseSeconds;
                    info.SecondPhaseSeconds = SecondPhaseSeconds;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                return info;
            }
        }

        /// <summary>
        /// Placeholder for when no job is loaded. Times use MinValue and Zero, numbers are 0 and
        /// text fields use resource strings, matching the "not set" conventions of the live
        /// getters.
        /// </summary>
        public static SoloController.JobInfo EmptyJobInfo
        {
            get
            {
                SoloController.JobInfo info = new SoloController.JobInfo();
                info.JobName = string.Empty;
                info.InstanceCount = 0;
                info.Version = ResourceStrings.Get(37360);
                info.EndTime = DateTime.MinValue;
                info.ElapsedTime = TimeSpan.Zero;
                info.StartTime = DateTime.MinValue;
                info.Status = ResourceStrings.Get(37375);
                info.FirstPhaseSeconds = 0.0;
                info.SecondPhaseSeconds = 0.0;
                info.CartridgeOnSeconds = 0;
                info.EstimatedTicks = 0.0;
                info.SearchTicks = 0.0;
                info.StartDate = ResourceStrings.Get(37390);
                info.CreationDate = ResourceStrings.Get(37405);
                info.Duration = ResourceStrings.Get(37414);
                info.FirmwareVersion = ResourceStrings.Get(37414);
                info.SerpentineCount = 0;
                info.ModelMagnitude = 0.0;
                info.SupportMagnitude = 0.0;
                info.SideEdgesEstimateTicks = 0.0;
                info.WaypointSearchTicks = 0.0;
                info.PatternMatchTime = 0.0;
                info.ProcessTime = 0.0;
                info.Owner = string.Empty;
                info.BatchName = ResourceStrings.Get(37421);
                info.Entries = new string[] { ResourceStrings.Get(37360) };
                return info;
            }
        }

        /// <summary>
        /// ThirdStamp is the end of the span used by ElapsedTime and is reported in local time.
        /// MinValue passes through unchanged to mean "not set".
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                // With no settings object, the end time is treated as not set.
                DateTime stamp = settings != null ? settings.ThirdStamp : DateTime.MinValue;
                if (stamp != DateTime.MinValue)
                {
                    stamp = stamp.ToLocalTime();
                }
                return stamp;
            }
        }

        public TimeSpan ElapsedTime
        {
            get
            {
                TimeSpan result = TimeSpan.Zero;
                DateTime third = settings != null ? settings.ThirdStamp : DateTime.MinValue;
                DateTime second = settings != null ? settings.SecondStamp : DateTime.MinValue;
                // Until ThirdStamp is set, the span runs to the current UTC time, so elapsed time
                // keeps growing.
                DateTime reference = third == DateTime.MinValue ? DateTime.UtcNow : third;
                bool lockTaken = false;
                object lockObject = null;
                try
                {
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    // An active pause freezes the reference at the pause start, even when
                    // ThirdStamp is set; all earlier paused time is then subtracted.
                    if (pauseStart != DateTime.MinValue)
                    {
                        reference = pauseStart;
                    }
                    reference = reference - pausedTotal;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                // Example: with SecondStamp 10:00, no end stamp, now 10:30, pausedTotal 5 min and
                // no active pause, the result is 10:25 − 10:00 = 25 min. If paused since 10:20, it
                // is 10:15 − 10:00 = 15 min. An unset start, or a reference at or before it,
                // yields zero rather than a negative span.
                if (second != DateTime.MinValue && reference > second)
                {
                    result = reference - second;
                }
                return result;
            }
        }

        public TimeSpan RemainingTime
        {
            get
            {
                // Computed like ElapsedTime but measured from FirstStamp instead of SecondStamp,
                // giving the time since the first stamp minus paused time.
                TimeSpan result = TimeSpan.Zero;
                DateTime third = settings != null ? settings.ThirdStamp : DateTime.MinValue;
                DateTime first = settings != null ? settings.FirstStamp : DateTime.MinValue;
                DateTime reference = third == DateTime.MinValue ? DateTime.UtcNow : third;
                bool lockTaken = false;
                object lockObject = null;
                try
                {
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    if (pauseStart != DateTime.MinValue)
                    {
                        reference = pauseStart;
                    }
                    reference = reference - pausedTotal;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                // Example: FirstStamp 09:50, end 10:40 and pausedTotal 10 min give 10:30 − 09:50 =
                // 40 min; an unset FirstStamp gives zero.
                if (first != DateTime.MinValue)
                {
                    if (reference > first)
                    {
                        result = reference - first;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// StartTime comes from SecondStamp, the same stamp that ElapsedTime uses as its start point.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                DateTime stamp = settings != null ? settings.SecondStamp : DateTime.MinValue;
                if (stamp != DateTime.MinValue)
                {
                    stamp = stamp.ToLocalTime();
                }
                return stamp;
            }
        }

        public string StatusText
        {
            get
            {
                bool cacheResult = false;
                // Default text while the job has no end stamp; it is never cached.
                string text = ResourceStrings.Get(37428);
                DateTime stamp;
                bool lockTaken = false;
                object lockObject = null;
                try
                {
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    // Once a completed or canceled text has been cached, it is returned without
                    // consulting settings again.
                    if (string.IsNullOrEmpty(cachedStatus))
                    {
                        // A null settings object yields MinValue, so settings is never
                        // dereferenced below in that case.
                        stamp = settings == null ? DateTime.MinValue : settings.ThirdStamp;
                        if (stamp != DateTime.MinValue)
                        {
                            // Completed is checked before canceled, so a job flagged as both
                            // reports completed.
                            if (settings.IsCompleted)
                            {
                                text = ResourceStrings.Get(37451);
                                cacheResult = true;
                            }
                            else if (settings.IsCanceled)
                            {
                                text = ResourceStrings.Get(37462);
                                cacheResult = true;
                            }
                            else
                            {
                                // An end stamp without a completed or canceled flag gives this
                                // text uncached, so the next call re-examines settings.
                                text = ResourceStrings.Get(37375);
                            }
                        }
                        if (cacheResult)
                        {
                            cachedStatus = text;
                        }
                    }
                    else
                    {
                        text = cachedStatus;
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                return text;
            }
        }

        public double FirstPhaseSeconds
        {
            get
            {
                double result = 0.0;
                double current = settings != null ? settings.SecondModelSeconds : -1.0;
                double baseline = settings != null ? settings.ModelBaselineSeconds : -1.0;
                // Only a positive second model reading above a positive model baseline gives a
                // result: 120 and 45 yield 75, while the -1 sentinel in either value gives 0.
                if (current > 0.0 && baseline > 0.0 && baseline < current)
                {
                    result = current - baseline;
                }
                return result;
            }
        }

        public double SecondPhaseSeconds
        {
            get
            {
                double result = 0.0;
                // Same rule as FirstPhaseSeconds, using the second support reading against the
                // support baseline.
                double current = settings != null ? settings.SecondSupportSeconds : -1.0;
                double baseline = settings != null ? settings.SupportBaselineSeconds : -1.0;
                if (current > 0.0 && baseline > 0.0 && baseline < current)
                {
                    result = current - baseline;
                }
                return result;
            }
        }

        public double FirstStageSeconds
        {
            get
            {
                double result = 0.0;
                // Uses the first model reading instead of the second; the nested checks apply the
                // same positive-and-increasing rule.
                double current = settings != null ? settings.FirstModelSeconds : -1.0;
                double baseline = settings != null ? settings.ModelBaselineSeconds : -1.0;
                if (current > 0.0)
                {
                    if (baseline > 0.0 && baseline < current)
                    {
                        result = current - baseline;
                    }
                }
                return result;
            }
        }

        public double SecondStageSeconds
        {
            get
            {
                double result = 0.0;
                // Uses the first support reading against the support baseline, with the same
                // positive-and-increasing rule.
                double current = settings != null ? settings.FirstSupportSeconds : -1.0;
                double baseline = settings != null ? settings.SupportBaselineSeconds : -1.0;
                if (current > 0.0 && baseline > 0.0 && baseline < current)
                {
                    result = current - baseline;
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Sixteen 32-bit words addressed by LevelIndex. The opcode and the event code share one word,
    /// so setting either one changes what the other reports.
    /// </summary>
    public sealed class MessageBuffer : System.ICloneable
    {
        private readonly uint[] words;

        public MessageBuffer()
        {
            // A default instance has all 16 words set to zero.
            words = new uint[16];
        }

        /// <summary>
        /// Reads at most 64 bytes (16 words); a null array throws NullReferenceException at
        /// data.Length.
        /// </summary>
        public MessageBuffer(byte[] data)
        {
            words = new uint[16];
            byte[] word = new byte[4];
            int maxBytes = 64;
            // Bytes beyond the 64th are ignored.
            int count = data.Length < maxBytes ? data.Length : maxBytes;
            int index = 0;
            int position = 1;
            int wordIndex = 0;
            while (index < count)
            {
                // Each group of four bytes fills word[3], word[2], word[1] and word[0] in turn. On
                // a little-endian machine ToUInt32 therefore reads them big-endian, so 12 34 56 78
                // becomes 0x12345678.
                word[4 - position] = data[index];
                // A word is stored only once four bytes are collected, so a trailing partial group
                // is not stored. For example, 10 bytes fill words 0 and 1, and the remaining words
                // stay zero.
                if (position == 4)
                {
                    // Reset to 0 and incremented below, so the next byte again lands in word[3].
                    position = 0;
                    words[wordIndex++] = BitConverter.ToUInt32(word, 0);
                }
                position++;
                index++;
            }
        }

        private MessageBuffer(MessageBuffer other)
        {
            // The array is copied so the clone and the original can change independently.
            words = (uint[])other.words.Clone();
        }

        public object Clone()
        {
            return new MessageBuffer(this);
        }

        public int Header
        {
            get
            {
                // The uint and int casts keep the bit pattern, so 0xFFFFFFFF reads as -1.
                return (int)words[(int)LevelIndex.eInstanceHandle];
            }
            set
            {
                words[(int)LevelIndex.eInstanceHandle] = (uint)(int)value;
            }
        }

        public SoloController.OpCode OpCode
        {
            get
            {
                int value = (int)words[(int)LevelIndex.eOpcodeOrEventCode];
                // Values that are not defined OpCode members map to eReserved rather than to an
                // out-of-range enum value.
                SoloController.OpCode code = Enum.IsDefined(typeof(SoloController.OpCode), value) ? (SoloController.OpCode)value : SoloController.OpCode.eReserved;
                return code;
            }
            set
            {
                words[(int)LevelIndex.eOpcodeOrEventCode] = (uint)(int)value;
            }
        }

        public SoloController.EventCode EventCode
        {
            get
            {
                int value = (int)words[(int)LevelIndex.eOpcodeOrEventCode];
                // Reads the same word as OpCode; undefined values map to eUnknown.
                SoloController.EventCode code = Enum.IsDefined(typeof(SoloController.EventCode), value) ? (SoloController.EventCode)value : SoloController.EventCode.eUnknown;
                return code;
            }
            set
            {
                words[(int)LevelIndex.eOpcodeOrEventCode] = (uint)(int)value;
            }
        }

        public SoloController.ErrorCode ErrorCode
        {
            get
            {
                int value = (int)words[(int)LevelIndex.eErrorCode];
                // Undefined values map to eError.
                SoloController.ErrorCode code = Enum.IsDefined(typeof(SoloController.ErrorCode), value) ? (SoloController.ErrorCode)value : SoloController.ErrorCode.eError;
                return code;
            }
            set
            {
                words[(int)LevelIndex.eErrorCode] = (uint)(int)value;
            }
        }

        public bool IsStatusEvent
        {
            get
            {
                bool result = false;
                // Background conditional faults and warnings count only when Header carries the
                // background conditional event type; the other listed event codes count regardless
                // of Header.
                if ((EventCode == SoloController.EventCode.eBackgroundConditionalTestFault ||
                    EventCode == SoloController.EventCode.eBackgroundConditionalTestWarning) &&
                    Header == (int)EventType.eBackgroundConditional)
                {
                    result = true;
                }
                else if (EventCode == SoloController.EventCode.eModelEngineStatusUpdate || EventCode == SoloController.EventCode.eSupportEngineStatusUpdate)
                {
                    result = true;
                }
                else if (EventCode == SoloController.EventCode.eCalibrationEvent)
                {
                    result = true;
                }
                else if (EventCode == SoloController.EventCode.eVersionInfoEvent)
                {
                    result = true;
                }
                else if (EventCode == SoloController.EventCode.eFindZHomeEvent)
                {
                    result = true;
                }
                return result;
            }
        }

        public uint this[int index]
        {
            get
            {
                // Raw access to any of the 16 words; an index outside 0–15 throws
                // IndexOutOfRangeException.
                return words[index];
            }
            set
            {
                words[index] = value;
            }
        }

        public uint this[LevelIndex index]
        {
            get
            {
                return words[(int)index];
            }
            set
            {
                words[(int)index] = value;
            }
        }
    }

    public static class StatusLabels
    {
        /// <summary>
        /// Seventeen labels in the order Cmds_0 to Cmds_16, so each label's position matches its
        /// resource suffix; the values are read once when the class is initialized.
        /// </summary>
        private static string[] labels = new string[]
        {
            AppMessages.Cmds_0,
            AppMessages.Cmds_1,
            AppMessages.Cmds_2,
            AppMessages.Cmds_3,
            AppMessages.Cmds_4,
            AppMessages.Cmds_5,
            AppMessages.Cmds_6,
            AppMessages.Cmds_7,
            AppMessages.Cmds_8,
            AppMessages.Cmds_9,
            AppMessages.Cmds_10,
            AppMessages.Cmds_11,
            AppMessages.Cmds_12,
            AppMessages.Cmds_13,
            AppMessages.Cmds_14,
            AppMessages.Cmds_15,
            AppMessages.Cmds_16,
        };
    }

    public sealed partial class ResultRetriever : System.IDisposable
    {
        /// <summary>
        /// Number of results requested at construction.
        /// </summary>
        uint requestedCount;
        uint availableCount;
        uint retrievedCount;
        /// <summary>
        /// Current and previous retrieval step; state is read under syncRoot by the properties
        /// below.
        /// </summary>
        PRRtState state;
        PRRtState previousState;
        IConfigSink configSink;
        IUploadCommands uploadCommands;
        bool cancelRequested;
        /// <summary>
        /// Starts as eUnknown.
        /// </summary>
        ErrorCode lastErrorCode = ErrorCode.eUnknown;
        SoloErrorCode outcome;
        object syncRoot = new object();
        /// <summary>
        /// Five states; IsReady is false only in Complete and Failed.
        /// </summary>
        enum PRRtState : int
        {
            Idle = 0,
            GetNumAvailableResults,
            RetrieveResult,
            Complete,
            Failed
        }

        /// <summary>
        /// Stores the requested count and collaborators; state starts at Idle (value 0) and
        /// cancelRequested starts false.
        /// </summary>
        public ResultRetriever(uint count, IConfigSink sink, IUploadCommands commands)
        {
            requestedCount = count;
            configSink = sink;
            uploadCommands = commands;
        }

        public bool HasFailed
        {
            get
            {
                bool result = false;
                bool lockTaken = false;
                object lockObject = null;
                try
                {
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    // Read under syncRoot, the same lock the other state readers take.
                    result = state == PRRtState.Failed;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                return result;
            }
        }

        public bool IsReady
        {
            get
            {
                object lockObject = null;
                bool result = false;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    // True in Idle and while counting or retrieving; false once Complete or
                    // Failed.
                    result = (state == PRRtState.Idle ||
                            state == PRRtState.RetrieveResult ||
                            state == PRRtState.GetNumAvailableResults);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                return result;
            }
        }

        public SoloErrorCode Outcome
        {
            get
            {
                SoloErrorCode result = SoloErrorCode.Success;
                bool lockTaken = false;
                object lockObject = null;
                try
                {
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    // Copied under syncRoot and returned after the lock is released.
                    result = outcome;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                return result;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sixteen ControlParam slots addressed by ChannelIndex, with typed properties for the handle,
    /// command, response and two parameter slots.
    /// </summary>
    public sealed class ControlBlock : System.ICloneable
    {
        private SoloController.ControlParam[] parameters;

        public ControlBlock()
        {
            // Sixteen slots, each holding the default ControlParam value.
            parameters = new ControlParam[16];
        }

        public ControlBlock(SoloController.ControlParam[] values)
        {
            // Exactly 16 values are required: any other length throws ArgumentException, and a
            // null array throws NullReferenceException at values.Length.
            if (values.Length != 16)
            {
                throw new System.ArgumentException(ResourceStrings.Get(41858));
            }
            // Copied so later changes to the caller's array do not reach this block.
            parameters = (SoloController.ControlParam[])values.Clone();
        }

        private ControlBlock(ControlBlock other)
        {
            parameters = (SoloController.ControlParam[])other.parameters.Clone();
        }

        public object Clone()
        {
            return new ControlBlock(this);
        }

        public SoloController.ControlParam this[int index]
        {
            get
            {
                // Read-only; slots change only through the typed setters, which replace the whole
                // element.
                return parameters[index];
            }
        }

        public SoloController.ControlParam this[ChannelIndex index]
        {
            get
            {
                return parameters[(int)index];
            }
        }

        public int Setting0
        {
            get
            {
                return (int)parameters[(int)ChannelIndex.eInstanceHandle].iValue;
            }
            set
            {
                // Stores a new ControlParam built from the int rather than editing the existing
                // one.
                parameters[(int)ChannelIndex.eInstanceHandle] = new SoloController.ControlParam((int)value);
            }
        }

        public OpCode Command
        {
            get
            {
                // The slot's iValue is cast to OpCode without a defined-value check, so any
                // integer passes through.
                return (OpCode)parameters[(int)ChannelIndex.eOpcodeOrEventCode].iValue;
            }
            set
            {
                parameters[(int)ChannelIndex.eOpcodeOrEventCode] = new SoloController.ControlParam((int)value);
            }
        }

        public OpCode ResponseCode
        {
            get
            {
                // Reads the error code slot as an OpCode; this property has no setter.
                return (OpCode)parameters[(int)ChannelIndex.eErrorCode].iValue;
            }
        }

        public int Setting2
        {
            get
            {
                return (int)parameters[(int)ChannelIndex.eWparm].iValue;
            }
            set
            {
                parameters[(int)ChannelIndex.eWparm] = new SoloController.ControlParam((int)value);
            }
        }

        public int Setting3
        {
            get
            {
                return (int)parameters[(int)ChannelIndex.eLparm].iValue;
            }
            set
            {
                parameters[(int)ChannelIndex.eLparm] = new SoloController.ControlParam((int)value);
            }
        }
    }
}
