using System;

namespace App
{
    /// <summary>
    /// The Solo Controller host.
    /// </summary>
    public sealed partial class SoloHost : IDisposable
    {
        //
        // constants
        //

        private const String m_uri = "net.pipe://localhost/";

        // temperature
        private const String m_tempServiceName = "SoloTemperature";

        // command
        private const String m_commandServiceName = "SoloCommand";

        // motion
        private const String m_motionServiceName = "SoloMotion";

        // build
        private const String m_buildServiceName = "SoloBuild";

        // status
        private const String m_statusServiceName = "SoloStatus";

        // debug
        private const String m_debugServiceName = "SoloDebug";

        // material system
        private const String m_materialServiceName = "SoloMaterial";

        /// <summary>
        /// Named pipe services listen on the local machine only, under the base address plus a
        /// service name such as SoloStatus.
        /// </summary>
        private System.ServiceModel.ServiceHost m_ss;

        private SoloController.SoloControllerImpl m_si;

        private object m_lock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="SoloHost"/> class.
        /// </summary>
        public SoloHost()
        {
        }

        #region Destructor
        /// <summary>
        /// De-constructor
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the state of the service.
        /// </summary>
        public String ServiceStatus
        {
            get
            {
                // Reports the second text when the controller has not been created yet, as well as
                // when it is not running.
                return ((m_si != null) && m_si.IsRunning) ?
                    ResourceStrings.Get(2549) : ResourceStrings.Get(2578);
            }
        }
        #endregion
    }
}
