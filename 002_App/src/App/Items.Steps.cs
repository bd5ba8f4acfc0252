/*
 * Advances the work items by one step on each status refresh. Each item's Refresh moves a small
 * state machine forward under its SyncLock and calls Finish with the outcome only after the lock
 * is released. Moves, purges and builds go through ToolpathMailbox: it packs records into a
 * toolpath file in the temp folder, hands the file's path to the machine settings, and the item
 * polls Result until the session's worker answers. Composite items (compile-and-build, build,
 * pre-build) start their child items and read the children's CanStop, CanPause and CanResume flags
 * to pick their next state, so SetParts must be called before they run. Homing, flash loading and
 * self-test use their own flags on the machine settings, or the printer's upload commands,
 * instead.
 */
using System;
using System.Globalization;
using System.IO;
using SoloController;

namespace App
{
    // The stepping halves of the work items. Each item's Refresh is called once per status refresh
    // (every 250 ms); a toolpath is run through the machine settings' mailbox: the item writes the
    // file, sets ProgramName and then Dirty, and the session's worker runs it and answers with
    // IsReady (done) or Aborted with LastError (failed or stopped by Stopped).

    internal static class ToolpathMailbox
    {
        /// <summary>
        /// Posts one toolpath request. IsReady and Aborted are cleared before Dirty is raised, so
        /// Result cannot read flags left over from an earlier run as this run's answer.
        /// </summary>
        public static void Run(IMachineSettings settings, string path)
        {
            settings.IsReady = false;
            settings.Aborted = false;
            // ProgramName is set before Dirty, so the path is already in place when the worker
            // sees the request.
            settings.ProgramName = path;
            settings.Dirty = true;
        }

        /// <summary>
        /// Null while the toolpath runs, else its result.
        /// </summary>
        public static SoloErrorCode? Result(IMachineSettings settings)
        {
            // Dirty still set means the worker has not answered yet, whatever IsReady and Aborted
            // hold.
            if (settings.Dirty) return null;
            // An abort that carries no error (LastError is Success) is reported as AbortRequested.
            // Callers therefore never get Success for an aborted run, and BuildItem can tell a
            // stop apart from a failure.
            if (settings.Aborted) return settings.LastError == SoloErrorCode.Success ? SoloErrorCode.AbortRequested : settings.LastError;
            // With neither flag set after Dirty has cleared, the result stays null and the caller
            // keeps waiting.
            if (settings.IsReady) return SoloErrorCode.Success;
            return null;
        }

        /// <summary>
        /// Appends one toolpath record (a VLIWshort: positions, toggles, pumps and layer).
        /// </summary>
        public static void AddRecord(System.Collections.Generic.List<byte> bytes, double x, double y, double z, double partToggle, double supportToggle,
                                     double partPump, double supportPump, uint layer)
        {
            // Each call builds a fresh record and looks up every channel by name. The record's
            // bytes are appended after whatever is already in the list, so repeated calls give one
            // record per call, in call order.
            ChannelTable<VLIW.VLIWshort> record = new ChannelTable<VLIW.VLIWshort>();
            record.SetValue(record.IndexOf("XPOS"), (float)x);
            record.SetValue(record.IndexOf("YPOS"), (float)y);
            record.SetValue(record.IndexOf("ZPOS"), (float)z);
            // The two toggle channels are looked up through resource-string names; the value
            // written to each is the caller's double narrowed to float, as for the other channels.
            record.SetValue(record.IndexOf(ResourceStrings.afm(21290)), (float)partToggle);
            record.SetValue(record.IndexOf(ResourceStrings.afm(21398)), (float)supportToggle);
            record.SetValue(record.IndexOf("PARTPUMP"), (float)partPump);
            record.SetValue(record.IndexOf("SUPPPUMP"), (float)supportPump);
            // The layer is written as the uint given, with no float conversion, unlike the other
            // channels.
            record.SetValue(record.IndexOf("LAYER"), layer);
            bytes.AddRange(record.ToBytes());
        }

        /// <summary>
        /// Writes the whole list to a file named name in the user's temp folder, replacing any file
        /// of that name, and returns the full path for ToolpathMailbox.Run.
        /// </summary>
        public static string Save(string name, System.Collections.Generic.List<byte> bytes)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllBytes(path, bytes.ToArray());
            return path;
        }

        /// <summary>
        /// A one-record toolpath that moves the given axis to its target; every other axis keeps
        /// its position from the status block.
        /// </summary>
        public static string WriteMove(IMachineState state, MotionAxes axes, double first, double second)
        {
            // Every channel starts from the matching status value (Speed, Heading, Altitude,
            // Distance, Displacement), so only the chosen axis changes in the record. For example,
            // eZAxis with first 5.0 writes z = 5.0 and copies x, y and both pumps unchanged.
            double x = state.Speed, y = state.Heading, z = state.Altitude, partPump = state.Distance, supportPump = state.Displacement;
            // XY uses both first and second; every other mode uses only first. Any value not
            // matched above, eP2Axis included, falls to the support pump.
            if (axes == MotionAxes.eXYAxes) { x = first; y = second; }
            else if (axes == MotionAxes.eZAxis) { z = first; }
            else if (axes == MotionAxes.eP1Axis) { partPump = first; }
            else { supportPump = first; }
            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
            // The toggles come from Latitude and Longitude on the status block, and the single
            // record is stamped layer 1.
            AddRecord(bytes, x, y, z, state.Latitude, state.Longitude, partPump, supportPump, 1u);
            // The file name holds the axes' enum name, so every move on the same axes reuses and
            // overwrites one temp file.
            return Save("motion_" + axes.ToString() + ".tp", bytes);
        }
    }

    public sealed partial class MotionItem : IMotionAxes
    {
        /// <summary>
        /// Stores the target only in the field for the chosen axes, under SyncLock so Refresh never
        /// reads a half-set move. The Compile state later turns these fields into a toolpath.
        /// </summary>
        internal void SetMove(MotionAxes axes, double first, double second)
        {
            lock (SyncLock)
            {
                mode_ = axes;
                // For the pump axes the stored value is an offset: Refresh adds it to the current
                // pump position. XY and Z targets are used as they are.
                if (axes == MotionAxes.eXYAxes) { xEnd2_ = first; yEnd2_ = second; }
                else if (axes == MotionAxes.eZAxis) { zStart2_ = first; }
                else if (axes == MotionAxes.eP1Axis) { p1Position2_ = first; }
                else { p2Position2_ = first; }
            }
        }

        /// <summary>
        /// Resets the state machine to Inactive so the next active Refresh begins a new move.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { motionState = MotionItemState.Inactive; LastError = SoloErrorCode.Success; }
        }

        /// <summary>
        /// Inactive → Compile → Execute → Complete or Failed, one transition per refresh. The first
        /// active refresh only switches to Compile, so the file is written on the second refresh.
        /// </summary>
        public override void Refresh()
        {
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                // An inactive item does nothing and keeps its state.
                if (!Active) return;
                switch (motionState)
                {
                    case MotionItemState.Inactive:
                        motionState = MotionItemState.Compile;
                        break;
                    case MotionItemState.Compile:
                        string path;
                        if (mode_ == MotionAxes.eXYAxes) path = ToolpathMailbox.WriteMove(machineState_, mode_, xEnd2_, yEnd2_);
                        else if (mode_ == MotionAxes.eZAxis) path = ToolpathMailbox.WriteMove(machineState_, mode_, zStart2_, 0.0);
                        else if (mode_ == MotionAxes.eP1Axis) path = ToolpathMailbox.WriteMove(machineState_, mode_, machineState_.Distance + p1Position2_, 0.0);
                        else path = ToolpathMailbox.WriteMove(machineState_, mode_, machineState_.Displacement + p2Position2_, 0.0);
                        // The toolpath is handed over in the same step that writes it; Execute
                        // then polls the mailbox on later refreshes.
                        ToolpathMailbox.Run(machineSettings_, path);
                        motionState = MotionItemState.Execute;
                        break;
                    case MotionItemState.Execute:
                        result = ToolpathMailbox.Result(machineSettings_);
                        // Any non-Success answer, AbortRequested included, ends the move as
                        // Failed.
                        if (result.HasValue) motionState = result.Value == SoloErrorCode.Success ? MotionItemState.Complete : MotionItemState.Failed;
                        break;
                }
            }
            // Finish is called after SyncLock is released and only when an answer arrived, so it
            // runs once per move.
            if (result.HasValue) Finish(result.Value);
        }

        /// <summary>
        /// Homing is not offered through this interface; callers get NotSupportedException.
        /// </summary>
        void IMotionAxes.Home() { throw new NotSupportedException(); }
        void IMotionAxes.Stop() { Stop(); }
        /// <summary>
        /// Each explicit IMotionAxes member reads or writes the item property named in its body.
        /// </summary>
        double IMotionAxes.PositionX { get { return XStart2; } }
        double IMotionAxes.PositionY { get { return XEnd2; } }
        double IMotionAxes.PositionZ { get { return XSpeed2; } }
        double IMotionAxes.PositionA { get { return YStart2; } }
        double IMotionAxes.PositionB { get { return YEnd2; } }
        double IMotionAxes.MinX { get { return XYSpeed2; } set { XYSpeed2 = value; } }
        double IMotionAxes.MaxX { get { return ZStart2; } set { ZStart2 = value; } }
        double IMotionAxes.MinY { get { return ZSpeed2; } set { ZSpeed2 = value; } }
        double IMotionAxes.MaxY { get { return P1Position2; } set { P1Position2 = value; } }
        double IMotionAxes.MinZ { get { return P2Position2; } set { P2Position2 = value; } }
        double IMotionAxes.MaxZ { get { return Acceleration; } set { Acceleration = value; } }
        double IMotionAxes.SpeedX { get { return Deceleration; } set { Deceleration = value; } }
        double IMotionAxes.SpeedY { get { return JerkIn; } set { JerkIn = value; } }
        double IMotionAxes.SpeedZ { get { return JerkOut; } set { JerkOut = value; } }
        double IMotionAxes.AccelerationX { get { return Smoothing; } set { Smoothing = value; } }
        double IMotionAxes.AccelerationY { get { return Backlash; } set { Backlash = value; } }
        double IMotionAxes.AccelerationZ { get { return Tolerance; } set { Tolerance = value; } }
        double IMotionAxes.OffsetX { get { return Timeout; } set { Timeout = value; } }
        double IMotionAxes.OffsetY { get { return Dwell; } set { Dwell = value; } }
        double IMotionAxes.OffsetZ { get { return RetractDistance; } set { RetractDistance = value; } }
        double IMotionAxes.StepSize { get { return HomeOffset; } set { HomeOffset = value; } }
        double IMotionAxes.Backlash { get { return SettleTime; } set { SettleTime = value; } }
    }

    /// <summary>
    /// Runs the compile step (WorkDelegate) on the phase's input (PhaseName) and keeps its output
    /// (ResolvedPhaseName).
    /// </summary>
    public sealed class SVICWorker
    {
        public string PhaseName { get; set; }
        public string ResolvedPhaseName { get; private set; }
        public Func<string, string> WorkDelegate { get; set; }

        /// <summary>
        /// Calls WorkDelegate with PhaseName and stores what it returns; any exception the delegate
        /// throws reaches the caller, and ResolvedPhaseName keeps its earlier value.
        /// </summary>
        public void Run()
        {
            ResolvedPhaseName = WorkDelegate(PhaseName);
        }
    }

    /// <summary>
    /// Holds compile functions in the Func&lt;string, string&gt; form that SVICWorker.WorkDelegate
    /// takes.
    /// </summary>
    public static class WorkerMethods
    {
        /// <summary>
        /// Compiles a CMB into its toolpath file: one record per layer (SerpentineCount), each at
        /// its layer height (SliceHeight); returns the toolpath's path.
        /// </summary>
        public static string CompileChip(string source)
        {
            SoloCommon.CMBReader reader = new SoloCommon.CMBReader(source);
            // A header value of any other type, or a non-int boxed value, counts as 0, which gives
            // no records and an empty toolpath file.
            int layers = reader.Header["SerpentineCount"] is int ? (int)reader.Header["SerpentineCount"] : 0;
            double sliceHeight = reader.Header["SliceHeight"] is double ? (double)reader.Header["SliceHeight"] : 0.0;
            double x = reader.Header["MinX"] is double ? (double)reader.Header["MinX"] : 0.0;
            double y = reader.Header["MinY"] is double ? (double)reader.Header["MinY"] : 0.0;
            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
            // Layers are numbered from 1, so the first record already sits one slice above zero.
            for (int layer = 1; layer <= layers; ++layer)
            {
                // Each record's height is layer × SliceHeight at the fixed MinX/MinY corner, with
                // toggles and pumps at 0. SerpentineCount 3 and SliceHeight 0.25 give z = 0.25,
                // 0.5 and 0.75 for layers 1 to 3.
                ToolpathMailbox.AddRecord(bytes, x, y, layer * sliceHeight, 0.0, 0.0, 0.0, 0.0, (uint)layer);
            }
            // The output keeps the source's base name with a .tp extension in the temp folder, so
            // two sources with the same base name write the same file.
            return ToolpathMailbox.Save(Path.GetFileNameWithoutExtension(source) + ".tp", bytes);
        }
    }

    public sealed partial class CompileItem
    {
        private SVICWorker worker_;
        private IChannelSettings channelSettings_;

        /// <summary>
        /// Back to Inactive, the only state in which Refresh does any work.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { compileState = CompileItemState.Inactive; LastError = SoloErrorCode.Success; }
        }

        /// <summary>
        /// Compiles in a single refresh: the worker runs synchronously while SyncLock is held, so
        /// the refresh lasts as long as the compile.
        /// </summary>
        public override void Refresh()
        {
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                // Once out of Inactive, every later refresh returns at once, so the worker runs at
                // most once per Initialize.
                if (!Active || compileState != CompileItemState.Inactive) return;
                compileState = CompileItemState.Compile;
                // The stopwatch spans only the worker call, for both success and failure.
                compileStopWatch_.Restart();
                try
                {
                    worker_.Run();
                    compileState = CompileItemState.Complete;
                    result = SoloErrorCode.Success;
                }
                catch (Exception ex)
                {
                    // Any exception from the worker is logged as a warning and reported as
                    // SMMCFail, not rethrown.
                    Log.Write(Log.Category.eWarning, ex.Message);
                    compileState = CompileItemState.Failed;
                    result = SoloErrorCode.SMMCFail;
                }
                compileStopWatch_.Stop();
            }
            // result is set on both paths above, so Value always holds a code here.
            Finish(result.Value);
        }

        /// <summary>
        /// Each explicit IFileEntry member maps onto the item property named in its body.
        /// </summary>
        string IFileEntry.Name { get { return OutputPath; } set { OutputPath = value; } }
        string IFileEntry.TypeName { get { return SourceText; } }
        bool IFileEntry.IsSelected { get { return IsDebugBuild; } set { IsDebugBuild = value; } }
    }

    public sealed partial class BuildItem
    {
        private PreBuildItem preBuildItem_;
        private bool abortRequested_;

        /// <summary>
        /// Must be called before the item is started; Refresh and the abort path use the pre-build
        /// item directly.
        /// </summary>
        internal void SetParts(PreBuildItem preBuildItem)
        {
            preBuildItem_ = preBuildItem;
        }

        /// <summary>
        /// Before the toolpath runs the build ends here; a running toolpath is stopped by the
        /// printer (Stopped) and ends as Aborted.
        /// </summary>
        internal void Abort()
        {
            // Only sets a flag; the next Refresh acts on it according to the current build state.
            lock (SyncLock) { abortRequested_ = true; }
        }

        /// <summary>
        /// Clears any pending abort and flushBuffer_, so an abort raised for a previous build does
        /// not end the next one.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { buildState = BuildItemState.PreBuild; abortRequested_ = false; flushBuffer_ = false; LastError = SoloErrorCode.Success; }
        }

        /// <summary>
        /// PreBuild runs the pre-build item (homing), Preparing hands the toolpath to the printer,
        /// Started waits for its end. An abort request (Dirty) before the toolpath runs ends the
        /// build here; once it runs, the session's worker aborts it.
        /// </summary>
        public override void Refresh()
        {
            // An abort reaching Started is handed to the printer and the flag is cleared, so the
            // block below does not also end the build; Result later reports AbortRequested.
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                if (!Active) return;
                if (abortRequested_ && buildState == BuildItemState.Started)
                {
                    abortRequested_ = false;
                    // Once the toolpath has been handed over, the build is not ended locally; it
                    // waits for the mailbox answer like a normal run.
                    machineSettings_.Stopped = true;
                }
                // Before Started (PreBuild or Preparing) the pre-build item is stopped and the
                // build ends at once as Aborted.
                if (abortRequested_)
                {
                    abortRequested_ = false;
                    preBuildItem_.Stop();
                    buildState = BuildItemState.Aborted;
                    result = SoloErrorCode.AbortRequested;
                }
                else switch (buildState)
                {
                    case BuildItemState.PreBuild:
                        // Starts the pre-build only if it is not already active; otherwise this
                        // state repeats on the next refresh.
                        if (!preBuildItem_.IsActive)
                        {
                            preBuildItem_.Start(null);
                            buildState = BuildItemState.Preparing;
                        }
                        break;
                    case BuildItemState.Preparing:
                        // As this code reads the pre-build item, CanStop means homing finished and
                        // CanPause or CanResume means it ended without finishing.
                        if (preBuildItem_.CanStop)
                        {
                            // SecondStamp marks when the toolpath is handed to the printer;
                            // ThirdStamp below marks its end.
                            machineSettings_.SecondStamp = DateTime.UtcNow;
                            // targetName_ is passed as the toolpath path; CompleteAndBuildItem
                            // sets TargetName from the compile item before it starts this item.
                            ToolpathMailbox.Run(machineSettings_, targetName_);
                            buildState = BuildItemState.Started;
                        }
                        else if (preBuildItem_.CanPause || preBuildItem_.CanResume)
                        {
                            buildState = BuildItemState.Failed;
                            // The pre-build's own error code becomes the build's result.
                            result = preBuildItem_.LastErrorCode;
                        }
                        break;
                    case BuildItemState.Started:
                        // null means the toolpath is still running, and the build stays in
                        // Started.
                        result = ToolpathMailbox.Result(machineSettings_);
                        if (result.HasValue)
                        {
                            machineSettings_.ThirdStamp = DateTime.UtcNow;
                            // IsCompleted and IsCanceled cannot both be true; a failure leaves
                            // both false, and Result keeps the exact code.
                            machineSettings_.IsCompleted = result.Value == SoloErrorCode.Success;
                            machineSettings_.IsCanceled = result.Value == SoloErrorCode.AbortRequested;
                            machineSettings_.Result = result.Value;
                            // The printer reported the end of the toolpath, so nothing of it is
                            // left in its buffer.
                            flushBuffer_ = result.Value == SoloErrorCode.Success;
                            // Success → Complete, AbortRequested → Aborted, any other code →
                            // Failed.
                            buildState = result.Value == SoloErrorCode.Success ? BuildItemState.Complete
                                       : result.Value == SoloErrorCode.AbortRequested ? BuildItemState.Aborted : BuildItemState.Failed;
                        }
                        break;
                }
            }
            // Finish runs outside the lock, once per terminal transition.
            if (result.HasValue) Finish(result.Value);
        }

        /// <summary>
        /// Each explicit IConnectionFlags member maps onto the item property named in its body.
        /// </summary>
        bool IConnectionFlags.IsEnabled { get { return IsRebuilt; } set { IsRebuilt = value; } }
        string IConnectionFlags.Identifier { get { return TargetName; } set { TargetName = value; } }
        bool IConnectionFlags.IsPrimary { get { return IsVerbose; } set { IsVerbose = value; } }
        bool IConnectionFlags.IsSecondary { get { return IsCancelled; } set { IsCancelled = value; } }
        bool IConnectionFlags.IsConnected { get { return IsReady; } }
        bool IConnectionFlags.IsAvailable { get { return IsStarted; } }
    }

    /// <summary>
    /// Compile (the compile item checks the CMB), then the build of its toolpath through the build
    /// item.
    /// </summary>
    public sealed partial class CompleteAndBuildItem
    {
        private CompileItem compileItem_;
        private BuildItem buildItem_;

        private bool abortRequested_;

        /// <summary>
        /// Must be called before the item is started, since Inactive starts the compile item and
        /// Compiling starts the build item.
        /// </summary>
        internal void SetParts(CompileItem compileItem, BuildItem buildItem)
        {
            compileItem_ = compileItem;
            buildItem_ = buildItem;
        }

        /// <summary>
        /// During Building the abort is passed to the build item at once. In any other state only
        /// the flag is set, and the Compiling branch of Refresh handles it.
        /// </summary>
        internal void Abort()
        {
            lock (SyncLock)
            {
                abortRequested_ = true;
                if (overallState == CmplNBldItemState.Building) buildItem_.Abort();
            }
        }

        public override void Initialize()
        {
            // Also resets name to libName and clears both build markers, so they describe only the
            // coming run.
            lock (SyncLock) { overallState = CmplNBldItemState.Inactive; name = libName; hasStartedBuild = false; hasStoppedBuild = false; abortRequested_ = false; LastError = SoloErrorCode.Success; }
        }

        public override void Refresh()
        {
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                if (!Active) return;
                switch (overallState)
                {
                    case CmplNBldItemState.Inactive:
                        // FirstStamp marks the start of the whole compile-and-build, before the
                        // compile item starts.
                        machineSettings.FirstStamp = DateTime.UtcNow;
                        // The compile item's OutputPath is set to libName before it is started.
                        compileItem_.OutputPath = libName;
                        compileItem_.Start(null);
                        overallState = CmplNBldItemState.Compiling;
                        break;
                    case CmplNBldItemState.Compiling:
                        // An abort raised while still Inactive takes effect here, one refresh
                        // after the compile has been started.
                        if (abortRequested_)
                        {
                            compileItem_.Stop();
                            overallState = CmplNBldItemState.Aborted;
                            result = SoloErrorCode.AbortRequested;
                        }
                        else if (compileItem_.CanStop)
                        {
                            // The compile item's SourceText becomes the build's target, which
                            // BuildItem hands to the printer as the toolpath path.
                            buildItem_.TargetName = compileItem_.SourceText;
                            buildItem_.Start(null);
                            hasStartedBuild = true;
                            overallState = CmplNBldItemState.Building;
                        }
                        else if (compileItem_.CanPause)
                        {
                            overallState = CmplNBldItemState.Failed;
                            result = compileItem_.LastErrorCode;
                        }
                        break;
                    case CmplNBldItemState.Building:
                        // Any of the three flags means the build item has ended; its LastErrorCode
                        // is passed on as this item's result.
                        if (buildItem_.CanStop || buildItem_.CanPause || buildItem_.CanResume)
                        {
                            hasStoppedBuild = true;
                            result = buildItem_.LastErrorCode;
                            // CanStop → Complete, CanResume → Aborted, otherwise (CanPause) →
                            // Failed, matching how BuildItem's results are read.
                            overallState = buildItem_.CanStop ? CmplNBldItemState.Complete
                                         : buildItem_.CanResume ? CmplNBldItemState.Aborted : CmplNBldItemState.Failed;
                        }
                        break;
                }
            }
            if (result.HasValue) Finish(result.Value);
        }

        /// <summary>
        /// Each explicit IDeviceInfo member maps onto the item property named in its body.
        /// </summary>
        bool IDeviceInfo.IsPresent { get { return CanStart2; } }
        bool IDeviceInfo.IsValid { get { return CanStop2; } }
        string IDeviceInfo.Name { get { return TargetPath; } set { TargetPath = value; } }
        string IDeviceInfo.SerialNumber { get { return SourcePath; } }
    }

    public sealed partial class MaintenancePurgeItem
    {
        /// <summary>
        /// The material pushed through the tip by one purge, in the pump's units.
        /// </summary>
        private const double PurgeVolume = 1.0;

        /// <summary>
        /// Back to Inactive so the next active refresh begins a new purge.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { m_currentMaintenancePurgeItemState = MaintenancePurgeItemState.Inactive; LastError = SoloErrorCode.Success; }
        }

        /// <summary>
        /// Inactive → Starting → Execute → Complete or Failed; the toolpath is written and handed
        /// over in Starting.
        /// </summary>
        public override void Refresh()
        {
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                if (!Active) return;
                switch (m_currentMaintenancePurgeItemState)
                {
                    case MaintenancePurgeItemState.Inactive:
                        m_startTime = DateTime.UtcNow;
                        m_currentMaintenancePurgeItemState = MaintenancePurgeItemState.Starting;
                        break;
                    case MaintenancePurgeItemState.Starting:
                        // Model material uses the part pump (P1) and its Distance reading; any
                        // other material code uses the support pump (P2) and Displacement.
                        MotionAxes pump = m_code == MaterialCode.eModel ? MotionAxes.eP1Axis : MotionAxes.eP2Axis;
                        double position = m_code == MaterialCode.eModel ? m_machineInterface.Distance : m_machineInterface.Displacement;
                        // The target is the current position plus PurgeVolume. For example,
                        // Displacement 40.0 on the support pump gives a one-record move to 41.0.
                        ToolpathMailbox.Run(m_machineSettings, ToolpathMailbox.WriteMove(m_machineInterface, pump, position + PurgeVolume, 0.0));
                        m_currentMaintenancePurgeItemState = MaintenancePurgeItemState.Execute;
                        break;
                    case MaintenancePurgeItemState.Execute:
                        result = ToolpathMailbox.Result(m_machineSettings);
                        // Any non-Success answer, AbortRequested included, ends the purge as
                        // Failed.
                        if (result.HasValue) m_currentMaintenancePurgeItemState = result.Value == SoloErrorCode.Success ? MaintenancePurgeItemState.Complete : MaintenancePurgeItemState.Failed;
                        break;
                }
            }
            if (result.HasValue) Finish(result.Value);
        }
    }

    public sealed partial class FindHomeItem
    {
        /// <summary>
        /// Back to Inactive so the next active refresh sends a new homing request.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { overallState = FindHomeItemState.Inactive; LastError = SoloErrorCode.Success; }
        }

        /// <summary>
        /// Sends the X/Y homing request on the first active refresh, then ends only when Homed
        /// turns true.
        /// </summary>
        public override void Refresh()
        {
            bool done = false;
            lock (SyncLock)
            {
                if (!Active) return;
                if (overallState == FindHomeItemState.Inactive)
                {
                    startTime = DateTime.UtcNow;
                    // Homed is cleared before the request, so a Homed value left from an earlier
                    // homing cannot end this item at once.
                    machineSettings.Homed = false;
                    machineSettings.CalibrationMode = CalibrationType.eFindHome;
                    machineSettings.Rejected = true;
                    overallState = FindHomeItemState.Execute;
                }
                else if (overallState == FindHomeItemState.Execute && machineSettings.Homed)
                {
                    overallState = FindHomeItemState.Complete;
                    done = true;
                }
            }
            if (done) Finish(SoloErrorCode.Success);
        }
    }

    public sealed partial class FindZHomeItem
    {
        /// <summary>
        /// Back to Inactive so the next active refresh sends a new homing request.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { overallState = FindZHomeItemState.Inactive; LastError = SoloErrorCode.Success; }
        }

        /// <summary>
        /// Same request-and-wait steps as FindHomeItem, with the eFindZHome calibration mode.
        /// </summary>
        public override void Refresh()
        {
            bool done = false;
            lock (SyncLock)
            {
                if (!Active) return;
                if (overallState == FindZHomeItemState.Inactive)
                {
                    startTime = DateTime.UtcNow;
                    // Cleared first so only a Homed set after this request completes the Z homing.
                    machineSettings.Homed = false;
                    machineSettings.CalibrationMode = CalibrationType.eFindZHome;
                    machineSettings.Rejected = true;
                    overallState = FindZHomeItemState.Execute;
                }
                else if (overallState == FindZHomeItemState.Execute && machineSettings.Homed)
                {
                    overallState = FindZHomeItemState.Complete;
                    done = true;
                }
            }
            if (done) Finish(SoloErrorCode.Success);
        }
    }

    /// <summary>
    /// Before a build: X/Y homing (FindHomeItem), then Z homing (FindZHomeItem).
    /// </summary>
    public sealed partial class PreBuildItem
    {
        private FindHomeItem findHomeItem_;
        private FindZHomeItem findZHomeItem_;

        /// <summary>
        /// The share of the pre-build done, as a fraction: each of the two homings is half of it.
        /// </summary>
        internal double Progress
        {
            get
            {
                lock (SyncLock)
                {
                    // Complete returns 1.0 even if the flags disagree; otherwise each finished
                    // homing adds 0.5. With X/Y done and Z running, this returns 0.5.
                    return overallState == PreBuildItemState.Complete ? 1.0 : (homingComplete ? 0.5 : 0.0) + (zHomingComplete ? 0.5 : 0.0);
                }
            }
        }

        /// <summary>
        /// Must be called before the item starts or stops, since Refresh and Stop both use the two
        /// homing items directly.
        /// </summary>
        internal void SetParts(FindHomeItem findHomeItem, FindZHomeItem findZHomeItem)
        {
            findHomeItem_ = findHomeItem;
            findZHomeItem_ = findZHomeItem;
        }

        /// <summary>
        /// Clears both homing flags, so Progress reads 0.0 until the new run advances.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock)
            {
                overallState = PreBuildItemState.Inactive;
                homingComplete = false;
                zHomingComplete = false;
                LastError = SoloErrorCode.Success;
            }
        }

        /// <summary>
        /// Stops both homing items before the item's own stop, so neither keeps running after the
        /// pre-build ends.
        /// </summary>
        public override void Stop()
        {
            findHomeItem_.Stop();
            findZHomeItem_.Stop();
            base.Stop();
        }

        public override void Refresh()
        {
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                if (!Active) return;
                switch (overallState)
                {
                    // Starts the X/Y homing on the first active refresh.
                    case PreBuildItemState.Inactive:
                        startTime = DateTime.UtcNow;
                        findHomeItem_.Start(null);
                        overallState = PreBuildItemState.Homing;
                        break;
                    case PreBuildItemState.Homing:
                        // The Z homing is started only after the X/Y homing reports CanStop, so
                        // the two never run together.
                        if (findHomeItem_.CanStop)
                        {
                            homingComplete = true;
                            findZHomeItem_.Start(null);
                            overallState = PreBuildItemState.ZHoming;
                        }
                        else if (findHomeItem_.CanPause)
                        {
                            overallState = PreBuildItemState.Failed;
                            result = findHomeItem_.LastErrorCode;
                        }
                        break;
                    case PreBuildItemState.ZHoming:
                        if (findZHomeItem_.CanStop)
                        {
                            zHomingComplete = true;
                            // Complete is reached only through a successful Z homing, with both
                            // flags set.
                            overallState = PreBuildItemState.Complete;
                            result = SoloErrorCode.Success;
                        }
                        else if (findZHomeItem_.CanPause)
                        {
                            overallState = PreBuildItemState.Failed;
                            result = findZHomeItem_.LastErrorCode;
                        }
                        break;
                }
            }
            if (result.HasValue) Finish(result.Value);
        }
    }

    public sealed partial class CalibrateXYZTipOffsetsItem
    {
        /// <summary>
        /// Only resets the state and error; nothing else in this item is shown here.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { overallState = CalibrateXYZTipOffsetsItemState.Inactive; LastError = SoloErrorCode.Success; }
        }
    }

    public sealed partial class SpoolLockDetectItem
    {
        /// <summary>
        /// Only resets the state and error; nothing else in this item is shown here.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { overallState = SpoolLockDetectItemState.Inactive; LastError = SoloErrorCode.Success; }
        }
    }

    /// <summary>
    /// Hands the file and region to the session through the flash mailbox (Label, FlashTarget,
    /// Overridden = request) and waits for Bypassed (loaded) or Inverted (failed, PendingError).
    /// </summary>
    public sealed partial class FlashLoadItem
    {
        /// <summary>
        /// Back to Inactive so the next active refresh posts a new load request.
        /// </summary>
        public override void Initialize()
        {
            lock (SyncLock) { overallState = FlashLoadItemState.Inactive; LastError = SoloErrorCode.Success; }
        }

        public override void Refresh()
        {
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                // Posts the request on the first active refresh, then waits for the session to
                // clear Overridden.
                if (!Active) return;
                if (overallState == FlashLoadItemState.Inactive)
                {
                    startTime = DateTime.UtcNow;
                    machineSettings.Label = name;
                    machineSettings.FlashTarget = region;
                    // Both answer flags and PendingError are cleared before Overridden is raised,
                    // so only an answer to this request is read.
                    machineSettings.Bypassed = false;
                    machineSettings.Inverted = false;
                    machineSettings.PendingError = SoloErrorCode.Success;
                    machineSettings.Overridden = true;
                    overallState = FlashLoadItemState.Loading;
                }
                else if (overallState == FlashLoadItemState.Loading && !machineSettings.Overridden)
                {
                    if (machineSettings.Bypassed)
                    {
                        overallState = FlashLoadItemState.Complete;
                        result = SoloErrorCode.Success;
                    }
                    else if (machineSettings.Inverted)
                    {
                        overallState = FlashLoadItemState.Failed;
                        result = machineSettings.PendingError;
                    }
                }
                // Elapsed time is recalculated on every active refresh, in any state, measured
                // from the request's startTime.
                elapsedTimeSpan = DateTime.UtcNow - startTime;
            }
            if (result.HasValue) Finish(result.Value);
        }

        /// <summary>
        /// IFlashTarget.ImagePath maps onto FilePath.
        /// </summary>
        string IFlashTarget.ImagePath { get { return FilePath; } set { FilePath = value; } }
    }

    /// <summary>
    /// Runs one self-test request on the printer: run test n, read its results (into the result
    /// collection), or clear them.
    /// </summary>
    public sealed partial class PostItem
    {
        internal enum Request
        {
            Run,
            Get,
            Clear
        }

        /// <summary>
        /// request_ and index_ are set by Prepare under SyncLock and read only in the Disconnected
        /// state, so they should be set before the item is started.
        /// </summary>
        private Request request_;
        private uint index_;
        private ResultRetriever retriever_;
        /// <summary>
        /// replied_ and reply_ are written together by OnReply under SyncLock; Initialize clears
        /// replied_ so a previous reply is not taken as the answer.
        /// </summary>
        private bool replied_;
        private ErrorCode reply_;

        /// <summary>
        /// Chooses the request for the next run; index_ is the test number for Run and Get and is
        /// not used by Clear.
        /// </summary>
        internal void Prepare(Request request, uint index)
        {
            lock (SyncLock) { request_ = request; index_ = index; }
        }

        public override void Initialize()
        {
            lock (SyncLock) { m_currentPOSTItemState = POSTItemState.Disconnected; replied_ = false; LastError = SoloErrorCode.Success; }
        }

        /// <summary>
        /// The item takes a change of IsActive only in its first state, so it is reset first.
        /// </summary>
        public override void Stop()
        {
            // Resets the state to Disconnected and clears replied_ before marking the item
            // inactive.
            Initialize();
            IsActive = false;
        }

        /// <summary>
        /// Reply callback passed to BeginUpload and EndUpload; it only records the error code, and
        /// Refresh acts on it.
        /// </summary>
        private void OnReply(MessageBuffer reply)
        {
            lock (SyncLock) { reply_ = reply.ErrorCode; replied_ = true; }
        }

        public override void Refresh()
        {
            SoloErrorCode? result = null;
            lock (SyncLock)
            {
                // The uploads interface is read on each active refresh; only the Disconnected
                // state checks it for null.
                if (!Active) return;
                IUploadCommands uploads = m_machineSettings.Uploads;
                switch (m_currentPOSTItemState)
                {
                    case POSTItemState.Disconnected:
                        if (uploads == null)
                        {
                            // With no upload commands, the request fails at once as
                            // PrinterCmdFail.
                            m_currentPOSTItemState = POSTItemState.Failed;
                            result = SoloErrorCode.PrinterCmdFail;
                        }
                        else if (request_ == Request.Run)
                        {
                            m_currentPOSTItemState = POSTItemState.POSTRunning;
                            uploads.BeginUpload(index_, OnReply);
                        }
                        else if (request_ == Request.Get)
                        {
                            m_currentPOSTItemState = POSTItemState.ResultRetrieval;
                            retriever_ = new ResultRetriever(index_, m_errorCatalog, uploads);
                            // Results are read by a separate retriever into the error catalog, and
                            // its state is polled in ResultRetrieval.
                            retriever_.Start();
                        }
                        else
                        {
                            m_currentPOSTItemState = POSTItemState.ClearingPOST;
                            ((IItemCollection)m_errorCatalog).ClearItems();
                            uploads.EndUpload(OnReply);
                        }
                        break;
                    case POSTItemState.POSTRunning:
                    case POSTItemState.ClearingPOST:
                        if (replied_)
                        {
                            // Any reply code other than eSuccess becomes SystemPOSTFailed, for
                            // both running and clearing.
                            result = reply_ == ErrorCode.eSuccess ? SoloErrorCode.Success : SoloErrorCode.SystemPOSTFailed;
                        }
                        break;
                    case POSTItemState.ResultRetrieval:
                        if (!retriever_.IsReady)
                        {
                            // The retriever's Outcome is used only when HasFailed is set; the
                            // retriever is disposed once a result is taken.
                            result = retriever_.HasFailed ? retriever_.Outcome : SoloErrorCode.Success;
                            retriever_.Dispose();
                        }
                        break;
                }
                // A Failed state set above is left as it is; any other state moves to Complete or
                // Failed according to the result.
                if (result.HasValue && m_currentPOSTItemState != POSTItemState.Failed)
                {
                    m_currentPOSTItemState = result.Value == SoloErrorCode.Success ? POSTItemState.Complete : POSTItemState.Failed;
                }
            }
            if (result.HasValue) Finish(result.Value);
        }

        /// <summary>
        /// Each explicit IAdvancedOptions member maps onto the item property named in its body.
        /// </summary>
        bool IAdvancedOptions.IsPrimaryEnabled { get { return Pinned; } set { Pinned = value; } }
        bool IAdvancedOptions.IsSecondaryEnabled { get { return Suppressed; } set { Suppressed = value; } }
        uint IAdvancedOptions.Duration { get { return Revision; } set { Revision = value; } }
    }
}
