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
        /// Sends Trace output to "(assembly name).trc" in traceFolder. A trace file larger than
        /// maxTraceSizeMB (0 = no limit) or older than maxTraceAgeDays (0 = no limit) is started
        /// anew, as is any trace file when append is false. With traceFileCount above 1 the
        /// replaced file is kept as "(name).1.trc". The trace's first line names the assembly, its
        /// version and traceLevel.
        /// </summary>
        public static void DbgInit(Assembly assembly, float maxTraceSizeMB, float maxTraceAgeDays, string traceFolder,
                                   bool append, int traceLevel, int traceFileCount)
        {
            if (traceFolder == null)
            {
                throw new ArgumentNullException("traceFolder");
            }
            Directory.CreateDirectory(traceFolder);
            string name = assembly.GetName().Name;
            string tracePath = Path.Combine(traceFolder, name + ".trc");

            if (File.Exists(tracePath))
            {
                FileInfo existing = new FileInfo(tracePath);
                bool tooBig = maxTraceSizeMB > 0 && existing.Length > maxTraceSizeMB * 1024 * 1024;
                bool tooOld = maxTraceAgeDays > 0 && (DateTime.Now - existing.CreationTime).TotalDays > maxTraceAgeDays;
                if (!append || tooBig || tooOld)
                {
                    string keptPath = Path.Combine(traceFolder, name + ".1.trc");
                    if (File.Exists(keptPath))
                    {
                        File.Delete(keptPath);
                    }
                    if (traceFileCount > 1)
                    {
                        File.Move(tracePath, keptPath);
                    }
                    else
                    {
                        File.Delete(tracePath);
                    }
                }
            }

            lock (traceLock)
            {
                if (traceListener != null)
                {
                    Trace.Listeners.Remove(traceListener);
                    traceListener.Dispose();
                }
                traceListener = new TextWriterTraceListener(new StreamWriter(tracePath, true) { AutoFlush = true });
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
