namespace App
{
    /// <summary>
    /// Read-only view of the machine as last reported; Refresh reloads it and Reset clears it.
    /// </summary>
    public interface IMachineState
    {
        void Refresh();
        void Reset();
        bool IsInitialized
        {
            get;
        }

        bool IsModelTransparent
        {
            get;
        }

        bool IsModelLoaded
        {
            get;
        }

        bool IsSupportLoaded
        {
            get;
        }

        bool IsModelFilled
        {
            get;
        }

        bool IsSupportFilled
        {
            get;
        }

        /// <summary>
        /// Set when either material is filled.
        /// </summary>
        bool IsAnyFilled
        {
            get;
        }

        bool IsModelInstalled
        {
            get;
        }

        bool IsSupportInstalled
        {
            get;
        }

        bool IsModelLow
        {
            get;
        }

        bool IsSupportLow
        {
            get;
        }

        /// <summary>
        /// Set when either material is used up.
        /// </summary>
        bool IsAnyDepleted
        {
            get;
        }

        bool IsHumiditySensorOk
        {
            get;
        }

        bool IsTipShieldMounted
        {
            get;
        }


        float ModelTemperature
        {
            get;
        }
        float SupportTemperature
        {
            get;
        }
        float ChamberTemperature
        {
            get;
        }
        int ModelSlot
        {
            get;
        }
        int SupportSlot
        {
            get;
        }
        int LayerIndex
        {
            get;
        }
        bool IsDoorOpen
        {
            get;
        }
        bool IsLidOpen
        {
            get;
        }
        bool IsDoorLocked
        {
            get;
        }
        bool IsLidLocked
        {
            get;
        }
        bool IsModelHeaterOn
        {
            get;
        }
        bool IsSupportHeaterOn
        {
            get;
        }
        bool IsChamberHeaterOn
        {
            get;
        }
        bool IsModelFanOn
        {
            get;
        }
        bool IsSupportFanOn
        {
            get;
        }
        bool IsChamberFanOn
        {
            get;
        }
        bool IsHomed
        {
            get;
        }
        bool IsPrinting
        {
            get;
        }
        bool IsPaused
        {
            get;
        }
        bool IsIdle
        {
            get;
        }
        bool HasFault
        {
            get;
        }
        bool IsPressureCheckAvailable
        {
            get;
        }
        float ModelPressure
        {
            get;
        }
        float SupportPressure
        {
            get;
        }
        float ChamberPressure
        {
            get;
        }
        double ModelVolume
        {
            get;
        }
        double SupportVolume
        {
            get;
        }
        float ModelTargetTemperature
        {
            get;
        }
        float SupportTargetTemperature
        {
            get;
        }
        float ChamberTargetTemperature
        {
            get;
        }
        /// <summary>
        /// Remaining, capacity and usage are unsigned counts of material per side.
        /// </summary>
        uint ModelRemaining
        {
            get;
        }
        uint SupportRemaining
        {
            get;
        }
        uint ModelCapacity
        {
            get;
        }
        uint SupportCapacity
        {
            get;
        }
        uint ModelUsage
        {
            get;
        }
        uint SupportUsage
        {
            get;
        }
        float HeadTemperature
        {
            get;
        }
        uint TotalLayers
        {
            get;
        }
        uint CurrentLayer
        {
            get;
        }
        /// <summary>
        /// Elapsed time of the current job, kept as an unsigned 64-bit count.
        /// </summary>
        ulong ElapsedTime
        {
            get;
        }
        bool HasJob
        {
            get;
        }
        uint JobId
        {
            get;
        }
        bool IsJobComplete
        {
            get;
        }
        uint ModelErrorCount
        {
            get;
        }
        uint SupportErrorCount
        {
            get;
        }
        uint MotionErrorCount
        {
            get;
        }
        uint ThermalErrorCount
        {
            get;
        }
        float SupplyVoltage
        {
            get;
        }
        uint ModelLotNumber
        {
            get;
        }
        uint SupportLotNumber
        {
            get;
        }
        uint ModelSerial
        {
            get;
        }
        uint SupportSerial
        {
            get;
        }
        uint ModelExpiry
        {
            get;
        }
        uint SupportExpiry
        {
            get;
        }
        float TrayTemperature
        {
            get;
        }
        uint TrayId
        {
            get;
        }
        uint TrayCycles
        {
            get;
        }
        bool IsTrayPresent
        {
            get;
        }
        bool IsTrayValid
        {
            get;
        }
        /// <summary>
        /// Indexed accessors; valid ranges for index are set by the implementation.
        /// </summary>
        uint GetCounter(int index);
        int GetStatus(int index);
        float GetSensorValue(int index);
        /// <summary>
        /// Firmware major, minor and build are separate from the hardware revision.
        /// </summary>
        uint FirmwareMajor
        {
            get;
        }
        uint FirmwareMinor
        {
            get;
        }
        uint FirmwareBuild
        {
            get;
        }
        uint HardwareRevision
        {
            get;
        }


    }
}
