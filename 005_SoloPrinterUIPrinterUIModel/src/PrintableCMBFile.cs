/*
 * Describes one print job built from a CMB file: the constructor reads the file's header through
 * CmbHeaderInfo, copies its estimates, build settings and bounding box, and derives a folder name,
 * display name and owner from the file name. Runtime properties such as layer progress, time
 * remaining and material used start at not-started values for other code to update during the
 * build. A failure during construction is written to the trace output and swallowed, so the object
 * may be only partly filled. Equality is decided by display name, file path and owner.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using SoloCommon;

namespace Solo.PrinterUI.PrinterUIModel
{
    public class PrintableCMBFile : IEquatable<PrintableCMBFile>
    {
        /// <summary>
        /// Lifecycle of a job's build; a successfully read job starts at NotStarted.
        /// </summary>
        public enum BuildStatuses
        {
            NotStarted,
            Started,
            Building,
            Paused,
            Completed,
            Cancelled,
            InErrorState
        }

        /// <summary>
        /// Set only by the reading constructor and exposed read-only through CMBFilePath.
        /// </summary>
        private string cmbFilePath;

        public string DisplayName { get; set; }
        public string CompiledFolderName { get; set; }
        public string User { get; set; }        
        public TimeSpan DurationEstimate { get; set; }
        public double PartMaterialEstimate { get; set; }
        public double SupportMaterialEstimate { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public int NumLayers { get; set; }

        // runtime
        public DateTime StartTime { get; set; }
        public TimeSpan TimeRemaining { get; set; }
        public TimeSpan Duration { get; set; }
        public double PartMaterialRemaining { get; set; }
        public double PartMaterialUsed { get; set; }
        public double SupportMaterialRemaining { get; set; }
        public double SupportMaterialUsed { get; set; }        
        public BuildStatuses BuildStatus { get; set; }
        public DateTime FinishTime { get; set; }
        public int CurrentLayer { get; set; }
        public string PackString { get; set; }
        public string CMBFilePath { get { return cmbFilePath; } }		
        public string Comment { get; set; }
        public string MachineType { get; set; }
        public string PartMaterial { get; set; }
        public string PartTip { get; set; }
        public string SupportMaterial { get; set; }
        public string SupportTip { get; set; }
        public string BuildVersion { get; set; }
        public string BuildMode { get; set; }
        public double SliceHeight { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public double MinX { get; set; }
        public double MaxX { get; set; }
        public double MinY { get; set; }
        public double MaxY { get; set; }
        public double MinZ { get; set; }
        public double MaxZ { get; set; }        
        public DateTime LastStarted { get; set; }
        /// <summary>
        /// Integer division rounds down: layer 37 of 200 gives 3700 / 200 = 18. With no layers,
        /// such as after a failed read, it reports 0 instead of dividing by zero.
        /// </summary>
        public int PercentComplete { get { return NumLayers > 0 ? (CurrentLayer * 100 / NumLayers) : 0; } }

        /// <summary>
        /// Strips the last extension and, if the rest still contains ".cmb" in any case, strips one
        /// more: "part.cmb.gz" becomes "part.cmb" and then "part".
        /// </summary>
        private string CMBWithoutExtension(string filePath)
        {
            string cmbWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            if (cmbWithoutExtension.ToLower().Contains(".cmb"))
            {
                cmbWithoutExtension = Path.GetFileNameWithoutExtension(cmbWithoutExtension);
            }      
            return cmbWithoutExtension;
        }

        public byte[] ThumbnailBytes { get; set; }

        /// <summary>
        /// Fixed ten-minute allowance added to the header's time estimate when the remaining time
        /// is first set.
        /// </summary>
        private TimeSpan printerPrepTime = new TimeSpan(0, 10, 0);

        public TimeSpan PrinterPrepTime { get { return printerPrepTime; } }

        public PrintableCMBFile(string filePath)
        {
            // The header read and every later step sit inside one try, so a failing step leaves
            // all following properties at their defaults.
            try
            {
            CmbHeaderInfo cmbHeaderInfo = new CmbHeaderInfo(filePath);


            cmbFilePath = filePath;
            var fileNameOnly = Path.GetFileName(filePath);

            StringBuilder sb = new StringBuilder();
            // Packs are concatenated with no separator into one string.
            foreach (string pack in cmbHeaderInfo.PackList)
            {
                sb.Append(pack);
            }
            PackString = sb.ToString();
            
            Comment = cmbHeaderInfo.Comment;            
            PartMaterial = cmbHeaderInfo.PartMaterial;
            PartTip = cmbHeaderInfo.PartTip;
            SupportMaterial = cmbHeaderInfo.SupportMaterial;
            SupportTip = cmbHeaderInfo.SupportTip;
            BuildVersion = cmbHeaderInfo.BuildVersion;
            BuildMode = cmbHeaderInfo.BuildMode;
            DurationEstimate = cmbHeaderInfo.TimeEstimate;
            PartMaterialEstimate = cmbHeaderInfo.PartVolume;
            SupportMaterialEstimate = cmbHeaderInfo.SupportVolume;            

            NumLayers = cmbHeaderInfo.NumLayers;
            SliceHeight = cmbHeaderInfo.SliceHeight;
            BuildMode = cmbHeaderInfo.BuildMode;
            BuildVersion = cmbHeaderInfo.BuildVersion;

            MinX = cmbHeaderInfo.MinX;
            MaxX = cmbHeaderInfo.MaxX;
            MinY = cmbHeaderInfo.MinY;
            MaxY = cmbHeaderInfo.MaxY;
            MinZ = cmbHeaderInfo.MinZ;
            MaxZ = cmbHeaderInfo.MaxZ;

            // Lower-cased so the checks ignore case: "Job.CMB.GZ" becomes "job.cmb.gz", then
            // "job.cmb", then "job"; a plain "job.cmb" skips the first step.
            string lowerCaseFileNameOnly = fileNameOnly.ToLower();
            if (lowerCaseFileNameOnly.Contains(".cmb.gz"))
            {
                lowerCaseFileNameOnly = Path.GetFileNameWithoutExtension(lowerCaseFileNameOnly);
            }
            if (lowerCaseFileNameOnly.Contains(".cmb"))
            {
                lowerCaseFileNameOnly = Path.GetFileNameWithoutExtension(lowerCaseFileNameOnly);
            }
                CompiledFolderName = lowerCaseFileNameOnly;

                // Regular expression parses pattern for software client tagging in file name which is appended to the CMB file name
                // Matches pattern: *_@_(owner={0})(ver={1}).*
                // ex. DisplayTestModel2-7-in_@_(owner=Mojo_Blue)(ver=1).cmb.gz
                string regExp = @"(?<JobName>([\w\W]+))_@_\(owner=(?<Owner>([\w\W]+))\)\(ver=(?<Version>(\d+))\)(.cmb.gz|.cmb)";
                Regex regEx = new Regex(regExp, RegexOptions.IgnoreCase);
                var match = regEx.Match(fileNameOnly);

                if (match.Success)
                {
                    // Versions above 1 are appended straight onto the job name:
                    // "Model_@_(owner=lab)(ver=3).cmb.gz" gives DisplayName "Model3" and User
                    // "lab", while ver=1 gives just "Model".
                    var displayName = new StringBuilder(match.Groups["JobName"].Value);
                    int version = int.Parse(match.Groups["Version"].Value);
                    if (version > 1)
                    {                            
                        displayName.Append(match.Groups["Version"].Value);
                    }
                    DisplayName = displayName.ToString();
                    User = match.Groups["Owner"].Value;
                }
                else // not in the normal format
                {
                    // Untagged files keep their full name, extension included, as the display
                    // name.
                    DisplayName = fileNameOnly;
                    User = "unknown";
                }

                CMBWithoutExtension(filePath);                        
                // Both dates come from the local file system, not from the header.
                CreatedDate = File.GetCreationTime(filePath);
                ReceivedDate = File.GetLastWriteTime(filePath);
                ThumbnailBytes = cmbHeaderInfo.Thumbnail;
                
                char[] removeChars = { '{', '}', ',' };
                // Trim removes these characters only at the start and end; any inside the joined
                // packs remain.
                PackString = PackString.Trim(removeChars);
                
                // Remaining time starts at estimate plus prep, so a 2 h 30 min estimate gives 2 h
                // 40 min, while elapsed Duration ends up at zero.
                TimeRemaining = DurationEstimate.Add(PrinterPrepTime);
                Duration = DurationEstimate;
                Duration = new TimeSpan(0);

                // Material remaining starts at the header's volume estimates, with nothing counted
                // as used.
                PartMaterialRemaining = PartMaterialEstimate;
                PartMaterialUsed = 0;
                SupportMaterialRemaining = SupportMaterialEstimate;
                SupportMaterialUsed = 0;


                CurrentLayer = 0;
                BuildStatus = BuildStatuses.NotStarted;
            }            
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, PrintableCMBFile() exception: {0}", ex.Message));
            }            
        }

        /// <summary>
        /// A null argument gives false; if this object's DisplayName, path or User is null, the
        /// resulting exception is traced and false is returned.
        /// </summary>
        public bool Equals(PrintableCMBFile printableCMBFile)
        {
            try
            {
                if (printableCMBFile != null && DisplayName.Equals(printableCMBFile.DisplayName) && CMBFilePath.Equals(printableCMBFile.CMBFilePath) && User.Equals(printableCMBFile.User))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("** MojoControlPanel, PrintableCMBFile, Equals exception: {0}", ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Leaves every property at its default, including a null file path.
        /// </summary>
        public PrintableCMBFile() {}
    }
}
