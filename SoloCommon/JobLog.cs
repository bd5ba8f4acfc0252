using System.IO;

namespace SoloCommon
{
    /// <summary>
    /// The printer's job log (SoloConstants.SoloJobLogFileName). Copies are taken one at a time.
    /// </summary>
    public sealed class JobLog
    {
        private static readonly JobLog instance = new JobLog();
        private readonly object syncRoot = new object();

        private JobLog()
        {
        }

        public static JobLog Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Copies the job log to destinationFileName, overwriting it.
        /// </summary>
        public void Copy(string destinationFileName)
        {
            lock (syncRoot)
            {
                File.Copy(SoloConstants.SoloJobLogFileName, destinationFileName, true);
            }
        }
    }
}
