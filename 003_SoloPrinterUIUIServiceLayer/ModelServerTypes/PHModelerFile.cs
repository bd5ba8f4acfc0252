/*
 * Keeps the phone-home modeler list in memory and mirrors it to the list file.
 * ReadPhoneHomeModelerList loads the file and records its folder, and each later change calls
 * Save, which rewrites the whole file from memory. Save does nothing until a folder is known from
 * a read or from PendingJobLog. Every method works under one lock. A modeler is added, marked
 * pending, handed out by GetModelerWithPendingJobLog, and cleared by JobLogParsed with its new
 * high-water mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ModelServerTypes
{
    /// <summary>
    /// The phone-home modeler list: the modelers whose job logs are collected, kept in
    /// PHModelerList.txt of the product folder, one pipe-separated line per modeler
    /// (name|serial number|model|IP address|three further fields|pending|high-water mark).
    /// A modeler needs its job log while it is on the list; a pending request waits until the
    /// log has been parsed up to its end (the high-water mark).
    /// </summary>
    public static class PHModelerFile
    {
        public const string ModelerListFileName = "PHModelerList.txt";

        private class Entry
        {
            /// <summary>
            /// These are the seven text fields as written. Index 0 is the name that Find matches,
            /// and index 3 is the IP address handed out for a pending log.
            /// </summary>
            public string[] Fields = new string[7];
            public bool Pending;
            /// <summary>
            /// This is zero when the file holds an unreadable number, since int.TryParse writes
            /// zero on failure.
            /// </summary>
            public int HighWaterMark;
        }

        private static readonly object listLock = new object();
        private static readonly List<Entry> entries = new List<Entry>();
        private static string listFolder;

        public static void ReadPhoneHomeModelerList(string folder)
        {
            lock (listLock)
            {
                listFolder = folder;
                // Reading replaces the whole list, so a missing file leaves it empty rather than
                // keeping older entries.
                entries.Clear();
                string path = Path.Combine(folder, ModelerListFileName);
                if (!File.Exists(path))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('|');
                    // Lines with fewer than nine fields are skipped, and fields past the ninth are
                    // ignored. Duplicate names are all kept, but Find only sees the first.
                    if (parts.Length < 9)
                    {
                        continue;
                    }
                    Entry entry = new Entry();
                    Array.Copy(parts, entry.Fields, 7);
                    // Only the exact text "1" marks a pending request; "0", "true" or an empty
                    // field all read as not pending.
                    entry.Pending = parts[7] == "1";
                    int.TryParse(parts[8], out entry.HighWaterMark);
                    entries.Add(entry);
                }
            }
        }

        public static void AddPhoneHomeModelerListEntry(string modelerName, string serialNumber, string model, string ipAddress,
                                                        string field5, string field6, string field7)
        {
            lock (listLock)
            {
                // An existing name keeps its pending flag and high-water mark and only gets new
                // fields. A new name starts not pending, with mark zero.
                Entry entry = Find(modelerName);
                if (entry == null)
                {
                    entry = new Entry();
                    entries.Add(entry);
                }
                entry.Fields = new[] { modelerName, serialNumber, model, ipAddress, field5, field6, field7 };
                Save();
            }
        }

        public static bool NeedJobLog(string modelerName)
        {
            lock (listLock)
            {
                return Find(modelerName) != null;
            }
        }

        public static void PendingJobLog(string modelerName, string folder)
        {
            lock (listLock)
            {
                // A folder from an earlier read wins. This one is used only so the flag can be
                // saved when the list was never read.
                if (listFolder == null)
                {
                    listFolder = folder;
                }
                Entry entry = Find(modelerName);
                if (entry != null)
                {
                    entry.Pending = true;
                    Save();
                }
            }
        }

        public static bool NeedAPendingJobLog()
        {
            lock (listLock)
            {
                return entries.Any(e => e.Pending);
            }
        }

        /// <summary>
        /// The first modeler with a pending job-log request; an empty name when there is none.
        /// </summary>
        public static PHModelerHWM GetModelerWithPendingJobLog()
        {
            lock (listLock)
            {
                Entry entry = entries.FirstOrDefault(e => e.Pending);
                if (entry == null)
                {
                    return new PHModelerHWM { ModelerName = "", ModelerIP = "" };
                }
                return new PHModelerHWM { ModelerName = entry.Fields[0], ModelerIP = entry.Fields[3] };
            }
        }

        public static int GetJobLogHighWaterMark(string modelerName)
        {
            lock (listLock)
            {
                Entry entry = Find(modelerName);
                // Zero for an unknown modeler, the same as a listed one never parsed.
                return entry == null ? 0 : entry.HighWaterMark;
            }
        }

        public static void JobLogParsed(string modelerName, int highWaterMark)
        {
            lock (listLock)
            {
                Entry entry = Find(modelerName);
                if (entry != null)
                {
                    entry.HighWaterMark = highWaterMark;
                    // Recording the mark also ends the request, so NeedAPendingJobLog turns false
                    // once every pending modeler is parsed.
                    entry.Pending = false;
                    Save();
                }
            }
        }

        private static Entry Find(string modelerName)
        {
            return entries.FirstOrDefault(e => e.Fields[0] == modelerName);
        }

        private static void Save()
        {
            if (listFolder == null)
            {
                return;
            }
            Directory.CreateDirectory(listFolder);
            // A pipe inside a field becomes a space, so each line splits back into exactly nine
            // fields. Null fields are written empty.
            File.WriteAllLines(Path.Combine(listFolder, ModelerListFileName),
                               entries.Select(e => string.Join("|", e.Fields.Select(f => (f ?? "").Replace("|", " ")))
                                                   + "|" + (e.Pending ? "1" : "0") + "|" + e.HighWaterMark));
        }
    }
}
