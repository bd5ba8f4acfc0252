using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Solo.PrinterUI.UIServiceLayer;

namespace ControlPanel
{
    /// <summary>
    /// The application-level object the windows read as App.PUDSupport: the main window, the
    /// printer and job pool view models, and the exit confirmation.
    /// </summary>
    public class AppPUDSupport
    {
        public MainWindow MainWindow { get; set; }

        public PUDSupport UIServiceSupport { get; set; }

        public PrinterItem PrinterItem { get; set; }

        public CMBPoolItem CMBPool { get; set; }

        /// <summary>
        /// The job list keeps the pool's order: oldest received first.
        /// </summary>
        public IEnumerable<SortDescription> SortDescriptions
        {
            get { return new[] { new SortDescription("ReceivedDate", ListSortDirection.Ascending) }; }
        }

        /// <summary>
        /// Jobs other than the current one are shown only while the printer allows a job to be
        /// selected.
        /// </summary>
        public Visibility JobStatus
        {
            get { return (PrinterItem == null || PrinterItem.AllowJobSelection) ? Visibility.Visible : Visibility.Collapsed; }
        }

        public string ExitMessage
        {
            get
            {
                if (PrinterItem != null && PrinterItem.PrinterCouldLoseJob)
                {
                    return LocalizedStrings.LocalizedString("SessionEndingPrompt") + Environment.NewLine + LocalizedStrings.LocalizedString("SessionEndingQuestion");
                }
                return LocalizedStrings.LocalizedString("SessionEndingQuestion");
            }
        }

        /// <summary>
        /// Ends the program when exit is true; otherwise the program keeps running.
        /// </summary>
        public void ExitApplication(bool exit)
        {
            if (!exit)
            {
                return;
            }
            if (UIServiceSupport != null)
            {
                UIServiceSupport.TerminateJobLogThread();
            }
            if (MainWindow != null)
            {
                MainWindow.HideToTray();
            }
            Application.Current.Shutdown();
        }
    }
}
