using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

using MojoCommon;

namespace App
{
    /// <summary>
    /// This static class manages trace events
    /// </summary>
    public static class Log
    {
        //
        // Constants
        //
        private const String m_logName = "SystemLog.log";
        private const String m_backup = "SystemLog.bak";

        /// <summary>
        /// Categories of events
        /// </summary>
        public enum Category
        {
            /// <summary>
            /// Explicit values keep the numbers fixed if categories are reordered.
            /// </summary>
            eInfo = 0x00,
            eWarning = 0x01,
            eError = 0x02,
            eDebug = 0x03
        }

        //
        // member variables
        //
        private static int m_seq = 0;

        // synchronization
        private static object m_lock = new object();

        // dictionary of output categories
        private static Dictionary<Category, bool> m_categories = new Dictionary<Category, bool>();

        // File log stream
        private static System.IO.FileStream m_log = null;
        private static System.IO.FileStream m_backupLog;
        // The file trace listener
        private static TextWriterTraceListener m_logger;

        /// <summary>
        /// Initializes static members of the <see cref="Log"/> class.
        /// </summary>
        static Log()
        {
            // output = true
            foreach (Category category in Enum.GetValues(typeof(Category)))
            {
                // Debug output starts disabled; every other category starts enabled.
                switch (category)
                {
                    case Category.eDebug:
                        m_categories[category] = false;
                        break;

                    default:
                        m_categories[category] = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the log file in the install folder; the previous log is kept as the backup.
        /// </summary>
        public static void Write()
        {
            lock (m_lock)
            {
                if (m_logger != null)
                {
                    return;
                }

                String logPath = System.IO.Path.Combine(InstallPaths.BaseDirectory, m_logName);
                String backupPath = System.IO.Path.Combine(InstallPaths.BaseDirectory, m_backup);

                try
                {
                    if (System.IO.File.Exists(logPath))
                    {
                        System.IO.File.Copy(logPath, backupPath, true);
                    }

                    m_log = new System.IO.FileStream(logPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                    m_logger = new TextWriterTraceListener(m_log);
                }
                catch (Exception)
                {
                    // no log file: the entries go nowhere
                    m_log = null;
                    m_logger = null;
                }

                m_seq = 0;
            }
        }

        /// <summary>
        /// Writes one entry when its category is enabled.
        /// </summary>
        public static void Write(Category category, String message)
        {
            lock (m_lock)
            {
                if ((m_logger == null) || !m_categories[category])
                {
                    return;
                }

                m_seq++;
                m_logger.WriteLine(String.Format("{0:D6} {1:yyyy-MM-dd HH:mm:ss.fff} {2} {3}", m_seq, DateTime.Now, category, message));
                m_logger.Flush();
            }
        }

        /// <summary>
        /// Enables or disables the output of a category.
        /// </summary>
        public static void Write(Category category, bool enable)
        {
            lock (m_lock)
            {
                m_categories[category] = enable;
            }
        }

        /// <summary>
        /// Flushes and closes the log file.
        /// </summary>
        public static void Shutdown()
        {
            lock (m_lock)
            {
                if (m_logger != null)
                {
                    m_logger.Flush();
                    m_logger.Close();
                    m_logger = null;
                }

                if (m_log != null)
                {
                    m_log.Dispose();
                    m_log = null;
                }
            }
        }
    }
}
