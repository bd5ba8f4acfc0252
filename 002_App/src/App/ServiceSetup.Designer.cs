using System.ComponentModel;
using System.ServiceProcess;

namespace App
{
    public sealed partial class ServiceSetup
    {
        /// <summary>
        /// Creates the process installer (local system account) and the service installer (the
        /// controller service, started automatically) and adds both.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();

            m_processInstaller = new ServiceProcessInstaller();
            m_processInstaller.Account = ServiceAccount.LocalSystem;
            m_processInstaller.Password = null;
            m_processInstaller.Username = null;

            m_serviceInstaller = new ServiceInstaller();
            m_serviceInstaller.ServiceName = SoloService.SoloServiceName;
            m_serviceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.AddRange(new System.Configuration.Install.Installer[]
            {
                m_processInstaller,
                m_serviceInstaller
            });
        }
    }
}
