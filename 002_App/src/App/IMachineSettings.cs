/*
 * Settings and control contract for one machine. It covers paired state and enable flags for fans
 * and pumps, heater power with allow flags, target temperatures, timestamps, calibration and
 * sample data, and material selection and configuration. Most members are read-write properties. A
 * few, such as Counter, Rate, Transport, Scaled, VliwCount and the tank volumes, are read-only. No
 * method takes a callback: results come back as return values or through out and ref parameters.
 */
using System;

namespace App
{
    public interface IMachineSettings
    {
        /// <summary>
        /// Enabled and Locked are independent settable flags, and the contract does not tie one to
        /// the other.
        /// </summary>
        bool Enabled
        {
            get;
            set;
        }
        bool Locked
        {
            get;
            set;
        }
        bool LatchState
        {
            get;
            set;
        }

        bool LatchEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// The latch, part fan, support fan and oven fan each come as a pair of bools, a State and
        /// an Enabled flag. This lets the current on/off value be held apart from that output's
        /// Enabled flag.
        /// </summary>
        bool PartFanState
        {
            get;
            set;
        }

        bool PartFanEnabled
        {
            get;
            set;
        }
        bool SuppFanState
        {
            get;
            set;
        }

        bool SuppFanEnabled
        {
            get;
            set;
        }

        bool OvenFanState
        {
            get;
            set;
        }
        bool OvenFanEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// PartHeatPower, SuppHeatPower and the elapsed values are floats; only SuppHeatPower is gated
        /// by PartHeatAllowed.
        /// </summary>
        float PartHeatPower
        {
            get;
            set;
        }

        bool PartHeatAllowed
        {
            get;
            set;
        }

        float SuppHeatPower
        {
            get;
            set;
        }

        /// <summary>
        /// OvenHeatPower applies only while SuppHeatAllowed is true.
        /// </summary>
        bool SuppHeatAllowed
        {
            get;
            set;
        }

        float OvenHeatPower
        {
            get;
            set;
        }

        /// <summary>
        /// OvenHeatAllowed/PartTogMtrSpeed and PartTogMtrEnabled/SuppTogMtrSpeed pairs follow a running
        /// preheat or setback, separate from the enabling options.
        /// </summary>
        bool OvenHeatAllowed
        {
            get;
            set;
        }

        /// <summary>
        /// The toggle motor speeds are floats, and each has its own Enabled bool, following the
        /// same pairing as the fans.
        /// </summary>
        float PartTogMtrSpeed
        {
            get;
            set;
        }

        bool PartTogMtrEnabled
        {
            get;
            set;
        }

        float SuppTogMtrSpeed
        {
            get;
            set;
        }

        bool SuppTogMtrEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// ProgramName and ProgramNameSet are separate members, so by contract setting the name
        /// does not set the flag. Whether they stay linked is up to the implementation.
        /// </summary>
        string ProgramName
        {
            get;
            set;
        }

        /// <summary>
        /// RetryCount is a signed int, unlike the unsigned RetryDelayMs further down.
        /// </summary>
        int RetryCount
        {
            get;
            set;
        }

        bool ProgramNameSet
        {
            get;
            set;
        }

        /// <summary>
        /// Validated, Dirty, Paused, Stopped, Aborted and IsReady are plain settable bools, and the
        /// interface does not make any of them mutually exclusive.
        /// </summary>
        bool Validated
        {
            get;
            set;
        }

        bool Dirty
        {
            get;
            set;
        }

        bool Paused
        {
            get;
            set;
        }

        bool Stopped
        {
            get;
            set;
        }

        bool Aborted
        {
            get;
            set;
        }

        bool IsReady
        {
            get;
            set;
        }

        /// <summary>
        /// LastError and PendingError, declared further down, share the controller's SoloErrorCode
        /// type, so both can be compared against the same codes.
        /// </summary>
        SoloController.SoloErrorCode LastError
        {
            get;
            set;
        }

        bool Homed
        {
            get;
            set;
        }

        /// <summary>
        /// StartTick and StopTick are uint, so in unchecked arithmetic any difference between them
        /// wraps modulo 2^32. For example, 5 minus 4294967290 yields 11.
        /// </summary>
        uint StartTick
        {
            get;
            set;
        }

        uint StopTick
        {
            get;
            set;
        }

        /// <summary>
        /// StartTime is a DateTime kept beside the tick counters, so wall-clock time and tick-based
        /// timing are separate members.
        /// </summary>
        System.DateTime StartTime
        {
            get;
            set;
        }
        /// <summary>
        /// MinTemperature and MaxTemperature are separate doubles, and the interface does not
        /// require the minimum to be at most the maximum.
        /// </summary>
        double MinTemperature
        {
            get;
            set;
        }

        double MaxTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// LastCalibrationTime and LastServiceTime, further down, are settable DateTime values held
        /// apart from the calibration flags.
        /// </summary>
        System.DateTime LastCalibrationTime
        {
            get;
            set;
        }

        /// <summary>
        /// The part, support and oven target temperatures are doubles, while the heater powers
        /// above are floats.
        /// </summary>
        double PartTargetTemp
        {
            get;
            set;
        }

        double SuppTargetTemp
        {
            get;
            set;
        }

        System.DateTime LastServiceTime
        {
            get;
            set;
        }

        double OvenTargetTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Offline and online settings are saved by separate void methods, so no failure is
        /// reported through a return value. MarkMaterialLoaded takes the time as an argument.
        /// </summary>
        void SaveOfflineSettings();
        void MarkMaterialLoaded(System.DateTime time);

        void SaveOnlineSettings();

        /// <summary>
        /// LowLimit, Offset and Gain are independent settable doubles, and the contract does not
        /// define how they combine.
        /// </summary>
        double LowLimit
        {
            get;
            set;
        }

        double Offset
        {
            get;
            set;
        }

        double Gain
        {
            get;
            set;
        }

        /// <summary>
        /// Each Edict setter writes one typed value at an integer index (unsigned, signed or float)
        /// and returns an int. ClearEdict takes a count rather than an index.
        /// </summary>
        int EdictUInt(int index, uint value);

        int EdictSInt(int index, int value);
        int EdictFloat(int index, float value);
        int ClearEdict(int count);

        /// <summary>
        /// Both field-list getters return an int and pass an array back through an out parameter.
        /// The VLIW and VLCW lists use the same VLIWFieldInfo element type.
        /// </summary>
        int GetVLIWFieldsList(out SoloController.VLIWFieldInfo[] fields);

        int GetVLCWFieldsList(out SoloController.VLIWFieldInfo[] fields);

        /// <summary>
        /// GetEdictsList passes back an array of pairs, each an int key with a double value,
        /// through an out parameter.
        /// </summary>
        int GetEdictsList(out System.Collections.Generic.KeyValuePair<int, double>[] coefficients);

        /// <summary>
        /// Calibrated, Tuned and Sealed are independent settable flags.
        /// </summary>
        bool Calibrated
        {
            get;
            set;
        }

        bool Tuned
        {
            get;
            set;
        }

        bool Sealed
        {
            get;
            set;
        }

        string Label
        {
            get;
            set;
        }

        /// <summary>
        /// FlashTarget uses the same FlashRegion type as IFlashTarget.Region and
        /// IHeadState.CurrentRegion.
        /// </summary>
        SoloController.FlashRegion FlashTarget
        {
            get;
            set;
        }

        bool AutoRestart
        {
            get;
            set;
        }

        bool Overridden
        {
            get;
            set;
        }

        bool Inverted
        {
            get;
            set;
        }

        bool Bypassed
        {
            get;
            set;
        }

        SoloController.SoloErrorCode PendingError
        {
            get;
            set;
        }

        bool Primed
        {
            get;
            set;
        }

        bool Latched
        {
            get;
            set;
        }

        bool Flagged
        {
            get;
            set;
        }

        bool Polled
        {
            get;
            set;
        }

        /// <summary>
        /// Cycles and TimeoutMs are unsigned, so zero is the smallest value either can hold.
        /// </summary>
        uint Cycles
        {
            get;
            set;
        }

        uint TimeoutMs
        {
            get;
            set;
        }

        /// <summary>
        /// Samples and Histogram are uint arrays. SamplesReady, MinSample and MaxSample are
        /// separate members, so the interface does not derive readiness or bounds from the array.
        /// </summary>
        uint[] Samples
        {
            get;
            set;
        }

        bool SamplesReady
        {
            get;
            set;
        }

        uint MinSample
        {
            get;
            set;
        }

        uint MaxSample
        {
            get;
            set;
        }

        uint[] Histogram
        {
            get;
            set;
        }

        /// <summary>
        /// Accepted and Rejected are separate bools, so both can hold the same value at once unless
        /// an implementation prevents it.
        /// </summary>
        bool Accepted
        {
            get;
            set;
        }

        bool Rejected
        {
            get;
            set;
        }

        /// <summary>
        /// GetXYZOffsets returns an int and can write back through its four ref arguments, so
        /// callers must initialise those arguments before the call. SetXYZOffsets takes the same
        /// four values plus a persist flag.
        /// </summary>
        int GetXYZOffsets(ref bool enabled, ref double a, ref double b, ref double k);
        int SetXYZOffsets(bool enabled, double a, double b, double k, bool persist);
        /// <summary>
        /// Reset is a settable bool property, not a method.
        /// </summary>
        bool Reset
        {
            get;
            set;
        }

        /// <summary>
        /// RetryDelayMs is an unsigned millisecond value that sits beside the signed RetryCount.
        /// </summary>
        uint RetryDelayMs
        {
            get;
            set;
        }
        /// <summary>
        /// CalibrationMode uses the controller's CalibrationType, and CalibrationDone is tracked in
        /// its own bool.
        /// </summary>
        SoloController.CalibrationType CalibrationMode
        {
            get;
            set;
        }

        bool CalibrationDone
        {
            get;
            set;
        }

        uint Revision
        {
            get;
            set;
        }

        /// <summary>
        /// Gender uses SoloCommon.MachineGender, the same type whose field MachineSession
        /// initialises to -1 cast into the enum.
        /// </summary>
        SoloCommon.MachineGender Gender
        {
            get;
            set;
        }

        bool Exists
        {
            get;
            set;
        }

        bool Recording
        {
            get;
            set;
        }

        bool Sampling
        {
            get;
            set;
        }

        bool Verified
        {
            get;
            set;
        }

        bool Loaded
        {
            get;
            set;
        }

        bool Logged
        {
            get;
            set;
        }

        bool Muted
        {
            get;
            set;
        }

        bool Pinned
        {
            get;
            set;
        }

        bool Hidden
        {
            get;
            set;
        }

        bool Tracking
        {
            get;
            set;
        }

        bool Verbose
        {
            get;
            set;
        }

        /// <summary>
        /// FlagOne through FlagEleven are settable bools declared at several places across the
        /// interface.
        /// </summary>
        bool FlagOne
        {
            get;
            set;
        }

        bool FlagTwo
        {
            get;
            set;
        }

        /// <summary>
        /// Here SerialNumber is a settable uint, whereas IDeviceInfo.SerialNumber is a read-only
        /// string.
        /// </summary>
        uint SerialNumber
        {
            get;
            set;
        }

        /// <summary>
        /// The heater, material and pressure actions each return a bool result without a callback.
        /// </summary>
        bool EnableModelHeater(bool enable);

        bool EnableSupportHeater(bool enable);

        bool ConfigureMaterial(int material, bool ready);

        bool CalculatePressures();

        /// <summary>
        /// GetFieldValue returns the value as object, so value types arrive boxed, and passes its
        /// runtime Type back through an out parameter. HasField takes the same integer id.
        /// </summary>
        object GetFieldValue(int id, out System.Type type);

        bool HasField(int id);

        /// <summary>
        /// VliwCount is read-only.
        /// </summary>
        int VliwCount
        {
            get;
        }

        void SetFlashed(bool value);

        bool FlagThree
        {
            get;
            set;
        }
        bool FlagFour
        {
            get;
            set;
        }

        bool FlagFive
        {
            get;
            set;
        }

        bool FlagSix
        {
            get;
            set;
        }

        bool FlagSeven
        {
            get;
            set;
        }

        bool FlagEight
        {
            get;
            set;
        }

        /// <summary>
        /// ValidateMessage and ApplyConfig both take a uint code. ApplyConfig also takes an
        /// IConfigSink, the same type that Transport exposes read-only.
        /// </summary>
        bool ValidateMessage(uint code);

        bool ApplyConfig(uint code, IConfigSink sink);

        bool SaveConfig();

        bool FlagNine
        {
            get;
            set;
        }

        bool FlagTen
        {
            get;
            set;
        }

        /// <summary>
        /// Channel and BaseChannel are settable uints.
        /// </summary>
        uint Channel
        {
            get;
            set;
        }

        uint BaseChannel
        {
            get;
            set;
        }

        /// <summary>
        /// The auto-load setters and StartPurge each take a bool and return a bool.
        /// </summary>
        bool SetModelAutoLoad(bool value);

        bool SetSupportAutoLoad(bool value);

        bool StartPurge(bool value);

        uint Counter
        {
            get;
        }

        uint Rate
        {
            get;
        }

        IConfigSink Transport
        {
            get;
        }

        /// <summary>
        /// Model and support material each have a void setter, a Lock method that returns a bool,
        /// and a read-only property: PrimaryMaterial for model, SecondaryMaterial for support.
        /// </summary>
        void SetModelMaterial(SoloController.MaterialCode material);
        bool LockModelMaterial(bool value);

        bool FlagEleven
        {
            get;
            set;
        }

        SoloController.MaterialCode PrimaryMaterial
        {
            get;
        }

        void SetModelSensor(bool value);
        bool Throttled
        {
            get;
            set;
        }

        bool Filtered
        {
            get;
            set;
        }

        bool Scaled
        {
            get;
        }

        void SetSupportMaterial(SoloController.MaterialCode material);
        bool LockSupportMaterial(bool value);

        bool Clamped
        {
            get;
            set;
        }

        SoloController.MaterialCode SecondaryMaterial
        {
            get;
        }

        /// <summary>
        /// SetChamberLED takes a ToggleState, and DataSink returns that same type read-only.
        /// </summary>
        void SetChamberLED(ToggleState state);

        ToggleState DataSink
        {
            get;
        }

        bool Toggle(bool value);
        /// <summary>
        /// Three DateTime stamps (First, Second, Third) each sit beside a pair of model and support
        /// second counts, plus one baseline pair; all are settable.
        /// </summary>
        System.DateTime FirstStamp
        {
            get;
            set;
        }
        System.DateTime SecondStamp
        {
            get;
            set;
        }
        System.DateTime ThirdStamp
        {
            get;
            set;
        }
        double FirstModelSeconds
        {
            get;
            set;
        }
        double FirstSupportSeconds
        {
            get;
            set;
        }
        double SecondModelSeconds
        {
            get;
            set;
        }
        double SecondSupportSeconds
        {
            get;
            set;
        }
        double ModelBaselineSeconds
        {
            get;
            set;
        }
        double SupportBaselineSeconds
        {
            get;
            set;
        }
        double ThirdModelSeconds
        {
            get;
            set;
        }
        double ThirdSupportSeconds
        {
            get;
            set;
        }
        /// <summary>
        /// Result, IsCompleted and IsCanceled are settable, so both callers and implementers can
        /// write the outcome.
        /// </summary>
        SoloController.SoloErrorCode Result
        {
            get;
            set;
        }
        bool IsCompleted
        {
            get;
            set;
        }
        bool IsCanceled
        {
            get;
            set;
        }
        /// <summary>
        /// Each material has its own filament sensor Enabled and Changed flags, all settable bools.
        /// </summary>
        bool PartFilamentSensorEnabled
        {
            get;
            set;
        }
        bool SupportFilamentSensorEnabled
        {
            get;
            set;
        }
        bool PartFilamentSensorChanged
        {
            get;
            set;
        }
        bool SupportFilamentSensorChanged
        {
            get;
            set;
        }
        /// <summary>
        /// The tank volumes are read-only uints.
        /// </summary>
        uint PartTankVolume
        {
            get;
        }
        uint SupportTankVolume
        {
            get;
        }
        bool ResetPending
        {
            get;
            set;
        }
        /// <summary>
        /// VacPumpState and VacPumpEnabled follow the same State and Enabled pairing as the fans.
        /// </summary>
        bool VacPumpState
        {
            get;
            set;
        }
        bool VacPumpEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// Uploads exposes an IUploadCommands and is settable, so the upload commands can be
        /// replaced after construction.
        /// </summary>
        IUploadCommands Uploads
        {
            get;
            set;
        }
    }
}
