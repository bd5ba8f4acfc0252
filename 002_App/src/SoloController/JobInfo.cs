using System;
using System.Runtime.Serialization;

namespace SoloController
{
    /// <summary>
    /// The shared job information
    /// </summary>
    [DataContract]
    public sealed class JobInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobInfo"/> class.
        /// </summary>
        public JobInfo()
        {
        }

        #region Job info
        /// <summary>
        /// Gets or sets the job name.
        /// </summary>
        [DataMember] public String JobName { get; set; }

        /// <summary>
        /// Gets or sets the job ID.
        /// </summary>
        [DataMember] public int JobID { get; set; }

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        [DataMember] public String Owner { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        [DataMember] public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the elapsed time.
        /// </summary>
        [DataMember] public TimeSpan ElapsedTime { get; set; }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        [DataMember] public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the completion status.
        /// </summary>
        [DataMember] public String CompletionStatus { get; set; }

        /// <summary>
        /// Gets or sets the part consumed.
        /// </summary>
        [DataMember] public double PartConsumed { get; set; }

        /// <summary>
        /// Gets or sets the support consumed.
        /// </summary>
        [DataMember] public double SupportConsumed { get; set; }

        /// <summary>
        /// Gets or sets the estimated build time.
        /// </summary>
        [DataMember] public int EstimatedBuildTime { get; set; }

        /// <summary>
        /// Gets or sets the estimated part volume.
        /// </summary>
        [DataMember] public double EstimatedPartVolume { get; set; }

        /// <summary>
        /// Gets or sets the estimated support volume.
        /// </summary>
        [DataMember] public double EstimatedSupportVolume { get; set; }

        /// <summary>
        /// Gets or sets the name of the part material.
        /// </summary>
        [DataMember] public String PartMaterialName { get; set; }

        /// <summary>
        /// Gets or sets the name of the support material.
        /// </summary>
        [DataMember] public String SupportMaterialName { get; set; }

        /// <summary>
        /// Gets or sets the part tip.
        /// </summary>
        [DataMember] public String PartTip { get; set; }

        /// <summary>
        /// Gets or sets the support tip.
        /// </summary>
        [DataMember] public String SupportTip { get; set; }

        /// <summary>
        /// Gets or sets the total layers.
        /// </summary>
        [DataMember] public int TotalLayers { get; set; }

        /// <summary>
        /// Gets or sets the part minimum extent component x.
        /// </summary>
        [DataMember] public double PartMinX { get; set; }

        /// <summary>
        /// Gets or sets the part minimum extent component y.
        /// </summary>
        [DataMember] public double PartMinY { get; set; }

        /// <summary>
        /// Gets or sets the part minimum extent component z.
        /// </summary>
        [DataMember] public double PartMinZ { get; set; }

        /// <summary>
        /// Gets or sets the part maximum extent component x.
        /// </summary>
        [DataMember] public double PartMaxX { get; set; }

        /// <summary>
        /// Gets or sets the part maximum part extent component y.
        /// </summary>
        [DataMember] public double PartMaxY { get; set; }

        /// <summary>
        /// Gets or sets the part maximum part extent component z.
        /// </summary>
        [DataMember] public double PartMaxZ { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [DataMember] public String CMBComment { get; set; }

        /// <summary>
        /// Gets or sets the producer.
        /// </summary>
        [DataMember] public String CMBProducer { get; set; }

        /// <summary>
        /// Gets or sets the pack list.
        /// </summary>
        [DataMember] public String[] PackList { get; set; }
        #endregion

        #region Other names
        // The job tracker and the controller name the members above differently; these names are
        // not sent and stand for the member they return.

        public String Version { get { return CMBComment; } set { CMBComment = value; } }

        public int CartridgeOnSeconds { get { return EstimatedBuildTime; } set { EstimatedBuildTime = value; } }

        public double EstimatedTicks { get { return EstimatedPartVolume; } set { EstimatedPartVolume = value; } }

        public double SearchTicks { get { return EstimatedSupportVolume; } set { EstimatedSupportVolume = value; } }

        public String StartDate { get { return PartMaterialName; } set { PartMaterialName = value; } }

        public String CreationDate { get { return SupportMaterialName; } set { SupportMaterialName = value; } }

        public String Duration { get { return PartTip; } set { PartTip = value; } }

        public String FirmwareVersion { get { return SupportTip; } set { SupportTip = value; } }

        public int SerpentineCount { get { return TotalLayers; } set { TotalLayers = value; } }

        public double ModelMagnitude { get { return PartMinX; } set { PartMinX = value; } }

        public double SupportMagnitude { get { return PartMinY; } set { PartMinY = value; } }

        public double SideEdgesEstimateTicks { get { return PartMinZ; } set { PartMinZ = value; } }

        public double WaypointSearchTicks { get { return PartMaxX; } set { PartMaxX = value; } }

        public double PatternMatchTime { get { return PartMaxY; } set { PartMaxY = value; } }

        public double ProcessTime { get { return PartMaxZ; } set { PartMaxZ = value; } }

        public String BatchName { get { return CMBProducer; } set { CMBProducer = value; } }

        public String[] Entries { get { return PackList; } set { PackList = value; } }

        public int InstanceCount { get { return JobID; } set { JobID = value; } }

        public String Status { get { return CompletionStatus; } set { CompletionStatus = value; } }

        public double FirstPhaseSeconds { get { return PartConsumed; } set { PartConsumed = value; } }

        public double SecondPhaseSeconds { get { return SupportConsumed; } set { SupportConsumed = value; } }

        public int SerialNumber { get { return JobID; } set { JobID = value; } }

        public String Title { get { return JobName; } set { JobName = value; } }

        public int TotalTime { get { return EstimatedBuildTime; } set { EstimatedBuildTime = value; } }

        public String MaterialName { get { return CMBComment; } set { CMBComment = value; } }

        public String PartMaterial { get { return PartMaterialName; } set { PartMaterialName = value; } }

        public String SupportMaterial { get { return SupportMaterialName; } set { SupportMaterialName = value; } }

        public double PartVolume { get { return EstimatedPartVolume; } set { EstimatedPartVolume = value; } }

        public double SupportVolume { get { return EstimatedSupportVolume; } set { EstimatedSupportVolume = value; } }

        public int LayerCount { get { return TotalLayers; } set { TotalLayers = value; } }

        public String SliceHeight { get { return PartTip; } set { PartTip = value; } }

        public String[] Messages { get { return PackList; } set { PackList = value; } }

        public String Source { get { return CMBProducer; } set { CMBProducer = value; } }

        public int EstimatedTime { get { return EstimatedBuildTime; } set { EstimatedBuildTime = value; } }

        #endregion
    };
}
