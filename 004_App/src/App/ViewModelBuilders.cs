using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using Solo.PrinterUI.UIServiceLayer;
using Ssys.Units;

namespace ControlPanel
{
    /// <summary>
    /// Joins the main window and the control panel's view models to the application-level object.
    /// </summary>
    public static class IPrinterUIModel
    {
        public static void AttachMainWindow(AppPUDSupport appPud, Window mainWindow)
        {
            appPud.MainWindow = (MainWindow)mainWindow;
        }

        /// <summary>
        /// Builds the printer and job pool view models and fills the main window's job selector
        /// with the pool's jobs, the last printed one selected.
        /// </summary>
        public static void AttachPUDAndBuildViewModel(PUDSupport pud)
        {
            AppPUDSupport appPud = App.PUDSupport;
            appPud.UIServiceSupport = pud;
            UnitUtil.GetUnits.CurrentUnitSystem = (UnitSystems)Enum.Parse(typeof(UnitSystems), ControlPanel.Properties.Settings.Default.UnitSystemDefault);
            appPud.PrinterItem = new PrinterItemService().GetPrinterItem();
            appPud.CMBPool = new CMBPoolService().GetCMBPool();
            if (appPud.MainWindow != null)
            {
                appPud.MainWindow.ShowJobs(appPud.CMBPool);
            }
        }

        /// <summary>
        /// True when the printer can take the print action now.
        /// </summary>
        public static bool IsColorPickerActive(AppPUDSupport appPud)
        {
            return appPud.PrinterItem != null && appPud.PrinterItem.PrintActionExecutable();
        }
    }

    public static class IWorkspaceViewModel
    {
        /// <summary>
        /// Creates the control panel's support object with its trace set up.
        /// </summary>
        public static PUDSupport BuildPUDAndViewModel()
        {
            PUDSupport pud = new PUDSupport();
            pud.DbgInit();
            return pud;
        }
    }

    public static class IAppLanguageSelectorView
    {
        /// <summary>
        /// Applies the language saved when the window last closed (SpecificLanguage).
        /// </summary>
        public static void AttachPUD(PUDSupport pud)
        {
            string language = ControlPanel.Properties.Settings.Default.SpecificLanguage;
            if (!string.IsNullOrEmpty(language))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            }
        }
    }
}

namespace StatisticsViewer
{
    using Solo.PrinterUI.UIServiceLayer;

    public static class IStatisticsViewer
    {
        /// <summary>
        /// Collects a job log still pending for the printer's statistics.
        /// </summary>
        public static void AttachPUD(PUDSupport pud)
        {
            pud.CheckJobLog();
        }
    }
}
