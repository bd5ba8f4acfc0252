using System.ServiceProcess;

namespace App
{
    /// <summary>
    /// The controller service's entry point.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Runs the controller service.
        /// </summary>
        private static void Main()
        {
            ServiceBase.Run(new SoloService());
        }
    }
}
