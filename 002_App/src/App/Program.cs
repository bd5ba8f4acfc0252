using System.ServiceProcess;
using System.Threading;

namespace App
{
    /// <summary>
    /// The controller service's entry point.
    /// </summary>
    internal static class Program
    {
        // Each open client session and the state timer use pool threads.
        private const int MinPoolThreads = 64;

        /// <summary>
        /// Runs the controller service.
        /// </summary>
        private static void Main()
        {
            // Mono parks a pool thread on every open WCF session and adds new pool threads
            // slowly, which starves the 250 ms state timer; start with enough threads.
            ThreadPool.SetMinThreads(MinPoolThreads, MinPoolThreads);

            ServiceBase.Run(new SoloService());
        }
    }
}
