using System;

namespace MojoCommon
{
    /// <summary>
    /// Where the controller is installed.
    /// </summary>
    public static class InstallPaths
    {
        /// <summary>
        /// The folder of the running program, ending with a directory separator.
        /// </summary>
        public static string BaseDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
