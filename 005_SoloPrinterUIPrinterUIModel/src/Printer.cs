/*
 * Wraps a printer service for the UI. It holds the selected job, two material engines and a set of
 * flags that remember what the controller's raw state code cannot tell on its own, and it
 * publishes changes through INotifyPropertyChanged. A one-second timer calls PollPrinter, which
 * reads the layer, maps the raw state through ConvertPrinterState, writes the result through the
 * PrinterState setter and copies timing, material and serial data onto the current job. Commands
 * such as PausePrinting set pending flags before calling the service, and ConvertPrinterState
 * clears those flags once the controller leaves the matching states. Service change events are
 * filtered by ReraisePrinterProperty before being passed on, and the class also joins the job and
 * system logs into one export file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Solo.PrinterUI.PrinterServiceLayer;
using Solo.PrinterUI.PrinterServiceLayer.SoloController;
using SoloCommon;
using Timer = System.Timers.Timer;


namespace Solo.PrinterUI.PrinterUIModel
{
    public class Printer: INotifyPropertyChanged   
    {
        #region class properties

        /// <summary>
        /// Cleared every time CurrentCMB is assigned, so an override applies only to the job that
        /// was selected when it was turned on.
        /// </summary>
        private bool overrideInsufficientMaterial;

        private PrintableCMBFile printableCMBFile;
        /// <summary>
        /// Job rebuilt from data the printer reports. Once built it is kept and not rebuilt, and
        /// CurrentCMB falls back to it when no local file is selected.
        /// </summary>
        private PrintableCMBFile printableCMBFromPrinter;

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so PollPrinter and the property events it raises
        /// run off the UI thread.
        /// </summary>
        private Timer pollingTimer;

        // Several states are not directly obtainable from the printer controller. These are States that remain between poll 
        //  requests and are stored in this printerState variable. This allows for setting of properties that are related to the 
        //  state changes of the printer between Connecting, Initializing, and Idle. 
        private PrinterStates printerState;
        private ISoloPrinterService printerService;

        /// <summary>
        /// Mirrored to the service whenever it changes; see RunPrecompiledCMB.
        /// </summary>
        private bool runPrecompiledCMB;

        public PrintEngine PartMaterialEngine { get; set; }
        public PrintEngine SupportMaterialEngine { get; set; }

        /// <summary>
        /// Set by PausePrinting so that Building is reported as PausePending. ConvertPrinterState
        /// clears it as soon as the controller reports any code other than Building.
        /// </summary>
        private bool PauseIsPending { get; set; }

        /// <summary>
        /// Set by CancelPrinting. While it is set, Building and Cooling are reported as
        /// CancelPending.
        /// </summary>
        public bool CancelIsPending { get; protected set; }

        /// <summary>
        /// Becomes true once a layer above zero is seen in a post-start state, and stays true until
        /// PartRemoved is set to true. While it is true, the PrinterState getter returns the stored
        /// state instead of querying the controller.
        /// </summary>
        public bool PartNeedsRemoval { get; private set; }

        /// <summary>
        /// Set when the controller initializes while a part still needs removal, so the next Ready
        /// is reported as PrinterRebooted. It is cleared through ReinitializeCleared.
        /// </summary>
        public bool Reinitialized { get; private set; }

        /// <summary>
        /// True from Prebuild or Building until Initializing, Complete, Aborted, a fault, an
        /// unlisted code or a cancel that has taken effect.
        /// </summary>
        public bool BuildStarted { get; private set; }

        public string BuildingModelSN { get; set; }

        public string BuildingSupportSN { get; set; }

        /// <summary>
        /// Set when the machine pauses itself. The poll clears it once the door is seen open.
        /// </summary>
        public bool WaitingForDoor { get; set; }

        public bool WaitingForCover { get; set; }

        /// <summary>
        /// Local time of the last real change made through the PrinterState setter.
        /// ExplicitySetPrinterState does not update it.
        /// </summary>
        public DateTime PrinterStateChanged { get; private set; }

        #endregion

        #region properties

        public bool PartRemoved
        {
            // Write-only: setting true clears PartNeedsRemoval, which lets the PrinterState getter
            // query the controller again.
            set { PartNeedsRemoval = !value; }
        }

        public bool ReinitializeCleared
        {
            // Write-only: setting true clears Reinitialized, so Ready maps to Idle or
            // IdlePartNeedsRemoval again.
            set { Reinitialized = !value; }
        }

        public bool OverrideInsufficientMaterial
        {
            get { return overrideInsufficientMaterial; }

            set
            {
                if (overrideInsufficientMaterial != value)
                {
                    overrideInsufficientMaterial = value;
                    RaisePropertyChanged("OverrideInsufficientMaterial");
                }
            }
        }

        public PrintableCMBFile PrintableCMBFromPrinter
        {
            get
            {
                // Built lazily and only when the service reports a job owner. A failed build
                // returns null, so the next read tries again.
                if ((printableCMBFromPrinter == null) && (printerService.JobOwner() != null))
                {
                    printableCMBFromPrinter = ConstructCMBFromPrinter();
                }
                return printableCMBFromPrinter;
            }
        }

        public PrintableCMBFile CurrentCMB
        {
            get
            {
                // Reads the field printableCMBFromPrinter, not the lazy property, so this returns
                // null until PrintableCMBFromPrinter has been read at least once.
                return ((printableCMBFile != null) ? printableCMBFile : printableCMBFromPrinter);
            }

            set
            {
                printableCMBFile = value;
                if (printableCMBFile != null)
                {
                    // The compiled folder path is SoloDataFolder, a backslash and the job's
                    // CompiledFolderName; for a folder named Job1 this gives SoloDataFolder +
                    // "\Job1".
                    var compiledFolderPath = new StringBuilder(SoloConstants.SoloDataFolder);
                    compiledFolderPath.AppendFormat(@"\{0}", printableCMBFile.CompiledFolderName);

                    printerService.SetCMBFilePath(printableCMBFile.CMBFilePath, compiledFolderPath.ToString());
                }
                else
                {
                    // Clearing the selection sends empty paths to the service rather than null.
                    printerService.SetCMBFilePath("", "");
                }

                // Any earlier choice to print with too little material is dropped on every
                // assignment, including reassigning the same job.
                OverrideInsufficientMaterial = false;
            }
        }

         public CMBPool PrinterCMBPool { get; set; }

        /// <summary>
        /// CurrentLayer is 0 when there is no current job, so without a job this never sets the
        /// flag.
        /// </summary>
        private void CheckPartNeedsRemoval()
        {
            // If printer starts building the power cycled part, need to set the PartNeedsRemoval flag.
            if (!PartNeedsRemoval && CurrentLayer > 0) PartNeedsRemoval = true;
        }

        /// <summary>
        /// Maps a raw controller code to a UI state. As a side effect it updates PauseIsPending,
        /// CancelIsPending, BuildStarted, Reinitialized and PartNeedsRemoval. It runs on every poll
        /// and on most reads of PrinterState, so reading that property can also change these flags.
        /// </summary>
        private PrinterStates ConvertPrinterState(SoloStateCode soloPrinterState)
        {
            // Any state, besides Building, resets PauseIsPending
            if (soloPrinterState != SoloStateCode.Building && PauseIsPending) 
                PauseIsPending = false;

            // A cancel counts as finished only when the controller is in none of these five
            // build-related states. For example, Cooling after a cancel still shows CancelPending,
            // while Ready clears the flag.
            if (soloPrinterState != SoloStateCode.Prebuild &&
                soloPrinterState != SoloStateCode.Building &&
                soloPrinterState != SoloStateCode.Cooling &&
                soloPrinterState != SoloStateCode.Paused &&
                soloPrinterState != SoloStateCode.Pausing &&
                CancelIsPending)
            {
                BuildStarted = false;
                CancelIsPending = false;
            }

            switch (soloPrinterState)
            {
                case SoloStateCode.Disconnected: return PrinterStates.Disconnected;
                case SoloStateCode.Connecting: return PrinterStates.Connecting;
                case SoloStateCode.Initializing:
                    // A reboot is inferred when the controller reinitializes while a part is still
                    // waiting to be removed.
                    if (PartNeedsRemoval) Reinitialized = true;
                    BuildStarted = false;
                    return PrinterStates.Initializing;
                case SoloStateCode.Maintenance: return PrinterStates.Maintenance;
                case SoloStateCode.Ready:
                    // Order of precedence: PrinterRebooted first, then IdlePartNeedsRemoval, then
                    // Idle.
                    if (Reinitialized) return PrinterStates.PrinterRebooted;
                    if (PartNeedsRemoval) return PrinterStates.IdlePartNeedsRemoval;
                    return PrinterStates.Idle;
                case SoloStateCode.Busy: return PrinterStates.Busy;
                case SoloStateCode.Prebuild: 
                    BuildStarted = true;
                    return PrinterStates.Prebuild;
                case SoloStateCode.Building:
                    CheckPartNeedsRemoval();
                    BuildStarted = true;
                    // A pending pause takes precedence over a pending cancel when both are set.
                    if (PauseIsPending) return PrinterStates.PausePending;
                    if (CancelIsPending) return PrinterStates.CancelPending;
                    return PrinterStates.Building;
                // Pausing maps to Paused_Machine and Paused maps to Paused_User. The setter starts
                // waiting for the door and cover only on Paused_Machine.
                case SoloStateCode.Pausing: 
                    CheckPartNeedsRemoval();
                    return PrinterStates.Paused_Machine;
                case SoloStateCode.Paused: 
                    CheckPartNeedsRemoval();
                    return PrinterStates.Paused_User;
                case SoloStateCode.Cooling:
                    CheckPartNeedsRemoval();
                    if (CancelIsPending) return PrinterStates.CancelPending;
                    return PrinterStates.Cooldown;
                case SoloStateCode.Complete:
                    CheckPartNeedsRemoval();
                    BuildStarted = false;
                    return PrinterStates.PartDone;
                case SoloStateCode.Aborted:
                    CheckPartNeedsRemoval();
                    BuildStarted = false;
                    return PrinterStates.PartAborted;
                case SoloStateCode.FatalFault: 
                    BuildStarted = false;
                    return PrinterStates.Fault;
                case SoloStateCode.NonFatalFault:
                    BuildStarted = false;
                    return PrinterStates.Error;
                case SoloStateCode.Updating: return PrinterStates.Updating;
            }

            // Any code not listed above is reported as Error and ends the build flag.
            BuildStarted = false;
            return PrinterStates.Error;
        }

        public PrinterStates PrinterState
        {
            get
            {
                // A detached printer returns Disconnected before anything else, including the
                // part-removal hold.
                if (!printerService.PrinterAttached())
                {
                    return PrinterStates.Disconnected;
                }
                
                if (PartNeedsRemoval)
                {
                    // Let the previous state be used - Cannot use printerState - Component could be polling 
                    // and change printerState before user removes part.
                    return printerState;
                }

                return ConvertPrinterState(printerService.GetPrinterState());
            }

            protected set
            {
                // Events fire only on a real change. The exception is the removal prompt, which is
                // sent again while the state stays IdlePartNeedsRemoval or PrinterRebooted.
                if (printerState != value)
                {
                    // The PrinterName property depends on the Idle/Connected state that is only 
                    // set as an internal transition of a state. This allows the label to be correctly 
                    // updated to something useful when there isn't a name available - "Connecting.."
                    if (printerState == PrinterStates.Disconnected || value == PrinterStates.Disconnected)
                    {
                        RaisePropertyChanged("PrinterName");    
                    }
                     
                    if ((value == PrinterStates.IdlePartNeedsRemoval) && (PartNeedsRemoval))
                    {
                        RaisePropertyChanged("PromptForRemoval");
                    }

                    if (value == PrinterStates.Paused_Machine)
                    {
                        WaitingForDoor = true;
                        WaitingForCover = true;
                    }

                    // TimeRemaining is frozen at the estimate minus the time built so far. For
                    // example, a 2 h estimate with 45 min built leaves 1 h 15 min. During a pause
                    // PollPrinter does not lower it, because only its Building branch does that.
                    if ((value == PrinterStates.Paused_Machine) || (value == PrinterStates.Paused_User))
                    {
                        // Always stop the time remaining counter from advancing when a print cycle is paused.
                        if (CurrentCMB != null)
                        {
                            CurrentCMB.TimeRemaining = CurrentCMB.DurationEstimate.Subtract(printerService.JobBuildingDuration());
                        }
                    }

                    printerState = value;
                    PrinterStateChanged = DateTime.Now;

                    RaisePropertyChanged("PrinterState");
                    RaisePropertyChanged("EstimatedTimeRemainingLabel");
                    RaisePropertyChanged("PrinterInitiatedText");
                }
                else
                {
                    // Re-notify prompt for removal to ensure that we correct discrepancies in bound values.
                    if ((printerState == PrinterStates.IdlePartNeedsRemoval) || (printerState == PrinterStates.PrinterRebooted))
                    {
                        RaisePropertyChanged("PromptForRemoval");
                    }
                }
            }
        }

        public int GetPrinterFaultCode() {
            return printerService.GetPrinterFaultCode();
        }

        public int GetPrinterPauseCode() {
            return printerService.GetPrinterPauseCode();
        }

        public int GetSWErrorCode()
        {
            return printerService.GetSWErrorCode();
        }

        public double GetPreBuildProgress()
        {
            return printerService.GetPreBuildProgress();
        }

        public int RunPOST()
        {
            return printerService.Reset();
        }

        public int RunMaintenancePurge(int material)
        {
            return printerService.RunMaintenancePurge(material);
        }

        public int ClearError()
        {
            return printerService.ClearError();
        }

        public void ExplicitySetPrinterState(PrinterStates newState)
        {
            // Writes the backing field directly, with no events and no timestamp. The next poll
            // replaces it with the converted controller state and raises events if the two differ.
            printerState = newState;
        }

        public string PrinterName
        {
            get { return printerService.PrinterName(); }
        }

        public string ControllerVersion
        {
            get { return printerService.ControllerVersion(); }
        }

        public TimeSpan BuildTimeOdometer
        {
            get { return printerService.BuildTimeOdometer(); }
        }

        public TimeSpan RunTimeOdometer
        {
            get { return printerService.RunTimeOdometer(); }
        }

        public bool ErrorConditionsExist
        {
            // True when the service lists at least one current error condition.
            get { return printerService.CurrentErrorConditions().Count > 0; }
        }

        private void InitializePrinter(ISoloPrinterService service)
        {
            // Assigned first because every poll and property read goes through the service.
            printerService = service;

            BuildingModelSN = "";
            BuildingSupportSN = "";

            PartMaterialEngine = new PrintEngine(service.GetPrintEngines().PartPrintEngine);
            SupportMaterialEngine = new PrintEngine(service.GetPrintEngines().SupportPrintEngine);

            // AutoReset defaults to true, so Elapsed repeats every 1000 ms.
            pollingTimer = new Timer(1000);
            pollingTimer.Elapsed += PollPrinter;
            pollingTimer.Start();

            PartMaterialEngine.RemainingVolumeCubicInches = printerService.GetPartMaterialRemaining();
            SupportMaterialEngine.RemainingVolumeCubicInches = printerService.GetSupportMaterialRemaining();
            PartMaterialEngine.MaterialName = printerService.GetPartMaterialType();
            SupportMaterialEngine.MaterialName = printerService.GetSupportMaterialType();
            PartMaterialEngine.MaterialDescription = printerService.GetPartMaterialName();
            SupportMaterialEngine.MaterialDescription = printerService.GetSupportMaterialName();

            // Service events are subscribed last and are routed through service_PropertyChanged.
            service.PropertyChanged += service_PropertyChanged;
        }

        public Printer(ISoloPrinterService service)
        {
            InitializePrinter(service);
        }

        /// <summary>
        /// Copies the system log to TempLogFileName, overwriting any earlier copy, and returns that
        /// path.
        /// </summary>
        private string CopySystemLog()
        {
            string systemLogCopy = SoloConstants.TempLogFileName;

            ReaderWriterLockSlim m_readerWriterLock = new ReaderWriterLockSlim();

            m_readerWriterLock.EnterReadLock();
            try
            {
                File.Copy(SoloConstants.SoloSystemLogFileName, systemLogCopy, true);
            }
            finally
            {
                m_readerWriterLock.ExitReadLock();
            }

            return systemLogCopy;
        }

        /// <summary>
        /// Writes the job log first and then the system log into combinedFile, which
        /// FileMode.Create creates fresh or truncates. A missing or unreadable source is skipped,
        /// so the result can be partial or empty.
        /// </summary>
        private string CombineTempLogs(string jobLogFileName, string systemLogFileName, string combinedFile)
        {
            FileStream destStream = new FileStream(combinedFile, FileMode.Create);

            if (File.Exists(jobLogFileName))
            {
                try
                {
                    using (FileStream sourceJobLog = File.OpenRead(jobLogFileName))
                    {
                        sourceJobLog.CopyTo(destStream);
                        destStream.Flush();
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("** MojoControlPanel, Printer, CombineTempLogs Joblog Exception: {0}",
                                      e.Message));
                }
            }

            if (File.Exists(systemLogFileName))
            {
                try
                {
                    using (FileStream sourceSystemLog = File.OpenRead(systemLogFileName))
                    {
                        sourceSystemLog.CopyTo(destStream);
                        destStream.Flush();
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("** MojoControlPanel, Printer, CombineTempLogs Syslog Exception: {0}",
                                      e.Message));
                }
            }
            destStream.Close();
            destStream.Dispose();

            return combinedFile;
        }

        /// <summary>
        /// Makes temporary copies of both logs, joins them into destinationFilename and deletes the
        /// copies. Each step logs and swallows its own exceptions, so destinationFilename is
        /// returned whether or not anything was written.
        /// </summary>
        private string GetLogFiles(string destinationFilename)
        {
            string fileNameWithJobLogs = "", systemLogCopy = "";

            // Provide Copies of the JobLog and System log for export
            if (File.Exists(SoloConstants.SoloJobLogFileName))
            {
                try
                {
                    // The job copy gets a ".job" suffix after TempLogFileName, so its name differs
                    // from the system-log copy.
                    fileNameWithJobLogs = SoloConstants.TempLogFileName + ".job";
                    JobLog.Instance.Copy(fileNameWithJobLogs);                    
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("** MojoControlPanel, Printer, GetLogFiles JobLog Exception: {0}",
                                      e.Message));
                }
            }

            if (File.Exists(SoloConstants.SoloSystemLogFileName))
            {
                try
                {
                    systemLogCopy = CopySystemLog();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("** MojoControlPanel, Printer, GetLogFiles SysLog Exception: {0}",
                                      e.Message));
                }
            }

            try
            {
                // If a copy was skipped its name is still empty, File.Exists returns false for it
                // inside CombineTempLogs, and that part is left out.
                CombineTempLogs(fileNameWithJobLogs, systemLogCopy, destinationFilename);
                if (File.Exists(fileNameWithJobLogs))
                    File.Delete(fileNameWithJobLogs);
                if (File.Exists(systemLogCopy))
                    File.Delete(systemLogCopy);
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, Printer, GetLogFiles: {0}",
                                  e.Message));
            }

            return destinationFilename;
        }

        public string ExportPrinterFile(string filename)
        {
            return GetLogFiles(filename);
        }        

        public bool SufficientMaterialForTheCurrentCMB
        {
            // Returns true when there is no job or the printer is not Idle, so only the Idle state
            // is checked. In Idle both estimates must fit: a 10 in³ part estimate with 8 in³
            // remaining gives false. OverrideInsufficientMaterial is not consulted here.
            get
            {
                if ((CurrentCMB == null) ||
                    (PrinterState != PrinterStates.Idle) ||
                    ((CurrentCMB.PartMaterialEstimate <= PartMaterialEngine.RemainingVolumeCubicInches) &&
                     (CurrentCMB.SupportMaterialEstimate <= SupportMaterialEngine.RemainingVolumeCubicInches)))
                {
                    return true;
                }
                return false;
            }
        }

        public bool Connected { get { return printerService.PrinterAttached(); } }
        public bool DoorOpen { get { return !printerService.DoorClosed(); } }
        public bool HoodOpen { get { return !printerService.HoodClosed(); } }

        public void BeginPrinting()
        {
            // Always reset the Pause/Cancel Semaphores when beginning to print.
            try
            {
                PauseIsPending = false;
                CancelIsPending = false;
                // Material serials are captured before Print. If Print throws, the job's start
                // time and status stay unchanged because the rest of the block is skipped.
                BuildingModelSN = printerService.GetPartMaterialSN();
                BuildingSupportSN = printerService.GetSupportMaterialSN();
                printerService.Print();
                if (CurrentCMB != null)
                {
                    CurrentCMB.StartTime = DateTime.Now;
                    CurrentCMB.LastStarted = CurrentCMB.StartTime;
                    CurrentCMB.BuildStatus = PrintableCMBFile.BuildStatuses.Started;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, Printer, BeginPrinting Exception: {0}",
                                  e.Message));
            }
        }

        public void PausePrinting()
        {
            try
            {
                // The flag is set before the service call. If Pause throws, the flag stays set but
                // the job status is not changed.
                PauseIsPending = true;
                printerService.Pause();
                if (CurrentCMB != null)
                {
                    CurrentCMB.BuildStatus = PrintableCMBFile.BuildStatuses.Paused;
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, Printer, PausePrinting Exception: {0}",
                                  e.Message));
            }
        }

        public void ResumePrinting()
        {
            try
            {
                // Clearing the flag first lets Building be reported as Building again on the next
                // poll.
                PauseIsPending = false;
                printerService.Resume();
                if (CurrentCMB != null)
                {
                    CurrentCMB.LastStarted = DateTime.Now;
                    CurrentCMB.BuildStatus = PrintableCMBFile.BuildStatuses.Building;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, Printer, ResumePrinting Exception: {0}",
                                  e.Message));
            }
        }

        public void CancelPrinting()
        {
            try
            {
                // Stays set until ConvertPrinterState sees the controller leave all the
                // build-related states.
                CancelIsPending = true;
                printerService.Cancel();
                if (CurrentCMB != null)
                {
                    CurrentCMB.BuildStatus = PrintableCMBFile.BuildStatuses.Cancelled;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, Printer, CancelPrinting Exception: {0}",
                                  e.Message));
            }
        }
         
        public string CurrentModelSN
        {
            get { return printerService.GetPartMaterialSN(); }
        }
        public string CurrentSupportSN
        {
            get { return printerService.GetSupportMaterialSN(); }
        }
 
        /// <summary>
        /// Reads and writes go to the current job. With no job the getter returns 0 and the setter
        /// only raises CurrentLayerLabel.
        /// </summary>
        public int CurrentLayer
        {

            get
            {
                if (CurrentCMB != null)
                {
                    return CurrentCMB.CurrentLayer;
                }
                return 0;
            }
            set
            {
                if (CurrentCMB != null)
                {   
                    // Returning here also skips the CurrentLayerLabel event.
                    if (PrinterState == PrinterStates.Building && value == 0)
                    {
                        //
                        // Skip event to avoid over writing what was read
                        // off the last cmb
                        //
                        return;
                    }

                    // The first positive layer of a build resets TimeRemaining to the full
                    // estimate.
                    if (PrinterState == PrinterStates.Building && CurrentCMB.CurrentLayer == 0 && value > 0)
                    {
                        CurrentCMB.TimeRemaining = CurrentCMB.DurationEstimate;
                    }

                    // Once we know we're Done, don't change the state.
                    if (printerState == PrinterStates.PartDone && value > CurrentCMB.CurrentLayer)
                    {
                        CurrentCMB.CurrentLayer = value;
                    }

                    // Only update on the next layer from previous being built. Prevents incorrectly overwriting
                    // JobCompletionBar (via LayerNumber) due to status left from previous performed job.
                    if (PrinterState == PrinterStates.Idle || PrinterState == PrinterStates.Disconnected ||
                        PrinterState == PrinterStates.Building || PrinterState == PrinterStates.Prebuild)
                    {
                        CurrentCMB.CurrentLayer = value;
                        RaisePropertyChanged("BuildProgress");
                    }
                }
                RaisePropertyChanged("CurrentLayerLabel");
            }
        }

        /// <summary>
        /// Neither this list nor IsBuilding contains Disconnected, Connecting or Maintenance. A
        /// build whose next state is one of those does not take the end-of-build branch in
        /// PollPrinter.
        /// </summary>
        private bool NotBuilding(PrinterStates checkPrinterState)
        {
            return (checkPrinterState == PrinterStates.Cooldown ||
                    checkPrinterState == PrinterStates.Error ||
                    checkPrinterState == PrinterStates.Fault ||
                    checkPrinterState == PrinterStates.PartAborted ||
                    checkPrinterState == PrinterStates.PartDone ||
                    checkPrinterState == PrinterStates.Idle ||
                    checkPrinterState == PrinterStates.IdlePartNeedsRemoval ||
                    checkPrinterState == PrinterStates.Initializing ||
                    checkPrinterState == PrinterStates.Paused_Machine ||
                    checkPrinterState == PrinterStates.Paused_User ||
                    checkPrinterState == PrinterStates.Busy ||
                    checkPrinterState == PrinterStates.Updating ||
                    checkPrinterState == PrinterStates.PrinterRebooted);
        }

        private bool IsBuilding(PrinterStates checkPrinterState)
        {
            return (checkPrinterState == PrinterStates.Building ||
                    checkPrinterState == PrinterStates.CancelPending ||
                    checkPrinterState == PrinterStates.PausePending ||
                    checkPrinterState == PrinterStates.Prebuild);
        }

        /// <summary>
        /// Runs every second on the timer thread. It reads the layer, records whether the printer
        /// was building, commits the new state and then takes one of four branches: restart from
        /// Prebuild, end of build, ongoing build, or other state change. Finally it refreshes
        /// material data and raises UI events.
        /// </summary>
        private void PollPrinter(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The CurrentLayer setter reads PrinterState itself, so this line alone can already
            // change the pending and build flags.
            CurrentLayer = printerService.CurrentLayer();
            bool timeoutBuilding = false;

            // Records whether the state before this poll's update was a build state, so the
            // end-of-build branch runs on the poll where a build stops.
            if (IsBuilding(PrinterState)) timeoutBuilding = true;


            if (WaitingForDoor && !printerService.DoorClosed())
            {
                WaitingForDoor = false;
            }

            if (WaitingForCover && !printerService.HoodClosed())
            {
                WaitingForCover = false;
            }

            // Must be captured before the setter below overwrites printerState, because it is
            // needed to detect the transition.
            PrinterStates oldPrinterState = printerState;
            PrinterState = ConvertPrinterState(printerService.GetPrinterState());

            //Since Build is building a part that has already been built once reset the estimated time left
            //Should never see "PartDone"  or "PartAborted" since it does not automatically transition to "Idle" state.
            if (oldPrinterState == PrinterStates.Prebuild && printerState == PrinterStates.Building && CurrentLayer > 0)
            {                                                                                            
                if (CurrentCMB != null)
                {
                    CurrentCMB.StartTime = DateTime.Now;
                    CurrentCMB.TimeRemaining = CurrentCMB.DurationEstimate;
                    CurrentCMB.BuildStatus = PrintableCMBFile.BuildStatuses.Building;
                }
            }
            else
            // PrinterState depends on up to date data by updating.  Put data transfer first; fall through to rest
            if (timeoutBuilding && NotBuilding(PrinterState))
            {
                if (CurrentCMB != null)
                {
                    CurrentCMB.Duration = printerService.JobBuildingDuration();
                    CurrentCMB.FinishTime = DateTime.Now;
                    CurrentCMB.PartMaterialUsed = printerService.PartMaterialUsed();
                    CurrentCMB.SupportMaterialUsed = printerService.SupportMaterialUsed();
                    if ((printerState == PrinterStates.Error) || (printerState == PrinterStates.Fault) ||
                        (printerState == PrinterStates.PartAborted) ||
                        (printerState == PrinterStates.PartDone) ||
                        (printerState == PrinterStates.PrinterRebooted))
                    {
                        CurrentCMB.TimeRemaining = CurrentCMB.DurationEstimate.Add(CurrentCMB.PrinterPrepTime);
                    }
                }
            }
            else if ((printerState == PrinterStates.Building) && (CurrentLayer > 0))
            {
                if (CurrentCMB != null)
                {
                    if (!CurrentCMB.StartTime.Equals(printerService.JobStartTime()))
                    {
                        CurrentCMB.StartTime = printerService.JobStartTime();
                        RaisePropertyChanged("PrinterInitiatedText");
                    }
                    CurrentCMB.PartMaterialUsed = printerService.PartMaterialUsed();
                    CurrentCMB.SupportMaterialUsed = printerService.SupportMaterialUsed();

                    // Avoid negative time - unless the estimate was actually set wrong.
                    if ((CurrentCMB.DurationEstimate > printerService.JobBuildingDuration()))
                    {
                        CurrentCMB.TimeRemaining = CurrentCMB.DurationEstimate.Subtract(
                            printerService.JobBuildingDuration());
                    }
                }

                //Trouble-shooting will be enhanced by knowing SerialNumber of material initially installed
                if (printerService.GetPartMaterialSN() != null &&
                    !printerService.GetPartMaterialSN().Trim().Equals("0"))
                {
                    BuildingModelSN = printerService.GetPartMaterialSN();
                }

                if (printerService.GetSupportMaterialSN() != null &&
                    !printerService.GetSupportMaterialSN().Trim().Equals("0"))
                {
                    BuildingSupportSN = printerService.GetSupportMaterialSN();
                }
            }

            else if (printerState != oldPrinterState)
            {
                if ((printerState == PrinterStates.Error) || (printerState == PrinterStates.Fault) ||
                    (printerState == PrinterStates.PartAborted) ||
                    (printerState == PrinterStates.PartDone) ||
                    (printerState == PrinterStates.PrinterRebooted))
                {
                    if (CurrentCMB != null)
                    {
                        CurrentCMB.Duration = printerService.JobBuildingDuration();
                        CurrentCMB.FinishTime = printerService.JobEndTime();
                        CurrentCMB.PartMaterialUsed = printerService.PartMaterialUsed();
                        CurrentCMB.SupportMaterialUsed = printerService.SupportMaterialUsed();
                        if ((printerState == PrinterStates.PartDone) &&
                            (printerService.TotalLayers() > CurrentLayer))
                        {
                            // On completion the layer is raised to the job's total so progress
                            // shows full. The PartDone rule in the CurrentLayer setter allows this
                            // increase.
                            CurrentLayer = printerService.TotalLayers();
                        }
                        CurrentCMB.TimeRemaining = CurrentCMB.DurationEstimate.Add(CurrentCMB.PrinterPrepTime);
                    }
                }
            }

            // Only pass to UI if updated.
            PartMaterialEngine.Identifier = printerService.GetPartMaterialSN();
            // Material data is refreshed on every poll, whichever branch ran above.
            PartMaterialEngine.InitialVolumeCubicInches = printerService.GetPartMaterialOriginalVol();
            SupportMaterialEngine.Identifier = printerService.GetSupportMaterialSN();
            SupportMaterialEngine.InitialVolumeCubicInches = printerService.GetSupportMaterialOriginalVol();
            PartMaterialEngine.RemainingVolumeCubicInches = printerService.GetPartMaterialRemaining();
            SupportMaterialEngine.RemainingVolumeCubicInches = printerService.GetSupportMaterialRemaining();
            PartMaterialEngine.MaterialName = printerService.GetPartMaterialType();
            SupportMaterialEngine.MaterialName = printerService.GetSupportMaterialType();
            PartMaterialEngine.MaterialDescription = printerService.GetPartMaterialName();
            SupportMaterialEngine.MaterialDescription = printerService.GetSupportMaterialName();
            
            RaisePropertyChanged("MaterialState");
            RaisePropertyChanged("PrintActionExecutable");
            RaisePropertyChanged("PrintCancelExecutable");

            // PrinterState here queries the controller again. The remaining-time label is not
            // refreshed during Prebuild.
            if (PrinterState != PrinterStates.Prebuild)
            {
                RaisePropertyChanged("EstimatedTimeRemainingLabel");
            }
        }
        public bool PartEngineAttached
        {
            get { return printerService.PartEngineAttached(); }
        }
        public bool SupportEngineAttached
        {
            get { return printerService.SupportEngineAttached(); }
        }

        /// <summary>
        /// Builds a job description only from controller data. The estimate is built from seconds,
        /// so 5400 s gives 1 h 30 min, and TimeRemaining is that value minus the built time.
        /// </summary>
        private PrintableCMBFile ConstructCMBFromPrinter()
        {
            PrintableCMBFile constructedCMB = null;
            try
            {
                constructedCMB = new PrintableCMBFile();

                constructedCMB.DisplayName = printerService.JobName();
                constructedCMB.User = printerService.JobOwner();
                constructedCMB.PartMaterial = printerService.PartMaterialName();
                constructedCMB.SupportMaterial = printerService.SupportMaterialName();
                constructedCMB.DurationEstimate = new TimeSpan(0, 0, printerService.EstimatedBuildTimeSeconds());
                constructedCMB.PartMaterialEstimate = printerService.EstimatedPartVolume();
                constructedCMB.SupportMaterialEstimate = printerService.EstimatedSupportVolume();
                constructedCMB.NumLayers = printerService.TotalLayers();
                constructedCMB.Duration = printerService.JobBuildingDuration();
                constructedCMB.PartMaterialUsed = printerService.PartMaterialUsed();
                constructedCMB.SupportMaterialUsed = printerService.SupportMaterialUsed();
                constructedCMB.StartTime = printerService.JobStartTime();
                constructedCMB.FinishTime = printerService.JobEndTime();
                constructedCMB.TimeRemaining = constructedCMB.DurationEstimate.Subtract(printerService.JobBuildingDuration());
            }
            catch(Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, Printer, ConstructCMBFromPrinter Exception: {0}",
                                  e.Message));
                // A partly filled job is not kept: the next read builds it again.
                constructedCMB = null;
            }
            return constructedCMB;
        }

        /// <summary>
        /// Returns false for the names it handles itself. It maps those names onto this model's own
        /// properties and, for attach events, shows "Loading" with zero volume. Any other name is
        /// passed on unchanged by service_PropertyChanged.
        /// </summary>
        private bool ReraisePrinterProperty(string propertyName)
        {
            bool reraiseProperty = true;
            if (propertyName.Equals("ServicePresent") || propertyName.Equals("PrinterAttached"))
            {
                // When PrinterService is still loading, need to present a loading state in the UI.
                PartMaterialEngine.MaterialName = "Loading";
                SupportMaterialEngine.MaterialName = "Loading";
                PartMaterialEngine.RemainingVolumeCubicInches = 0;
                SupportMaterialEngine.RemainingVolumeCubicInches = 0;
                RaisePropertyChanged("PrinterState");
                RaisePropertyChanged("PrinterName");
                RaisePropertyChanged("MaterialState");
                reraiseProperty = false;
            }
            else if (propertyName.Equals("DoorClosed") || propertyName.Equals("CoverClosed") || propertyName.Equals("LatchLocked"))
            {
                // If printer goes into its null state due to turning on/off these IPcs, need to update state.
                RaisePropertyChanged("PrinterState");
                reraiseProperty = false;
            }
            else if (propertyName.Equals("PartEngineAttached"))
            {
                // When PartMaterialEngine isn't attached, need to present a loading state in the UI.
                PartMaterialEngine.MaterialName = "Loading";
                PartMaterialEngine.RemainingVolumeCubicInches = 0;
                RaisePropertyChanged("MaterialState");
                reraiseProperty = false;
            }
            else if (propertyName.Equals("SupportEngineAttached"))
            {
                // When SupportMaterialEngine isn't attached, need to present a loading state in the UI.
                SupportMaterialEngine.MaterialName = "Loading";
                SupportMaterialEngine.RemainingVolumeCubicInches = 0;
                RaisePropertyChanged("MaterialState");
                reraiseProperty = false;
            }
            else if (propertyName.Equals("PrinterSerialNumber"))
            {
                RaisePropertyChanged("PrinterName");                
                reraiseProperty = false;
            }
            return reraiseProperty;
        }

        public bool RunPrecompiledCMB
        {
            get { return runPrecompiledCMB; }
            // Setting the same value does nothing. A change is sent to the service before
            // listeners are told.
            set
            {
                if (runPrecompiledCMB != value)
                {
                    runPrecompiledCMB = value;
                    printerService.SetRunPrecompiledCMB(runPrecompiledCMB);
                    RaisePropertyChanged("RunPrecompiledCMB");
                }
            }
        }

        private void service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ReraisePrinterProperty(e.PropertyName))
            {
                RaisePropertyChanged(e.PropertyName);
            }
        }

        // auxiliary events and wrappers
        private void RaisePropertyChanged(string propName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Starts with an empty delegate so PropertyChanged can be invoked with no null check, even
        /// when there are no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Public, so callers can raise any property event on this object. Handlers run on
        /// whichever thread raises it, often the polling timer thread.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged(this, e);
        }
        #endregion
    }
}
