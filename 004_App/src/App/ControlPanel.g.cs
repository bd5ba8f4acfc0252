    #pragma warning disable 1591

namespace ControlPanel {
    using Solo.ControlsLibrary.Controls;
    using Solo.RESX;
    using StatisticsViewer;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Threading;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using GalaSoft.MvvmLight.Threading;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public sealed partial class MainWindow : System.Windows.Window {
        private Solo.PrinterUI.UIServiceLayer.PUDSupport localPUD;

        private bool ShouldIMinimizeTheWindow = true;

        public MainWindow(bool showNormal) {
            this.InitializeComponent();
            Utilities.CenterWindowOnScreen(this); // Center the dialog
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<MainWindowOperation>(
                this, mainWindowOperation => {
                    if (mainWindowOperation == MainWindowOperation.ShutDown) {
                        DispatcherHelper.CheckBeginInvokeOnUI(new Action(ConfirmAndClose));
                    }
                });
            IPrinterUIModel.AttachMainWindow(App.PUDSupport, this);
            Init();
            if (showNormal) {
                this.WindowState = WindowState.Normal;
                Utilities.PlaceInCenterOnScreen(this, true); // Set the position
            } else {
                this.WindowState = WindowState.Minimized;
                Utilities.PlaceInCenterOnScreen(this, false); // Set the position
                this.Hide();
            }
        }

        private void Init()
            {
            try {
                localPUD = IWorkspaceViewModel.BuildPUDAndViewModel();
                IAppLanguageSelectorView.AttachPUD(localPUD);
                IStatisticsViewer.AttachPUD(localPUD);
                IPrinterUIModel.AttachPUDAndBuildViewModel(localPUD);
            } catch (Exception ex) {
                HandlerHelper.ErrorLogger(Solo.RESX.Resources.UnhandledErrorRUDPlease + Environment.NewLine + ex.ToString());
            }
        }

        private void MainWindowOperationShutDown() {
            ControlPanel.Properties.Settings.Default.SpecificLanguage = Thread.CurrentThread.CurrentUICulture.ToString();
            ControlPanel.Properties.Settings.Default.Save();
        }

        private void UIMainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            MainWindowOperationShutDown();
            e.Cancel = ShouldIMinimizeTheWindow;
            if (ShouldIMinimizeTheWindow) {
                this.WindowState = WindowState.Minimized;
                Utilities.PlaceInCenterOnScreen(this, false); // Set the position
            }
        }

        public void HideToTray() {
            MainWindowOperationShutDown();
            ShouldIMinimizeTheWindow = false;
            this.WindowState = WindowState.Minimized;
            Utilities.PlaceInCenterOnScreen(this, false); // Set the position
            this.Hide();
        }

        #region Associated Event Handlers
        public static bool IsPrinterAvailable() {
            return IPrinterUIModel.IsColorPickerActive(App.PUDSupport);
        }

        private void cboJobs_Opened(object sender, EventArgs e) {
            IcboJobsOpened(ucJobs.JobCenter, App.PUDSupport.SortDescriptions);
            IcboJobsOpenedJobSatusVisibility(ucJobs.JobCenter, App.PUDSupport.JobStatus);
        }

        private void cboJobs_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if ((Solo.PrinterUI.PrinterUIModel.PrintableCMBFile)ucJobs.JobCenter.SelectedItem != null) {
                Solo.PrinterUI.UIServiceLayer.PrintableCMBItem option = IcboJobsSelectionChangedCbo((Solo.PrinterUI.PrinterUIModel.PrintableCMBFile)ucJobs.JobCenter.SelectedItem);
                IcboJobsSelectionChangedPR(App.PUDSupport, option);
                IcboJobsSelectionChangedState(option);
            } else {
                IcboJobsSelectionChangedPR(App.PUDSupport, null);
            }
        }
        #endregion

        public void ConfirmAndClose() {
            MessageBoxResult result = MessageBox.Show(App.PUDSupport.ExitMessage, Solo.RESX.Resources.ResourceManager.GetString("ConfirmExitCaption"), MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes) {
                App.PUDSupport.ExitApplication(true);
                return;
            }
            App.PUDSupport.ExitApplication(false);
        }
    }
}

#pragma warning restore 1591
