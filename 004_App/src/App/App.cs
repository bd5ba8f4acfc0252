using System;
using System.Windows;
using GalaSoft.MvvmLight.Threading;

namespace ControlPanel
{
    /// <summary>
    /// The control panel program: sets up the dispatcher helper and the application-level object,
    /// then runs the main window.
    /// </summary>
    public class App : Application
    {
        public static AppPUDSupport PUDSupport { get; private set; }

        [STAThread]
        public static void Main()
        {
            App app = new App();
            DispatcherHelper.Initialize();
            PUDSupport = new AppPUDSupport();
            app.Run(new global::ControlPanel.MainWindow(true));
        }
    }
}
