using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace App
{
    /// <summary>
    /// The installer of the controller service.
    /// </summary>
    [RunInstaller(true)]
    public sealed partial class ServiceSetup : Installer
    {
        // designer components
        private IContainer components;

        // the process installer
        private ServiceProcessInstaller m_processInstaller;

        // the service installer
        private ServiceInstaller m_serviceInstaller;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSetup"/> class.
        /// </summary>
        public ServiceSetup()
        {
            // Creates the process and service installers that InstallUtil finds through
            // RunInstaller.
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the base installer handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
