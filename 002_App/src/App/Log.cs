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
    }
}
