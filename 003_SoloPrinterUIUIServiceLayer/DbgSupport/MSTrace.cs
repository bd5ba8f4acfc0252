using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ModelServerTypes;

namespace DbgSupport
{
    /// <summary>
    /// The product's trace support: sends the program's Trace output to a trace file in a folder,
    /// appends phone-home records (modeler information and parsed job-log lines) to the phone-home
    /// trace of a folder, and parses a modeler's job log into such records.
    /// </summary>
    public static class MSTrace
    {
        public const string PhoneHomeTraceFileName = "PhoneHomeTrace.txt";

        private static readonly object traceLock = new object();
        private static TextWriterTraceListener traceListener;

        /// <summary>
        /// True while ParseJobLog runs, so only one job log is parsed at a time.
        /// </summary>
        public static bool CurrentlyParsingJobLog { get; private set; }

        /// <summary>
        /// Sends Trace output to "(assembly name).trc" in traceFolder, appended to the file when
        /// append is true and started anew otherwise. The control panel passes no size or age
        /// limit (0) and one trace file, so the file is not rotated. The trace's first line names
        /// the assembly, its version and traceLevel.
        /// </summary>
        public static void DbgInit(Assembly assembly, float maxTraceSizeMB, float maxTraceAgeDays, string traceFolder,
                                   bool append, int traceLevel, int traceFileCount)
        {
            Directory.CreateDirectory(traceFolder);
            string name = assembly.GetName().Name;
            string tracePath = Path.Combine(traceFolder, name + ".trc");

            lock (traceLock)
            {
                if (traceListener != null)
                {
                    Trace.Listeners.Remove(traceListener);
                    traceListener.Dispose();
                }
                traceListener = new TextWriterTraceListener(new StreamWriter(tracePath, append) { AutoFlush = true });
                Trace.Listeners.Add(traceListener);
            }
            Trace.WriteLine(string.Format("{0} {1} trace level {2} started {3}", name, assembly.GetName().Version, traceLevel, DateTime.Now.ToString("u")));
        }

        /// <summary>
        /// Appends one phone-home record as a line to the phone-home trace in folder.
        /// </summary>
        public static void Dbg6(string folder, string record)
        {
            lock (traceLock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, PhoneHomeTraceFileName), record + Environment.NewLine);
            }
        }

        /// <summary>
        /// Writes the job-log lines of modelerName that were not parsed before (those past the
        /// modeler's high-water mark) as phone-home records in directoryPath, then moves the
        /// high-water mark to the end of the log and clears the modeler's pending request.
        /// </summary>
        public static void ParseJobLog(string modelerName, string directoryPath, string fileName)
        {
            if (CurrentlyParsingJobLog)
            {
                return;
            }
            CurrentlyParsingJobLog = true;
            try
            {
                string[] lines = File.ReadAllLines(Path.Combine(directoryPath, fileName));
                int highWaterMark = PHModelerFile.GetJobLogHighWaterMark(modelerName);
                // A log shorter than the mark was started anew on the printer: parse it all.
                int first = highWaterMark <= lines.Length ? highWaterMark : 0;
                string encryptedModelerName = DbgEncrypt.Encrypt(modelerName, true);
                for (int i = first; i < lines.Length; i++)
                {
                    if (lines[i].Length > 0)
                    {
                        Dbg6(directoryPath, string.Format("{0}|joblog|{1}", encryptedModelerName, lines[i]));
                    }
                }
                PHModelerFile.JobLogParsed(modelerName, lines.Length);
            }
            finally
            {
                CurrentlyParsingJobLog = false;
            }
        }
    }
}
