/*
 * Talks to the printer controller through WCF clients for the Status, Build, Material and Command
 * endpoints, each created on first use from one base address and one binding. Every remote call
 * goes through Call, which runs calls one at a time under syncRoot, turns lost connections into
 * fallback values and tracks ServicePresent. Reading keeps a half-second cache over Call for
 * values asked for many times per poll, and Command clears that cache after each command. Watch
 * compares a read value with the last one and raises PropertyChanged on a change, and the duplex
 * Build client's callback raises PrinterState when a build ends, pauses or is aborted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using CommServer.SoloController;
using SoloStateCode = Solo.PrinterUI.PrinterServiceLayer.SoloController.SoloStateCode;

namespace Solo.PrinterUI.PrinterServiceLayer
{
    /// <summary>
    /// The printer service over WCF clients of the controller's Status, Build, Command and Material
    /// services. A call that cannot reach the controller returns the "nothing known" value (false,
    /// 0, null, or NoPrinter for commands), drops its client so the next call connects again, and
    /// reports ServicePresent as false until a call succeeds.
    /// </summary>
    public class SoloPrinterService : ISoloPrinterService
    {
        /// <summary>
        /// SoloErrorCode.NoPrinter, returned by commands when the controller cannot be reached.
        /// </summary>
        private const int NoPrinter = 2001;

        /// <summary>
        /// How long a reading answers repeated questions: one poll of the panel asks for the same
        /// state, job and cartridge values many times, and each call to the controller costs tens
        /// of milliseconds under Mono. A command forgets all readings.
        /// </summary>
        private static readonly TimeSpan ReadingLifetime = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// The endpoint of every client is derived from this address by
        /// ControllerEndpoints.Address.
        /// </summary>
        private readonly Uri baseUri;
        /// <summary>
        /// One binding, built once from baseUri, serves every client and the maintenance channel.
        /// </summary>
        private readonly Binding binding;
        private readonly object syncRoot = new object();
        /// <summary>
        /// Holds the last value seen for each watched property name. The first read of a name only
        /// records the value and raises nothing.
        /// </summary>
        private readonly Dictionary<string, object> watchedValues = new Dictionary<string, object>();
        /// <summary>
        /// Cache keyed by reading name, such as "PrinterState" or "JobInfo", holding the UTC time
        /// of the read and the boxed value; only results of calls that went through are stored.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<DateTime, object>> readings = new Dictionary<string, KeyValuePair<DateTime, object>>();

        /// <summary>
        /// Each client is created by its property below on first use and set back to null by
        /// DropClients, so the next use connects again.
        /// </summary>
        private StatusClient statusClient;
        private BuildClient buildClient;
        private MaterialClient materialClient;
        private IMaintenanceCommand maintenanceChannel;

        /// <summary>
        /// Starts false, so the first call that goes through raises ServicePresent.
        /// </summary>
        private bool servicePresent;
        /// <summary>
        /// Stays empty until SetCMBFilePath is called; Print sends whatever value is here.
        /// </summary>
        private string cmbFilePath = "";
        private string compiledFolderPath = "";
        private bool runPrecompiledCMB;

        public SoloPrinterService()
            : this(ControllerEndpoints.ConfiguredBaseAddress())
        {
        }

        public SoloPrinterService(string controllerBaseAddress)
        {
            // A malformed address throws from the Uri constructor here, when the service is
            // constructed, not at the first call.
            baseUri = new Uri(controllerBaseAddress);
            binding = ControllerEndpoints.CreateBinding(baseUri);
        }

        /// <summary>
        /// Starts with an empty delegate so RaisePropertyChanged can invoke it without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #region clients

        private StatusClient Status
        {
            get
            {
                // These getters are reached from inside a Call lambda, so a client is created
                // while syncRoot is held.
                if (statusClient == null)
                {
                    statusClient = new StatusClient(binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Status));
                }
                return statusClient;
            }
        }

        private BuildClient Build
        {
            get
            {
                if (buildClient == null)
                {
                    // The callback is bound to this service, so controller notifications on this
                    // client reach RaisePropertyChanged.
                    buildClient = new BuildClient(new InstanceContext(new BuildCallback(this)), binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Build));
                    // Mono waits for the reply of a duplex call with a WaitOne that takes at
                    // most Int32.MaxValue milliseconds, so the longest wait it can do stands
                    // for no limit.
                    buildClient.InnerChannel.OperationTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
                }
                return buildClient;
            }
        }

        private MaterialClient Material
        {
            get
            {
                if (materialClient == null)
                {
                    materialClient = new MaterialClient(binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Material));
                }
                return materialClient;
            }
        }

        private IMaintenanceCommand Maintenance
        {
            get
            {
                if (maintenanceChannel == null)
                {
                    // This is a plain channel from ChannelFactory, typed by IMaintenanceCommand,
                    // over the Command endpoint.
                    maintenanceChannel = ChannelFactory<IMaintenanceCommand>.CreateChannel(binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Command));
                }
                return maintenanceChannel;
            }
        }

        /// <summary>
        /// Runs one call to the controller. A fault the server sent keeps the service present and
        /// drops a faulted client; a failed connection marks it absent and drops every client.
        /// </summary>
        private T Call<T>(Func<T> call, T unavailable)
        {
            T result;
            try
            {
                // One call at a time: the polling timer and the window share the clients, and
                // Mono's net.tcp request channel does not match replies to concurrent requests.
                lock (syncRoot)
                {
                    // The lock is held for the whole round trip, so a slow controller delays every
                    // other call, including the panel's.
                    result = call();
                }
            }
            catch (FaultException)
            {
                DropClients(false);
                return unavailable;
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException || e is ObjectDisposedException
                                      || e is System.Net.Sockets.SocketException || e is System.IO.IOException)
            {
                DropClients(true);
                SetServicePresent(false);
                return unavailable;
            }
            // Reached only when the call returned, so the first success after a failure sets
            // ServicePresent back to true.
            SetServicePresent(true);
            return result;
        }

        /// <summary>
        /// A value read from the controller less than ReadingLifetime ago, else a new reading.
        /// </summary>
        private T Reading<T>(string name, Func<T> read, T unavailable)
        {
            KeyValuePair<DateTime, object> reading;
            lock (syncRoot)
            {
                // The cache check and the remote read take the lock separately, so two threads
                // that both miss may both ask the controller, and the later store wins.
                if (readings.TryGetValue(name, out reading) && DateTime.UtcNow - reading.Key < ReadingLifetime)
                {
                    // Example: a value read at 0 ms answers calls up to 499 ms; a call at 500 ms
                    // or later reads the controller again.
                    return (T)reading.Value;
                }
            }
            bool succeeded = false;
            // succeeded tells a real result from the fallback, which may equal a genuine value
            // such as false or 0. Only real results are cached, so an unreachable controller is
            // asked again on the next call.
            T value = Call(() => { T result = read(); succeeded = true; return result; }, unavailable);
            if (succeeded)
            {
                lock (syncRoot)
                {
                    readings[name] = new KeyValuePair<DateTime, object>(DateTime.UtcNow, value);
                }
            }
            return value;
        }

        /// <summary>
        /// Runs a command; what was read before it may have changed.
        /// </summary>
        private int Command(Func<int> command)
        {
            // The cache is cleared even when the command failed or returned NoPrinter;
            // watchedValues are kept.
            int code = Call(command, NoPrinter);
            lock (syncRoot)
            {
                readings.Clear();
            }
            return code;
        }

        /// <summary>
        /// Drops the faulted clients, or all of them: under Mono a client whose connection was
        /// lost still reads Opened.
        /// </summary>
        private void DropClients(bool all)
        {
            lock (syncRoot)
            {
                // Each client is judged on its own, so when all is false a fault on one can leave
                // the others connected.
                statusClient = Dropped(statusClient, all);
                buildClient = Dropped(buildClient, all);
                // The channel is cast to ICommunicationObject for Dropped and back; a null stays
                // null.
                maintenanceChannel = (IMaintenanceCommand)Dropped((ICommunicationObject)maintenanceChannel, all);
                materialClient = Dropped(materialClient, all);
            }
        }

        private static TClient Dropped<TClient>(TClient client, bool all) where TClient : class, ICommunicationObject
        {
            // When all is false, a client is kept while Created, Opening or Opened, so only a
            // Faulted, Closing or Closed client is dropped.
            if (client != null && (all || client.State != CommunicationState.Opened && client.State != CommunicationState.Created && client.State != CommunicationState.Opening))
            {
                // A client that never got its channel has nothing to abort; Mono's Abort would
                // connect to make one.
                if (client.State != CommunicationState.Created) client.Abort();
                return null;
            }
            return client;
        }

        #endregion

        #region change events

        private void SetServicePresent(bool present)
        {
            bool changed;
            lock (syncRoot)
            {
                // The value is compared and stored under the lock, but the event is raised after
                // leaving it, so handlers do not run while syncRoot is held.
                changed = servicePresent != present;
                servicePresent = present;
            }
            if (changed)
            {
                RaisePropertyChanged("ServicePresent");
            }
        }

        /// <summary>
        /// Raises PropertyChanged for propertyName when value differs from the value read before.
        /// </summary>
        private T Watch<T>(string propertyName, T value)
        {
            bool changed;
            lock (syncRoot)
            {
                object previous;
                // Fallback values go through here too, so losing the controller can raise a change
                // to false or null. Example: DoorClosed reads true and then false, and the second
                // call raises DoorClosed; a third false raises nothing.
                changed = watchedValues.TryGetValue(propertyName, out previous) && !Equals(previous, value);
                watchedValues[propertyName] = value;
            }
            if (changed)
            {
                RaisePropertyChanged(propertyName);
            }
            return value;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            // Runs on the caller's thread: the thread that made the reading, or a pool thread for
            // build notifications.
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The build notifications: each changes the printer state. The change is raised on a pool
        /// thread, so handlers that call the controller never wait inside the callback.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        internal sealed class BuildCallback : IBuildCallback
        {
            private readonly SoloPrinterService service;

            public BuildCallback(SoloPrinterService owner)
            {
                service = owner;
            }

            public void BuildComplete()
            {
                // The event only names PrinterState, so a handler still calls GetPrinterState,
                // which may answer from a reading up to 500 ms old because callbacks do not clear
                // readings.
                ThreadPool.QueueUserWorkItem(state => service.RaisePropertyChanged("PrinterState"));
            }

            public void BuildPaused()
            {
                ThreadPool.QueueUserWorkItem(state => service.RaisePropertyChanged("PrinterState"));
            }

            public void BuildAborted()
            {
                ThreadPool.QueueUserWorkItem(state => service.RaisePropertyChanged("PrinterState"));
            }
        }

        #endregion

        #region status

        public bool PrinterAttached()
        {
            // Watch sees each returned value, whether it is cached, fresh or the fallback false.
            return Watch("PrinterAttached", Reading("PrinterAttached", () => Status.IsPrinterAttached(), false));
        }

        public SoloStateCode GetPrinterState()
        {
            // PrinterState is cached but not watched here; its change events come only from
            // BuildCallback.
            return Reading("PrinterState", () =>
            {
                CommServer.SoloController.SoloStateCode state = CommServer.SoloController.SoloStateCode.Disconnected;
                Status.GetPrinterState(ref state);
                // The cast goes by numeric value, so the numbers of the local enum must match
                // those of the CommServer enum.
                return (SoloStateCode)state;
            }, SoloStateCode.Disconnected);
        }

        public int GetPrinterFaultCode()
        {
            // Fault, pause and software error codes are never cached; 0 means none is set and is
            // also the value when the controller is unreachable.
            return Call(() => { int code = 0; Status.GetPrinterFaultCode(ref code); return code; }, 0);
        }

        public int GetPrinterPauseCode()
        {
            return Call(() => { int code = 0; Status.GetPrinterPauseCode(ref code); return code; }, 0);
        }

        public int GetSWErrorCode()
        {
            return Call(() => { int code = 0; Status.GetSWErrorCode(ref code); return code; }, 0);
        }

        /// <summary>
        /// The software error and printer fault codes that are set.
        /// </summary>
        public List<int> CurrentErrorConditions()
        {
            List<int> conditions = new List<int>();
            // The two codes come from separate calls, so they may describe slightly different
            // moments.
            int swErrorCode = GetSWErrorCode();
            if (swErrorCode != 0)
            {
                conditions.Add(swErrorCode);
            }
            int faultCode = GetPrinterFaultCode();
            if (faultCode != 0)
            {
                conditions.Add(faultCode);
            }
            return conditions;
        }

        public double GetPreBuildProgress()
        {
            // Progress is not cached, so every call asks the controller.
            return Call(() => { double progress = 0.0; Status.GetPreBuildProgress(ref progress); return progress; }, 0.0);
        }

        public int Reset()
        {
            return Command(() => Status.Reset());
        }

        public int ClearError()
        {
            return Command(() => Status.ClearError());
        }

        public int RunMaintenancePurge(int material)
        {
            // Like every command, the purge clears all cached readings.
            return Command(() => Maintenance.MaintenancePurge(material));
        }

        public string PrinterName()
        {
            // The controller's serial number serves as the printer name and is watched under
            // PrinterSerialNumber.
            return Watch("PrinterSerialNumber", Call(() => Status.PrinterSerialNumber(), null));
        }

        public string ControllerVersion()
        {
            return Call(() => Status.ControllerVersion(), null);
        }

        public TimeSpan BuildTimeOdometer()
        {
            return Call(() => Status.BuildTimeOdometer(), TimeSpan.Zero);
        }

        public TimeSpan RunTimeOdometer()
        {
            return Call(() => Status.RunTimeOdometer(), TimeSpan.Zero);
        }

        public bool DoorClosed()
        {
            return Watch("DoorClosed", Call(() => { bool closed = false; Status.GetDoorStatus(ref closed); return closed; }, false));
        }

        public bool HoodClosed()
        {
            // The cover status is watched under CoverClosed, not under HoodClosed.
            return Watch("CoverClosed", Call(() => { bool closed = false; Status.GetCoverStatus(ref closed); return closed; }, false));
        }

        #endregion

        #region material

        private MaterialInfo GetMaterialInfo(MaterialBay bay)
        {
            // Each bay has its own cache entry, so one poll that asks a bay for its serial,
            // volumes and names makes one controller call per bay.
            return Reading("Material" + (int)bay, () =>
            {
                MaterialInfo info = new MaterialInfo();
                // A nonzero result code becomes null, and the null is cached too, since the call
                // itself went through.
                return Material.GetMaterialInfo(bay, ref info) == 0 ? info : null;
            }, null);
        }

        private static PrintEngineInfo ToPrintEngineInfo(MaterialInfo info)
        {
            // A null info yields an engine with null strings and zero volumes, so the getters
            // below never throw on a missing cartridge.
            PrintEngineInfo engine = new PrintEngineInfo();
            if (info != null)
            {
                engine.Identifier = info.SerialNumber;
                engine.EngineOriginalCapacity = info.InitialVolume;
                engine.MaterialRemaining = info.RemainingVolume;
                engine.MaterialType = info.ShortName;
                engine.MaterialName = info.FullName;
            }
            return engine;
        }

        public PrintEngines GetPrintEngines()
        {
            PrintEngines engines = new PrintEngines();
            engines.PartPrintEngine = ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Part));
            engines.SupportPrintEngine = ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Support));
            return engines;
        }

        public bool PartEngineAttached()
        {
            // Engine presence is asked of Status on every call, not taken from the cached material
            // info.
            return Watch("PartEngineAttached", Call(() => Status.IsPartEnginePresent(), false));
        }

        public bool SupportEngineAttached()
        {
            return Watch("SupportEngineAttached", Call(() => Status.IsSupportEnginePresent(), false));
        }

        public string GetPartMaterialSN()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Part)).Identifier;
        }

        public string GetSupportMaterialSN()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Support)).Identifier;
        }

        public double GetPartMaterialOriginalVol()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Part)).EngineOriginalCapacity;
        }

        public double GetSupportMaterialOriginalVol()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Support)).EngineOriginalCapacity;
        }

        public double GetPartMaterialRemaining()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Part)).MaterialRemaining;
        }

        public double GetSupportMaterialRemaining()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Support)).MaterialRemaining;
        }

        public string GetPartMaterialType()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Part)).MaterialType;
        }

        public string GetSupportMaterialType()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Support)).MaterialType;
        }

        public string GetPartMaterialName()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Part)).MaterialName;
        }

        public string GetSupportMaterialName()
        {
            return ToPrintEngineInfo(GetMaterialInfo(MaterialBay.Support)).MaterialName;
        }

        #endregion

        #region build

        /// <summary>
        /// The job that Print starts: the CMB file, and the folder its compiled form goes to.
        /// </summary>
        public void SetCMBFilePath(string cmbFilePath, string compiledFolderPath)
        {
            // No check is made here; an empty path reaches the controller only when Print runs.
            this.cmbFilePath = cmbFilePath;
            this.compiledFolderPath = compiledFolderPath;
        }

        /// <summary>
        /// When set, Print runs the already compiled job instead of the CMB file.
        /// </summary>
        public void SetRunPrecompiledCMB(bool runPrecompiledCMB)
        {
            this.runPrecompiledCMB = runPrecompiledCMB;
        }

        public int Print()
        {
            if (runPrecompiledCMB)
            {
                // ExecuteBin gets only the compiled folder and false; cmbFilePath plays no part in
                // this branch.
                return Command(() => Build.ExecuteBin(compiledFolderPath, false));
            }
            return Command(() => Build.ExecuteCMB(cmbFilePath, compiledFolderPath));
        }

        public int Pause()
        {
            return Command(() => Build.Pause());
        }

        public int Resume()
        {
            return Command(() => Build.Resume());
        }

        public int Cancel()
        {
            return Command(() => Build.AbortBuild());
        }

        #endregion

        #region job

        /// <summary>
        /// The controller's current job, or null when it has none.
        /// </summary>
        private JobInfo GetJobInfo()
        {
            // A nonzero status becomes a cached null, and each job getter below turns that null
            // into its own empty value.
            return Reading("JobInfo", () =>
            {
                JobInfo info = new JobInfo();
                return Status.GetJobStatus(ref info) == 0 ? info : null;
            }, null);
        }

        public int CurrentLayer()
        {
            return Reading("BuildInfo", () =>
            {
                // Only the layer is returned; toolpath and vertex are dropped, and the reading is
                // cached under BuildInfo.
                int layer = 0, toolpath = 0, vertex = 0;
                Status.GetBuildInfo(ref layer, ref toolpath, ref vertex);
                return layer;
            }, 0);
        }

        public int TotalLayers()
        {
            // All job getters share the JobInfo reading, so a poll that asks each of them makes at
            // most one call every 500 ms.
            JobInfo info = GetJobInfo();
            return info != null ? info.TotalLayers : 0;
        }

        public string JobName()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.JobName : null;
        }

        public string JobOwner()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.Owner : null;
        }

        public string PartMaterialName()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.PartMaterialName : null;
        }

        public string SupportMaterialName()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.SupportMaterialName : null;
        }

        public int EstimatedBuildTimeSeconds()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.EstimatedBuildTime : 0;
        }

        public double EstimatedPartVolume()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.EstimatedPartVolume : 0.0;
        }

        public double EstimatedSupportVolume()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.EstimatedSupportVolume : 0.0;
        }

        public double PartMaterialUsed()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.PartConsumed : 0.0;
        }

        public double SupportMaterialUsed()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.SupportConsumed : 0.0;
        }

        public TimeSpan JobBuildingDuration()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.ElapsedTime : TimeSpan.Zero;
        }

        public DateTime JobStartTime()
        {
            JobInfo info = GetJobInfo();
            // DateTime.MinValue is returned when there is no job.
            return info != null ? info.StartTime : DateTime.MinValue;
        }

        public DateTime JobEndTime()
        {
            JobInfo info = GetJobInfo();
            return info != null ? info.EndTime : DateTime.MinValue;
        }

        #endregion
    }
}
