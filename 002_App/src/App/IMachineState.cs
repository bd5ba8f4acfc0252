/*
 * Read-only view of machine status. Apart from five methods, every member is a getter, covering
 * readiness and alarm flags, temperatures, counters, motion readings, version indices and status
 * words. Refresh and StartSimulation are the only void methods, and the three GetVLCWField readers
 * return a typed value by index. No member can be set through this interface.
 */
namespace App
{
    public interface IMachineState
    {
        /// <summary>
        /// Refresh takes no callback and returns nothing, and the interface itself gives no
        /// completion signal apart from its getters.
        /// </summary>
        void Refresh();
        void StartSimulation();
        /// <summary>
        /// The status flags from IsReady through IsEnabled are independent bools, and the interface
        /// makes no pair of them exclusive.
        /// </summary>
        bool IsReady
        {
            get;
        }

        bool IsDegraded
        {
            get;
        }

        bool IsAlarmActive
        {
            get;
        }

        bool IsInRange
        {
            get;
        }

        bool IsLimitExceeded
        {
            get;
        }

        bool IsWarning
        {
            get;
        }

        bool IsNearTarget
        {
            get;
        }

        bool IsNearZero
        {
            get;
        }

        bool IsManualOff
        {
            get;
        }

        bool IsAutoOff
        {
            get;
        }

        bool IsStandby
        {
            get;
        }

        bool IsReserved
        {
            get;
        }

        bool IsOverThreshold
        {
            get;
        }

        bool IsEnabled
        {
            get;
        }


        /// <summary>
        /// These temperatures are floats, while IMachineSettings holds the matching targets as
        /// doubles, so comparing the two mixes precisions.
        /// </summary>
        float PartTemperature
        {
            get;
        }
        float SupportTemperature
        {
            get;
        }
        float OvenTemperature
        {
            get;
        }
        /// <summary>
        /// StatusCode, ErrorCount and Rpm are signed ints.
        /// </summary>
        int StatusCode
        {
            get;
        }
        int ErrorCount
        {
            get;
        }
        int Rpm
        {
            get;
        }
        bool IsPending
        {
            get;
        }
        bool IsLocked
        {
            get;
        }
        bool IsCalibrated
        {
            get;
        }
        bool IsSynchronized
        {
            get;
        }
        bool HasValidData
        {
            get;
        }
        /// <summary>
        /// IsInAnyWindow and IsInAnyBand are getters in their own right, not computed in this
        /// interface from the individual window and band flags.
        /// </summary>
        bool IsInOperatingWindow
        {
            get;
        }
        bool IsInSecondWindow
        {
            get;
        }
        bool IsInAnyWindow
        {
            get;
        }
        bool IsInFirstBand
        {
            get;
        }
        bool IsInSecondBand
        {
            get;
        }
        bool IsInThirdBand
        {
            get;
        }
        bool IsInAnyBand
        {
            get;
        }
        bool IsFaulted
        {
            get;
        }
        bool IsIdle
        {
            get;
        }
        bool IsInLowerBand
        {
            get;
        }
        bool IsInMidBand
        {
            get;
        }
        /// <summary>
        /// The motion readings are floats, except Distance and Displacement, which are doubles.
        /// </summary>
        float Speed
        {
            get;
        }
        float Heading
        {
            get;
        }
        float Altitude
        {
            get;
        }
        double Distance
        {
            get;
        }
        double Displacement
        {
            get;
        }
        float Latitude
        {
            get;
        }
        float Longitude
        {
            get;
        }
        float Bearing
        {
            get;
        }
        /// <summary>
        /// The counts and totals are uint. Ratio is a float read beside them rather than computed
        /// here.
        /// </summary>
        uint LatestCount
        {
            get;
        }
        uint Counter
        {
            get;
        }
        uint Tally
        {
            get;
        }
        uint RecentCount
        {
            get;
        }
        uint RecentTotal
        {
            get;
        }
        uint Total
        {
            get;
        }
        float Ratio
        {
            get;
        }
        uint Mask
        {
            get;
        }
        uint Flags
        {
            get;
        }
        /// <summary>
        /// CombinedId is a 64-bit ulong, while Mask and Flags beside it are 32-bit uints.
        /// </summary>
        ulong CombinedId
        {
            get;
        }
        bool IsNotMode
        {
            get;
        }
        uint Mode
        {
            get;
        }
        bool IsExtended
        {
            get;
        }
        uint ExtendedFlags
        {
            get;
        }
        uint Identifier
        {
            get;
        }
        uint Revision
        {
            get;
        }
        uint Serial
        {
            get;
        }
        float Weight
        {
            get;
        }
        /// <summary>
        /// The major, minor and patch indices are read separately. IsOlderThanRequired and
        /// IsSupported are their own getters rather than derived here.
        /// </summary>
        uint MajorIndex
        {
            get;
        }
        uint Offset
        {
            get;
        }
        uint Interval
        {
            get;
        }
        uint Period
        {
            get;
        }
        uint Index
        {
            get;
        }
        uint Limit
        {
            get;
        }
        float TrayTemperature
        {
            get;
        }
        uint MinorIndex
        {
            get;
        }
        uint PatchIndex
        {
            get;
        }
        bool IsOlderThanRequired
        {
            get;
        }
        bool IsSupported
        {
            get;
        }
        /// <summary>
        /// The three VLCW readers take the same int index and differ only in return type, in line
        /// with EdictUInt, EdictSInt and EdictFloat in IMachineSettings.
        /// </summary>
        uint GetVLCWFieldUInt(int index);
        int GetVLCWFieldInt(int index);
        float GetVLCWFieldFloat(int index);
        /// <summary>
        /// The primary and secondary status words each come in a live and a cached form, and the
        /// interface does not say when the cached copies change.
        /// </summary>
        uint PrimaryStatus
        {
            get;
        }
        uint SecondaryStatus
        {
            get;
        }
        uint CachedPrimaryStatus
        {
            get;
        }
        uint CachedSecondaryStatus
        {
            get;
        }

        bool IsBusy
        {
            get;
        }
        bool IsPartReady
        {
            get;
        }
        bool IsSupportReady
        {
            get;
        }
        uint PartEngineConditions
        {
            get;
        }
        uint SupportEngineConditions
        {
            get;
        }
        uint PartMaterialUsed
        {
            get;
        }
        uint SupportMaterialUsed
        {
            get;
        }
        /// <summary>
        /// FirmwareJustUpdated and BootloaderJustUpdated are read-only, and this interface offers
        /// no member to clear them.
        /// </summary>
        bool FirmwareJustUpdated
        {
            get;
        }
        bool BootloaderJustUpdated
        {
            get;
        }
    }
}
