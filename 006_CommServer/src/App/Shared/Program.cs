namespace App.Shared {
    internal static class Program
    {
        /// <summary>
        /// The service is run by the service control manager (mono-service here); its start
        /// parameters reach OnStart.
        /// </summary>
        static void Main() {
            System.ServiceProcess.ServiceBase.Run(new CommWindowsService());
        } // Sub
    } // Class
} // Namespace
