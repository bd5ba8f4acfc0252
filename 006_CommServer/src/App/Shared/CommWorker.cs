/*
 * Runs one background thread that polls the controller about once a second and copies what it
 * reads into StateCoordinator: status and temperatures, both cassettes and the odometer. Start
 * creates the thread; Stop sets the shared stopping event and waits for the thread. Each poll
 * reads every value first and publishes only afterwards. A failing call therefore leaves the last
 * published values in place, except the status, which the error path turns to Disconnected. After
 * a failure both clients are discarded and remade on the next poll.
 */
namespace App.Shared {
    using System;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Threading;
    using CommServer.SoloController;

    /// <summary>
    /// Polls the controller's status and material services and keeps the printer status, the
    /// cassettes and the odometer in StateCoordinator current. While the controller cannot be
    /// reached, the status says Disconnected with the reason.
    /// </summary>
    internal sealed class CommWorker
    {
        private const int PollInterval = 1000; // milliseconds
        private const int StopTimeout = 10000; // milliseconds
        private bool debugMode;
        private Thread thread;
        /// <summary>
        /// Set by Stop. The thread waits on it between polls, so setting it both ends the loop and
        /// cuts short the current wait.
        /// </summary>
        private ManualResetEvent stopping = new ManualResetEvent(false);
        /// <summary>
        /// Both clients are null between a failure and the next poll, which recreates them.
        /// </summary>
        private StatusClient status;
        private MaterialClient material;
        /// <summary>
        /// At this level only errors are written by this source.
        /// </summary>
        private static TraceSource traceSource = new TraceSource("CommServer.Worker", SourceLevels.Error);

        /// <summary>
        /// In debug mode every poll is traced.
        /// </summary>
        public CommWorker(bool debugMode) {
            this.debugMode = debugMode;
        } // Function

        public void Start() {
            // Reset so a worker stopped earlier can start again without its loop ending at once.
            stopping.Reset();
            thread = new Thread(Run);
            // A background thread does not keep the process alive when a controller call never
            // returns.
            thread.IsBackground = true;
            thread.Name = "CommWorker";
            thread.Start();
        } // Sub

        /// <summary>
        /// A controller call with the binding's MaxValue timeouts can block for good, so the
        /// worker (a background thread) is waited for only a while.
        /// </summary>
        public void Stop() {
            stopping.Set();
            if (thread != null && !thread.Join(StopTimeout))
                traceSource.TraceEvent(TraceEventType.Error, 0, "The worker did not stop: a controller call is still pending.");
            // Cleared whether or not the thread ended within the timeout.
            thread = null;
        } // Sub

        private void Run() {
            // Polls once before the first wait. WaitOne returns true as soon as stopping is set,
            // ending the loop; after the 1000 ms interval it returns false and the next poll
            // starts.
            do {
                try {
                    Poll();
                    if (debugMode)
                        Trace.WriteLine("CommServer polled the controller.");
                }
                catch(Exception ex) {
                    // Under Mono a refused connection surfaces as a SocketException, not a CommunicationException.
                    traceSource.TraceEvent(TraceEventType.Error, 0, "Controller not reached: {0}", ex.Message);
                    // Dropping the faulted clients makes the next Poll open fresh channels instead
                    // of reusing broken ones.
                    CloseClients();
                    StateCoordinator.Instance.UpdateStatus(s => {
                        s.ModelerStatus = LocalizedStrings.PrinterState_Disconnected;
                        s.ModelerExplanation = ex.Message;
                    });
                }
            } while (!stopping.WaitOne(PollInterval));
            // Runs once the loop ends, so the clients are released when the worker stops normally.
            CloseClients();
        } // Sub

        private void Poll() {
            // Only status is checked, since both clients are made and dropped together.
            if (status == null) {
                status = new StatusClient(PipeBindingFactory.Binding, new EndpointAddress(Setup.ControllerBaseAddress + "SoloStatus"));
                material = new MaterialClient(PipeBindingFactory.Binding, new EndpointAddress(Setup.ControllerBaseAddress + "SoloMaterial"));
            }

            SoloStateCode state = SoloStateCode.Disconnected;
            // The returned code is kept beside the state. Zero gives an explanation of the state
            // name alone, such as Building, while a code of 7 gives "Building 7".
            int code = status.GetPrinterState(ref state);
            string version = status.ControllerVersion();
            int layer = 0, toolpath = 0, vertex = 0;
            status.GetBuildInfo(ref layer, ref toolpath, ref vertex);
            double partTemp = 0, partSet = 0, supportTemp = 0, supportSet = 0, ovenTemp = 0, ovenSet = 0;
            status.GetPartTemp(ref partTemp);
            status.GetPartTargetTemp(ref partSet);
            status.GetSupportTemp(ref supportTemp);
            status.GetSupportTargetTemp(ref supportSet);
            status.GetOvenTemp(ref ovenTemp);
            status.GetOvenTargetTemp(ref ovenSet);
            JobInfo job = new JobInfo();
            status.GetJobStatus(ref job);
            // A bay with no info comes back null. It shows as a missing tip and a not-loaded
            // cassette.
            MaterialInfo part = ReadMaterial(MaterialBay.Part);
            MaterialInfo support = ReadMaterial(MaterialBay.Support);
            TimeSpan runTime = status.RunTimeOdometer();
            TimeSpan buildTime = status.BuildTimeOdometer();
            string serialNumber = status.PrinterSerialNumber();

            // Published only after every controller call has returned, so a failure midway changes
            // none of these values.
            StateCoordinator.Instance.UpdateStatus(s => {
                s.ModelerStatus = StateText(state);
                s.ModelerExplanation = code == 0 ? state.ToString() : state + " " + code;
                s.ControllerVersion = version;
                s.CurrentLayer = layer;
                // Math.Round rounds halves to even, so 212.5 shows as 212 and 213.5 as 214.
                s.PartCurrentTemp = (int)Math.Round(partTemp);
                s.PartSetTemp = (int)Math.Round(partSet);
                s.SupportCurrentTemp = (int)Math.Round(supportTemp);
                s.SupportSetTemp = (int)Math.Round(supportSet);
                s.EnvelopeCurrentTemp = (int)Math.Round(ovenTemp);
                s.EnvelopeSetTemp = (int)Math.Round(ovenSet);
                s.PartTip = TipText(part);
                s.SupportTip = TipText(support);
                s.StartTime = job.StartTime;
                s.ElapsedBuildTime = job.ElapsedTime;
                s.Refreshed();
            });
            StateCoordinator.Instance.UpdateCassettes(c => {
                Fill(c.ModelCassette, part);
                Fill(c.SupportCassette, support);
            });
            StateCoordinator.Instance.UpdateOdometer(o => {
                o.RunTimeOdometer = runTime;
                o.BuildTimeOdometer = buildTime;
                o.SerialNumber = serialNumber;
            });
        } // Sub

        /// <summary>
        /// The material info of a bay, or null when the controller reports none (no printer or no
        /// engine in that bay).
        /// </summary>
        private MaterialInfo ReadMaterial(MaterialBay bay) {
            MaterialInfo info = new MaterialInfo();
            // Any nonzero result from the controller counts as no info for the bay.
            return material.GetMaterialInfo(bay, ref info) == 0 ? info : null;
        } // Function

        private static string TipText(MaterialInfo info) {
            return info == null || String.IsNullOrEmpty(info.TipSize) ? LocalizedStrings.Tip_Missing : info.TipSize;
        } // Function

        private static void Fill(MaterialCassette cassette, MaterialInfo info) {
            // An absent cassette gets empty text, zero volumes and DateTime.MinValue dates. A
            // loaded one with remaining volume of 0 or less shows as Empty.
            cassette.MaterialName = info == null ? "" : info.FullName ?? "";
            cassette.MfgDate = info == null ? DateTime.MinValue : info.MfgDate;
            cassette.MfgLot = info == null ? "" : info.MfgLot ?? "";
            cassette.InitialVolume = info == null ? 0 : info.InitialVolume;
            cassette.FirstUseDate = info == null ? DateTime.MinValue : info.FirstUseDate;
            cassette.SerialNumber = info == null ? "" : info.SerialNumber ?? "";
            cassette.RemainingVolume = info == null ? 0 : info.RemainingVolume;
            cassette.Status = info == null ? LocalizedStrings.CassetteState_NotLoaded
                : info.RemainingVolume > 0 ? LocalizedStrings.CassetteState_Active : LocalizedStrings.CassetteState_Empty;
        } // Sub

        /// <summary>
        /// The controller's state in the words of the PrinterState texts.
        /// </summary>
        private static string StateText(SoloStateCode state) {
            // Several controller states share one text, and any state not listed reads as Idle.
            switch (state) {
                case SoloStateCode.Disconnected:
                    return LocalizedStrings.PrinterState_Disconnected;
                case SoloStateCode.Connecting:
                case SoloStateCode.Initializing:
                    return LocalizedStrings.PrinterState_Connecting;
                case SoloStateCode.Busy:
                case SoloStateCode.Updating:
                case SoloStateCode.Maintenance:
                    return LocalizedStrings.PrinterState_Calibrating;
                case SoloStateCode.Prebuild:
                    return LocalizedStrings.PrinterState_PendingStart;
                case SoloStateCode.Building:
                    return LocalizedStrings.PrinterState_Building;
                case SoloStateCode.Paused_Machine:
                case SoloStateCode.Paused_User:
                    return LocalizedStrings.PrinterState_Pause;
                case SoloStateCode.Cooldown:
                    return LocalizedStrings.PrinterState_Cooldown;
                case SoloStateCode.PartDone:
                case SoloStateCode.PartAborted:
                    return LocalizedStrings.PrinterState_PartDone;
                case SoloStateCode.Fault:
                case SoloStateCode.Error:
                    return LocalizedStrings.PrinterState_Error;
                default:
                    return LocalizedStrings.PrinterState_Idle;
            }
        } // Function

        private void CloseClients() {
            // Abort ends each channel at once, without a closing exchange with a controller that
            // may be gone.
            Abort(status);
            Abort(material);
            status = null;
            material = null;
        } // Sub

        private static void Abort(ICommunicationObject client) {
            // Errors are ignored so cleanup never throws out of the catch block in Run or after
            // its loop.
            try {
                if (client != null)
                    client.Abort();
            }
            catch(Exception) {
                // Mono opens a channel that was never made in order to abort it, which fails
                // again while the controller cannot be reached.
            }
        } // Sub
    } // Class
} // Namespace
