/*
 * Supplies the CMB pool at design time from a CMBs folder under the application base directory.
 * The constructor builds a pool item and empties its list. GetCMBPool then replaces that item with
 * one built again from the folder path. DeletePrintableCMB and CalculateNewSelectedIndex both act
 * on whichever item was built last. Private helpers split a .cmb or .cmb.gz extension off a path,
 * check a file header's machine type, and find a free numbered destination name.
 */
namespace Solo.PrinterUI.UIServiceLayer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Solo.PrinterUI.PrinterUIModel;
    using Solo.PrinterUI.PrinterServiceLayer;
    
    public class DesignCMBPoolService : ICMBPoolService
    {
        private CMBPoolItem cmbPoolItem;

        private string CMBPoolFolder
        {
            // The folder name is appended with no separator, so this relies on BaseDirectory
            // already ending in one.
            get { return AppDomain.CurrentDomain.BaseDirectory + @"CMBs"; }
        }

        public DesignCMBPoolService()
        {
            InitCMBPool();
        }

        private void InitCMBPool()
        {
            cmbPoolItem = new CMBPoolItem(CMBPoolFolder);
            if (cmbPoolItem.CMBPoolItems.Count > 0)
            {
                // The pool starts empty at design time whatever files the folder holds, until
                // GetCMBPool reads the folder again.
                cmbPoolItem.CMBPoolItems.Clear();
            }
        }

        /// <summary>
        /// Returns CMBPoolItem containing the testimage information.
        /// </summary>
        /// <returns></returns>
        public CMBPoolItem GetCMBPool()
        {
            // This returns a fresh pool item read from the folder; deletes then act on this item.
            cmbPoolItem = new CMBPoolItem(CMBPoolFolder);
            return cmbPoolItem;

        }

        /// <summary>
        /// Deletes through the pool held by the last built item and drops the entry from its list
        /// only when that delete reports success; the error message is not returned.
        /// </summary>
        public bool DeletePrintableCMB(PrintableCMBItem printableCMBItem)
        {
            PrintableCMBFile printableCMB = printableCMBItem.CMBFile;
            string errMsg = "";
            if (cmbPoolItem.theCMBPool.DeleteCMB(printableCMB, ref errMsg))
            {
                cmbPoolItem.CMBPoolItems.Remove(printableCMBItem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calculates a new selected index after the selected printable CMB file 
        /// has been deleted.
        /// </summary>
        /// <param name="selectedIndex"></param>
        /// <returns></returns>
        public int CalculateNewSelectedIndex(int selectedIndex, int indexToDelete)
        {
            // Only deleting the selected entry moves the selection: selected 3 gives 2; selected 0
            // gives 1 when another entry exists, otherwise -1. Any other deletion returns
            // selectedIndex as passed.
            if (indexToDelete == selectedIndex)
            {
                if (selectedIndex > 0)
                {
                    return selectedIndex - 1;
                }
                if (cmbPoolItem.CMBPoolItems.Count > 1)
                {
                    return 1;
                }
                return -1;
            }
            return selectedIndex;
        }

        /// <summary>
        /// The .cmb check ignores case. C:\a\x.cmb.gz yields C:\a\x and .cmb.gz; C:\a\x.cmb yields
        /// C:\a\x and .cmb; a name without .cmb returns false with the path unchanged and an empty
        /// extension.
        /// </summary>
        private bool RemovedExtension(string filename, out string filepathWOExtension, out string removedExtension)
        {
            bool success = false;
            string path = Path.GetDirectoryName(filename);

            if (filename.ToLower().Contains(".cmb"))
            {
                string filenameWOPath = filename;
                // This call strips only .gz; the shared call below then strips .cmb.
                if (filename.ToLower().Contains(".cmb.gz"))
                {
                    removedExtension = ".cmb.gz";
                    filenameWOPath = Path.GetFileNameWithoutExtension(filename);
                }
                else
                {
                    removedExtension = ".cmb";
                }
                filenameWOPath = Path.GetFileNameWithoutExtension(filenameWOPath);
                success = true;
                StringBuilder sb = new StringBuilder(path);
                sb.Append(@"\");
                sb.Append(filenameWOPath);
                filepathWOExtension = sb.ToString();
            }
            else
            {
                filepathWOExtension = filename;
                removedExtension = "";
            }
            return success;
        }

        /// <summary>
        /// Returns true only when the header can be read and its machine type, trimmed and
        /// lower-cased, equals solo; any exception while reading the header gives false.
        /// </summary>
        private bool VerifySoloCMB(string filePath)
        {
            string machineType;
            try
            {
                //open the header
                SoloCommon.CmbHeaderInfo cmbHeaderInfo = new SoloCommon.CmbHeaderInfo(filePath);
                //get the machine type from the header
                machineType = cmbHeaderInfo.MachineType;
            }
            catch (Exception)
            {
                return false;
            }
            //validate that the machinetype is allowed
            if (machineType.ToLower().Trim().Equals("solo"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaves destination as is when nothing exists there; otherwise tries name_1 through
        /// name_99 with the original extension and writes the first free one back. For example, a
        /// taken x.cmb becomes x_1.cmb. Returns false when all 99 exist.
        /// </summary>
        private bool OkToCopy(ref string destination)
        {
            bool ok = true;
            if (!File.Exists(destination))
                return ok;

            int i = 1;
            StringBuilder sb;
            string destWOExtension = destination;
            string removedExtension = "";
            RemovedExtension(destination, out destWOExtension, out removedExtension);
            while (i < 100)
            {
                sb = new StringBuilder(destWOExtension);
                sb.Append(string.Format("_{0}", i));
                sb.Append(removedExtension);

                if (File.Exists(sb.ToString()))
                {
                    ++i;
                }
                else
                {
                    destination = sb.ToString();
                    return true;
                }

            }
            return false;
        }

    }
}
