using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using CommServer.SoloController;
using SoloStateCode = Solo.PrinterUI.PrinterServiceLayer.SoloController.SoloStateCode;
using SoloStateCodeWire = Solo.PrinterUI.PrinterServiceLayer.SoloController.SoloStateCodeWire;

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

        private readonly Uri baseUri;
        private readonly Binding binding;
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, object> watchedValues = new Dictionary<string, object>();

        private StatusClient statusClient;
        private BuildClient buildClient;
        private MaterialClient materialClient;
        private IMaintenanceCommand maintenanceChannel;

        private bool servicePresent;
        private string cmbFilePath = "";
        private string compiledFolderPath = "";
        private bool runPrecompiledCMB;

        public SoloPrinterService()
            : this(ControllerEndpoints.ConfiguredBaseAddress())
        {
        }

        public SoloPrinterService(string controllerBaseAddress)
        {
            baseUri = ControllerEndpoints.BaseUri(controllerBaseAddress);
            binding = ControllerEndpoints.CreateBinding(baseUri);
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #region clients

        private StatusClient Status
        {
            get
            {
                lock (syncRoot)
                {
                    if (statusClient == null)
                    {
                        statusClient = new StatusClient(binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Status));
                    }
                    return statusClient;
                }
            }
        }

        private BuildClient Build
        {
            get
            {
                lock (syncRoot)
                {
                    if (buildClient == null)
                    {
                        buildClient = new BuildClient(new InstanceContext(new BuildCallback(this)), binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Build));
                    }
                    return buildClient;
                }
            }
        }

        private MaterialClient Material
        {
            get
            {
                lock (syncRoot)
                {
                    if (materialClient == null)
                    {
                        materialClient = new MaterialClient(binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Material));
                    }
                    return materialClient;
                }
            }
        }

        private IMaintenanceCommand Maintenance
        {
            get
            {
                lock (syncRoot)
                {
                    if (maintenanceChannel == null)
                    {
                        maintenanceChannel = ChannelFactory<IMaintenanceCommand>.CreateChannel(binding, ControllerEndpoints.Address(baseUri, ControllerEndpoints.Command));
                    }
                    return maintenanceChannel;
                }
            }
        }

        /// <summary>
        /// Runs one call to the controller. A fault the server sent keeps the service present; a
        /// failed connection marks it absent. Either way a faulted client is dropped.
        /// </summary>
        private T Call<T>(Func<T> call, T unavailable)
        {
            try
            {
                T result = call();
                SetServicePresent(true);
                return result;
            }
            catch (FaultException)
            {
                DropFaultedClients();
                return unavailable;
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException || e is ObjectDisposedException)
            {
                DropFaultedClients();
                SetServicePresent(false);
                return unavailable;
            }
        }

        private void DropFaultedClients()
        {
            lock (syncRoot)
            {
                statusClient = Dropped(statusClient);
                buildClient = Dropped(buildClient);
                maintenanceChannel = (IMaintenanceCommand)Dropped((ICommunicationObject)maintenanceChannel);
                materialClient = Dropped(materialClient);
            }
        }

        private static TClient Dropped<TClient>(TClient client) where TClient : class, ICommunicationObject
        {
            if (client != null && client.State != CommunicationState.Opened && client.State != CommunicationState.Created && client.State != CommunicationState.Opening)
            {
                client.Abort();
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
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The build notifications: each changes the printer state.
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
                service.RaisePropertyChanged("PrinterState");
            }

            public void BuildPaused()
            {
                service.RaisePropertyChanged("PrinterState");
            }

            public void BuildAborted()
            {
                service.RaisePropertyChanged("PrinterState");
            }
        }

        #endregion

        #region status

        public bool PrinterAttached()
        {
            return Watch("PrinterAttached", Call(() => Status.IsPrinterAttached(), false));
        }

        public SoloStateCode GetPrinterState()
        {
            return Call(() =>
            {
                CommServer.SoloController.SoloStateCode state = CommServer.SoloController.SoloStateCode.Disconnected;
                Status.GetPrinterState(ref state);
                return SoloStateCodeWire.FromWireName(state.ToString());
            }, SoloStateCode.Disconnected);
        }

        public int GetPrinterFaultCode()
        {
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
            return Call(() => { double progress = 0.0; Status.GetPreBuildProgress(ref progress); return progress; }, 0.0);
        }

        public int Reset()
        {
            return Call(() => Status.Reset(), NoPrinter);
        }

        public int ClearError()
        {
            return Call(() => Status.ClearError(), NoPrinter);
        }

        public int RunMaintenancePurge(int material)
        {
            return Call(() => Maintenance.MaintenancePurge(material), NoPrinter);
        }

        public string PrinterName()
        {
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
            return Watch("CoverClosed", Call(() => { bool closed = false; Status.GetCoverStatus(ref closed); return closed; }, false));
        }

        #endregion

        #region material

        private MaterialInfo GetMaterialInfo(MaterialBay bay)
        {
            return Call(() =>
            {
                MaterialInfo info = new MaterialInfo();
                return Material.GetMaterialInfo(bay, ref info) == 0 ? info : null;
            }, null);
        }

        private static PrintEngineInfo ToPrintEngineInfo(MaterialInfo info)
        {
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
            lock (syncRoot)
            {
                this.cmbFilePath = cmbFilePath;
                this.compiledFolderPath = compiledFolderPath;
            }
        }

        /// <summary>
        /// When set, Print runs the already compiled job instead of the CMB file.
        /// </summary>
        public void SetRunPrecompiledCMB(bool runPrecompiledCMB)
        {
            lock (syncRoot)
            {
                this.runPrecompiledCMB = runPrecompiledCMB;
            }
        }

        public int Print()
        {
            string cmb, compiled;
            bool precompiled;
            lock (syncRoot)
            {
                cmb = cmbFilePath;
                compiled = compiledFolderPath;
                precompiled = runPrecompiledCMB;
            }
            if (precompiled)
            {
                return Call(() => Build.ExecuteBin(compiled, false), NoPrinter);
            }
            return Call(() => Build.ExecuteCMB(cmb, compiled), NoPrinter);
        }

        public int Pause()
        {
            return Call(() => Build.Pause(), NoPrinter);
        }

        public int Resume()
        {
            return Call(() => Build.Resume(), NoPrinter);
        }

        public int Cancel()
        {
            return Call(() => Build.AbortBuild(), NoPrinter);
        }

        #endregion

        #region job

        /// <summary>
        /// The controller's current job, or null when it has none.
        /// </summary>
        private JobInfo GetJobInfo()
        {
            return Call(() =>
            {
                JobInfo info = new JobInfo();
                return Status.GetJobStatus(ref info) == 0 ? info : null;
            }, null);
        }

        public int CurrentLayer()
        {
            return Call(() =>
            {
                int layer = 0, toolpath = 0, vertex = 0;
                Status.GetBuildInfo(ref layer, ref toolpath, ref vertex);
                return layer;
            }, 0);
        }

        public int TotalLayers()
        {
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
