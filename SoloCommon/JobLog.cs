using System.IO;

namespace SoloCommon
{
    /// <summary>
    /// The printer's job log (SoloConstants.SoloJobLogFileName).
    /// </summary>
    public sealed class JobLog
    {
        private static readonly JobLog instance = new JobLog();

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
            File.Copy(SoloConstants.SoloJobLogFileName, destinationFileName, true);
        }
    }
}
