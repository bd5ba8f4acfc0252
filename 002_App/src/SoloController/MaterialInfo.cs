using System;
using System.Runtime.Serialization;

using SoloController;

namespace SoloController
{
    /// <summary>
    /// The shared material information
    /// </summary>
    [DataContract]
    public sealed class MaterialInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialInfo"/> class.
        /// </summary>
        public MaterialInfo()
        {
        }

        #region Material info
        /// <summary>
        /// Gets or sets a value indicating whether this instance is part.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is part; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsPart { get; set; }

        /// <summary>
        /// Gets or sets the short name.
        /// </summary>
        /// <value>
        /// The short name.
        /// </value>
        [DataMember]
        public String ShortName { get; set; }

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        /// <value>
        /// The full name.
        /// </value>
        [DataMember]
        public String FullName { get; set; }

        /// <summary>
        /// Gets or sets the tip size.
        /// </summary>
        /// <value>
        /// The tip size.
        /// </value>
        [DataMember]
        public String TipSize { get; set; }

        /// <summary>
        /// Gets or sets the MFG date.
        /// </summary>
        /// <value>
        /// The MFG date.
        /// </value>
        [DataMember]
        public DateTime MfgDate { get; set; }

        /// <summary>
        /// Gets or sets the MFG lot.
        /// </summary>
        /// <value>
        /// The MFG lot.
        /// </value>
        [DataMember]
        public String MfgLot { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        [DataMember]
        public String SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the initial volume.
        /// </summary>
        /// <value>
        /// The initial volume.
        /// </value>
        [DataMember]
        public double InitialVolume { get; set; }

        /// <summary>
        /// Gets or sets the remaining volume.
        /// </summary>
        /// <value>
        /// The remaining volume.
        /// </value>
        [DataMember]
        public double RemainingVolume { get; set; }

        /// <summary>
        /// Gets or sets the first use date.
        /// </summary>
        /// <value>
        /// The first use date.
        /// </value>
        [DataMember]
        public DateTime FirstUseDate { get; set; }
        #endregion

        #region Fluid system (FS) info
        /// <summary>
        /// Gets or sets a value indicating whether [FS is connected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [FS is connected]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool FSIsConnected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [FS is enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [FS is enabled]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool FSIsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [FS is tube present].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [FS is tube present]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool FSIsTubePresent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [FS is filament present].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [FS is filament present]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool FSIsFilamentPresent { get; set; }

        /// <summary>
        /// Gets or sets the FS source.
        /// </summary>
        /// <value>
        /// The FS source.
        /// </value>
        [DataMember]
        public int FSSource { get; set; }

        /// <summary>
        /// Gets or sets the FS detector.
        /// </summary>
        /// <value>
        /// The FS detector.
        /// </value>
        [DataMember]
        public int FSDetector { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [FS is cr present].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [FS is cr present]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool FSIsCRPresent { get; set; }

        /// <summary>
        /// Gets or sets the FS serial number.
        /// </summary>
        /// <value>
        /// The FS serial number.
        /// </value>
        [DataMember]
        public String FSSerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the FS remaining volume.
        /// </summary>
        /// <value>
        /// The FS remaining volume.
        /// </value>
        [DataMember]
        public double FSRemainingVolume { get; set; }
        #endregion

        #region Other names
        // The controller fills the members above under these names; they are not sent and stand
        // for the member they return.

        public bool IsPartMaterial { get { return IsPart; } set { IsPart = value; } }

        public String LotNumber { get { return MfgLot; } set { MfgLot = value; } }

        public String HardwareCode { get { return SerialNumber; } set { SerialNumber = value; } }

        public String MaterialType { get { return ShortName; } set { ShortName = value; } }

        public String MaterialNumber { get { return FullName; } set { FullName = value; } }

        public DateTime LastUsed { get { return FirstUseDate; } set { FirstUseDate = value; } }

        public DateTime ManufactureDate { get { return MfgDate; } set { MfgDate = value; } }

        public double PercentRemaining { get { return InitialVolume; } set { InitialVolume = value; } }

        public double MaterialVolume { get { return RemainingVolume; } set { RemainingVolume = value; } }

        public bool MotionMotorPower { get { return FSIsConnected; } set { FSIsConnected = value; } }

        public bool HeaterPower { get { return FSIsEnabled; } set { FSIsEnabled = value; } }

        public bool Latch { get { return FSIsTubePresent; } set { FSIsTubePresent = value; } }

        public bool CoverSensor { get { return FSIsFilamentPresent; } set { FSIsFilamentPresent = value; } }

        public int SDCardSlotDetect { get { return FSSource; } set { FSSource = value; } }

        public int SDCardDetect { get { return FSDetector; } set { FSDetector = value; } }

        public bool TransportError { get { return FSIsCRPresent; } set { FSIsCRPresent = value; } }

        public String TransportErrorMsg { get { return FSSerialNumber; } set { FSSerialNumber = value; } }

        public double MetersRemaining { get { return FSRemainingVolume; } set { FSRemainingVolume = value; } }

        #endregion
    }
}
