/*
 * Keeps an in-memory list of printable job files that are loaded from one folder when the pool is
 * built, with the oldest write time first, and lets callers add, remove or delete entries. AddCMB
 * keeps incomplete and duplicate entries out of the list. DeleteCMB removes the file from disk
 * before dropping it from the list, while RemoveCMB only drops it from the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;


namespace Solo.PrinterUI.PrinterUIModel
{
    public class CMBPool
    {
        /// <summary>
        /// Private backing list. The public getter returns this same list object, so callers can
        /// change it directly and bypass AddCMB's checks.
        /// </summary>
        List<PrintableCMBFile> printableCMBs { get; set; }

        public List <PrintableCMBFile> PrintableCMBs
        {
            get
            {
                return printableCMBs;
            }
        }

        public CMBPool(string location)
        {
            printableCMBs = new List<PrintableCMBFile>();    
            // A missing folder is not an error: the pool just starts empty.
            if (Directory.Exists(location))
            {
                DirectoryInfo folder = new DirectoryInfo(location);
                // The pattern also matches extensions that start with .cmb; folders are left out.
                FileSystemInfo [] fileList = folder.GetFiles("*.cmb*");
                // Sorting by LastWriteTime in ascending order puts the oldest file first in the
                // list.
                IOrderedEnumerable<FileSystemInfo> cmbFiles = fileList.OrderBy(f => f.LastWriteTime);
                    
                foreach (var cmbFile in cmbFiles)
                {
                    AddCMB(new PrintableCMBFile(cmbFile.FullName));
                }
            }
        }

        public void AddCMB(PrintableCMBFile printableCMBFile)
        {
            // Entries with no display name or no path are dropped without notice.
            if ((printableCMBFile == null) || (printableCMBFile.DisplayName == null) || (printableCMBFile.CMBFilePath == null))
            {
                return;
            }

            // Duplicate detection relies on Contains, so it depends on how PrintableCMBFile
            // defines equality.
            if (!printableCMBs.Contains(printableCMBFile))
            {
                printableCMBs.Add(printableCMBFile);
            }
        }

        /// <summary>
        /// Returns true and an empty errorString on success. On any exception the entry stays in
        /// the list and errorString holds the message.
        /// </summary>
        public bool DeleteCMB(PrintableCMBFile printableCMBFile, ref string errorString)
        {
            bool success = false;
            errorString = "";
            try
            {
                // The file is deleted before the list is changed, so a failed delete leaves the
                // list untouched.
                File.Delete(printableCMBFile.CMBFilePath);

                printableCMBs.Remove(printableCMBFile);
                success = true;
            }
            catch(Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, CMBPool, DeleteCMB exception: {0}",
                                  e.Message));
                errorString = e.Message;
            }

            return success;
        }

        public void RemoveCMB(PrintableCMBFile printableCMBFile)
        {
            try
            {
                printableCMBs.Remove(printableCMBFile);
            }
            catch(Exception e)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, CMBPool, RemoveCMB exception: {0}",
                                  e.Message));
            }
        }
    }
}
