using System.ServiceProcess;

namespace App
{
    /// <summary>
    /// The Solo controller service
    /// </summary>
    public sealed class SoloService : ServiceBase
    {
        /// <summary>
        /// Created once in the constructor and reused by every start and stop of the service.
        /// </summary>
        private SoloHost m_host;

        /// <summary>
        /// The name the service is registered under.
        /// </summary>
        internal const string SoloServiceName = "SoloController";

        /// <summary>
        /// Initializes a new instance of the <see cref="SoloService"/> class.
        /// </summary>
        public SoloService()
        {
            ServiceName = SoloServiceName;
            m_host = new SoloHost();
        }

        /// <summary>
        /// open the service
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // The pipe services are opened by the host when the service starts.
            m_host.Open();
        }

        /// <summary>
        /// in the order reverse to the opening, close the service
        /// </summary>
        protected override void OnStop()
        {
            // OnStop only closes the host; it does not dispose it.
            m_host.Close();
        }
    }
}
