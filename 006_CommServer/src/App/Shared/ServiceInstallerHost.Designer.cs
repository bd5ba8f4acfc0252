namespace App.Shared {
    public sealed partial class ServiceInstallerHost
    {
        /// <summary>
        /// The process installer runs the service as the local system account; the service
        /// installer registers CommServer, started automatically.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            serviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            serviceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            serviceProcessInstaller.Password = null;
            serviceProcessInstaller.Username = null;
            serviceInstaller = new System.ServiceProcess.ServiceInstaller();
            serviceInstaller.ServiceName = "CommServer";
            serviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            Installers.AddRange(new System.Configuration.Install.Installer[] {
                serviceProcessInstaller,
                serviceInstaller});
        } // Sub
    } // Class
} // Namespace
