/*
 * Holds the display name, owner and path of the last printed CMB in one static record that all
 * callers share, and stores it as a line of text in a file in the Solo log folder.
 * ReadLastCMBInfoFile fills the record from the file and WriteCMBInfoFile saves it. SetLastCMBInfo
 * and ClearLastCMBInfo change the record in memory only, so a write is needed to keep a change.
 * MatchesCMBItem compares an item's file with the record as it currently stands, so callers read
 * or set the record first.
 */
using System;
using System.Diagnostics;
using SoloCommon;
using System.IO;
using Solo.PrinterUI.PrinterUIModel;

namespace Solo.PrinterUI.UIServiceLayer
{
    class LastCMBInfoFile
    {
        static LastCMBInfo _lastCMBInfo = new LastCMBInfo();
        const string _lastCMBInfoFilename = @"lastCMBInfo.dat";
        static string _folderToUse = SoloConstants.SoloLogFolder;

        public static void ReadLastCMBInfoFile()
        {
            try
            {
                var filepath = Path.Combine(_folderToUse, _lastCMBInfoFilename);
                using (var readFile = new StreamReader(filepath))
                {
                    string line;
                    // Each line is parsed and copied over the record, so with several lines the
                    // last one wins; an empty file leaves the record unchanged.
                    while ((line = readFile.ReadLine()) != null)
                    {
                        LastCMBInfo tmpLastCMBInfo = new LastCMBInfo(line);
                        _lastCMBInfo.DisplayName = tmpLastCMBInfo.DisplayName;
                        _lastCMBInfo.Owner = tmpLastCMBInfo.Owner;
                        _lastCMBInfo.FullPath = tmpLastCMBInfo.FullPath;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Solo Control Panel ReadLastCMBInfoFile Exception message: [{0}]", ex.Message));
            }
        }

        public static void WriteCMBInfoFile()
        {
            try
            {
                var filepath = Path.Combine(_folderToUse, _lastCMBInfoFilename);
                // Creating the folder first lets the save succeed on a machine where the log
                // folder does not exist yet; CreateDirectory does nothing if it is already there.
                Directory.CreateDirectory(_folderToUse);
                // Passing false overwrites the file, so after a write it holds only the current
                // record's line.
                using (StreamWriter outputFile = new StreamWriter(filepath, false))
                {
                    outputFile.WriteLine(_lastCMBInfo.OutputString());
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Solo Control Panel  WriteCMBInfoFile Exception message: [{0}]", ex.Message));
            }
        }

        public static void ClearLastCMBInfo()
        {
            _lastCMBInfo.DisplayName = "";
            _lastCMBInfo.Owner = "";
            _lastCMBInfo.FullPath = "";
        }
        public static void SetLastCMBInfo(string displayName, string owner, string fullPath)
        {
            _lastCMBInfo.DisplayName = displayName;
            _lastCMBInfo.Owner = owner;
            _lastCMBInfo.FullPath = fullPath;
        }
        public static LastCMBInfo GetLastCMBInfo { get { return _lastCMBInfo; } }

        private static bool MatchesCMBFile(PrintableCMBFile printableCMBFile)
        {
            var matches = false;

            try
            {
                if (printableCMBFile != null)
                {
                    // All three fields must be equal under case-sensitive ordinal comparison. A
                    // null field in the record makes Equals throw, and the catch below turns that
                    // into a false result.
                    if (_lastCMBInfo.DisplayName.Equals(printableCMBFile.DisplayName) &&
                        _lastCMBInfo.Owner.Equals(printableCMBFile.User) &&
                        _lastCMBInfo.FullPath.Equals(printableCMBFile.CMBFilePath))
                    {
                        matches = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Solo Control Panel  MatchesCMBFile Exception message: [{0}]", ex.Message));
            }

            return matches;
        }

        public static bool MatchesCMBItem(PrintableCMBItem printableCMBItem)
        {
            var matches = false;

            try
            {
                if (printableCMBItem != null)
                {
                    // An item without a file counts as no match instead of being passed on.
                    if (printableCMBItem.CMBFile != null)
                    {
                        matches = MatchesCMBFile(printableCMBItem.CMBFile);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Solo Control Panel  MatchesCMBItem Exception message: [{0}]", ex.Message));
            }

            return matches;
        }

    }
}
