/*
 * Turns client calls for temperature, motion, build, status, debug and material operations into
 * work on a set of printer components built in the constructor. Results go back to clients through
 * each caller's duplex callback channel or through the build callback sink. The service attribute
 * makes one instance serve every client, one call at a time. A 250 ms timer and the status, error,
 * data and machine events still run beside those calls, so the state they share sits behind
 * _padlock: the cached state code, the current job tracker, the engine presence flags and the
 * per-bay material info. Each timer tick refreshes the state code, announces a finished job once,
 * and asks the coordinator to refresh its status. Dispose detaches the component event handlers
 * and stops the timer before it tears the components down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Timers;

using App;
using SoloCommon;
using SoloController.Properties;

namespace SoloController
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single,
                              ConcurrencyMode = ConcurrencyMode.Single)]
    public sealed partial class SoloControllerImpl : ITemperature,
                                                     ICommand,
                                                     IMotion,
                                                     IBuild,
                                                     IStatus,
                                                     IDebug,
                                                     IMaterial,
                                                     IDisposable
    {
        #region Others

        /// <summary>
        /// Subtracted from the telemetry RecentTotal value wherever a toolpath number is reported:
        /// GetBuildInfo, BuildMessage_Event and UserPause_Event. For example, a raw value of 43700
        /// is reported as toolpath 11.
        /// </summary>
        private const int INVALID_SW_ER_CODE = 43689;
        /// <summary>
        /// ReadMaterialEEPROM checks for acceptance every EEPROM_READ_CHECK_INTERVAL_MS until this
        /// many milliseconds have passed. A read that is never accepted therefore blocks for about
        /// 10 s, roughly 50 sleeps, and then returns 1.
        /// </summary>
        private const int EEPROM_READ_TIMEOUT_MS = 10000;
        private const int EEPROM_READ_CHECK_INTERVAL_MS = 200;

        #endregion //Others

        #region Declarations

        /// <summary>
        /// Concrete components, which Dispose releases. The interface-typed fields below are
        /// assigned from these same objects in the constructor.
        /// </summary>
        private readonly MachineParameters _MachineParameters;
        private readonly TelemetryReader _Telemetry;
        private readonly StatisticsCounters _Statistics;
        private readonly MachineConfig _MachineConfig;
        private readonly ItemCoordinator _Coordinator;
        private readonly MachineSession _Session;
        private readonly StateFactory _StateFactory;
        /// <summary>
        /// Interface views of the components above. For example, _MachineState, _DataEvents and
        /// _Telemetry all refer to one TelemetryReader, and _PrinterController refers to the
        /// ItemCoordinator in _Coordinator.
        /// </summary>
        private readonly IPrintSettings _PrintSettings;
        private readonly IMachineSettings _MachineSettings;
        private readonly IMachineEvents _MachineEvents;
        private readonly IVersioned _VersionInfo;
        private readonly IMachineState _MachineState;
        private readonly IDataEvents _DataEvents;
        private readonly IPrinterController _PrinterController;
        private readonly IViewState _ViewState;
        /// <summary>
        /// The assembly's Major, Minor and Build numbers joined by a resource separator. It is
        /// computed once at construction, and ControllerVersion returns it unchanged.
        /// </summary>
        private readonly string _ControllerVersion;
        
        /// <summary>
        /// Raises Elapsed every 250 ms on a thread-pool thread, outside any WCF call. Its work is
        /// kept apart from service calls and packet handling only by _padlock.
        /// </summary>
        private System.Timers.Timer _DBVarUpdateTimer;
        /// <summary>
        /// _StatusNotifier is the session's packet source that feeds Communication_Event, and
        /// _ResponseReader is the ErrorManager built on it. _ErrorEvents is that same ErrorManager
        /// seen through its event interface; it is nulled once the manager is disposed.
        /// </summary>
        private IStatusNotifier _StatusNotifier;
        private IResponseReader _ResponseReader;
        private IErrorEvents _ErrorEvents;
        /// <summary>
        /// Tracker for the last job accepted by ExecuteCMB. It is null before the first job and
        /// after Dispose, and it is replaced only while the printer reads Idle, with the old
        /// tracker disposed first.
        /// </summary>
        private CmbJobTracker _CurrentJob;
        /// <summary>
        /// Guards the state shared between service calls, timer ticks and status packets:
        /// _CurrentJob, _CurrentStatePart, both engine presence flags and both material info
        /// objects. OpenLatch and CloseLatch also take it.
        /// </summary>
        private object _padlock = new object();
        /// <summary>
        /// Last state read from _StateFactory. It is refreshed on each timer tick and also by
        /// ExecuteCMB and LoadFlashAll, so GetPrinterState and ClearError can act on a value up to
        /// one tick old.
        /// </summary>
        private SoloStateCode _CurrentStatePart;
        /// <summary>
        /// Written by Communication_Event from engine status packets. Both flags start false, so
        /// ExecuteCMB and GetMaterialInfo refuse work until a packet reports an engine.
        /// </summary>
        private bool _IsModelEnginePresent;
        private bool _IsSupportEnginePresent;
        /// <summary>
        /// Cached material details per bay, filled from engine status packets and replaced by a
        /// fresh MaterialInfo when the engine goes away. GetMaterialInfo refreshes their condition
        /// fields before handing them out.
        /// </summary>
        private MaterialInfo _ModelEngineMaterialInfo = new MaterialInfo();
        private MaterialInfo _SupportEngineMaterialInfo = new MaterialInfo();

        #endregion //Declarations

        #region Constructor

        /// <summary>
        /// Builds the component graph in dependency order: each constructor below takes interfaces
        /// assigned on earlier lines, so moving a line above the one that sets its inputs would
        /// pass it null. The packet handler, timer and event handlers are attached only after the
        /// objects they use are in place.
        /// </summary>
        public SoloControllerImpl()
        {
            Log.Write();

            var serviceVersion = Assembly.GetExecutingAssembly().GetName().Version;
            // For example, an assembly version of 2.5.17 gives "2", separator, "5", separator,
            // "17"; the revision number is left out.
            _ControllerVersion = string.Concat(serviceVersion.Major.ToString(), ResourceStrings.Get(1264),
                                               serviceVersion.Minor.ToString(), ResourceStrings.Get(1264),
                                               serviceVersion.Build.ToString());

            _BuildCallbackSink = IBuildCallbackSink.Instance;
            _CallbackSink = new CallbackSink();
            // _PrinterIdentity is the same CallbackSink object. It is passed on to
            // TelemetryReader, ItemCoordinator and MachineSession.
            _PrinterIdentity = _CallbackSink;
            _Telemetry = new TelemetryReader(_PrinterIdentity);
            _MachineState = _Telemetry;
            _DataEvents = _Telemetry;
            _Statistics = new StatisticsCounters();
            _VersionInfo = _Statistics;
            _MachineConfig = new MachineConfig();
            _MachineSettings = _MachineConfig;
            _MachineEvents = _MachineConfig;
            // MachineParameters takes _MachineSettings, so MachineConfig has to exist before it.
            _MachineParameters = new MachineParameters(_MachineSettings);
            _PrintSettings = _MachineParameters;
            // ItemCoordinator and MachineSession both receive the telemetry, settings and identity
            // interfaces assigned above.
            _Coordinator = new ItemCoordinator(_MachineState, _PrintSettings, _PrinterIdentity, _MachineSettings);
            _PrinterController = _Coordinator;
            _Session = new MachineSession(_MachineState, _VersionInfo, _MachineSettings, _PrintSettings, _PrinterIdentity);
            _ViewState = _Session;

            // Status packets from the session's active notifier are handled in
            // Communication_Event. That handler can run alongside a service call or a timer tick,
            // which is why it takes _padlock.
            _StatusNotifier = _Session.ActiveSession;
            _StatusNotifier.StatusChanged += Communication_Event;

            // ErrorManager listens to the same notifier. It serves both as the response reader
            // used by the service calls and, through the cast, as the source of error, warning,
            // fault and message events.
            _ResponseReader = new ErrorManager(_StatusNotifier);
            _ErrorEvents = (IErrorEvents)_ResponseReader;

            // StateFactory comes last among the components because it needs the response reader.
            // It supplies the state code read on each timer tick and by ExecuteCMB and
            // LoadFlashAll.
            _StateFactory = new StateFactory(_PrinterController, _MachineSettings, _ViewState, _MachineState, _ResponseReader);

            // Auto-resetting 250 ms timer, enabled immediately; each tick runs SchedDBVarUpdate.
            _DBVarUpdateTimer = new System.Timers.Timer();
            _DBVarUpdateTimer.AutoReset = true;
            _DBVarUpdateTimer.Interval = 250;
            _DBVarUpdateTimer.Elapsed += SchedDBVarUpdate;
            _DBVarUpdateTimer.Enabled = true;

            // Error and fault events both reach clients as SendError. Build messages, user pause
            // and resume, and storage and build-time changes are forwarded through the build
            // callback sink by the handlers further down.
            _ErrorEvents.ErrorRaised += Error_Event;
            _ErrorEvents.WarningRaised += Warning_Event;
            _ErrorEvents.FaultRaised += Fault_Event;
            _ErrorEvents.MessageRaised += BuildMessage_Event;

            _DataEvents.UserPaused += UserPause_Event;
            _DataEvents.UserResumed += UserResume_Event;

            _MachineEvents.StorageChanged += RaiseVisualizerMsg;
            _MachineEvents.BuildTimeChanged += RaiseBuildTimeMsg;
        }

        #endregion //Constructor

        #region Dispose

        /// <summary>
        /// ReleaseResources(true) does the work, and SuppressFinalize tells the runtime that this
        /// object needs no finalization.
        /// </summary>
        public void Dispose()
        {
            ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handlers are detached first, so no event reaches a component that is being disposed. The
        /// timer is stopped next, the job is released under the lock, and only then are the
        /// components disposed. Log.Shutdown runs after all of these disposals.
        /// </summary>
        protected void ReleaseResources(bool disposing)
        {
            if (disposing)
            {
                if (_ErrorEvents != null)
                {
                    _ErrorEvents.ErrorRaised -= Error_Event;
                    _ErrorEvents.WarningRaised -= Warning_Event;
                    _ErrorEvents.FaultRaised -= Fault_Event;
                    _ErrorEvents.MessageRaised -= BuildMessage_Event;
                }

                if (_DataEvents != null)
                {
                    _DataEvents.UserPaused -= UserPause_Event;
                    _DataEvents.UserResumed -= UserResume_Event;
                }

                if (_MachineEvents != null)
                {
                    _MachineEvents.StorageChanged -= RaiseVisualizerMsg;
                    _MachineEvents.BuildTimeChanged -= RaiseBuildTimeMsg;
                }

                if (_StatusNotifier != null)
                {
                    _StatusNotifier.StatusChanged -= Communication_Event;
                }

                if (_DBVarUpdateTimer != null)
                {
                    // Disabling the timer before disposing it stops new ticks from being
                    // scheduled.
                    _DBVarUpdateTimer.Enabled = false;
                    _DBVarUpdateTimer.Dispose();
                }

                // Taken after the timer is stopped, so a tick that is still running finishes
                // before the job is released.
                lock (_padlock)
                {
                    if (_CurrentJob != null)
                    {
                        _CurrentJob.Dispose();
                        _CurrentJob = null;
                    }
                }

                if (_StateFactory != null)
                {
                    _StateFactory.Dispose();
                }

                // _ResponseReader and _ErrorEvents are one ErrorManager. Nulling _ErrorEvents
                // after disposal makes a second ReleaseResources call skip detaching handlers from
                // the disposed manager.
                if (_ResponseReader != null)
                {
                    _ResponseReader.Dispose();
                    _ErrorEvents = null;
                }

                if (_Session != null)
                {
                    _Session.Dispose();
                }

                if (_Coordinator != null)
                {
                    _Coordinator.Dispose();
                }

                if (_Telemetry != null)
                {
                    _Telemetry.Dispose();
                }

                if (_MachineParameters != null)
                {
                    _MachineParameters.Dispose();
                }
                
                Log.Shutdown();
            }
        }
        #endregion //Dispose

        #region ITemperature

        #region SetTemperature

        public int SetPartTemp(int TempC)
        {
            // GetCallbackChannel returns the duplex channel of the client making this call, so
            // only that client hears PartAtTemp. It relies on OperationContext.Current, which is
            // set only while a WCF operation is executing.
            var callbackChannel = OperationContext.Current.GetCallbackChannel<ITemperatureCallback>();

            // The target and the callback go straight to the coordinator, and Success is returned
            // without waiting for the temperature to be reached.
            _Coordinator.SetPartTemp(TempC, callbackChannel.PartAtTemp);

            return (int)SoloErrorCode.Success;
        }

        /// <summary>
        /// Same pattern for the support side, with the coordinator calling back through
        /// SupportAtTemp.
        /// </summary>
        public int SetSupportTemp(int TempC)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<ITemperatureCallback>();

            _Coordinator.SetSupportTemp(TempC, callbackChannel.SupportAtTemp);

            return (int)SoloErrorCode.Success;
        }

        /// <summary>
        /// Same pattern for the oven, with the coordinator calling back through OvenAtTemp.
        /// </summary>
        public int SetOvenTemp(int TempC)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<ITemperatureCallback>();

            _Coordinator.SetOvenTemp(TempC, callbackChannel.OvenAtTemp);

            return (int)SoloErrorCode.Success;
        }

        #endregion //Set Temperature

        #endregion //ITemperature

        #region ICommand

        #region Build CMB File

        /// <summary>
        /// Starts compilation of the CMB file through the coordinator, with the caller's
        /// BuildComplete as the completion callback, and returns Success at once.
        /// </summary>
        public int CompileCMB(string CMBFilePathIn, string BinFilePathOut)
        {
            var localFWCMBFileName = string.Empty;
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IBuildCallback>();

            _Coordinator.CompileCmb(CMBFilePathIn, callbackChannel.BuildComplete, ref localFWCMBFileName, false);

            return (int)SoloErrorCode.Success;
        }

        #endregion //Build CMB File

        #region Simulate CMB File

        /// <summary>
        /// No checks are done to see if the files match.
        /// First we create _CurrentJob and check if CMB file can be opened.
        ///   a) If _CurrentJob is not created or CMB file cannot be open will return an error.
        ///   b) In case of success, we create a job and we return a success.
        /// </summary>
        public int ExecuteCMB(string CMBFilePathIn, string BinFilePathOut)
        {
            // ret carries the outcome through every branch. The hardware checks, the
            // lock-protected job creation and the exception handlers each set it, and the block
            // after the lock uses it to decide between starting the simulation and broadcasting an
            // error.
            var ret = SoloErrorCode.Success;
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IBuildCallback>();
            bool lockTaken = false;

            // Checks run in the order printer, left (part) engine, right (support) engine, and
            // only the first failure is reported. With a printer and part engine but no support
            // engine, the call returns NoSupportEngine. These three failures return their code
            // without the BroadcastError below, because that call sits inside the final else.
            if (!IsPrinterAttached())
            {
                Log.Write(Log.Category.eError, ResourceStrings.Get(21463));
                ret = SoloErrorCode.NoPrinter;
            }
            else if (!IsEnginePresent(MaterialBay.Left))
            {
                Log.Write(Log.Category.eError, ResourceStrings.Get(21544));
                ret = SoloErrorCode.NoPartEngine;
            }
            else if (!IsEnginePresent(MaterialBay.Right))
            {
                Log.Write(Log.Category.eError, ResourceStrings.Get(21633));
                ret = SoloErrorCode.NoSupportEngine;
            }
            else
            {
                try
                {
                    // Monitor.Enter with lockTaken lets the finally release the lock only if it
                    // was actually acquired, even when an exception is thrown in between.
                    Monitor.Enter(_padlock, ref lockTaken);
                    // The state is read fresh from the factory rather than taken from the cached
                    // field, and the cached field is updated with it.
                    _CurrentStatePart = _StateFactory.GetState();

                    // A new job is accepted only from Idle. In any other state the existing
                    // tracker is left as it is and PrinterBusy is returned.
                    if (_CurrentStatePart == SoloStateCode.Idle)
                    {
                        // The previous tracker is disposed and cleared before the new one is
                        // built. If CmbJobTracker's constructor then throws, _CurrentJob stays
                        // null and GetJobStatus reports NoActiveJob.
                        if (_CurrentJob != null)
                        {
                            _CurrentJob.Dispose();
                            _CurrentJob = null;
                        }

                        // Opening and reading the CMB file happens in this constructor. The catch
                        // blocks below map its exceptions to specific codes; any other exception
                        // type leaves the method once the finally has released the lock.
                        _CurrentJob = new CmbJobTracker(CMBFilePathIn, _DataEvents, _MachineSettings);
                        JobInfo info = _CurrentJob.JobInfo;
                        // Clients receive the job details, with the three current temperatures
                        // rounded, before the simulation is started below.
                        _BuildCallbackSink.SendJobInfo(info.SerialNumber, info.Title, info.TotalTime,
                                                       info.MaterialName.Trim(),
                                                       info.PartMaterial,
                                                       info.SupportMaterial,
                                                       info.PartVolume,
                                                       info.SupportVolume,
                                                       info.LayerCount,
                                                       info.SliceHeight,
                                                       Array.AsReadOnly(info.Messages),
                                                       info.Source,
                                                       info.CreationDate,
                                                       Math.Round(_MachineState.PartTemperature),
                                                       Math.Round(_MachineState.SupportTemperature),
                                                       Math.Round(_MachineState.OvenTemperature));
                    }
                    else
                    {
                        Log.Write(Log.Category.eError, ResourceStrings.Get(21728));
                        ret = SoloErrorCode.PrinterBusy;
                    }
                }
                catch (ArgumentException ex)
                {
                    // Each failure to open or parse the file is logged with the exception message
                    // and mapped to its own code. That code is broadcast after the lock is
                    // released.
                    Log.Write(Log.Category.eError, ResourceStrings.Get(21797) + ex.Message);
                    ret = SoloErrorCode.InvalidCMBFileName;
                }
                catch (CMBNotFoundException ex)
                {
                    Log.Write(Log.Category.eError, ResourceStrings.Get(21797) + ex.Message);
                    ret = SoloErrorCode.CMBFileNotFound;
                }
                catch (CMBReadException ex)
                {
                    Log.Write(Log.Category.eError, ResourceStrings.Get(21797) + ex.Message);
                    ret = SoloErrorCode.CMBFileRead;
                }
                catch (CMBInvalidVersionException ex)
                {
                    Log.Write(Log.Category.eError, ResourceStrings.Get(21797) + ex.Message);
                    ret = SoloErrorCode.CMBFileVersion;
                }
                catch (CMBNotMojoException ex)
                {
                    Log.Write(Log.Category.eError, ResourceStrings.Get(21797) + ex.Message);
                    ret = SoloErrorCode.CMBFileNotMojo;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(_padlock);
                    }
                }

                // The simulation is started outside the lock. The error, fault and pause codes are
                // cleared first, so GetPrinterState does not return codes left over from an
                // earlier run.
                if (ret == SoloErrorCode.Success)
                {
                    _Telemetry.StartSimulation();
                    _ResponseReader.ClearErrorCode();
                    _ResponseReader.ClearFaultCode();
                    _ResponseReader.ClearPauseCode();
                    _MachineConfig.FlagThree = true;

                    var localError = _Coordinator.SimulateCmbFile(CMBFilePathIn, callbackChannel.BuildComplete);
                }
                else
                {
                    // Failures from inside the lock, a busy printer or a bad CMB file, are
                    // broadcast to clients as an error converted by ReturnSimulateErrorHex, as
                    // well as being returned.
                    _ResponseReader.BroadcastError(_ResponseReader.ReturnSimulateErrorHex((int)ret));
                }
            }

            return (int)ret;
        }

        #endregion //Simulate CMB File

        #region Simulate BIN File

        /// <summary>
        /// Runs a firmware binary directly. It makes no printer, engine or state checks and creates
        /// no job tracker, so a later job-finished notice carries whatever tracker ExecuteCMB last
        /// left, or the empty info.
        /// </summary>
        public int ExecuteBin(string BinFilePath, bool DisableChecks)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IBuildCallback>();

            _Telemetry.StartSimulation();
            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.SimulateFwFile(BinFilePath, DisableChecks, false, false,
                                                         callbackChannel.BuildComplete);
            return 0;
        }

        #endregion //Simulate BIN File

        #region Abort Build

        /// <summary>
        /// Clears the error, fault and pause codes, then asks the coordinator to stop the
        /// simulation and the machine. The result is reported through the caller's BuildAborted.
        /// </summary>
        public int AbortBuild()
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IBuildCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.StopSimulationAndMachine(false, callbackChannel.BuildAborted);
            return 0;
        }

        #endregion //Abort Build

        #region Pause Build

        /// <summary>
        /// The coordinator pauses the build and notifies the caller through BuildPaused. Unlike
        /// most commands here, this one leaves the error, fault and pause codes as they are.
        /// </summary>
        public int Pause()
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IBuildCallback>();

            _Coordinator.PauseBuild(callbackChannel.BuildPaused);
            return 0;
        }

        #endregion //Pause Build

        #region Resume Build

        public int Resume()
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IBuildCallback>();

            // The codes are cleared only while telemetry reports IsInAnyWindow; at other times
            // they stay as they were.
            if (_Telemetry.IsInAnyWindow)
            {
                _ResponseReader.ClearErrorCode();
                _ResponseReader.ClearFaultCode();
                _ResponseReader.ClearPauseCode();
            }
            _Coordinator.IsCancelled = true;
            return 0;
        }

        #endregion //Resume Build

        #region Auto Open Calibration Latch

        /// <summary>
        /// Sets the coordinator's ReadinessStatus under _padlock, because a timer tick calls the
        /// coordinator's RefreshStatus while holding that same lock. CloseLatch does the same with
        /// Closed.
        /// </summary>
        public int OpenLatch()
        {
            int error = 0;
            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                _Coordinator.ReadinessStatus = ToolState.Open;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            return error;
        }

        #endregion //Open Latch

        #region Auto Close Calibration Latch

        public int CloseLatch()
        {
            int error = 0;
            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                _Coordinator.ReadinessStatus = ToolState.Closed;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            return error;
        }
        #endregion //Close Latch

        #region Auto On Oven Blower Control

        /// <summary>
        /// The blower, fan and vacuum commands only set a status property on the coordinator and
        /// return 0, without taking _padlock. The oven blower maps to ExecutionStatus, the part
        /// liquifier fan to DispatchStatus, the support fan to ValidationStatus and the vacuum to
        /// RetryStatus.
        /// </summary>
        public int EnableOvenBlower()
        {
            _Coordinator.ExecutionStatus = FanState.On;
            return 0;
        }

        #endregion //On Oven Blower Control

        #region Auto Off Oven Blower Control

        public int DisableOvenBlower()
        {
            _Coordinator.ExecutionStatus = FanState.Off;
            return 0;
        }

        #endregion //Off Oven Blower Control

        #region Auto On Part Liquifier Fan Control
        
        public int EnablePartLiqFan()
        {
            _Coordinator.DispatchStatus = FanState.On;
            return 0;
        }

        #endregion //Auto On Part Liquifier Fan Control

        #region Auto Off Part Liquifier Fan Control

        public int DisablePartLiqFan()
        {
            _Coordinator.DispatchStatus = FanState.Off;
            return 0;
        }

        #endregion //Auto Off Part Liquifier Fan Control

        #region Auto On Support Liquifier Fan Control
        
        public int EnableSupportLiqFan()
        {
            _Coordinator.ValidationStatus = FanState.On;
            return 0;
        }

        #endregion //Auto On Support Liquifier Fan Control

        #region Auto Off Support Liquifier Fan Control
        
        public int DisableSupportLiqFan()
        {
            _Coordinator.ValidationStatus = FanState.Off;
            return 0;
        }
        #endregion //Auto Off Support Liquifier Fan Control

        #region Auto On Vacuum Control
        
        public int EnableVacuum()
        {
            _Coordinator.RetryStatus = FanState.On;
            return 0;
        }

        #endregion //Auto On Vacuum Control

        #region Auto Off Vacuum Control

        public int DisableVacuum()
        {
            _Coordinator.RetryStatus = FanState.Off;
            return 0;
        }

        #endregion //Auto Off Vacuum Control

        #region Launch Maintenance Purge Routine

        public int MaintenancePurge(int material)
        {
            // The integer is cast straight to MaterialCode, no completion callback is passed, and
            // the coordinator's result is returned unchanged.
            return _Coordinator.MaintenancePurge((MaterialCode)material, null);
        }

        #endregion //Launch Maintenance Purge Routine

        #region Auto On Chamber LED

        /// <summary>
        /// The chamber LED is switched through MachineConfig, not the coordinator.
        /// </summary>
        public int EnableChamberLED()
        {
            _MachineConfig.SetChamberLED(ToggleState.On);
            return 0;
        }

        #endregion //On Chamber LED

        #region Off Chamber LED

        public int DisableChamberLED()
        {
            _MachineConfig.SetChamberLED(ToggleState.Off);
            return 0;
        }

        #endregion //Off Chamber LED

        #endregion //ICommand

        #region IMaterial

        #region Material Info

        /// <summary>
        /// Validation runs in the order printer, then engine for the requested bay. Only Left maps
        /// to NoPartEngine, so any other bay without an engine gets NoSupportEngine. On success the
        /// bay's cached info has its condition fields refreshed from the machine state and is
        /// returned through MatInfo; on failure MatInfo is left as the caller passed it.
        /// </summary>
        public int GetMaterialInfo(MaterialBay BaySelect, ref MaterialInfo MatInfo)
        {
            var ret = SoloErrorCode.Success;
            bool isLeftBay = BaySelect == MaterialBay.Left;

            if (!IsPrinterAttached())
            {
                ret = SoloErrorCode.NoPrinter;
            }
            else if (!IsEnginePresent(BaySelect))
            {
                ret = isLeftBay ? SoloErrorCode.NoPartEngine : SoloErrorCode.NoSupportEngine;
            }
            else if (isLeftBay)
            {
                // The lock stops Communication_Event from swapping in a new MaterialInfo for this
                // bay between the refresh and the hand-off.
                lock (_padlock)
                {
                    CollectMaterialConditions(BaySelect, ref _ModelEngineMaterialInfo);
                    MatInfo = _ModelEngineMaterialInfo;
                }
            }
            else
            {
                lock (_padlock)
                {
                    CollectMaterialConditions(BaySelect, ref _SupportEngineMaterialInfo);
                    MatInfo = _SupportEngineMaterialInfo;
                }
            }

            return (int)ret;
        }

        #endregion //Material Info

        #region Verify

        /// <summary>
        /// IsValid is true when at least one engine is present, not necessarily both. With no
        /// printer the call returns NoPrinter and leaves IsValid as the caller passed it.
        /// </summary>
        public int Verify(ref bool IsValid)
        {
            int ret = 0;

            if (!IsPrinterAttached())
            {
                ret = (int)SoloErrorCode.NoPrinter;
            }
            else if (IsPartEnginePresent() || IsSupportEnginePresent())
            {
                IsValid = true;
            }
            else
            {
                IsValid = false;
            }

            return ret;
        }

        #endregion //Verify

        #region Filament Sensors

        /// <summary>
        /// Writes the enabled value and sets the matching Changed flag in the machine settings. A
        /// bay other than Left or Right changes nothing and still returns 0.
        /// </summary>
        public int EnableFS(MaterialBay BaySelect)
        {
            int ret = 0;

            if (BaySelect == MaterialBay.Left)
            {
                _MachineSettings.PartFilamentSensorEnabled = true;
                _MachineSettings.PartFilamentSensorChanged = true;
            }
            else if (BaySelect == MaterialBay.Right)
            {
                _MachineSettings.SupportFilamentSensorEnabled = true;
                _MachineSettings.SupportFilamentSensorChanged = true;
            }

            return ret;
        }

        /// <summary>
        /// Mirror of EnableFS: the enabled value becomes false, while the Changed flag is still set
        /// to true.
        /// </summary>
        public int DisableFS(MaterialBay BaySelect)
        {
            int ret = 0;

            if (BaySelect == MaterialBay.Left)
            {
                _MachineSettings.PartFilamentSensorEnabled = false;
                _MachineSettings.PartFilamentSensorChanged = true;
            }
            else if (BaySelect == MaterialBay.Right)
            {
                _MachineSettings.SupportFilamentSensorEnabled = false;
                _MachineSettings.SupportFilamentSensorChanged = true;
            }

            return ret;
        }

        #endregion //Filament Sensors

        #endregion //IMaterial

        #region IMotion

        #region XY Motion

        /// <summary>
        /// The _p motion calls use the coordinator overload without velocity, acceleration and
        /// jerk. Both XY forms clear the error, fault and pause codes before moving and report
        /// completion through the caller's MotionCompleteXY.
        /// </summary>
        public int MoveToXY_p(double XPosInches, double YPosInches)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.MoveToXY(XPosInches, YPosInches, callbackChannel.MotionCompleteXY);
            return 0;
        }

        public int MoveToXY(double XPosInches, 
                            double YPosInches, 
                            double Vel, 
                            double Acc, 
                            double Jerk)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.MoveToXY(XPosInches, YPosInches, Vel, Acc, Jerk, callbackChannel.MotionCompleteXY);
            return 0;
        }
        #endregion //XY Motion

        #region Z Motion

        /// <summary>
        /// Z moves follow the XY pattern and report through MotionCompleteZ.
        /// </summary>
        public int MoveToZ_p(double ZPosInches)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.MoveToZ(ZPosInches, callbackChannel.MotionCompleteZ);
            return 0;
        }

        public int MoveToZ(double ZPosInches,
                           double Vel,
                           double Acc,
                           double Jerk)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.MoveToZ(ZPosInches, Vel, Acc, Jerk, callbackChannel.MotionCompleteZ);
            return 0;
        }
        #endregion //Z Motion

        #region TogglePart Motion

        /// <summary>
        /// Toggle commands narrow the position to float. Unlike the XY, Z and extrude commands,
        /// they do not clear the error, fault and pause codes first.
        /// </summary>
        public int TogglePart_p(double TPosInches)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _Coordinator.TogglePart((float)TPosInches, callbackChannel.ToggleComplete);

            return 0;
        }

        public int TogglePart(double TPosInches,
                              double Vel,
                              double Acc,
                              double Jerk)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _Coordinator.TogglePart((float)TPosInches, callbackChannel.ToggleComplete);

            return 0;
        }

        #endregion //TogglePart Motion

        #region ToggleSupport Motion

        /// <summary>
        /// Same pattern for the support toggle, also reporting through ToggleComplete.
        /// </summary>
        public int ToggleSupport_p(double TPosInches)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _Coordinator.ToggleSupport((float)TPosInches, callbackChannel.ToggleComplete);

            return 0;
        }

        public int ToggleSupport(double TPosInches,
                                 double Vel,
                                 double Acc,
                                 double Jerk)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _Coordinator.ToggleSupport((float)TPosInches, callbackChannel.ToggleComplete);

            return 0;
        }

        #endregion //ToggleSupport Motion

        #region ExtrudePart Motion

        /// <summary>
        /// The volume is passed through unchanged, the codes are cleared first, and completion
        /// arrives through ExtrusionComplete.
        /// </summary>
        public int ExtrudePart_p(double VolMic)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.ExtrudePart(VolMic, callbackChannel.ExtrusionComplete);

            return 0;
        }

        public int ExtrudePart(double VolMic,
                               double Vel,
                               double Acc,
                               double Jerk)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.ExtrudePart(VolMic, Vel, Acc, Jerk, callbackChannel.ExtrusionComplete);

            return 0;
        }

        #endregion //ExtrudePart Motion

        #region ExtrudeSupport Motion

        /// <summary>
        /// Same pattern as the part extrude calls, against the support side.
        /// </summary>
        public int ExtrudeSupport_p(double VolMic)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.ExtrudeSupport(VolMic, callbackChannel.ExtrusionComplete);

            return 0;
        }

        public int ExtrudeSupport(double VolMic,
                                  double Vel,
                                  double Acc,
                                  double Jerk)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IMotionCallback>();

            _ResponseReader.ClearErrorCode();
            _ResponseReader.ClearFaultCode();
            _ResponseReader.ClearPauseCode();

            var localError = _Coordinator.ExtrudeSupport(VolMic, Vel, Acc, Jerk, callbackChannel.ExtrusionComplete);

            return 0;
        }

        #endregion //ExtrudeSupport Motion

        #endregion //IMotion

        #region IStatus

        #region Controller Version

        public string ControllerVersion()
        {
            return _ControllerVersion;
        }

        #endregion //Controller Version

        #region Firmware Version

        /// <summary>
        /// Built on every call from the telemetry MajorIndex, MinorIndex and PatchIndex values,
        /// joined with the same separator as the controller version. For example, 3, 1 and 4 give
        /// "3", separator, "1", separator, "4".
        /// </summary>
        public string FirmwareVersion()
        {
            return string.Concat(_Telemetry.MajorIndex.ToString(), ResourceStrings.Get(1264),
                                 _Telemetry.MinorIndex.ToString(), ResourceStrings.Get(1264),
                                 _Telemetry.PatchIndex.ToString());
        }
        #endregion //Firmware Version

        #region Head Version

        /// <summary>
        /// HeadVersion, HanVersion, Python1Version and Python2Version format a telemetry value with
        /// the format string from resource 20482; FPGAVersion uses the default ToString.
        /// </summary>
        public string HeadVersion()
        {
            return _Telemetry.Offset.ToString(ResourceStrings.Get(20482));
        }

        #endregion //Head Version

        #region Han Version

        public string HanVersion()
        {
            return _Telemetry.Period.ToString(ResourceStrings.Get(20482));
        }
        #endregion //Han Version

        #region FPGA Version

        public string FPGAVersion()
        {
            return _Telemetry.Gain.ToString();
        }

        #endregion //FPGA Version

        #region Python 1 Version

        public string Python1Version()
        {
            return _Telemetry.Index.ToString(ResourceStrings.Get(20482));
        }

        #endregion //Python 1 Version

        #region Python 2 Version

        public string Python2Version()
        {
            return _Telemetry.Limit.ToString(ResourceStrings.Get(20482));
        }

        #endregion //Python 2 Version

        #region Printer Attached

        /// <summary>
        /// Printer attachment is read from the session's HasPendingA flag. The odometer, serial
        /// number and gender queries below use the same flag as their guard.
        /// </summary>
        public bool IsPrinterAttached()
        {
            return _Session.HasPendingA;
        }

        #endregion //Printer Attached

        #region Engine Installed

        /// <summary>
        /// Reads the flag for the bay under _padlock, because Communication_Event writes it from
        /// status packets. Any bay other than Left or Right reports false.
        /// </summary>
        public bool IsEnginePresent(MaterialBay BaySelect)
        {
            bool ret = false;

            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                switch (BaySelect)
                {
                    case MaterialBay.Left:
                    {
                        ret = _IsModelEnginePresent;
                        break;
                    }
                    case MaterialBay.Right:
                    {
                      ret = _IsSupportEnginePresent;
                      break;
                    }
                }                
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }
            return ret;
        }

        /// <summary>
        /// Single-bay forms with the same locking; Verify uses both.
        /// </summary>
        public bool IsPartEnginePresent()
        {
            bool ret = false;

            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                
                ret = _IsModelEnginePresent;
                
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            return ret;
        }

        public bool IsSupportEnginePresent()
        {
            bool ret = false;

            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);

                ret = _IsSupportEnginePresent;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            return ret;
        }
        #endregion //Engine Installed

        #region Controller State

        /// <summary>
        /// Returns the cached state code plus a companion code chosen by that state. Error gives
        /// the software error code, Fault gives the fault code, either paused state gives the pause
        /// code, and any other state gives 0. Holding the lock keeps a timer tick from changing the
        /// state between reading it and choosing the code.
        /// </summary>
        public int GetPrinterState(ref SoloStateCode CurrentState)
        {
            int error = 0;

            bool lockTaken = false;
            
            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                
                CurrentState = _CurrentStatePart;
                
                if (_CurrentStatePart == SoloStateCode.Error)
                {
                    error = _ResponseReader.GetSoftwareErrorCode();
                }
                else if (_CurrentStatePart == SoloStateCode.Fault)
                {
                    error = _ResponseReader.GetFaultCode();
                }
                else if (_CurrentStatePart == SoloStateCode.Paused_Machine || _CurrentStatePart == SoloStateCode.Paused_User)
                {
                    error = _ResponseReader.GetPauseCode();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            return error;
        }

        #endregion //Controller State

        #region Printer Job Info

        /// <summary>
        /// With no tracker, CurrentJobInfo is set to the empty job info and NoActiveJob is
        /// returned; otherwise the tracker's info is returned with Success.
        /// </summary>
        public int GetJobStatus(ref JobInfo CurrentJobInfo)
        {
            var ret = SoloErrorCode.Success;

            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);

                if (_CurrentJob == null)
                {
                    CurrentJobInfo = CmbJobTracker.EmptyJobInfo;
                    ret = SoloErrorCode.NoActiveJob;
                }
                else
                {
                    CurrentJobInfo = _CurrentJob.JobInfo;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            return (int)ret;
        }

        #endregion //Printer Job Info

        #region Odometers

        #region Run Time Odometer

        /// <summary>
        /// Example: a StepCount of 3600 seconds gives 3600 × 10,000,000 = 36,000,000,000 ticks, a
        /// TimeSpan of one hour. Without a printer the result is zero.
        /// </summary>
        public TimeSpan RunTimeOdometer()
        {
            var ret = new TimeSpan(0);

            if (_Session.HasPendingA)
            {
                // convert seconds to ticks (100-nanoseconds)
                ret = new TimeSpan((long)_Statistics.StepCount * 10000000L);
            }
            
            return ret;
        }

        #endregion //Run Time Odometer

        #region Build Time Odometer

        /// <summary>
        /// Same conversion as RunTimeOdometer, but from the statistics ErrorCount: a count of 90
        /// gives 900,000,000 ticks, or 90 seconds.
        /// </summary>
        public TimeSpan BuildTimeOdometer()
        {
            var ret = new TimeSpan(0);

            if (_Session.HasPendingA)
            {
                // convert seconds to ticks (100-nanoseconds)
                ret = new TimeSpan((long)_Statistics.ErrorCount * 10000000L);
            }

            return ret;
        }

        #endregion //Build Time Odometer

        #endregion //Odometers
        
        #region Printer SN

        /// <summary>
        /// A resource prefix followed by the statistics AbortCount, formatted with a resource
        /// format string. Without a printer the result is an empty string.
        /// </summary>
        public string PrinterSerialNumber()
        {
            var printerSN = string.Empty;

            if (_Session.HasPendingA)
            {
                printerSN = ResourceStrings.Get(21836) +
                            _Statistics.AbortCount.ToString(ResourceStrings.Get(21839));
            }

            return printerSN; 
        }

        #endregion //Printer SN

        #region Printer Gender

        /// <summary>
        /// Gender as its numeric enum value, for example "2" for a member whose value is 2, or an
        /// empty string without a printer. PrinterGenderName gives the member name instead, or the
        /// UnknownGender name without a printer.
        /// </summary>
        public string PrinterGenderNumber()
        {
            var genderNum = string.Empty;
            
            if (_Session.HasPendingA)
            {
                var gender = (int)_PrinterIdentity.Gender;
                genderNum = gender.ToString();
            }
            return genderNum;
        }

        public string PrinterGenderName()
        {
            string machineGender = MachineGender.UnknownGender.ToString();

            if (_Session.HasPendingA)
            {
                machineGender = _PrinterIdentity.Gender.ToString();
            }

            return machineGender;
        }

        /// <summary>
        /// Unlike the two methods above, this one does not check HasPendingA. It needs only
        /// _PrinterIdentity to be set, and returns -1 when it is null.
        /// </summary>
        public int GetPrinterGender()
        {
            if (_PrinterIdentity != null)
            {
                return (int)_PrinterIdentity.Gender;
            }
            else
            {
                return -1;
            }
        }
        #endregion //Printer Gender 

        #endregion //IStatus

        #region IDebug

        #region Controller Reset

        /// <summary>
        /// This function should not be used to clear an error.
        /// </summary>
        public int Reset()
        {
            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            return 0;
        }

        #endregion //Controller Reset

        #region Controller Clear

        /// <summary>
        /// Acts on the cached state, not a fresh read, and returns 0 in every case. In Error it
        /// reloads flash when the response reader reports a system fault, resets the machine when
        /// it reports a stopped machine, and otherwise does nothing. PartAborted and Fault reset
        /// the machine and clear the codes, and every other state only sets FlagThree.
        /// </summary>
        public int ClearError()
        {
            string assemblyDirectory;
            string flashFilePath;
            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                switch (_CurrentStatePart)
                {
                    case SoloStateCode.Error:
                    {                  
                        // IsSystemFault is checked before IsMachineStopped, so when both hold only
                        // the flash reload runs.
                        if (_ResponseReader.IsSystemFault)
                        {
                            // The flash file is looked for beside the service assembly under a
                            // name taken from resources. It is loaded with the encrypted flag set
                            // and no completion callback.
                            assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                            flashFilePath = Path.Combine(assemblyDirectory, ResourceStrings.Get(346));
                            var localError = _Coordinator.LoadFlash(flashFilePath, true, null);
                        }
                        else if (_ResponseReader.IsMachineStopped)
                        {
                            // The reset comes before the codes are cleared. Afterwards a purge is
                            // started if either engine reports ready; otherwise FlagThree is set,
                            // as in the other branches.
                            _Coordinator.ResetMachine();
                            _ResponseReader.ClearErrorCode();
                            _ResponseReader.ClearFaultCode();
                            _ResponseReader.ClearPauseCode();
                            if (_MachineState.IsPartReady || _MachineState.IsSupportReady)
                            {
                                _MachineConfig.StartPurge(false);
                            }
                            else
                            {
                                _MachineConfig.FlagThree = true;
                            }
                        }
                        break;
                    }
                    case SoloStateCode.PartAborted:
                    case SoloStateCode.Fault:
                    {
                        _Coordinator.ResetMachine();
                        _ResponseReader.ClearErrorCode();
                        _ResponseReader.ClearFaultCode();
                        _ResponseReader.ClearPauseCode();
                        _MachineConfig.FlagThree = true;
                        break;
                    }
                    default:
                    {
                        _MachineConfig.FlagThree = true;
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }
            
            return 0;
        }

        #endregion //Controller Clear

        #region Controller Faults

        /// <summary>
        /// GetPrinterFaultCode, GetPrinterPauseCode and GetSWErrorCode read the response reader
        /// directly, whatever the current state. GetPrinterState, by contrast, returns only the
        /// code that matches the state.
        /// </summary>
        public int GetPrinterFaultCode(ref int CurrentFaultCode)
        {
            CurrentFaultCode = _ResponseReader.GetFaultCode();
            return 0;
        }
        #endregion //Controller Faults

        #region Controller Pausae

        public int GetPrinterPauseCode(ref int CurrentPauseCode)
        {
            CurrentPauseCode = _ResponseReader.GetPauseCode();
            return 0;
        }

        #endregion //Controller Pause

        #region Software Error

        public int GetSWErrorCode(ref int CurrentSWErrorCode)
        {
            CurrentSWErrorCode = _ResponseReader.GetSoftwareErrorCode();
            return 0;
        }
        #endregion //Software Error

        #region Sensors

        #region Thermistor

        #region Part Temp

        /// <summary>
        /// Each sensor getter copies one telemetry or config value into its ref parameter and
        /// returns 0. Part temperature comes from Telemetry.Voltage, support temperature from
        /// Current, and oven temperature from Temperature.
        /// </summary>
        public int GetPartTemp(ref double TempC)
        {
            TempC = _Telemetry.Voltage;
            return 0;
        }

        #endregion //Part Temp
        
        #region Part Target Temp

        /// <summary>
        /// The target temperatures come from MachineConfig: PartHeatPower, SuppHeatPower and
        /// OvenHeatPower.
        /// </summary>
        public int GetPartTargetTemp(ref double TempC)
        {
            TempC = _MachineConfig.PartHeatPower;
            return 0;
        }

        #endregion //Part Target Temp

        #region Part PWM

        /// <summary>
        /// The PWM readings are telemetry integers: StatusCode for the part, ErrorCount for the
        /// support and Rpm for the oven.
        /// </summary>
        public int GetPartPWM(ref int TempC)
        {
            TempC = _Telemetry.StatusCode;
            return 0;
        }

        #endregion //Part PWM

        #region Support Temp

        public int GetSupportTemp(ref double TempC)
        {
            TempC = _Telemetry.Current;
            return 0;
        }

        #endregion //Support Temp
        
        #region Support Target Temp

        public int GetSupportTargetTemp(ref double TempC)
        {
            TempC = _MachineConfig.SuppHeatPower;
            return 0;
        }

        #endregion //Support Target Temp

        #region Support PWM

        public int GetSupportPWM(ref int TempC)
        {
            TempC = _Telemetry.ErrorCount;
            return 0;
        }

        #endregion //Support PWM
        
        #region Oven Temp

        public int GetOvenTemp(ref double TempC)
        {
            TempC = _Telemetry.Temperature;
            return 0;
        }

        #endregion //Oven Temp
        
        #region Oven Target Temp

        public int GetOvenTargetTemp(ref double TempC)
        {
            TempC = _MachineConfig.OvenHeatPower;
            return 0;
        }

        #endregion //Oven Target Temp
        
        #region Oven PWM

        public int GetOvenPWM(ref int TempC)
        {
            TempC = _Telemetry.Rpm;
            return 0;
        }

        #endregion //Oven PWM

        #endregion //Thermistor
        
        #region Door
        
        /// <summary>
        /// Door, cover and latch come from the telemetry booleans IsLimitExceeded, IsWarning and
        /// IsNearTarget.
        /// </summary>
        public int GetDoorStatus(ref bool IsClosed)
        {
            IsClosed = _Telemetry.IsLimitExceeded;
            return 0;
        }
        #endregion //Door
        
        #region Cover

        public int GetCoverStatus(ref bool IsClosed)
        {
            IsClosed = _Telemetry.IsWarning;
            return 0;
        }
        #endregion //Cover
        
        #region Latch
        
        public int GetLatchStatus(ref bool IsLocked)
        {
            IsLocked = _Telemetry.IsNearTarget;
            return 0;
        }

        #endregion //Latch
        
        #region Part Liquifer Fan

        /// <summary>
        /// Fan, blower, vacuum and LED states are telemetry booleans: IsManualOff for the part fan,
        /// IsAutoOff for the support fan, IsStandby for the blower, IsReserved and IsOverThreshold
        /// for the vacuum, and IsEnabled for the chamber LEDs.
        /// </summary>
        public int GetPartLiqFanStatus(ref bool IsEnabled)
        {
            IsEnabled = _Telemetry.IsManualOff;
            return 0;
        }

        #endregion //Part Liquifier Fan

        #region Support Liquifer Fan
        
        public int GetSupportLiqFanStatus(ref bool IsEnabled)
        {
            IsEnabled = _Telemetry.IsAutoOff;
            return 0;
        }

        #endregion //Support Liquifier Fan
        
        #region Oven Blower

        public int GetOvenBlowerStatus(ref bool IsEnabled)
        {
            IsEnabled = _Telemetry.IsStandby;
            return 0;
        }
        #endregion //Oven Blower

        #region Vacuum
        
        public int GetVacuumStatus(ref bool IsEnabled)
        {
            IsEnabled = _Telemetry.IsReserved;
            return 0;
        }

        public int GetVacuumSensor(ref bool IsVacuum)
        {
            IsVacuum = _Telemetry.IsOverThreshold;                
            return 0;
        }
        #endregion //Vacuum
        
        #region Chamber LEDs

        public int GetChamberLEDStatus(ref bool IsEnabled)
        {
            IsEnabled = _Telemetry.IsEnabled;
            return 0;
        }

        #endregion //Chamber LEDs

        #region Position X

        /// <summary>
        /// Positions come from telemetry: Speed, Heading and Altitude for X, Y and Z, Latitude and
        /// Longitude for the two toggles, and Distance and Displacement for the two pumps.
        /// </summary>
        public int GetPositionX(ref double XPosInches)
        {
            XPosInches = _Telemetry.Speed;
            return 0;
        }
        #endregion //Position X

        #region Position Y
        
        public int GetPositionY(ref double YPosInches)
        {
            YPosInches = _Telemetry.Heading;
            return 0;
        }
        #endregion //Position Y

        #region Position Z

        public int GetPositionZ(ref double ZPosInches)
        {
            ZPosInches = _Telemetry.Altitude;
            return 0;
        }
        #endregion //Position Z

        #region Position Part Toggle

        public int GetPositionPartToggle(ref double TPosInches)
        {
            TPosInches = _Telemetry.Latitude;
            return 0;
        }
        #endregion //Position Toggle

        #region Position Support Toggle

        public int GetPositionSupportToggle(ref double TPosInches)
        {
            TPosInches = _Telemetry.Longitude;
            return 0;
        }

        #endregion //Position Support Toggle

        #region Position Part

        public int GetPositionPart(ref double PumpPosMIC)
        {
            PumpPosMIC = _Telemetry.Distance;
            return 0;
        }
        #endregion //Position Part

        #region Position Support

        public int GetPositionSupport(ref double PumpPosMIC)
        {
            PumpPosMIC = _Telemetry.Displacement;
            return 0;
        }
        #endregion //Position Support

        #region Build Info

        /// <summary>
        /// Layer and vertex are truncated telemetry counters. Toolpath is RecentTotal less
        /// INVALID_SW_ER_CODE, computed the same way in BuildMessage_Event and UserPause_Event, so
        /// all three report matching numbers.
        /// </summary>
        public int GetBuildInfo(ref int Layer, ref int Toolpath, ref int Vertex)
        {
            Layer = (int)_Telemetry.RecentCount;
            Toolpath = (int)_Telemetry.RecentTotal - INVALID_SW_ER_CODE;
            Vertex = (int)_Telemetry.Tally;
            return 0;
        }
        #endregion //Build Info

        #region Tip Offsets

        /// <summary>
        /// Fills the calibration flag and the three offsets from the machine config.
        /// </summary>
        public int GetXYZTipOffsets(ref bool IsCalibrated,
                                    ref double XOffset,
                                    ref double YOffset,
                                    ref double ZOffset)
        {
            var ret = _MachineConfig.GetXYZOffsets(ref IsCalibrated, ref XOffset, ref YOffset, ref ZOffset);
            return 0;
        }
        #endregion //Tip Offsets

        #region Tip Calibration

        /// <summary>
        /// Stores the offsets as calibrated, with true as the last argument. Offsets from a
        /// calibration packet go through the same method with the packet's valid flag and false as
        /// the last argument.
        /// </summary>
        public int SetXYZTipOffsets(double XOffset,
                                    double YOffset,
                                    double ZOffset)
        {
            return _MachineConfig.SetXYZOffsets(true, XOffset, YOffset, ZOffset, true);
        }
        #endregion //Tip Calibration

        #endregion //Sensors

        #region Async POST Calls

        #region PostOperation

        /// <summary>
        /// The POST calls hand their request to the coordinator with the caller's
        /// POSTOperationComplete and return Success immediately, so results arrive only through
        /// that callback.
        /// </summary>
        public int RunPOST(uint postIndex) 
        {
            IDebugCallback callbackChannel = OperationContext.Current.GetCallbackChannel<IDebugCallback>();

            var localError = _Coordinator.RunPost(postIndex, callbackChannel.POSTOperationComplete);

            return (int)SoloErrorCode.Success;
        }
        #endregion //PostOperation

        #region GetVariablePOST

        public int GetPOST(uint postIndex)
        {
            IDebugCallback callbackChannel = OperationContext.Current.GetCallbackChannel<IDebugCallback>();

            var localError = _Coordinator.GetPost(postIndex, callbackChannel.POSTOperationComplete);

            return (int)SoloErrorCode.Success;
        }

        #endregion //GetVariablePOST

        #region ClearVariablePOST

        /// <summary>
        /// Clear variable
        /// </summary>
        public int ClearPOST()
        {
            IDebugCallback callbackChannel = OperationContext.Current.GetCallbackChannel<IDebugCallback>();

            var localError = _Coordinator.ClearPost(callbackChannel.POSTOperationComplete);

            return (int)SoloErrorCode.Success;
        }
        #endregion //ClearVariablePOST

        #endregion //Async POST Calls

        #region Non Parameterized POST Calls

        #region GetPrinterVLIWFields

        /// <summary>
        /// Retrieves list of the printer's VLIW fields.
        /// </summary>
        public int GetVLIWFieldsList(out VLIWFieldInfo[] vliwFields)
        {
            return _MachineConfig.GetVLIWFieldsList(out vliwFields);
        }

        #endregion //GetPrinterVLIWFields

        #region GetPrinterVLCWFields

        /// <summary>
        /// Retrieves list of the printer's VLCW fields.
        /// </summary>
        public int GetVLCWFieldsList(out VLIWFieldInfo[] vliwFields)
        {
            return _MachineConfig.GetVLCWFieldsList(out vliwFields);
        }

        #endregion //GetPrinterVLCWFields

        #region CreateEdict

        /// <summary>
        /// The edict calls forward the index and value to MachineConfig and return its result. The
        /// client picks the overload that matches the type of the value being set.
        /// </summary>
        public int EdictUInt(int index, uint value) // use this overload when value is uint or ushort
        {
            return _MachineConfig.EdictUInt(index, value);
        }

        public int EdictSInt(int index, int value) // use this overload when value is int or short
        {
            return _MachineConfig.EdictSInt(index, value);
        }

        public int EdictFloat(int index, float value) // user this overload when value is a float
        {
            return _MachineConfig.EdictFloat(index, value);
        }

        public int ClearEdict(int index)
        {
            return _MachineConfig.ClearEdict(index);
        }

        /// <summary>
        /// Retrieves list of edict values.
        /// </summary>
        public int GetEdicts(out KeyValuePair<int, double>[] edictList)
        {
            return _MachineConfig.GetEdictsList(out edictList);
        }
        #endregion //CreateEdict

        #region LoadReservedVLIWs

        public int LoadReservedVLIWs()
        {
            // Runs the same SimulateFwFile that ExecuteBin uses, on a file in the application base
            // directory named by a resource. DisableChecks is true, the third argument is true,
            // and no callback is given.
            var cmbFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ResourceStrings.Get(21844));
            var error = _Coordinator.SimulateFwFile(cmbFilePath, true, true, false, null);
            return 0;
        }
        #endregion //LoadReservedVLIWs

        #region UpdateMaterialParams

        public string UpdateMaterialParams()
        {
            return _PrintSettings.GetFirmwareVersion();
        }

        #endregion //UpdateMaterialParams

        #endregion //Non Parameterized POST Calls

        #region Control Commands

        #region RunControlPacket

        /// <summary>
        /// Control packets and printer trace settings go to the session's two ControlCommand
        /// overloads.
        /// </summary>
        public int RunControlCommand(ControlParam[] ctrlPkt)
        {
            return _Session.ControlCommand(ctrlPkt);
        }

        #endregion //RunControlPacket

        #region SetTracingControl
        public int SetPrinterTraceControl(TraceCategory category, bool enable)
        {
            return _Session.ControlCommand(category, enable);
        }

        /// <summary>
        /// Turns local log tracing on or off for one category and returns 0.
        /// </summary>
        public int SetPCTraceControl(Log.Category category, bool enable)
        {
            Log.Write(category, enable);
            return 0;
        }

        #endregion //SetTracingControl

        #region MaterialOperations

        #region ReadMaterialEEPROM

        /// <summary>
        /// Requests a material EEPROM read by filling MachineConfig fields, then blocks until
        /// MachineConfig.Accepted turns true or EEPROM_READ_TIMEOUT_MS passes. The length of data
        /// must be a multiple of 4 and sets how much is read. A bad length or a timeout returns 1;
        /// otherwise the result is Success. Under single-concurrency hosting, other client calls
        /// wait while this one polls.
        /// </summary>
        public int ReadMaterialEEPROM(uint material, uint address, ref byte[] data)
        {
            int ret = 1;

            // For example, a 10-byte buffer fails this test and returns 1 without touching
            // MachineConfig.
            if ((data.Count())%4 == 0)
            {
                // The request fields are written before SamplesReady is raised. Accepted is reset
                // to false so the loop waits for a fresh acceptance rather than one left over from
                // an earlier read.
                _MachineConfig.MinSample = material;
                _MachineConfig.MaxSample = address;
                _MachineConfig.Histogram = new uint[data.Count()/4];
                _MachineConfig.Accepted = false;
                _MachineConfig.SamplesReady = true;
              
                Stopwatch opwatch = new Stopwatch();
                opwatch.Start();

                // The loop sleeps between checks, so acceptance is noticed up to 200 ms late.
                // Because the elapsed time is checked only before each sleep, the last sleep can
                // run past the limit by up to one interval.
                while (!_MachineConfig.Accepted && opwatch.ElapsedMilliseconds < EEPROM_READ_TIMEOUT_MS)
                {
                    Thread.Sleep(EEPROM_READ_CHECK_INTERVAL_MS);
                }

                if (_MachineConfig.Accepted)
                {
                    // Each word is written back in host byte order: word i fills bytes 4i to 4i+3
                    // of the caller's array. A 12-byte buffer asks for three words and receives
                    // words 0, 1 and 2.
                    var converted = new byte[4];
                    for (int i = 0; i < _MachineConfig.Histogram.Count(); i++)
                    {
                        converted = BitConverter.GetBytes(_MachineConfig.Histogram[i]);
                        Array.Copy(converted, 0, data, i * 4, 4);
                    }
                    ret = (int)SoloErrorCode.Success;
                }
            }
            return ret;
        }

        #endregion //ReadMaterialEEPROM

        #region WriteMaterialEEPROM

        /// <summary>
        /// Packs data into 32-bit words and stores them, with material and address, in
        /// MachineConfig, raising Hidden last. It returns Success as soon as the fields are set,
        /// without waiting for the printer. A length that is not a multiple of 4 returns 1 and
        /// changes nothing.
        /// </summary>
        public int WriteMaterialEEPROM(uint material, uint address, byte[] data)
        {
            int ret = 1;

            if ((data.Count()) % 4 == 0)
            {
                var convertedData = new uint[data.Count() / 4];
                _MachineConfig.TimeoutMs = material;
                _MachineConfig.RetryDelayMs = address;

                for (int index = 0; index < convertedData.Count(); index++)
                {
                    // ToUInt32 reads bytes index*4 to index*4+3 in host byte order; on a
                    // little-endian host, bytes 01 00 00 00 give 1.
                    convertedData[index] = BitConverter.ToUInt32(data, index * 4);
                }
                _MachineConfig.Samples = convertedData;
                _MachineConfig.Hidden = true;
                ret = (int)SoloErrorCode.Success;
            }
            return ret;
        }
        #endregion //WriteMaterialEEPROM

        #endregion //MaterialOperations

        #region GetReservedVLCWs

        #region GetVLCWFieldUInt

        /// <summary>
        /// value is zeroed first, so a failed read leaves it at 0 with status 1. Any exception from
        /// the telemetry lookup, not only a bad index, yields 1. The Int and Float forms below work
        /// the same way.
        /// </summary>
        public int GetVLCWFieldUInt(int index, ref uint value)
        {
            int ret = 0;
            value = 0;

            try
            {
                value = _Telemetry.GetVLCWFieldUInt(index);
            }
            catch // Index is out range
            {
                ret = 1;
            }
            return ret;
        }
        #endregion //GetVLCWFieldUInt

        #region GetVLCWFieldInt

        public int GetVLCWFieldInt(int index, ref int value)
        {
            int ret = 0;
            value = 0;

            try
            {
                value = _Telemetry.GetVLCWFieldInt(index);
            }
            catch // Index is out range
            {
                ret = 1;
            }
            return ret;
        }
        #endregion //GetVLCWFieldInt

        #region GetVLCWFieldFloat

        public int GetVLCWFieldFloat(int index, ref float value)
        {
            int ret = 0;
            value = 0;

            try
            {
                value = _Telemetry.GetVLCWFieldFloat(index);
            }
            catch // Index is out range
            {
                ret = 1;
            }
            return ret;
        }
        #endregion //GetVLCWFieldFloat

        #endregion //GetReservedVLCWs

        #region Calibrate

        /// <summary>
        /// The calibration type is written before the Rejected flag is raised.
        /// </summary>
        public int Calibrate(CalibrationType type)
        {
            _MachineConfig.CalibrationMode = type;
            _MachineConfig.Rejected = true;
            return 0;
        }

        #endregion //Calibrate

        #region SetCDCIntervalData

        /// <summary>
        /// The interval is stored in Revision before CalibrationDone is raised.
        /// </summary>
        public int SetConditionDataCaptureInterval(uint interval)
        {
            _MachineConfig.Revision = interval;
            _MachineConfig.CalibrationDone = true;
            return 0;
        }

        #endregion //SetCDCIntervalData

        #region SetSystemData

        /// <summary>
        /// gender must be a defined MachineGender value. An integer with no matching member is
        /// logged and rejected with -1 before anything is written. On success the serial number and
        /// gender are written first, then FlagTwo and FlagOne are raised.
        /// </summary>
        public int SetSystemData(uint serialNumber, int gender, uint extraData)
        {
            MachineGender machineGender;

            if (Enum.IsDefined(typeof(MachineGender), gender))
            {
                machineGender = (MachineGender)gender;
            }
            else
            {
                Log.Write(Log.Category.eInfo, ResourceStrings.Get(21873) + gender);
                return -1;
            }
            
            _MachineConfig.SerialNumber = serialNumber;
            _MachineConfig.Gender = machineGender;
            _MachineConfig.FlagTwo = true;
            _MachineConfig.FlagOne = true;
            return 0;
        }
        #endregion //SetSystemData

        #endregion //Control Commands

        #endregion //IDebug

        #region IBuild

        #region Simulate LoadFlashAll

        /// <summary>
        /// If the cached state is Error or Fault, the machine is reset, the codes are cleared and
        /// the state is re-read under the lock, so the cached state no longer shows the failure.
        /// The flash load starts after the lock is released and reports through the caller's
        /// FlashLoadComplete, and the coordinator's result is returned.
        /// </summary>
        public int LoadFlashAll(string flashFilePath, bool encrypted)    
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                switch (_CurrentStatePart)
                {
                    case SoloStateCode.Error:
                    case SoloStateCode.Fault:
                    {
                        _Coordinator.ResetMachine();
                        _ResponseReader.ClearErrorCode();
                        _ResponseReader.ClearFaultCode();
                        _ResponseReader.ClearPauseCode();
                        // Re-reading here updates the cached state at once, instead of waiting for
                        // the next tick.
                        _CurrentStatePart = _StateFactory.GetState();
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            var callbackChannel = OperationContext.Current.GetCallbackChannel<IDebugCallback>();
            
            return _Coordinator.LoadFlash(flashFilePath, encrypted, callbackChannel.FlashLoadComplete);
        }
        #endregion //Simulate LoadFlashAll
        
        #region Simulate LoadFlashFile

        /// <summary>
        /// Loads a single region, without the reset step that LoadFlashAll performs.
        /// </summary>
        public int LoadFlashFile(FlashRegion region, string flashFileName, bool encrypted)
        {
            var callbackChannel = OperationContext.Current.GetCallbackChannel<IDebugCallback>();

            return _Coordinator.LoadFlashFile(region, flashFileName, encrypted, callbackChannel.FlashLoadComplete);
        }
        #endregion //Simulate LoadFlashFile

        #region Remaining Timers

        public int GetPreBuildProgress(ref double progress)
        {
            // The progress value comes from the printer controller interface, which is the
            // coordinator.
            progress = _PrinterController.GetPreBuildProgress();
            return 0;
        }
        #endregion //Remaining Timers

        #endregion //IBuild

        #region Callbacks

        /// <summary>
        /// Handles each status packet under _padlock, by EventCode. Engine status packets update
        /// presence and material info and tell clients when an engine appears or disappears.
        /// Calibration packets store the tip offsets and log their details, version and Z-home
        /// packets are only logged, and other event codes are ignored.
        /// </summary>
        void Communication_Event(object sender, App.DataReceivedEventArgs e)
        {
            MessageBuffer dataPacket = new MessageBuffer(e.Data);
            byte[] handShake = null;
            byte[] fieldData = null;
            bool wasEnginePresent = false;
            // Attachment is read once, before the lock, and used for every client notification
            // decision made for this packet.
            bool isPrinterAttached = _Session.HasPendingA;
            uint status = 0;
            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                switch (dataPacket.EventCode)
                {
                    case EventCode.eModelEngineStatusUpdate:
                    {
                        // Word DataStart holds presence, and any non-zero value means present.
                        // Absent to present logs and announces the material; present to present
                        // only refreshes the cached info. Present to absent announces removal and
                        // then clears the info, and absent to absent just clears it.
                        wasEnginePresent = _IsModelEnginePresent;
                        // The packet word is turned into bytes and read back as an unsigned 32-bit
                        // value; the other fields use the same round trip to reach their types.
                        handShake = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart]);
                        _IsModelEnginePresent = BitConverter.ToUInt32(handShake, 0) > 0 ? true : false;
                        if (_IsModelEnginePresent)
                        {
                            CopyMaterialInfo(dataPacket, MaterialBay.Left, ref _ModelEngineMaterialInfo, ref status);
                            if (!wasEnginePresent)
                            {
                                Log.Write(Log.Category.eInfo, ResourceStrings.Get(21966));
                                LogMaterialInfo(_ModelEngineMaterialInfo, status);

                                // isPrinterAttached is sampled once at entry. Clients hear about
                                // material only while the printer is attached, but the presence
                                // state is always updated.
                                if (isPrinterAttached)
                                {
                                    // MaterialConfigured carries the hardware code, volume, bay
                                    // number and tip size of the info just copied from this
                                    // packet.
                                    _BuildCallbackSink.MaterialConfigured(_ModelEngineMaterialInfo.HardwareCode,
                                                                          _ModelEngineMaterialInfo.MaterialVolume,
                                                                          (int)MaterialBay.Left,
                                                                          _ModelEngineMaterialInfo.TipSize);
                                }
                            }
                        }
                        else
                        {
                            if (wasEnginePresent)
                            {
                                Log.Write(Log.Category.eInfo, ResourceStrings.Get(22011));

                                if (isPrinterAttached)
                                {
                                    // Removal is reported with the info cached from the engine's
                                    // last status packet, before it is cleared below.
                                    _BuildCallbackSink.MaterialRemoved(_ModelEngineMaterialInfo.HardwareCode,
                                                                       _ModelEngineMaterialInfo.MaterialVolume,
                                                                       (int)MaterialBay.Left,
                                                                       _ModelEngineMaterialInfo.TipSize);
                                }
                            }

                            // Reset Engine Material Present Material Info
                            _ModelEngineMaterialInfo = new MaterialInfo();
                        }
                        break;
                    }
                    case EventCode.eSupportEngineStatusUpdate:
                    {
                        // Same transitions as the model engine, applied to the right bay and its
                        // cached info.
                        wasEnginePresent = _IsSupportEnginePresent;
                        handShake = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart]);
                        _IsSupportEnginePresent = BitConverter.ToUInt32(handShake, 0) > 0 ? true : false;
                        if (_IsSupportEnginePresent)
                        {
                            CopyMaterialInfo(dataPacket, MaterialBay.Right, ref _SupportEngineMaterialInfo, ref status);
                            if (!wasEnginePresent)
                            {
                                Log.Write(Log.Category.eInfo, ResourceStrings.Get(22052));
                                LogMaterialInfo(_SupportEngineMaterialInfo, status);

                                if (isPrinterAttached)
                                {
                                    _BuildCallbackSink.MaterialConfigured(_SupportEngineMaterialInfo.HardwareCode,
                                                                          _SupportEngineMaterialInfo.MaterialVolume,
                                                                          (int)MaterialBay.Right,
                                                                          _SupportEngineMaterialInfo.TipSize);
                                }
                            }
                        }
                        else
                        {
                            if (wasEnginePresent)
                            {
                                Log.Write(Log.Category.eInfo, ResourceStrings.Get(22101));

                                if (isPrinterAttached)
                                {
                                    _BuildCallbackSink.MaterialRemoved(_SupportEngineMaterialInfo.HardwareCode,
                                                                       _SupportEngineMaterialInfo.MaterialVolume,
                                                                       (int)MaterialBay.Right,
                                                                       _SupportEngineMaterialInfo.TipSize);
                                }
                            }

                            // Reset Engine Material Present Material Info
                            _SupportEngineMaterialInfo = new MaterialInfo();
                        }
                        break;
                    }
                    case EventCode.eCalibrationEvent:
                    {
                        // Six consecutive words from DataStart: the valid flag (non-zero is true),
                        // tip home and pump home as unsigned counts, then the X, Y and Z offsets,
                        // whose bit patterns are read as floats. For example, a word of 0x3F800000
                        // gives an offset of 1.0.
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart]);
                        bool valid = BitConverter.ToUInt32(fieldData, 0) > 0 ? true : false;
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 1]);
                        long tiphome = BitConverter.ToUInt32(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 2]);
                        long pumphome = BitConverter.ToUInt32(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 3]);
                        float offsetX = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 4]);
                        float offsetY = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 5]);
                        float offsetZ = BitConverter.ToSingle(fieldData, 0);

                        // The offsets are stored with the packet's valid flag and false as the
                        // last argument. The log lines below use a separate message for a zero
                        // home and print the offsets only when valid.
                        var retval = _MachineConfig.SetXYZOffsets(valid, offsetX, offsetY, offsetZ, false);

                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22146));

                        if (tiphome != 0)
                        {
                            Log.Write(Log.Category.eInfo, ResourceStrings.Get(22179) + tiphome.ToString());
                        }
                        else
                        {
                            Log.Write(Log.Category.eInfo, ResourceStrings.Get(22214));
                        }

                        if (pumphome != 0)
                        {
                            Log.Write(Log.Category.eInfo, ResourceStrings.Get(22249) + pumphome.ToString());
                        }
                        else
                        {
                            Log.Write(Log.Category.eInfo, ResourceStrings.Get(22284));
                        }

                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22317) + (valid ? ResourceStrings.Get(22361) : ResourceStrings.Get(22350)));

                        if (valid)
                        {
                            Log.Write(Log.Category.eInfo, ResourceStrings.Get(22370) + offsetX.ToString());
                            Log.Write(Log.Category.eInfo, ResourceStrings.Get(22403) + offsetY.ToString());
                            Log.Write(Log.Category.eInfo, ResourceStrings.Get(22436) + offsetZ.ToString());
                        }
                        break;
                    }
                    case EventCode.eVersionInfoEvent:
                    {
                        // Seven words from DataStart + 1; DataStart itself is not read. The
                        // firmware version and three timing values are floats, and the three
                        // hardware serials are unsigned values logged with a resource format.
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 1]);
                        var firmwareVersion = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 2]);
                        var headHSN = BitConverter.ToUInt32(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 3]);
                        var hanHSN = BitConverter.ToUInt32(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 4]);
                        var py1HSN = BitConverter.ToUInt32(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 5]);
                        var tMin = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 6]);
                        var tSec = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 7]);
                        var tMSec = BitConverter.ToSingle(fieldData, 0);

                        // Splits the float into major, two-digit minor and four-digit release. For
                        // 1.0203: major 1, minor truncate((0.0203 + 0.00005) × 100) = 2, release
                        // round((1.0203 − 1.02) × 10000) = 3. The 0.00005 nudge keeps a float
                        // stored just under its hundredths, such as 1.01999 for 1.02, from
                        // truncating to minor 1.
                        uint vMajor = (uint)Math.Truncate(firmwareVersion);
                        uint vMinor = (uint)Math.Truncate(((double)firmwareVersion - vMajor + .00005) * 100);
                        uint vRelease = (uint)Math.Round((firmwareVersion - (vMajor + vMinor * .01)) * 10000);

                        // The controller's version is read from the assembly again, as major.minor
                        // plus build, for the same log block.
                        var serviceVersion = Assembly.GetExecutingAssembly().GetName().Version;
                        string controllerMajorMinor = string.Concat(serviceVersion.Major.ToString(),
                                                                    ResourceStrings.Get(1264),
                                                                    serviceVersion.Minor.ToString());
                        string controllerBuild = serviceVersion.Build.ToString();

                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22469));
                        Log.Write(Log.Category.eInfo, string.Concat(ResourceStrings.Get(22494), vMajor,
                                                                    ResourceStrings.Get(1264), vMinor,
                                                                    ResourceStrings.Get(1264), vRelease));
                        Log.Write(Log.Category.eInfo, string.Concat(ResourceStrings.Get(22545), controllerMajorMinor,
                                                                    ResourceStrings.Get(1264), controllerBuild));
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22596) + headHSN.ToString(ResourceStrings.Get(20482)));
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22647) + hanHSN.ToString(ResourceStrings.Get(20482)));
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22698) + py1HSN.ToString(ResourceStrings.Get(20482)));
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22749) + tMin);
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22800) + tSec);
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22851) + tMSec);
                        break;
                    }
                    case EventCode.eFindZHomeEvent:
                    {
                        // Four floats, expected and actual ticks then expected and actual time,
                        // that are only logged.
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart]);
                        var ExpectedTicks = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 1]);
                        var ActualTicks = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 2]);
                        var ExpectedTime = BitConverter.ToSingle(fieldData, 0);
                        fieldData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 3]);
                        var ActualTime = BitConverter.ToSingle(fieldData, 0);

                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22902));
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22931) + ExpectedTicks.ToString());
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22958) + ActualTicks.ToString());
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(22985) + ExpectedTime.ToString());
                        Log.Write(Log.Category.eInfo, ResourceStrings.Get(23012) + ActualTime.ToString());
                        break;
                    }
                }
                
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }
        }

        /// <summary>
        /// Fills MatInfo from an engine status packet: bay side, default tip size, a hardware code
        /// with a per-bay prefix, type, two timestamps, percent remaining, volume and lot number.
        /// It then refreshes the condition bits. The status word goes back through error, and
        /// MatInfo is the bay's cached object, reused from packet to packet.
        /// </summary>
        private void CopyMaterialInfo(MessageBuffer dataPacket, MaterialBay Location, ref MaterialInfo MatInfo, ref uint error)
        {
            byte[] materialData = null;

            MatInfo.IsPartMaterial = Location == MaterialBay.Left;

            MatInfo.LotNumber = ResourceStrings.Get(23039);

            MatInfo.TipSize = TipSize.Size406.ToString();

            materialData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 1]);

            // Left and Right differ only in the resource prefix on the hardware code; both format
            // word DataStart + 1 with the same format resource.
            if ((int)Location == (int)MaterialBay.Left)
            {
                MatInfo.HardwareCode = ResourceStrings.Get(23050) + BitConverter.ToUInt32(materialData, 0).ToString(ResourceStrings.Get(23053));
            }
            else
            {
                MatInfo.HardwareCode = ResourceStrings.Get(23058) + BitConverter.ToUInt32(materialData, 0).ToString(ResourceStrings.Get(23053));
            }

            materialData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 2]);
            // Word DataStart + 2 is returned through error, and the caller only logs it.
            error = BitConverter.ToUInt32(materialData, 0);

            materialData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 3]);
            uint type = BitConverter.ToUInt32(materialData, 0);
            // The type code is tried first as a PartMaterial of at least 401, then as a
            // SupportMaterial of at least 400, and part types get a resource prefix on
            // MaterialNumber. If neither matches, MaterialType and MaterialNumber keep the values
            // the reused object already held.
            if (Enum.IsDefined(typeof(PartMaterial), (int)type) && type >= 401)
            {
                MatInfo.MaterialType = ((PartMaterial)(int)type).ToString();
                MatInfo.MaterialNumber = ResourceStrings.Get(23061) + MatInfo.MaterialType.Trim();
            }
            else if (Enum.IsDefined(typeof(SupportMaterial), (int)type) && type >= 400)
            {
                MatInfo.MaterialType = ((SupportMaterial)(int)type).ToString();
                MatInfo.MaterialNumber = MatInfo.MaterialType.Trim();
            }

            materialData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 4]);
            // Both timestamps are seconds counted from the epoch built on the next line; a value
            // of 86400 lands one day after it.
            uint date = BitConverter.ToUInt32(materialData, 0);
            DateTime lastUse = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            MatInfo.LastUsed = lastUse.AddSeconds(date);

            materialData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 5]);
            uint creationDate = BitConverter.ToUInt32(materialData, 0);
            DateTime lastManuf = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            MatInfo.ManufactureDate = lastManuf.AddSeconds(creationDate);

            materialData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 6]);
            MatInfo.PercentRemaining = BitConverter.ToSingle(materialData, 0);

            materialData = BitConverter.GetBytes(dataPacket[LevelIndex.DataStart + 7]);
            MatInfo.MaterialVolume = BitConverter.ToSingle(materialData, 0);

            // Words 12 to 15 are walked with each word's bytes read from last to first, and zero
            // bytes are skipped. On a little-endian host, 0x41424300 has bytes 00 43 42 41, which
            // gives "ABC". Four words give at most 16 characters.
            StringBuilder materialLotNumber = new StringBuilder();
            for (int arrayIndex = 12; arrayIndex <= 15; arrayIndex++)
            {
                materialData = BitConverter.GetBytes(dataPacket[arrayIndex]);
                for (int count = materialData.Count() - 1; count >= 0; count--)
                {
                    if (materialData[count] != 0)
                    {
                        materialLotNumber.Append((char)materialData[count]);
                    }
                }
            }

            MatInfo.LotNumber = materialLotNumber.ToString();
            CollectMaterialConditions(Location, ref MatInfo);
        }

        /// <summary>
        /// Decodes the bay's condition word from machine state; any bay other than Left reads the
        /// support word. Bits 0 to 3 give motor power, heater power, latch and cover sensor, and
        /// bits 8–11 and 12–15 give the card and slot nibbles. For example, 0x2105 gives motor
        /// true, heater false, latch true, cover false, SDCardDetect 1 and SDCardSlotDetect 2.
        /// </summary>
        void CollectMaterialConditions(MaterialBay BaySelect, ref MaterialInfo MatInfo)
        {
            uint materialConditions = 0;

            if (BaySelect == MaterialBay.Left)
            {
                materialConditions = _MachineState.PartEngineConditions;
            }
            else
            {
                materialConditions = _MachineState.SupportEngineConditions;
            }

            MatInfo.MotionMotorPower = ((materialConditions & 0x01) == 0 ? false : true);
            MatInfo.HeaterPower = ((materialConditions & 0x02) == 0 ? false : true);
            MatInfo.Latch = ((materialConditions & 0x04) == 0 ? false : true);
            MatInfo.CoverSensor = ((materialConditions & 0x08) == 0 ? false : true);
            MatInfo.SDCardSlotDetect = (int)((materialConditions >> 12) & 0x0F);
            MatInfo.SDCardDetect = (int)((materialConditions >> 8) & 0x0F);
            // The transport fields and meters remaining are set to fixed values on every refresh,
            // whatever the condition word holds.
            MatInfo.TransportError = false;
            MatInfo.TransportErrorMsg = Resources.MessageMatInfo_NA;
            MatInfo.MetersRemaining = 0.0;
        }

        /// <summary>
        /// Writes one log line per material field plus the packet's status word; it is called only
        /// when an engine first appears.
        /// </summary>
        private void LogMaterialInfo(MaterialInfo MatInfo, uint status)
        {
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23070) + MatInfo.TipSize);
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23115) + status);
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23160) + MatInfo.HardwareCode);
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23205) + MatInfo.LastUsed.ToString());
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23250) + MatInfo.ManufactureDate.ToString());
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23295) + MatInfo.PercentRemaining.ToString());
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23340) + MatInfo.MaterialVolume.ToString());
            Log.Write(Log.Category.eInfo, ResourceStrings.Get(23385) + MatInfo.MaterialType);
        }

        #region Events

        /// <summary>
        /// Error and fault messages both reach clients as SendError, with the numeric code sent as
        /// text.
        /// </summary>
        private void Error_Event(object sender, MessageEventArgs e)
        {
            _BuildCallbackSink.SendError(e.Message, e.MessageCode.ToString());
        }

        private void Warning_Event(object sender, MessageEventArgs e)
        {
            _BuildCallbackSink.SendWarning(e.Message, e.MessageCode.ToString());
        }

        private void Fault_Event(object sender, MessageEventArgs e)
        {
            _BuildCallbackSink.SendError(e.Message, e.MessageCode.ToString());
        }

        /// <summary>
        /// Build messages with code 500 are not forwarded. Others go out with the current layer and
        /// toolpath, computed as in GetBuildInfo.
        /// </summary>
        private void BuildMessage_Event(object sender, MessageEventArgs e)
        {
            if (e.MessageCode != 500)
            {
                int layer = (int)_Telemetry.RecentCount;
                int toolpath = (int)_Telemetry.RecentTotal - INVALID_SW_ER_CODE;
                _BuildCallbackSink.SendBuildMessage(e.Message, layer, toolpath);
            }
        }

        /// <summary>
        /// Only user-initiated pauses are forwarded, together with the current layer and toolpath.
        /// </summary>
        private void UserPause_Event(object sender, UserInitiatedEventArgs e)
        {
            if (e.IsUserInitiated)
            {
                int layer = (int)_Telemetry.RecentCount;
                int toolpath = (int)_Telemetry.RecentTotal - INVALID_SW_ER_CODE;
                _BuildCallbackSink.SendUserPause(layer, toolpath);
            }
        }

        /// <summary>
        /// Only user-initiated resumes are forwarded, with no extra data.
        /// </summary>
        private void UserResume_Event(object sender, UserInitiatedEventArgs e)
        {
            if (e.IsUserInitiated)
            {
                _BuildCallbackSink.SendUserResume();
            }
        }

        #endregion //Events

        #region DebugFunctions

        /// <summary>
        /// Copies the job info under _padlock and calls the client after releasing it, so the
        /// callback does not hold up timer ticks or packets waiting on the lock. With no job, the
        /// empty job info is sent along with live temperatures and tank volumes.
        /// </summary>
        private void RaiseVisualizerMsg(object sender, EventArgs e)
        {
            JobInfo info = CmbJobTracker.EmptyJobInfo;

            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                if (_CurrentJob != null)
                {
                    info = _CurrentJob.JobInfo;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            _BuildCallbackSink.SendVisualizerInfo(info.SerialNumber, info.Title, info.TotalTime,
                                                  Math.Round(_MachineState.PartTemperature),
                                                  Math.Round(_MachineState.SupportTemperature),
                                                  Math.Round(_MachineState.OvenTemperature),
                                                  _MachineSettings.PartTankVolume,
                                                  _MachineSettings.SupportTankVolume);
        }

        /// <summary>
        /// Same pattern as RaiseVisualizerMsg. With no job, the elapsed time and both phase values
        /// are sent as zero.
        /// </summary>
        private void RaiseBuildTimeMsg(object sender, EventArgs e)
        {
            JobInfo info = CmbJobTracker.EmptyJobInfo;
            TimeSpan currentBuildTime = TimeSpan.Zero;
            double firstStageSeconds = 0, secondStageSeconds = 0;

            bool lockTaken = false;

            try
            {
                Monitor.Enter(_padlock, ref lockTaken);
                if (_CurrentJob != null)
                {
                    info = _CurrentJob.JobInfo;
                    currentBuildTime = _CurrentJob.ElapsedTime;
                    firstStageSeconds = _CurrentJob.FirstPhaseSeconds;
                    secondStageSeconds = _CurrentJob.SecondPhaseSeconds;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_padlock);
                }
            }

            _BuildCallbackSink.SendBuildTimeInfo(info.SerialNumber, info.Title, info.TotalTime,
                                                 info.EstimatedTime,
                                                 currentBuildTime,
                                                 firstStageSeconds,
                                                 secondStageSeconds,
                                                 Math.Round(_MachineState.PartTemperature),
                                                 Math.Round(_MachineState.SupportTemperature),
                                                 Math.Round(_MachineState.OvenTemperature),
                                                 _MachineSettings.PartTankVolume,
                                                 _MachineSettings.SupportTankVolume,
                                                 _MachineState.PartMaterialUsed,
                                                 0u,
                                                 _MachineState.SupportMaterialUsed,
                                                 0u);
        }

        // Auto timer for Thermistor Graphs
        void SchedDBVarUpdate(System.Object sender, ElapsedEventArgs e)
        {
            // The whole tick runs under _padlock, so the state refresh, finish detection,
            // SendJobFinished and the coordinator's RefreshStatus never overlap a service call or
            // packet that takes the same lock.
            lock (_padlock)
            {
                try
                {
                    // FinalStateCode is read before GetState. The comparison below then detects
                    // the transition into PartAborted or PartDone, so SendJobFinished fires once
                    // per finish rather than on every 250 ms tick.
                    SoloStateCode previousState = _StateFactory.FinalStateCode;
                    _CurrentStatePart = _StateFactory.GetState();

                    // A state equal to the enum's default value skips both the finish check and
                    // RefreshStatus for this tick.
                    if (_CurrentStatePart != default(SoloStateCode))
                    {
                        if (previousState != _CurrentStatePart &&
                            (_CurrentStatePart == SoloStateCode.PartAborted || _CurrentStatePart == SoloStateCode.PartDone))
                        {
                            // With no tracker, the empty job info is sent in the finish notice.
                            JobInfo info = CmbJobTracker.EmptyJobInfo;
                            if (_CurrentJob != null)
                            {
                                info = _CurrentJob.JobInfo;
                            }

                            _BuildCallbackSink.SendJobFinished(info.SerialNumber, info.Title, info.TotalTime,
                                                               Math.Round(_MachineState.PartTemperature),
                                                               Math.Round(_MachineState.SupportTemperature),
                                                               Math.Round(_MachineState.OvenTemperature));
                        }

                        _Coordinator.RefreshStatus();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged with its message and stack trace and ends this tick.
                    // The auto-reset timer keeps running, and the next tick starts afresh.
                    Log.Write(Log.Category.eError, string.Concat(ResourceStrings.Get(23430), ex.Message, ex.StackTrace));
                }
            }
        }
        
        #endregion //DebugFunctions

        #endregion //Callbacks
    }
}
