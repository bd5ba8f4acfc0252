using System;
using System.IO;
using System.Reflection;

namespace MojoCommon
{
    /// <summary>
    /// Where the controller is installed.
    /// </summary>
    public static class InstallPaths
    {
        /// <summary>
        /// The folder of the controller's program file, ending with a directory separator
        /// (a service host may run it from another working folder).
        /// </summary>
        public static string BaseDirectory
        {
            get
            {
                return Path.GetDirectoryName(typeof(InstallPaths).Assembly.Location) + Path.DirectorySeparatorChar;
            }
        }
    }
}
