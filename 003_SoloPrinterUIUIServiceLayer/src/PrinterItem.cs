// Solo Controls and Displays

using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Solo.PrinterUI.PrinterUIModel;

namespace Solo.PrinterUI.UIServiceLayer
{
    /// <summary>
    /// Adapts one Printer model object for WPF binding. Its getters turn printer state, material
    /// engines and the selected job into labels, icons, images and enable flags. Change
    /// notifications from the printer and the unit settings are fanned out into PropertyChanged
    /// events for the derived names. Commands such as PrintAction, PrintCancel, ConfirmYes and
    /// ConfirmNo act on the printer, and two flags track pending cancel and part-removal prompts.
    /// </summary>
    public class PrinterItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Sentinel threshold: start or finish times on or before midnight of 1 Jan 2000 count as
        /// never set. A FinishTime of DateTime.MinValue fails every "&gt; dateTimeForComparisons"
        /// test, so the code falls back to PrinterStateChanged or skips the line.
        /// </summary>
        DateTime dateTimeForComparisons = new DateTime(2000, 1, 1);

        // Members
        private Printer printer;

        /// <summary>
        /// File locations for the printer pictures, filled by InitPrinterImages before any image
        /// getter can run; each is the only input of its matching lazy ImageSource below.
        /// </summary>
        private Uri printerImageTopClosedDoorClosedUri = null;
        private Uri printerImageTopClosedDoorOpenUri = null;
        private Uri printerImageTopOpenDoorClosedUri = null;
        private Uri printerImageTopOpenDoorOpenUri = null;
        private Uri printerImageDisconnectedUri = null;
        private Uri printerImageSubstrateUri = null;
        private Uri printerImageClearUri = null;
        private Uri printerImageSupportMaterialUri = null;
        private Uri printerImagePartMaterialUri = null;

        /// <summary>
        /// Status icon locations, filled by InitStatusIcons and paired one-to-one with the
        /// statusIcon*Image caches.
        /// </summary>
        private Uri statusIconOfflineUri = null;
        private Uri statusIconWarningUri = null;
        private Uri statusIconErrorUri = null;
        private Uri statusIconOutOfMaterialUri = null;
        private Uri statusIconPausedUri = null;
        private Uri statusIconPrintingUri = null;
        private Uri statusIconIdleUri = null;
        private Uri statusIconPartCanceledUri  = null;
        private Uri statusIconPartDoneUri  = null;

        /// <summary>
        /// Decoded icon caches: null until first requested, then set once by the matching private
        /// getter and reused for the life of this item.
        /// </summary>
        private ImageSource statusIconOfflineImage = null;
        private ImageSource statusIconWarningImage = null;
        private ImageSource statusIconErrorImage = null;
        private ImageSource statusIconOutOfMaterialImage = null;
        private ImageSource statusIconPausedImage = null;
        private ImageSource statusIconPrintingImage = null;
        private ImageSource statusIconIdleImage = null;
        private ImageSource statusIconPartCanceledImage = null;
        private ImageSource statusIconPartDoneImage = null;

        /// <summary>
        /// Same lazy cache scheme for the printer pictures; printerImageClear backs every overlay
        /// slot that has nothing to show.
        /// </summary>
        private ImageSource printerImageTopClosedDoorClosed = null;
        private ImageSource printerImageTopClosedDoorOpen = null;
        private ImageSource printerImageTopOpenDoorClosed = null;
        private ImageSource printerImageTopOpenDoorOpen = null;
        private ImageSource printerImageDisconnected = null;
        private ImageSource printerImageSubstrate = null;
        private ImageSource printerImageClear = null;
        private ImageSource printerImageSupportMaterial = null;
        private ImageSource printerImagePartMaterial = null;

        /// <summary>
        /// The job chosen in the UI; its setter copies the job's file into printer.CurrentCMB, so
        /// both normally refer to the same job.
        /// </summary>
        private PrintableCMBItem selectedCMB = null;
        /// <summary>
        /// Created on first use by PudSupportUtil, which only the Idle branch of GetPrintAction
        /// touches.
        /// </summary>
        private PUDSupport pudSupport = null;


        // Constructor
        public PrinterItem(Printer soloPrinter)
        {
            // Only locations are built here because they depend on nothing but the application
            // base directory; the bitmaps themselves are decoded later, on the first getter call.
            InitPrinterImages();
            InitStatusIcons();

            printer = soloPrinter;
            // From here on each printer property change goes through printer_PropertyChanged,
            // which either translates it into derived names or forwards it unchanged.
            printer.PropertyChanged += new PropertyChangedEventHandler(printer_PropertyChanged);
            // Unit-system switches only affect volume labels, so Units_PropertyChanged re-raises
            // just those.
            UnitUtil.GetUnits.PropertyChanged += new PropertyChangedEventHandler(Units_PropertyChanged);

            // Both start cleared, so the first Idle print records its job without marking a
            // previous one for deletion, and no confirmation is active.
            ConfirmingCancel = false;
            LastPrintedCMB = null;
        }

        // Display
        private Uri ImageFolderLocation
        {
            // Resolved freshly on each access. The relative image paths below resolve against the
            // application's base directory, so the PrinterImages and StatusIcons folders are
            // looked up beside the application's files.
            get
            {
                return new Uri(AppDomain.CurrentDomain.BaseDirectory);
            }
        }

        /// <summary>
        /// Nothing is read from disk here; decoding happens in the lazy getters when a picture is
        /// first needed.
        /// </summary>
        private void InitPrinterImages()
        {
            printerImageTopClosedDoorClosedUri = new Uri(ImageFolderLocation, @"PrinterImages\Printer.png");
            printerImageTopClosedDoorOpenUri = new Uri(ImageFolderLocation, @"PrinterImages\DoorOpen.png");
            printerImageTopOpenDoorClosedUri = new Uri(ImageFolderLocation, @"PrinterImages\TopOpen.png");
            printerImageTopOpenDoorOpenUri = new Uri(ImageFolderLocation, @"PrinterImages\BothOpen.png");
            printerImageDisconnectedUri = new Uri(ImageFolderLocation, @"PrinterImages\Disconnected.png");
            printerImageSubstrateUri = new Uri(ImageFolderLocation, @"PrinterImages\Substrate.png");
            printerImageClearUri = new Uri(ImageFolderLocation, @"PrinterImages\ClearImage.png");
            printerImageSupportMaterialUri = new Uri(ImageFolderLocation, @"PrinterImages\SupportMaterial.png");
            printerImagePartMaterialUri = new Uri(ImageFolderLocation, @"PrinterImages\PartMaterial.png");
        }

        /// <summary>
        /// Icons follow the same pattern as the printer pictures: locations now, decoding on first
        /// request.
        /// </summary>
        private void InitStatusIcons()
        {
            statusIconOfflineUri = new Uri(ImageFolderLocation, @"StatusIcons\soloOffline.png");
            statusIconWarningUri = new Uri(ImageFolderLocation, @"StatusIcons\soloWarning.png");
            statusIconErrorUri = new Uri(ImageFolderLocation, @"StatusIcons\soloError.png");
            statusIconOutOfMaterialUri = new Uri(ImageFolderLocation, @"StatusIcons\soloOutOfMaterial.png");
            statusIconPausedUri = new Uri(ImageFolderLocation, @"StatusIcons\soloPaused.png");
            statusIconPrintingUri = new Uri(ImageFolderLocation, @"StatusIcons\soloPrinting.png");
            statusIconIdleUri = new Uri(ImageFolderLocation, @"StatusIcons\soloIdle.png");
            statusIconPartCanceledUri = new Uri(ImageFolderLocation, @"StatusIcons\soloPartCanceled.png");
            statusIconPartDoneUri = new Uri(ImageFolderLocation, @"StatusIcons\soloPartDone.png");
        }

        // Global attributes
        public string PrinterNameTitle
        {
            // When Disconnected, the name is dropped and title 2 is formatted with the status
            // alone. Otherwise title 1 receives the name as {0} and the localized status as {1},
            // e.g. a printer named "Lab1" in Idle gets ("Lab1", localized Idle).
            get
            {
                if (printer.PrinterState == PrinterStates.Disconnected)
                {
                    return string.Format(Properties.Resources.UIMainWindowTitle2, PrinterStatusLabel);
                }
                else
                {
                    return string.Format(Properties.Resources.UIMainWindowTitle1, printer.PrinterName, PrinterStatusLabel);
                }
            }
        }

        public string PrinterName
        {
            get { return printer.PrinterName; }
        }

        public string ControllerVersion
        {
            get { return printer.ControllerVersion; }
        }

        public string DisplayUnitsLabel
        {
            get
            {
                return Properties.Resources.DisplayUnits;
            }
        }

        /// <summary>
        /// Appends the first IPv4 address found for this host to the resource prefix; when none is
        /// found or the lookup fails, the prefix appears alone.
        /// </summary>
        public string IPAddressLabel
        {
            get
            {
                StringBuilder label = new StringBuilder(Properties.Resources.IPAddress);
                label.Append(CurrentIPAddress);
                return label.ToString();
            }
        }

        public string PrinterStatusLabel
        {
            get
            {
                // Uses the enum member name, e.g. "PausePending", as the lookup key for the
                // localized text.
                return LocalizedStrings.LocalizedString(printer.PrinterState.ToString());
            }
        }

        public bool PrinterCouldLoseJob
        {
            get
            {
                // A dropped connection alone yields false regardless of state. Otherwise only
                // states not listed return true, e.g. Building, Prebuild, Paused_User,
                // Paused_Machine, PausePending, CancelPending, Cooldown, Updating, Busy and
                // Maintenance.
                if ((!printer.Connected) ||
                    (printer.PrinterState == PrinterStates.Connecting) ||
                    (printer.PrinterState == PrinterStates.Disconnected) ||
                    (printer.PrinterState == PrinterStates.Error) ||
                    (printer.PrinterState == PrinterStates.Fault) ||
                    (printer.PrinterState == PrinterStates.Idle) ||
                    (printer.PrinterState == PrinterStates.IdlePartNeedsRemoval) ||
                    (printer.PrinterState == PrinterStates.Initializing) ||
                    (printer.PrinterState == PrinterStates.PartAborted) ||
                    (printer.PrinterState == PrinterStates.PartDone) ||
                    (printer.PrinterState == PrinterStates.PrinterRebooted))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public bool AllowJobSelection
        {
            get
            {
                // Disconnected allows choosing a job only while no build has started, so a build
                // in flight on a dropped connection keeps the selection locked. Idle,
                // Initializing, Connecting and Updating always allow it.
                if (((printer.PrinterState == PrinterStates.Disconnected) && (!printer.BuildStarted)) ||
                    (printer.PrinterState == PrinterStates.Idle) ||
                    (printer.PrinterState == PrinterStates.Initializing) ||
                    (printer.PrinterState == PrinterStates.Connecting) ||
                    (printer.PrinterState == PrinterStates.Updating))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // Status Icons
        private ImageSource StatusIconOfflineImage
        {
            // Decoded on first request and cached; later calls return the same ImageSource without
            // reading the file again.
            get
            {
                if (statusIconOfflineImage == null)
                {
                    statusIconOfflineImage = BitmapFrame.Create(statusIconOfflineUri);
                }

                return statusIconOfflineImage;
            }
        }

        /// <summary>
        /// Shared by the Connecting/Initializing states, open door or hood in Idle, and every
        /// unlisted state.
        /// </summary>
        private ImageSource StatusIconWarningImage
        {
            get
            {
                if (statusIconWarningImage == null)
                {
                    statusIconWarningImage = BitmapFrame.Create(statusIconWarningUri);
                }

                return statusIconWarningImage;
            }
        }

        private ImageSource StatusIconErrorImage
        {
            get
            {
                if (statusIconErrorImage == null)
                {
                    statusIconErrorImage = BitmapFrame.Create(statusIconErrorUri);
                }

                return statusIconErrorImage;
            }
        }

        /// <summary>
        /// Chosen over the paused and idle icons whenever either engine is missing or empty.
        /// </summary>
        private ImageSource StatusIconOutOfMaterialImage
        {
            get
            {
                if (statusIconOutOfMaterialImage == null)
                {
                    statusIconOutOfMaterialImage = BitmapFrame.Create(statusIconOutOfMaterialUri);
                }

                return statusIconOutOfMaterialImage;
            }
        }

        private ImageSource StatusIconPausedImage
        {
            get
            {
                if (statusIconPausedImage == null)
                {
                    statusIconPausedImage = BitmapFrame.Create(statusIconPausedUri);
                }

                return statusIconPausedImage;
            }
        }

        private ImageSource StatusIconPrintingImage
        {
            get
            {
                if (statusIconPrintingImage == null)
                {
                    statusIconPrintingImage = BitmapFrame.Create(statusIconPrintingUri);
                }

                return statusIconPrintingImage;
            }
        }

        private ImageSource StatusIconIdleImage
        {
            get
            {
                if (statusIconIdleImage == null)
                {
                    statusIconIdleImage = BitmapFrame.Create(statusIconIdleUri);
                }

                return statusIconIdleImage;
            }
        }

        /// <summary>
        /// Shown for both PartAborted and CancelPending.
        /// </summary>
        private ImageSource StatusIconPartCanceledImage
        {
            get
            {
                if (statusIconPartCanceledImage == null)
                {
                    statusIconPartCanceledImage = BitmapFrame.Create(statusIconPartCanceledUri);
                }

                return statusIconPartCanceledImage;
            }
        }

        private ImageSource StatusIconPartDoneImage
        {
            get
            {
                if (statusIconPartDoneImage == null)
                {
                    statusIconPartDoneImage = BitmapFrame.Create(statusIconPartDoneUri);
                }

                return statusIconPartDoneImage;
            }
        }

        public ImageSource PrinterStatusIcon()
        {
            // Connection loss overrides every state, so a stale state such as Building still shows
            // the offline icon while disconnected.
            if (!printer.Connected)
            {
                return StatusIconOfflineImage;
            }

            switch (printer.PrinterState)
            {
                case PrinterStates.Disconnected:
                    return StatusIconOfflineImage;

                case PrinterStates.Connecting:
                case PrinterStates.Initializing:
                    return StatusIconWarningImage;

                case PrinterStates.Fault:
                case PrinterStates.Error:
                case PrinterStates.PrinterRebooted:
                    return StatusIconErrorImage;

                // Paused states prefer the out-of-material icon when either engine is missing or
                // empty, so the screen shows the material problem rather than a plain pause.
                case PrinterStates.Paused_Machine:
                case PrinterStates.Paused_User:
                case PrinterStates.PausePending:
                    if ((NeedPartMaterial) || (NeedSupportMaterial))
                    {
                        return StatusIconOutOfMaterialImage;
                    }
                    return StatusIconPausedImage;

                case PrinterStates.Updating:
                case PrinterStates.Prebuild:
                case PrinterStates.Building:
                case PrinterStates.Cooldown:
                case PrinterStates.Busy:
                    return StatusIconPrintingImage;

                // In Idle, material shortage outranks an open door or hood, which in turn outranks
                // the plain idle icon.
                case PrinterStates.Idle:
                    if ((NeedPartMaterial) || (NeedSupportMaterial))
                    {
                        return StatusIconOutOfMaterialImage;
                    }
                    else if ((printer.DoorOpen) || (printer.HoodOpen))
                    {
                        return StatusIconWarningImage;
                    }
                    return StatusIconIdleImage;

                case PrinterStates.PartAborted:
                case PrinterStates.CancelPending:
                    return StatusIconPartCanceledImage;

                case PrinterStates.PartDone:
                    return StatusIconPartDoneImage;

                // Any state not named above, e.g. Maintenance or IdlePartNeedsRemoval, falls back
                // to the warning icon.
                default:
                    return StatusIconWarningImage;
            }
        }

        // Printer Image
        private ImageSource PrinterImageTopClosedDoorClosed
        {
            get
            {
                if (printerImageTopClosedDoorClosed == null)
                {
                    printerImageTopClosedDoorClosed = BitmapFrame.Create(printerImageTopClosedDoorClosedUri);
                }

                return printerImageTopClosedDoorClosed;
            }
        }

        private ImageSource PrinterImageTopClosedDoorOpen
        {
            get
            {
                if (printerImageTopClosedDoorOpen == null)
                {
                    printerImageTopClosedDoorOpen = BitmapFrame.Create(printerImageTopClosedDoorOpenUri);
                }

                return printerImageTopClosedDoorOpen;
            }
        }

        private ImageSource PrinterImageTopOpenDoorClosed
        {
            get
            {
                if (printerImageTopOpenDoorClosed == null)
                {
                    printerImageTopOpenDoorClosed = BitmapFrame.Create(printerImageTopOpenDoorClosedUri);
                }

                return printerImageTopOpenDoorClosed;
            }
        }

        private ImageSource PrinterImageTopOpenDoorOpen
        {
            get
            {
                if (printerImageTopOpenDoorOpen == null)
                {
                    printerImageTopOpenDoorOpen = BitmapFrame.Create(printerImageTopOpenDoorOpenUri);
                }

                return printerImageTopOpenDoorOpen;
            }
        }

        private ImageSource PrinterImageDisconnected
        {
            get
            {
                if (printerImageDisconnected == null)
                {
                    printerImageDisconnected = BitmapFrame.Create(printerImageDisconnectedUri);
                }

                return printerImageDisconnected;
            }
        }

        /// <summary>
        /// Exposed under an "Out" name but backed by the printerImageSubstrate field and
        /// Substrate.png.
        /// </summary>
        private ImageSource PrinterImageSubstrateOut
        {
            get
            {
                if (printerImageSubstrate == null)
                {
                    printerImageSubstrate = BitmapFrame.Create(printerImageSubstrateUri);
                }

                return printerImageSubstrate;
            }
        }

        private ImageSource PrinterImageClear
        {
            get
            {
                if (printerImageClear == null)
                {
                    printerImageClear = BitmapFrame.Create(printerImageClearUri);
                }

                return printerImageClear;
            }
        }

        private ImageSource PrinterImageSupportMaterialOut
        {
            get
            {
                if (printerImageSupportMaterial == null)
                {
                    printerImageSupportMaterial = BitmapFrame.Create(printerImageSupportMaterialUri);
                }

                return printerImageSupportMaterial;
            }
        }

        private ImageSource PrinterImagePartMaterialOut
        {
            get
            {
                if (printerImagePartMaterial == null)
                {
                    printerImagePartMaterial = BitmapFrame.Create(printerImagePartMaterialUri);
                }

                return printerImagePartMaterial;
            }
        }

        public ImageSource PrinterImage
        {
            get
            {
                // Four pictures cover the hood/door combinations, e.g. hood open with door closed
                // gives TopOpen.png. When disconnected, the door and hood checks are skipped
                // entirely.
                if (printer.Connected)
                {
                    if (printer.HoodOpen)
                    {
                        if (printer.DoorOpen)
                        {
                            return PrinterImageTopOpenDoorOpen;
                        }
                        else
                        {
                            return PrinterImageTopOpenDoorClosed;
                        }
                    }
                    else if (printer.DoorOpen)
                    {
                        return PrinterImageTopClosedDoorOpen;
                    }

                    return PrinterImageTopClosedDoorClosed;
                }
                else
                {   
                    return PrinterImageDisconnected;
                }
            }
        }

        /// <summary>
        /// Overlay slot: the clear image means nothing to draw. The out-of-part-material picture
        /// appears only when connected and NeedPartMaterial holds.
        /// </summary>
        public ImageSource PrinterImagePartMaterial
        {
            get
            {
                if (!printer.Connected)
                {
                    return PrinterImageClear;
                }

                if (NeedPartMaterial == false)
                {
                    return PrinterImageClear;
                }

                return PrinterImagePartMaterialOut;
            }
        }

        /// <summary>
        /// Same overlay logic as the part material slot, driven by NeedSupportMaterial.
        /// </summary>
        public ImageSource PrinterImageSupportMaterial
        {
            get
            {
                if (!printer.Connected)
                {
                    return PrinterImageClear;
                }

                if (NeedSupportMaterial == false)
                {
                    return PrinterImageClear;
                }

                return PrinterImageSupportMaterialOut;
            }
        }

        /// <summary>
        /// Unlike the material overlays, this getter does not check Connected; SubstrateWarning
        /// only consults codes in the Error, Paused_Machine and Fault states.
        /// </summary>
        public ImageSource PrinterImageSubstrate
        {
            get
            {
                if (SubstrateWarning)
                {
                    return PrinterImageSubstrateOut;
                }

                return PrinterImageClear;
            }
        }

        private bool SubstrateWarning
        {
            get
            {
                // Starts from NoAction, so states without a code lookup, or a lookup returning
                // null, end up false.
                bool substrateWarning = false;
                RequiredActions actionRequired = RequiredActions.NoAction;

                PrinterCodeInformation printerInfo = null;
                
                // Each of the three states reads a different code from the printer, and the code
                // table maps it to the action the user must take. Only the Substrate action lights
                // the overlay.
                switch (printer.PrinterState)
                {
                    case PrinterStates.Error:
                        printerInfo = PrinterCodes.Instance.GetInfo( printer.GetSWErrorCode() );
                        break;

                    case PrinterStates.Paused_Machine:
                        printerInfo = PrinterCodes.Instance.GetInfo( printer.GetPrinterPauseCode() );
                        break;

                    case PrinterStates.Fault:
                        printerInfo = PrinterCodes.Instance.GetInfo( printer.GetPrinterFaultCode() );
                        break;

                    default:
                        printerInfo = null;
                        break;
                }

                if (printerInfo != null)
                {
                   actionRequired = printerInfo.ActionRequired;
                }

                if (actionRequired == RequiredActions.Substrate)
                {
                    substrateWarning = true;
                }

                return substrateWarning;
            }
        }

        // Printer Status Text and Printer Status After the Fact.
        public string PrinterInitiatedText
        {
            get
            {
                // Default timestamp. Every branch that shows a time either overwrites it or passes
                // its own value, so Now itself is not displayed.
                DateTime computedTime = System.DateTime.Now;

                switch (printer.PrinterState)
                {
                    case PrinterStates.Error:
                        StringBuilder errorText = new StringBuilder();
                        // Prefers the job's finish time when it is set (later than the 2000
                        // sentinel); otherwise uses the moment the printer entered this state.
                        if ((printer.CurrentCMB != null) && (printer.CurrentCMB.FinishTime > dateTimeForComparisons))
                        {
                            computedTime = printer.CurrentCMB.FinishTime;
                        }
                        else
                        {
                            computedTime = printer.PrinterStateChanged;
                        }

                        PrinterCodeInformation errorInfo = PrinterCodes.Instance.GetInfo(printer.GetSWErrorCode());
                        // DisplayCode decides between a header naming the code and time, and a
                        // generic error line with only the time.
                        if (errorInfo.DisplayCode)
                        {
                            errorText.AppendLine(string.Format(Properties.Resources.ErrorAt, errorInfo.PrinterCode, DateTimeToDisplay(computedTime)));
                        }
                        else
                        {
                            errorText.AppendLine(CombineStringAndDate(Properties.Resources.PrinterTextGeneralErrorWithTime, computedTime));
                        }
                        
                        // A code name, when present, gets its own line followed by a blank line
                        // before the message.
                        if (!string.IsNullOrEmpty(errorInfo.CodeNameToDisplay))
                        {
                            errorText.AppendLine(errorInfo.CodeNameToDisplay);
                            errorText.AppendLine();
                        }

                        errorText.AppendLine(errorInfo.MessageToDisplay);

                        // A leftover part is reported last, after a blank line.
                        if (printer.PartNeedsRemoval)
                        {
                            errorText.AppendLine();
                            errorText.AppendLine(Properties.Resources.PrinterTextPartDone);
                        }

                        return errorText.ToString();

                    case PrinterStates.Fault:
                        StringBuilder errorText1 = new StringBuilder();
                        if ((printer.CurrentCMB != null) && (printer.CurrentCMB.FinishTime > dateTimeForComparisons))
                        {
                            computedTime = printer.CurrentCMB.FinishTime;
                        }
                        else
                        {
                            computedTime = printer.PrinterStateChanged;
                        }

                        // Fault text uses the same layout as Error, looked up by the fault code,
                        // but always ends with the power-cycle instruction.
                        PrinterCodeInformation error1Info = PrinterCodes.Instance.GetInfo(printer.GetPrinterFaultCode());
                        if (error1Info.DisplayCode)
                        {
                            errorText1.AppendLine(string.Format(Properties.Resources.FaultAt, error1Info.PrinterCode, DateTimeToDisplay(computedTime)));
                        }
                        else
                        {
                            errorText1.AppendLine(CombineStringAndDate(Properties.Resources.PrinterTextGeneralFaultWithTime, computedTime));
                        }
                        if (!string.IsNullOrEmpty(error1Info.CodeNameToDisplay))
                        {
                            errorText1.AppendLine(error1Info.CodeNameToDisplay);
                            errorText1.AppendLine();
                        }
                        
                        // CyclePower is always appended below, so a fault message equal to that
                        // resource is skipped here rather than shown twice.
                        if (!error1Info.MessageToDisplay.Equals(Properties.Resources.CyclePower))
                        {
                            errorText1.AppendLine(error1Info.MessageToDisplay);
                            errorText1.AppendLine();
                            
                        }

                        errorText1.AppendLine(Properties.Resources.CyclePower);

                        if (printer.PartNeedsRemoval)
                        {
                            errorText1.AppendLine();
                            errorText1.AppendLine(Properties.Resources.PrinterTextPartDone);
                        }

                        return errorText1.ToString();

                    case PrinterStates.Paused_Machine:
                        StringBuilder pauseText = new StringBuilder();

                        if ((printer.CurrentCMB != null) && (printer.CurrentCMB.FinishTime > dateTimeForComparisons))
                        {
                            computedTime = printer.CurrentCMB.FinishTime;
                        }
                        else
                        {
                            computedTime = printer.PrinterStateChanged;
                        }

                        // Pause text is built in this order: code/time header, optional code name,
                        // message, blank line, material problems for each engine, then the resume
                        // instruction.
                        PrinterCodeInformation pauseInfo = PrinterCodes.Instance.GetInfo(printer.GetPrinterPauseCode());
                        if (pauseInfo.DisplayCode)
                        {
                            pauseText.AppendLine(string.Format(Properties.Resources.PauseAt, pauseInfo.PrinterCode, DateTimeToDisplay(computedTime)));
                        }
                        else
                        {
                            pauseText.AppendLine(CombineStringAndDate(Properties.Resources.PrinterTextGeneralPauseWithTime, computedTime));
                        }

                        if (!string.IsNullOrEmpty(pauseInfo.CodeNameToDisplay))
                        {
                            pauseText.AppendLine(pauseInfo.CodeNameToDisplay);
                        }
                        pauseText.AppendLine(pauseInfo.MessageToDisplay);
                        pauseText.AppendLine();

                        // For each engine the shortage message wins, and a serial-number mismatch
                        // is reported only when material is present. Part and support are checked
                        // independently, so both lines can appear.
                        if (NeedPartMaterial)
                        {
                            pauseText.AppendLine(Properties.Resources.PrinterTextOutOfPartMaterial);
                        }
                        else if (PartEngineSNMismatch)
                        {
                            pauseText.AppendLine(string.Format(Properties.Resources.WrongModelMaterialSN, printer.BuildingModelSN));
                        }

                        if (NeedSupportMaterial)
                        {
                            pauseText.AppendLine(Properties.Resources.PrinterTextOutOfSupportMaterial);
                        }
                        else if (SupportEngineSNMismatch)
                        {
                            pauseText.AppendLine(string.Format(Properties.Resources.WrongSupportMaterialSN, printer.BuildingSupportSN));
                        }
                        
                        pauseText.AppendLine(Properties.Resources.PrinterTextPausedPressResume);
                        return pauseText.ToString();

                    case PrinterStates.Paused_User:
                        StringBuilder pauseText1 = new StringBuilder();
                        if ((printer.CurrentCMB != null) && (printer.CurrentCMB.FinishTime > dateTimeForComparisons))
                        {
                            // Uses the same time preference as the other timed states, written
                            // inline. User pauses show no code, just the UserPause text.
                            pauseText1.AppendLine(CombineStringAndDate(Properties.Resources.PrinterTextGeneralPauseWithTime, printer.CurrentCMB.FinishTime));
                        }
                        else
                        {
                            pauseText1.AppendLine(CombineStringAndDate(Properties.Resources.PrinterTextGeneralPauseWithTime, printer.PrinterStateChanged));
                        }

                        pauseText1.AppendLine(Properties.Resources.UserPause);

                        if (NeedPartMaterial)
                        {
                            pauseText1.AppendLine(Properties.Resources.PrinterTextOutOfPartMaterial);
                        }
                        else if (PartEngineSNMismatch)
                        {
                            pauseText1.AppendLine(string.Format(Properties.Resources.WrongModelMaterialSN, printer.BuildingModelSN));
                        }


                        if (NeedSupportMaterial)
                        {
                            pauseText1.AppendLine(Properties.Resources.PrinterTextOutOfSupportMaterial);
                        }
                        else if (SupportEngineSNMismatch)
                        {
                            pauseText1.AppendLine(string.Format(Properties.Resources.WrongSupportMaterialSN, printer.BuildingSupportSN));
                        }

                        pauseText1.AppendLine(Properties.Resources.PrinterTextPausedPressResume);
                        return pauseText1.ToString();

                    case PrinterStates.PausePending:
                        return Properties.Resources.PrinterTextPausePending;

                    case PrinterStates.Initializing:
                        return Properties.Resources.PrinterTextInitalizing;

                    case PrinterStates.Cooldown:
                        return Properties.Resources.PrinterTextCooldown;

                    case PrinterStates.PartAborted:
                        StringBuilder cancelText = new StringBuilder();
                        // Abort text shows the abort time and, when PartNeedsRemoval is set, the
                        // part-done line after a blank line.
                        if ((printer.CurrentCMB != null) && (printer.CurrentCMB.FinishTime > dateTimeForComparisons))
                        {
                            cancelText.AppendLine(CombineStringAndDate(Properties.Resources.PrinterTextPartAbortedWithTime, printer.CurrentCMB.FinishTime));
                        }
                        else
                        {
                            cancelText.AppendLine(CombineStringAndDate(Properties.Resources.PrinterTextPartAbortedWithTime, printer.PrinterStateChanged));
                        }

                        if (printer.PartNeedsRemoval)
                        {
                            cancelText.AppendLine();
                            cancelText.AppendLine(Properties.Resources.PrinterTextPartDone);
                        }

                        return cancelText.ToString();

                    case PrinterStates.CancelPending:
                        return Properties.Resources.PrinterTextCancelPending;

                    // Updating shares the prebuild message.
                    case PrinterStates.Updating:
                    case PrinterStates.Prebuild:
                        return Properties.Resources.PrinterTextPrebuild;

                    case PrinterStates.PartDone:
                        // Returns an empty string rather than null when no part is waiting, so
                        // bindings show blank text.
                        if (printer.PartNeedsRemoval)
                        {
                            return Properties.Resources.PrinterTextPartDone;
                        }
                        else
                        {
                            return "";
                        }

                    case PrinterStates.Connecting:
                        return Properties.Resources.PrinterTextConnecting;

                    case PrinterStates.Building:
                        StringBuilder loopText = new StringBuilder();
                        // A Building state without a current job shows the UnexpectedError text
                        // instead of a start line.
                        if (printer.CurrentCMB == null)
                        {
                            loopText.AppendLine(Properties.Resources.UnexpectedError);
                        }
                        else
                        {
                            loopText.AppendLine(string.Format(Properties.Resources.StartedAt, printer.CurrentCMB.DisplayName, DateTimeToDisplay(printer.CurrentCMB.StartTime)));
                        }

                        return loopText.ToString();

                    case PrinterStates.Maintenance:
                        return Properties.Resources.PleaseWait;

                    case PrinterStates.PrinterRebooted:
                        return Properties.Resources.PrinterTextRebooted;

                    case PrinterStates.Busy:
                        return Properties.Resources.PleaseWait;

                    default:
                        // Idle, Disconnected, IdlePartNeedsRemoval and any other unlisted state
                        // describe the current job and material readiness instead.
                        return DefaultCMBInformationText();

                }
            }
        }

        private string CombineStringAndDate(string stringFromResources, DateTime timeToDisplay)
        {
            // The resource string needs a {0} placeholder, which receives the short date and time
            // from DateTimeToDisplay.
            StringBuilder sb = new StringBuilder(string.Format(stringFromResources, DateTimeToDisplay(timeToDisplay)));
            return sb.ToString();
        }

        private string DefaultCMBInformationText()
        {
            StringBuilder returnVal = new StringBuilder();

            // Job lines appear only once the job has a real start time. A job whose finish time is
            // also set uses the previously-run text; an unfinished one uses the started-at text.
            if ((printer.CurrentCMB != null) && (printer.CurrentCMB.StartTime > dateTimeForComparisons))
            {
                if (printer.CurrentCMB.FinishTime > dateTimeForComparisons)
                {
                    // started and ended
                    returnVal.AppendLine(string.Format(Properties.Resources.PrinterTextPreviouslyRun, printer.CurrentCMB.DisplayName, DateTimeToDisplay(printer.CurrentCMB.StartTime)));
                }
                else
                {
                    // cmb is started, so let's hope it continues
                    returnVal.AppendLine(string.Format(Properties.Resources.StartedAt, printer.CurrentCMB.DisplayName, DateTimeToDisplay(printer.CurrentCMB.StartTime)));
                }
            }
            
            // Material checks run only when not Disconnected. When disconnected, a blank line and
            // the cannot-communicate text are written instead.
            if (printer.PrinterState != PrinterStates.Disconnected)
            {
                // A missing engine reports out of material even when a part awaits removal. With
                // an engine attached and no part waiting, an empty engine reports out of material;
                // otherwise the job's estimate is compared with what remains. For example, an
                // estimate of 10.0 against 8.5 remaining adds the insufficient-material line.
                if (!printer.PartEngineAttached)
                {
                    returnVal.AppendLine(Properties.Resources.PrinterTextOutOfPartMaterial);
                }
                else if (!printer.PartNeedsRemoval)
                {
                    if (NeedPartMaterial)
                    {
                        returnVal.AppendLine(Properties.Resources.PrinterTextOutOfPartMaterial);
                    }
                    else if ((printer.CurrentCMB != null) && (printer.CurrentCMB.PartMaterialEstimate > PartMaterialRemaining))
                    {
                        returnVal.AppendLine(string.Format(Properties.Resources.InsufficientModelMaterial, printer.CurrentCMB.DisplayName));
                    }
                }

                // The support engine follows the same sequence independently, so both engines can
                // add lines.
                if (!printer.SupportEngineAttached)
                {
                    returnVal.AppendLine(Properties.Resources.PrinterTextOutOfSupportMaterial);
                }
                else if (!printer.PartNeedsRemoval)
                {
                    if (NeedSupportMaterial)
                    {
                        returnVal.AppendLine(Properties.Resources.PrinterTextOutOfSupportMaterial);
                    }
                    else if ( (printer.CurrentCMB != null) && (printer.CurrentCMB.SupportMaterialEstimate > SupportMaterialRemaining))
                    {
                        returnVal.AppendLine(string.Format(Properties.Resources.InsufficientSupportMaterial, printer.CurrentCMB.DisplayName));
                    }
                }
            }
            else
            {
                returnVal.AppendLine();
                returnVal.AppendLine(Properties.Resources.CannotCommunicate);
            }


            return returnVal.ToString();
        }

        /// <summary>
        /// Uses the current culture's short date ("d") and short time ("t") patterns joined by one
        /// space, so the layout follows regional settings; under en-US that is month/day/year
        /// followed by hour:minute with AM or PM.
        /// </summary>
        private string DateTimeToDisplay(DateTime timeToDisplay)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(timeToDisplay.ToString(@"d")); // short date
            sb.Append(" ");
            sb.Append(timeToDisplay.ToString(@"t")); // short time
            return sb.ToString();
        }

        // Part Material (model) Display
        private double PctMaterial(PrintEngine printEngine)
        {
            // Returns 0 for an empty or negative remaining volume; otherwise remaining is
            // expressed as a percentage of initial, e.g. 20 of 80 cubic inches gives 25.0.
            double pct = 0.0;

            if (printEngine.RemainingVolumeCubicInches > 0.0)
            {
                pct = (printEngine.RemainingVolumeCubicInches / printEngine.InitialVolumeCubicInches) * 100.0;
            }
            return pct;
        }

        public double PctPartMaterial
        {
            get
            {
                // Disconnected or no engine yields 0, so the gauge shows empty without reading the
                // engine object.
                if ((!printer.Connected) || (!printer.PartEngineAttached))
                {
                    return 0.0;
                }

                return PctMaterial(printer.PartMaterialEngine);
            }
        }

        private double VolumeAmount(double volumeCubicInches)
        {
            // Converts from cubic inches into the unit system UnitUtil currently selects. The
            // label's unit suffix comes from the same source, so number and unit agree.
            return UnitUtil.GetUnits.VolumeAmount(volumeCubicInches);
        }

        /// <summary>
        /// Builds "prefix: amount units" with one decimal place, e.g. a converted amount of 12.36
        /// gives "prefix: 12.4 " followed by the units text.
        /// </summary>
        private string MaterialRemainingLabel(string prefix, double remainingVolume)
        {
            StringBuilder label = new StringBuilder(prefix);
            label.Append(": ");
            label.AppendFormat("{0:0.0} ", VolumeAmount(remainingVolume));
            label.Append(UnitUtil.GetUnits.VolumeUnits);

            return label.ToString();
        }

        public string PartMaterialRemainingLabel
        {
            get
            {
                StringBuilder prefix = new StringBuilder(Properties.Resources.Model);

                if (printer.Connected && printer.PartEngineAttached)
                {
                    // Known material name strings append a color resource to the prefix. Any other
                    // name, or a disconnected or missing engine, leaves the plain model prefix.
                    switch (printer.PartMaterialEngine.MaterialName)
                    {
                        case "M30v2_IVR":
                            prefix.Append( Properties.Resources.ColorIvory );
                            break;
                        case "M30v2_WHT":
                            prefix.Append( Properties.Resources.ColorWhite );
                            break;
                        case "M30v2_RED":
                            prefix.Append( Properties.Resources.ColorRed );
                            break;
                        case "M30v2_GRN":
                            prefix.Append( Properties.Resources.ColorOliveGreen );
                            break;
                         case "M30v2_BLK":
                            prefix.Append( Properties.Resources.ColorBlack );
                            break;
                        case "M30v2_YEL":
                            prefix.Append( Properties.Resources.ColorYellow );
                            break;
                        case "M30v2_BLU":
                            prefix.Append( Properties.Resources.ColorBlue );
                            break;
                        case "M30v2_GRY":
                            prefix.Append( Properties.Resources.ColorSteelGray );
                            break;
                        case "M30v2_ORG":
                            prefix.Append( Properties.Resources.ColorNectarine );
                            break;
                        case "Loading":
                            prefix.Append( Properties.Resources.ColorLoading );
                            break;
                    }
                }

                // Remaining volume falls back to 0 when the engine is unavailable, so the label
                // reads 0.0 in the current units.
                double remainingEstimate = 0;
                if (printer.Connected && printer.PartEngineAttached)
                {
                    remainingEstimate = printer.PartMaterialEngine.RemainingVolumeCubicInches;
                }
                return MaterialRemainingLabel(prefix.ToString(), remainingEstimate);
            }
        }

        public double PartMaterialOpacity
        {
            get
            {
                if ((!printer.Connected) || (!printer.PartEngineAttached))
                {
                    // Dims the gauge to a quarter opacity when the engine data is unavailable.
                    return 0.25;
                }
                return 1.0;
            }
        }

        // Support Material (support ) Display
        public double PctSupportMaterial
        {
            get
            {
                if ((!printer.Connected) || (!printer.SupportEngineAttached))
                {
                    return 0.0;
                }

                return PctMaterial(printer.SupportMaterialEngine);
            }
        }

        public string SupportMaterialRemainingLabel
        {
            get
            {
                StringBuilder prefix = new StringBuilder(Properties.Resources.Support);

                if (printer.Connected && printer.SupportEngineAttached)
                {
                    // Support material gets a suffix only for the "Loading" name; every other name
                    // leaves the plain support prefix.
                    switch (printer.SupportMaterialEngine.MaterialName)
                    {
                        case "Loading":
                            prefix.Append( Properties.Resources.ColorLoading );
                            break;
                    }
                }

                double remainingEstimate = 0;
                if (printer.Connected && printer.SupportEngineAttached)
                {
                    remainingEstimate = printer.SupportMaterialEngine.RemainingVolumeCubicInches;
                }
                return MaterialRemainingLabel(prefix.ToString(), remainingEstimate);
            }
        }

        public double SupportMaterialOpacity
        {
            get
            {
                if ((!printer.Connected) || (!printer.SupportEngineAttached))
                {
                    return 0.25;
                }
                return 1.0;
            }
        }


        // Print Timing and Build Status
        public PrintableCMBItem SelectedCMB
        {
            get { return selectedCMB; }
            // Writes straight through to the printer's current job, so label getters that fall
            // back on printer.CurrentCMB follow the selection.
            set
            {
                // Reassigning the same instance does nothing, so repeated binding writes neither
                // reset printer.CurrentCMB nor refire events.
                if (value != selectedCMB)
                {
                    selectedCMB = value;
                    // A null selection clears the printer's job too, so the printer-job fallbacks
                    // in the label getters also see no job.
                    if (value != null)
                    {
                        printer.CurrentCMB = value.CMBFile;
                    }
                    else
                    {
                        printer.CurrentCMB = null;
                    }
                    // Every name that reads SelectedCMB or printer.CurrentCMB is raised so
                    // bindings refetch it.
                    RaisePropertyChanged("EstimatedTimeRemainingLabel");
                    RaisePropertyChanged("PrintActionLabel");
                    RaisePropertyChanged("UserLabel");
                    RaisePropertyChanged("SubmittedDateLabel");
                    RaisePropertyChanged("DurationEstimateLabel"); 
                    RaisePropertyChanged("PartMaterialEstimateLabel");
                    RaisePropertyChanged("SupportMaterialEstimateLabel");
                    RaisePropertyChanged("CurrentLayer");
                    RaisePropertyChanged("PartNumLayers");
                    RaisePropertyChanged("PrintActionExecutable");
                    RaisePropertyChanged("PrinterInitiatedText");
                }
            }
        }

        public string PrintActionLabel
        {
            get
            {
                return GetPrintActionLabel();
            }
        }

        public int CurrentLayer
        {
            get
            {
                // During Prebuild, and during Building before the first layer is reported, the
                // layer is estimated from prebuild progress, e.g. progress 0.4 with 250 layers
                // gives 100. Math.Round rounds halves to even, so 2.5 becomes 2.
                if ((printer.PrinterState == PrinterStates.Prebuild) ||
                    ((printer.PrinterState == PrinterStates.Building) && (printer.CurrentLayer == 0)))
                {
                    return (int)Math.Round(printer.GetPreBuildProgress() * PartNumLayers);
                }
                return printer.CurrentLayer;
            }
            set
            {
                // Writes through to the printer and then notifies bindings.
                printer.CurrentLayer = value;
                RaisePropertyChanged("CurrentLayer");
            }
        }

        public string CurrentLayerLabel
        {
            get
            {
                // Prebuild replaces the layer count with a preparing message.
                if (printer.PrinterState == PrinterStates.Prebuild)
                {
                    return Properties.Resources.PreparingToPrint;
                }

                StringBuilder text = new StringBuilder(Properties.Resources.Layer);
                // The "of" part needs a known total; with 0 layers only the bare Layer prefix
                // shows.
                if (PartNumLayers > 0)
                {
                    text.AppendFormat(Properties.Resources.LayerOf, CurrentLayer, PartNumLayers);
                }
                return text.ToString();
            }
        }

        public int PartNumLayers
        {
            get
            {
                // Checks the selected job's file first, then the printer's current job, and
                // otherwise returns 0. CurrentLayer and CurrentLayerLabel both depend on this.
                if ((SelectedCMB != null) && (SelectedCMB.CMBFile != null))
                {
                    return SelectedCMB.CMBFile.NumLayers;
                }
                else if (printer.CurrentCMB != null)
                {
                    return printer.CurrentCMB.NumLayers;
                }
                return 0;
            }
        }

        private string EstCompleteLabel
        {
            get
            {
                DateTime present = System.DateTime.Now;
                DateTime complete = present;
                // Without a current job, completion equals now, so the label shows the present
                // time.
                if (printer.CurrentCMB != null)
                {
                    complete = present.Add(printer.CurrentCMB.TimeRemaining);
                }

                StringBuilder label = new StringBuilder(Properties.Resources.EstimatedCompletion);
                // For example, at 22:00 with 5 hours remaining the finish crosses midnight, so the
                // abbreviated day name is prefixed before the short time.
                if (present.Date != complete.Date)
                {
                    // use the day of the week as an extra reminder that it's going to complete later on
                    label.AppendFormat("{0}, ", complete.ToString("ddd"));
                }
                label.Append(complete.ToString("t")); // ShortTime
                return label.ToString();
            }
        }

        private string EstTimeRemainingLabel
        {
            get
            {
                StringBuilder label = new StringBuilder(Properties.Resources.TimeRemaining);

                // TotalDays picks the word: 2.5 days gives " 2 Days " then "12:00", 1.5 days gives
                // " 1 Day 12:00", and 0.5 days gives only "12:00". The "h" specifier shows the
                // hours component (0–23), not total hours.
                if (printer.CurrentCMB.TimeRemaining.TotalDays > 2)
                {
                    label.AppendFormat(" {0} {1} ", printer.CurrentCMB.TimeRemaining.ToString("%d"), Properties.Resources.Days);
                }
                else if (printer.CurrentCMB.TimeRemaining.TotalDays > 1)
                {
                    label.AppendFormat(" {0} {1} ", printer.CurrentCMB.TimeRemaining.ToString("%d"), Properties.Resources.Day);
                }

                label.Append(printer.CurrentCMB.TimeRemaining.ToString("h\\:mm"));

                return label.ToString();
            }
        }

        /// <summary>
        /// Unlike EstCompleteLabel, always prefixes the day abbreviation and uses the job's
        /// recorded finish time rather than a projection.
        /// </summary>
        private string CompleteLabel(string prefix)
        {
            DateTime present = System.DateTime.Now;
            DateTime complete = printer.CurrentCMB.FinishTime;

            StringBuilder label = new StringBuilder(prefix);
            label.AppendFormat("{0}, ", complete.ToString("ddd"));
            label.Append(complete.ToString("t")); // ShortTime
            return label.ToString();
        }

        public string EstimatedTimeRemainingLabel
        {
            get
            {
                // Returns empty only when there is neither a selected item with a file nor a
                // printer job.
                if ((SelectedCMB == null) || (SelectedCMB.CMBFile == null))
                {
                    if (printer.CurrentCMB == null)
                    {
                        return "";
                    }
                }

                // Paused states show time left. Finished states show when the job completed.
                // Error-type states show completion only when a part awaits removal. Everything
                // else projects completion from now.
                if ((printer.PrinterState == PrinterStates.Paused_Machine) || (printer.PrinterState == PrinterStates.Paused_User))
                {
                    return EstTimeRemainingLabel;
                }
                else if ((printer.PrinterState == PrinterStates.PartDone) || (printer.PrinterState == PrinterStates.IdlePartNeedsRemoval))
                {
                    return CompleteLabel(Properties.Resources.CompletedTime);
                }
                else if ((printer.PrinterState == PrinterStates.Error) ||
                     (printer.PrinterState == PrinterStates.Fault) ||
                     (printer.PrinterState == PrinterStates.PartAborted) ||
                     (printer.PrinterState == PrinterStates.PrinterRebooted))
                {
                    if (printer.PartNeedsRemoval)
                    {
                        return CompleteLabel(Properties.Resources.CompletedTime);
                    }
                }

                return EstCompleteLabel;
            }
        }

        private bool UseEstimate
        {
            get
            {
                // Estimates are shown while a job is pending or running and in the listed waiting
                // states. Error and Fault switch to actual figures when a part needs removal.
                // Unlisted states, such as PartDone, PartAborted, PrinterRebooted or
                // IdlePartNeedsRemoval, return false, so labels show actual usage.
                if ((printer.PrinterState == PrinterStates.Building) ||
                    printer.PrinterState == PrinterStates.Updating ||
                    printer.PrinterState == PrinterStates.CancelPending ||
                    printer.PrinterState == PrinterStates.Connecting ||
                    printer.PrinterState == PrinterStates.Disconnected ||
                    printer.PrinterState == PrinterStates.Idle ||
                    printer.PrinterState == PrinterStates.Initializing ||
                    printer.PrinterState == PrinterStates.Paused_Machine ||
                    printer.PrinterState == PrinterStates.Paused_User ||
                    printer.PrinterState == PrinterStates.PausePending ||
                    printer.PrinterState == PrinterStates.Prebuild ||
                    printer.PrinterState == PrinterStates.Busy ||
                    printer.PrinterState == PrinterStates.Maintenance)
                {
                    return true;
                }
                else if ((printer.PrinterState == PrinterStates.Error) ||
                         (printer.PrinterState == PrinterStates.Fault))
                {
                    if (printer.PartNeedsRemoval)
                    {
                        return false;
                    }
                    return true;
                }

                return false;
            }
        }

        public string UserLabel
        {
            get
            {
                // The selected item's own label wins. Otherwise the User resource prefix is joined
                // directly to the job's user, with no separator added.
                if (SelectedCMB != null)
                {
                    return SelectedCMB.UserLabel;
                }
                else if (printer.CurrentCMB != null)
                {
                    return string.Format("{0}{1}", Properties.Resources.User, printer.CurrentCMB.User);
                }
                return "";
            }
        }

        public string DurationEstimateLabel
        {
            get
            {
                if (SelectedCMB != null)
                {
                    // print started
                    if (UseEstimate)
                    {
                        return SelectedCMB.DurationEstimateLabel;
                    }
                    else
                    {
                        return SelectedCMB.TimeBuildingLabel;
                    }
                }
                else if (printer.CurrentCMB != null)
                {
                    if (UseEstimate)
                    {
                        StringBuilder estimate = new StringBuilder();
                        // More than one day takes the plural word, exactly one takes the singular,
                        // and zero adds none. For example, 1 day 3 hours 20 minutes gives "1 Day
                        // 3:20" after the EstimatedDuration resource.
                        if (printer.CurrentCMB.DurationEstimate.Days > 1)
                        {
                            estimate.Append(string.Format("{0} {1} ", printer.CurrentCMB.DurationEstimate.Days, Properties.Resources.Days));
                        }
                        else if (printer.CurrentCMB.DurationEstimate.Days > 0)
                        {
                            estimate.Append(string.Format("{0} {1} ", printer.CurrentCMB.DurationEstimate.Days, Properties.Resources.Day));
                        }
                        estimate.Append(printer.CurrentCMB.DurationEstimate.ToString("h\\:mm"));
                        return string.Format("{0}{1}", Properties.Resources.EstimatedDuration, estimate.ToString());
                    }
                    else
                    {
                        // Actual duration puts the day count before hours and minutes and adds a
                        // space after the ActualDuration resource, e.g. 2 days 4:05 gives the
                        // resource text, then "2 Days 4:05".
                        string hoursMinutesOnly = printer.CurrentCMB.Duration.ToString("h\\:mm");
                        if (printer.CurrentCMB.Duration.Days > 0)
                            hoursMinutesOnly = string.Format("{0} {1} {2}", printer.CurrentCMB.Duration.Days, printer.CurrentCMB.Duration.Days > 1 ? Properties.Resources.Days : Properties.Resources.Day, hoursMinutesOnly);
                        return string.Format("{0} {1}", Properties.Resources.ActualDuration, hoursMinutesOnly);
                    }
                }

                return "";
            }
        }

        public string PartMaterialEstimateLabel
        {
            get
            {
                if (SelectedCMB != null)
                {
                    // print started
                    if (UseEstimate)
                    {
                        return SelectedCMB.PartMaterialEstimateLabel;
                    }
                    else
                    {
                        return SelectedCMB.PartMaterialUsedLabel;
                    }
                }
                else if (printer.CurrentCMB != null)
                {
                    if (UseEstimate)
                    {
                        StringBuilder estimate = new StringBuilder(Properties.Resources.EstimatedPartMaterial);
                        // "0.##" drops trailing zeros, e.g. a converted 3.456 shows "3.46" and 3.0
                        // shows "3".
                        estimate.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printer.CurrentCMB.PartMaterialEstimate), UnitUtil.GetUnits.VolumeUnits);
                        return estimate.ToString();
                    }
                    else
                    {
                        StringBuilder estimate = new StringBuilder(Properties.Resources.PartMaterialUsed);
                        estimate.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printer.CurrentCMB.PartMaterialUsed), UnitUtil.GetUnits.VolumeUnits);
                        return estimate.ToString();
                    }
                }

                return "";
            }
        }

        public double PartMaterialRemaining
        {
            get
            {
                // Raw engine volume in cubic inches, not converted to the display unit; 0 when no
                // engine is attached.
                if (!printer.PartEngineAttached)
                {
                    return 0;
                }
                return printer.PartMaterialEngine.RemainingVolumeCubicInches;
            }
        }

        public double PartMaterialEstimate
        {
            get
            {
                // 0 when nothing is selected.
                if (SelectedCMB == null)
                {
                    return 0;
                }
                return SelectedCMB.PartMaterialEstimate;
            }
        }

        private bool PartEngineSNMismatch
        {
            get
            {
                // If either serial is blank after trimming, no comparison is made and no mismatch
                // is reported. Otherwise the untrimmed strings must match exactly, case included.
                if (printer.BuildingModelSN.Trim().Length == 0)
                {
                    return false;
                }

                if (printer.CurrentModelSN.Trim().Length == 0)
                {
                    return false;
                }

                return (!printer.BuildingModelSN.Equals(printer.CurrentModelSN));
            }
        }

        private bool SupportEngineSNMismatch
        {
            get
            {
                // Same rule as the part engine, applied to the support serial numbers.
                if (printer.BuildingSupportSN.Trim().Length == 0)
                {
                    return false;
                }

                if (printer.CurrentSupportSN.Trim().Length == 0)
                {
                    return false;
                }

                return (!printer.BuildingSupportSN.Equals(printer.CurrentSupportSN));

            }

        }

        public double SupportMaterialRemaining
        {
            get
            {
                if (!printer.SupportEngineAttached)
                {
                    return 0;
                }

                return printer.SupportMaterialEngine.RemainingVolumeCubicInches;
            }
        }

        public double SupportMaterialEstimate
        {
            get
            {
                if (SelectedCMB == null)
                {
                    return 0;
                }
                return SelectedCMB.SupportMaterialEstimate;
            }
        }

        public string SupportMaterialEstimateLabel
        {
            get
            {
                if (SelectedCMB != null)
                {
                    // print started
                    if (UseEstimate)
                    {
                        return SelectedCMB.SupportMaterialEstimateLabel;
                    }
                    else
                    {
                        return SelectedCMB.SupportMaterialUsedLabel;
                    }
                }
                else if (printer.CurrentCMB != null)
                {
                    if (UseEstimate)
                    {
                        StringBuilder estimate = new StringBuilder(Properties.Resources.EstimatedSupportMaterial);
                        estimate.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printer.CurrentCMB.SupportMaterialEstimate), UnitUtil.GetUnits.VolumeUnits);
                        return estimate.ToString();
                    }
                    else
                    {
                        StringBuilder estimate = new StringBuilder(Properties.Resources.SupportMaterialUsed);
                        estimate.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printer.CurrentCMB.SupportMaterialUsed), UnitUtil.GetUnits.VolumeUnits);
                        return estimate.ToString();
                    }
                }

                return "";
            }
        }

        private bool NeedPartMaterial
        {
            get
            {
                // Short-circuits: a detached engine counts as needing material without reading the
                // engine object; otherwise a volume of zero or less counts.
                return ((!printer.PartEngineAttached) || (printer.PartMaterialEngine.RemainingVolumeCubicInches <= 0));
            }
        }

        private bool NeedSupportMaterial
        {
            get
            {
                return ((!printer.SupportEngineAttached) || (printer.SupportMaterialEngine.RemainingVolumeCubicInches <= 0));
            }
        }

        public string ExportPrinterFile(string filename)
        {
            // Passes the name through to the printer and returns its result unchanged.
            return printer.ExportPrinterFile(filename);
        }
        /// <summary>
        /// The job last started from Idle; on the next Idle print it is compared with the selection
        /// to detect a new job.
        /// </summary>
        PrintableCMBItem LastPrintedCMB
        {
            get;
            set;
        }

        /// <summary>
        /// Set when a new job replaces the previous one; listeners learn of it through the
        /// PrintedCMBToDelete change event.
        /// </summary>
        public PrintableCMBItem PrintedCMBToDelete
        {
            get;
            set;
        }

        /// <summary>
        /// Lazily constructed helper, one instance per item.
        /// </summary>
        PUDSupport PudSupportUtil
        {
            get
            {
                if (pudSupport == null)
                {
                    pudSupport = new PUDSupport();
                }
                return pudSupport;
            }
        }

        string CurrentIPAddress
        {
            get
            {
                string ipAddress = "";

                try
                {
                    // An empty host name asks for the local host's addresses. The first IPv4 entry
                    // wins, and IPv6 entries are skipped.
                    System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses("");
                    if (addresses != null && addresses.Count() >= 1)
                    {
                        for (int count = 0; count < addresses.Count(); count++)
                        {
                            if (addresses[count].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                ipAddress = addresses[count].ToString();
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures are traced and yield an empty string, so labels and the clipboard
                    // copy get "" rather than an exception.
                    System.Diagnostics.Trace.WriteLine(string.Format("SoloControlPanel CurrentIPAddress Exception: {0}", e.Message));
                }

                return ipAddress;
            }
        }

        /// <summary>
        /// Resolves the delegate for the single print button from the current state. The Idle
        /// branch has side effects before returning: it records the job, may flag the previous job
        /// for deletion, and writes the modeler and last-job info files. Call it only when the
        /// action will run, as PrintAction does.
        /// </summary>
        private Action GetPrintAction()
        {
            if (printer.PrinterState == PrinterStates.Idle)
            {
                // First print from this item: the job is remembered without flagging anything.
                if (LastPrintedCMB == null)
                {
                    LastPrintedCMB = SelectedCMB;
                }
                else if (!LastPrintedCMB.Equals(SelectedCMB))
                {
                    // we are kicking off a new job!
                    bool isMfgOp = System.IO.File.Exists(SoloCommon.SoloConstants.SoloMfgMagicFileName);
                    // When the manufacturing marker file exists, the previous job is not flagged
                    // for deletion and no event is raised; the new job is still recorded.
                    if (!isMfgOp)
                    {
                        PrintedCMBToDelete = LastPrintedCMB;
                    }
                    LastPrintedCMB = SelectedCMB;
                    if (!isMfgOp)
                    {
                        RaisePropertyChanged("PrintedCMBToDelete");
                    }
                }

                // Records this printer's name and host address, then its controller version, the
                // current time and both odometer readings, before printing starts.
                PudSupportUtil.AddModeler( PrinterName, CurrentIPAddress );
                PudSupportUtil.WriteModelerInfo( SoloCommon.SoloConstants.SoloProductFolder,
                                                 PrinterName, 
                                                 printer.ControllerVersion,
                                                 DateTime.Now,
                                                 printer.RunTimeOdometer,
                                                 printer.BuildTimeOdometer );

                // Reads the field directly; the last-job file is written only when a job with a
                // file is selected.
                if ( (selectedCMB != null) && (selectedCMB.CMBFile != null) )
                {
                    LastCMBInfoFile.SetLastCMBInfo( selectedCMB.CMBFile.DisplayName, selectedCMB.CMBFile.User, selectedCMB.CMBFile.CMBFilePath );
                    LastCMBInfoFile.WriteCMBInfoFile();
                }
                // Method group conversion: the returned Action calls printer.BeginPrinting later,
                // when PrintAction invokes it.
                return printer.BeginPrinting;
            }
            else if (printer.PrinterState == PrinterStates.Prebuild || printer.PrinterState == PrinterStates.Building)
            {
                return printer.PausePrinting;
            }
            else if (printer.PrinterState == PrinterStates.Paused_User || printer.PrinterState == PrinterStates.Paused_Machine)
            {
                // Both pause kinds resume through the same printer call.
                return printer.ResumePrinting;
            }

            // else... nop. Put the printer back into the idle state
            return delegate()
            {
                // Any other state returns an action that forces the printer back to Idle.
                printer.ExplicitySetPrinterState( PrinterStates.Idle );
            };
        }

        private string GetPrintActionLabel()
        {
            // Prebuild, Building and PausePending show Pause, paused states show Resume, and every
            // other state shows Print. Whether the button is enabled comes separately from
            // CanPrintPauseResume.
            switch (printer.PrinterState)
            {
                case PrinterStates.Prebuild:
                case PrinterStates.Building:
                case PrinterStates.PausePending:
                    return Properties.Resources.Pause;
                case PrinterStates.Paused_User:
                case PrinterStates.Paused_Machine:
                    return Properties.Resources.Resume;
                default:
                    return Properties.Resources.Print;
            }
        }

        public void PrintAction()
        {
            // The action is resolved and invoked at once, so the state GetPrintAction saw is the
            // one acted on.
            var lambda = GetPrintAction();
            lambda();

        }

        public bool PrintActionExecutable()
        {
            return CanPrintPauseResume;
        }

        public bool ConfirmationActive
        {
            get
            {
                // True while either a cancel confirmation or a part-removal prompt is pending.
                if ((ConfirmingCancel) || (prompting))
                {
                    return true;
                }
                return false;
            }
        }

        bool ConfirmingCancel
        {
            get;
            set;
        }

        public void PrintCancel()
        {
            // Cancel is two-step: this only raises the prompt, and printer.CancelPrinting runs in
            // ConfirmYes.
            ConfirmingCancel = true;
            RaisePropertyChanged("ConfirmationPrompt");
            RaisePropertyChanged("ConfirmationActive");
        }

        public void ConfirmYes()
        {
            // The cancel confirmation is checked first, so if both flags are set, a Yes answers
            // the cancel and leaves the removal prompt pending.
            if (ConfirmingCancel)
            {
                ConfirmingCancel = false;
                RaisePropertyChanged("ConfirmationActive");
                printer.CancelPrinting();
            }
            else if (prompting)
            {
                prompting = false;
                RaisePropertyChanged("ConfirmationActive");
                // A Yes to the removal prompt sets PartRemoved and ReinitializeCleared on the
                // printer.
                printer.PartRemoved = true;
                printer.ReinitializeCleared = true;
            }
        }

        public void ConfirmNo()
        {
            // No only clears the active flag; nothing is sent to the printer.
            if (ConfirmingCancel)
            {
                ConfirmingCancel = false;
                RaisePropertyChanged("ConfirmationActive");
            }
            else if (prompting)
            {
                prompting = false;
                RaisePropertyChanged("ConfirmationActive");
            }
        }

        bool RequiredActionOnPause
        {
            get
            {
                // Only Paused_Machine is examined. Door or substrate pauses wait on the door flag
                // and cover pauses on the cover flag, with the other waiting flag reset as a side
                // effect. Any exception is traced and treated as no action required.
                bool actionRequired = false;
                try
                {
                    if (printer.PrinterState == PrinterStates.Paused_Machine)
                    {
                        PrinterCodeInformation pauseInfo = PrinterCodes.Instance.GetInfo(printer.GetPrinterPauseCode());

                        // Resetting the unrelated flag means only the flag matching the current
                        // pause reason can block resume.
                        if ((pauseInfo.ActionRequired == RequiredActions.DoorOpen) || (pauseInfo.ActionRequired == RequiredActions.Substrate))
                        {
                            printer.WaitingForCover = false;
                            if (printer.WaitingForDoor)
                            {
                                actionRequired = true;
                            }
                        }
                        else if (pauseInfo.ActionRequired == RequiredActions.CoverOpen)
                        {
                            printer.WaitingForDoor = false;
                            if (printer.WaitingForCover)
                            {
                                actionRequired = true;
                            }
                        }
                        else
                        {
                            printer.WaitingForDoor = false;
                            printer.WaitingForCover = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("SoloControlPanel OnExportPrinterFile Exception source: {0}; message: {1}", e.Source, e.Message));
                }

                return actionRequired;
            }
        }

        bool MaterialSerialNumbersOK
        {
            get
            {
                // False when either engine's serial differs from the one recorded for the build,
                // which blocks resuming a paused job.
                if (PartEngineSNMismatch || SupportEngineSNMismatch)
                {
                    return false;
                }
                return true;
            }
        }

        private bool CanPrintPauseResume
        {
            get
            {
                // Building is always enabled, since the button pauses. Idle also needs no error
                // conditions, a selected job and enough material per the printer. Paused states
                // need no pending required action and matching serials. Prebuild and PausePending
                // are not enabled here.
                if (printer.PrinterState == PrinterStates.Building)
                {
                    return true;
                }
                else if (printer.PrinterState == PrinterStates.Idle)
                {
                    // we want to be sure there is the correct amount of material available for the job before proceeding
                    if ((!printer.ErrorConditionsExist) && (SelectedCMB != null) && (printer.SufficientMaterialForTheCurrentCMB))
                    {
                        return true;
                    }
                }
                else if (((printer.PrinterState == PrinterStates.Paused_User) || (printer.PrinterState == PrinterStates.Paused_Machine) ))
                {
                    if (!printer.ErrorConditionsExist)
                    {
                        if ((!RequiredActionOnPause) && (MaterialSerialNumbersOK))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        bool CanCancel
        {
            get
            {
                // Only states with an active or paused job qualify, and then only with a current
                // job and no cancel already pending, so a second request is refused while one is
                // pending.
                if ((printer.PrinterState == PrinterStates.Prebuild) ||
                    (printer.PrinterState == PrinterStates.Building) ||
                    (printer.PrinterState == PrinterStates.Paused_User) ||
                    (printer.PrinterState == PrinterStates.Paused_Machine ) )
                {
                    if ((printer.CurrentCMB != null) && (!printer.CancelIsPending))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool PrintCancelExecutable()
        {
            return CanCancel;
        }

        public bool RunPrecompiledCMB
        {
            get
            {
                return printer.RunPrecompiledCMB;
            }
            set
            {
                // Writes straight to the printer without raising a change event.
                printer.RunPrecompiledCMB = value;
            }
        }

        public bool CanExportPrinterFile
        {
            get
            {
                // Export is offered in every state.
                return true;
            }
        }

        public bool CanRunPOST
        {
            get
            {
                // Self-test is offered in Idle and in the Error, Fault and PrinterRebooted states.
                if (printer.PrinterState == PrinterStates.Idle ||
                    printer.PrinterState == PrinterStates.Error ||
                    printer.PrinterState == PrinterStates.Fault ||
                    printer.PrinterState == PrinterStates.PrinterRebooted)
                {
                    return true;
                }
                return false;
            }
        }

        public void RunPOST()
        {
            printer.RunPOST();
        }

        public bool CanRunModelMaintPurge
        {
            get
            {
                // Make sure engine is attached and is not warmed out!!!
                if (printer.HoodOpen)
                {
                    return false;
                }

                if (printer.DoorOpen)
                {
                    return false;
                }

                // Attachment is checked before the engine is read, so a missing engine is never
                // dereferenced.
                if (!printer.PartEngineAttached)
                {
                    return false;
                }

                if (printer.PartMaterialEngine.RemainingVolumeCubicInches <= 0)
                {
                    return false;
                }
                
                // Only after the hood, door and material checks pass does the state matter: Idle
                // or PrinterRebooted.
                if (printer.PrinterState == PrinterStates.Idle ||
                    printer.PrinterState == PrinterStates.PrinterRebooted)
                {
                    return true;
                }
                return false;
            }
        }

        public bool CanRunSupportMaintPurge
        {
            get
            {
                // Make sure engine is attached and is not warmed out!!!
                if (printer.HoodOpen)
                {
                    return false;
                }

                if (printer.DoorOpen)
                {
                    return false;
                }

                // Same gating as the model purge, applied to the support engine.
                if (!printer.SupportEngineAttached)
                {
                    return false;
                }

                if (printer.SupportMaterialEngine.RemainingVolumeCubicInches <= 0)
                {
                    return false;
                }
                
                if (printer.PrinterState == PrinterStates.Idle ||
                    printer.PrinterState == PrinterStates.PrinterRebooted)
                {
                    return true;
                }
                return false;
            }
        }


        public void RunMaintenancePurge(int material)
        {
            // The int is passed through unchanged; ModelMaterialCode (0) and SupportMaterialCode
            // (1) are the values this class exposes for it.
            printer.RunMaintenancePurge(material);
        }

        public int ModelMaterialCode
        {
            get { return 0; }
        }

        public int SupportMaterialCode
        {
            get { return 1; }
        }

        public bool CanClearError
        {
            get
            {
                // Clearing is allowed in Error, Fault and PartAborted. PrinterRebooted is not
                // included here, although CanRunPOST accepts it.
                if (printer.PrinterState == PrinterStates.Error ||
                    printer.PrinterState == PrinterStates.Fault ||
                    printer.PrinterState == PrinterStates.PartAborted)
                {
                    return true;
                }

                return false;
            }
        }

        public void ClearError()
        {
            printer.ClearError();
        }

        public void CopyIPAddressToClipboard()
        {
            try
            {
                // Clipboard failures are traced and ignored, so the command never throws.
                System.Windows.Clipboard.SetText(CurrentIPAddress);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("SoloControlPanel CopyIPAddressToClipboard exception: {0}", e.Message));
            }
 
        }

        private void RaisePropertyChanged(string propName)
        {
            // Every notification in this class goes through here to OnPropertyChanged.
            OnPropertyChanged(new PropertyChangedEventArgs(propName));
        }

        // Handling the Changed Properties from the Printer object
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Raising is skipped when nobody is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Maps a printer property name onto the derived names this item exposes. Returns false
        /// when it has handled the name, so the caller does not forward the raw name; any unmatched
        /// name is forwarded unchanged by printer_PropertyChanged.
        /// </summary>
        private bool ReraisePrinterProperty(string propertyName)
        {
            bool raiseEventHere = true;
            // A state change touches almost every derived value, so the list covers labels,
            // images, icons and enable flags.
            if (propertyName.Equals("PrinterState"))
            {
                RaisePropertyChanged("UserLabel");
                RaisePropertyChanged("SubmittedDateLabel");
                RaisePropertyChanged("DurationEstimateLabel");
                RaisePropertyChanged("PartMaterialEstimateLabel");
                RaisePropertyChanged("SupportMaterialEstimateLabel");
                RaisePropertyChanged("PrinterImage");
                RaisePropertyChanged("PrinterImageSubstrate");
                RaisePropertyChanged("PrinterImagePartMaterial");
                RaisePropertyChanged("PrinterImageSupportMaterial");
                RaisePropertyChanged("PrinterStatusIcon");
                RaisePropertyChanged("AllowJobSelection");
                RaisePropertyChanged("PrinterStatusLabel");
                RaisePropertyChanged("PrintActionLabel");
                RaisePropertyChanged("PrintActionExecutable");
                RaisePropertyChanged("PrintCancelExecutable");
                RaisePropertyChanged("PrinterStateTest");
                RaisePropertyChanged("CurrentLayer");
                RaisePropertyChanged("PrinterNameTitle");
                raiseEventHere = false;
            }
            else if (propertyName.Equals("MaterialState"))
            {
                // Material changes refresh gauges, labels, overlays and the values whose enable
                // state or text depends on material.
                RaisePropertyChanged("PartMaterialOpacity");
                RaisePropertyChanged("SupportMaterialOpacity");
                RaisePropertyChanged("PctPartMaterial");
                RaisePropertyChanged("PctSupportMaterial");
                RaisePropertyChanged("PartMaterialRemainingLabel");
                RaisePropertyChanged("SupportMaterialRemainingLabel");
                RaisePropertyChanged("PrinterImagePartMaterial");
                RaisePropertyChanged("PrinterImageSupportMaterial");
                RaisePropertyChanged("ModelIndicatorBrush");
                RaisePropertyChanged("ModelBorderBrush");
                RaisePropertyChanged("ModelToolTip");
                RaisePropertyChanged("SupportIndicatorBrush");
                RaisePropertyChanged("SupportBorderBrush");
                RaisePropertyChanged("SupportToolTip");
                RaisePropertyChanged("PrinterStatusIcon");
                RaisePropertyChanged("PrinterStatusLabel");
                RaisePropertyChanged("PrintActionLabel");
                RaisePropertyChanged("PrinterInitiatedText");
                RaisePropertyChanged("PrintActionExecutable");
                RaisePropertyChanged("PrintCancelExecutable");
                raiseEventHere = false;
            }
            else if (propertyName.Equals("PartMaterialRemaining"))
            {
                RaisePropertyChanged("PartMaterialRemainingLabel");
                raiseEventHere = false;
            }
            else if (propertyName.Equals("SupportMaterialRemaining"))
            {
                RaisePropertyChanged("SupportMaterialRemainingLabel");
                raiseEventHere = false;
            }
            else if (propertyName.Equals("PromptForRemoval"))
            {
                // Only a PromptForRemoval arriving while no prompt is active opens it; repeats are
                // ignored until ConfirmYes or ConfirmNo clears the flag.
                if (!prompting)
                {
                    prompting = true;
                    RaisePropertyChanged("ConfirmationPrompt");
                    RaisePropertyChanged("ConfirmationActive");
                }
                raiseEventHere = false;
            }
            else if (propertyName.Equals("BuildProgress"))
            {
                RaisePropertyChanged("CurrentLayer");
                raiseEventHere = false;
            }
            else if (propertyName.Equals("PrinterName"))
            {
                RaisePropertyChanged("PrinterNameTitle");
                raiseEventHere = false;
            }

            return raiseEventHere;
        }

        /// <summary>
        /// Set by a PromptForRemoval change from the printer and cleared by either confirmation
        /// answer.
        /// </summary>
        bool prompting = false;
        public string ConfirmationPrompt
        {
            get
            {
                // The cancel text wins when both flags are set, matching the order in ConfirmYes
                // and ConfirmNo. With neither set, the UnexpectedError text is returned.
                if (ConfirmingCancel)
                {
                    return Properties.Resources.CancelPartAreYouSure;
                }
                else if (prompting)
                {
                    return Properties.Resources.HasPartBeenRemoved;
                }

                return Properties.Resources.UnexpectedError;
            }

        }

         void printer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises synchronously, on the thread that raised the printer event.
            if (ReraisePrinterProperty(e.PropertyName))
            {
                RaisePropertyChanged(e.PropertyName);
            }
        }

        private void Units_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a unit-system switch matters; other unit properties are ignored. These four
            // labels are the ones formatted through UnitUtil volume conversion.
            if (e.PropertyName.Equals("CurrentUnitSystem"))
            {
                RaisePropertyChanged("PartMaterialRemainingLabel");
                RaisePropertyChanged("SupportMaterialRemainingLabel");
                RaisePropertyChanged("PartMaterialEstimateLabel");
                RaisePropertyChanged("SupportMaterialEstimateLabel");
            }
        }
    }
}
