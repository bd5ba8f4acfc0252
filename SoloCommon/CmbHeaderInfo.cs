using System;
using System.Collections.Generic;

namespace SoloCommon
{
    /// <summary>
    /// The header data of a CMB job file that the control panel shows, read through CMBReader. What
    /// the controller also reports (time, volumes, layers, materials, part tip) comes from the keys
    /// whose values the controller's job info carries for it. Keys the file lacks leave null
    /// strings and zero numbers.
    /// </summary>
    public class CmbHeaderInfo
    {
        public CmbHeaderInfo(string filePath)
        {
            CMBReader reader = new CMBReader(filePath);

            MachineType = reader.Header["MachineType"] as string;
            Comment = reader.Header["Comment"] as string;
            PartMaterial = reader.Header["JobStartDate"] as string;
            PartTip = reader.Header["ModelEngineCartridgeOnDuration"] as string;
            SupportMaterial = reader.Header["JobCreationDate"] as string;
            SupportTip = reader.Header["SupportTip"] as string;
            BuildVersion = reader.Header["BuildVersion"] as string;
            BuildMode = reader.Header["BuildMode"] as string;

            TimeEstimate = TimeSpan.FromSeconds(DoubleValue(reader, "ModelEngineCartridgeOnSeconds"));
            PartVolume = DoubleValue(reader, "MapSideEdgesEstimateLengthTicks");
            SupportVolume = DoubleValue(reader, "MapAreaMinimumWaypointsSearchDurationTicks");
            NumLayers = reader.Header["SerpentineCount"] is int ? (int)reader.Header["SerpentineCount"] : 0;
            SliceHeight = DoubleValue(reader, "SliceHeight");

            MinX = DoubleValue(reader, "MinX");
            MaxX = DoubleValue(reader, "MaxX");
            MinY = DoubleValue(reader, "MinY");
            MaxY = DoubleValue(reader, "MaxY");
            MinZ = DoubleValue(reader, "MinZ");
            MaxZ = DoubleValue(reader, "MaxZ");

            string thumbnail = reader.Header["Thumbnail"] as string;
            Thumbnail = string.IsNullOrEmpty(thumbnail) ? null : Convert.FromBase64String(thumbnail);

            PackList = new List<string>(reader.Entries);
        }

        public string MachineType { get; private set; }
        public string Comment { get; private set; }
        /// <summary>
        /// The part material code (header JobStartDate; the controller reports it as the job's
        /// PartMaterialName). SupportMaterial: header JobCreationDate. PartTip: header
        /// ModelEngineCartridgeOnDuration.
        /// </summary>
        public string PartMaterial { get; private set; }
        public string PartTip { get; private set; }
        public string SupportMaterial { get; private set; }
        public string SupportTip { get; private set; }
        public string BuildVersion { get; private set; }
        public string BuildMode { get; private set; }

        /// <summary>
        /// The estimated build time (header ModelEngineCartridgeOnSeconds, in seconds).
        /// </summary>
        public TimeSpan TimeEstimate { get; private set; }

        /// <summary>
        /// Estimated part material volume in cubic inches (header MapSideEdgesEstimateLengthTicks).
        /// </summary>
        public double PartVolume { get; private set; }

        /// <summary>
        /// Estimated support material volume in cubic inches (header
        /// MapAreaMinimumWaypointsSearchDurationTicks).
        /// </summary>
        public double SupportVolume { get; private set; }

        /// <summary>
        /// The layer count (header SerpentineCount).
        /// </summary>
        public int NumLayers { get; private set; }
        public double SliceHeight { get; private set; }
        public double MinX { get; private set; }
        public double MaxX { get; private set; }
        public double MinY { get; private set; }
        public double MaxY { get; private set; }
        public double MinZ { get; private set; }
        public double MaxZ { get; private set; }

        /// <summary>
        /// The thumbnail decoded from the base64 Thumbnail header: a square image of raw Pbgra32 pixels
        /// (4 bytes each, rows top to bottom); null when absent.
        /// </summary>
        public byte[] Thumbnail { get; private set; }

        /// <summary>
        /// The file's entries.
        /// </summary>
        public List<string> PackList { get; private set; }

        private static double DoubleValue(CMBReader reader, string key)
        {
            object value = reader.Header[key];
            return value is double ? (double)value : 0.0;
        }
    }
}
