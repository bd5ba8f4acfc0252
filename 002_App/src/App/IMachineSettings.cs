using System;

namespace App
{
    /// <summary>
    /// Persistent machine settings and live flags for loading, preheat, setback, sensors,
    /// calibration and firmware updates, read and written by the service.
    /// </summary>
    public interface IMachineSettings
    {
        bool ModelEnabled
        {
            get;
            set;
        }
        bool SupportEnabled
        {
            get;
            set;
        }
        bool ModelHeaterEnabled
        {
            get;
            set;
        }

        bool SupportHeaterEnabled
        {
            get;
            set;
        }
        bool ModelValveOpen
        {
            get;
            set;
        }

        bool SupportValveOpen
        {
            get;
            set;
        }
        bool LowLevelInterlock
        {
            get;
            set;
        }

        bool ModelLoading
        {
            get;
            set;
        }

        bool SupportLoading
        {
            get;
            set;
        }
        bool PreheatIncluded
        {
            get;
            set;
        }
        /// <summary>
        /// PreheatTimer, PreheatTimeout and the elapsed values are floats; only Timeout is gated by
        /// PreheatTimeoutEnabled.
        /// </summary>
        float PreheatTimer
        {
            get;
            set;
        }

        bool PreheatTimeoutEnabled
        {
            get;
            set;
        }

        float PreheatTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// SetbackTemperature applies only while SetbackEnabled is true.
        /// </summary>
        bool SetbackEnabled
        {
            get;
            set;
        }

        float SetbackTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Started and Elapsed pairs follow a running preheat or setback, separate from the
        /// enabling options.
        /// </summary>
        bool PreheatStarted
        {
            get;
            set;
        }

        float PreheatElapsed
        {
            get;
            set;
        }

        bool SetbackStarted
        {
            get;
            set;
        }

        float SetbackElapsed
        {
            get;
            set;
        }

        bool PreheatTimerRunning
        {
            get;
            set;
        }

        string LastTemperatureText
        {
            get;
            set;
        }

        int LastMaterialNumber
        {
            get;
            set;
        }

        bool BubblesDetected
        {
            get;
            set;
        }

        bool LevelLoadError
        {
            get;
            set;
        }

        bool BathBubblesDetected
        {
            get;
            set;
        }

        bool LoadError
        {
            get;
            set;
        }

        bool MediaTypeMatches
        {
            get;
            set;
        }

        bool HeatingEnabled
        {
            get;
            set;
        }

        bool IsCalibrated
        {
            get;
            set;
        }

        SoloController.SoloErrorCode PreheatErrorCode
        {
            get;
            set;
        }

        bool HasFocus
        {
            get;
            set;
        }

        uint SavedLevel
        {
            get;
            set;
        }

        uint LoaderState
        {
            get;
            set;
        }

        /// <summary>
        /// Loaded time, loaded amount and used amount are kept separately for each material.
        /// </summary>
        System.DateTime ModelLoadedTime
        {
            get;
            set;
        }
        double ModelLoadedAmount
        {
            get;
            set;
        }

        double ModelUsedAmount
        {
            get;
            set;
        }

        System.DateTime SupportLoadedTime
        {
            get;
            set;
        }

        double SupportLoadedAmount
        {
            get;
            set;
        }

        double SupportUsedAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Service time and hours since service go together for maintenance tracking.
        /// </summary>
        System.DateTime LastServiceTime
        {
            get;
            set;
        }

        double HoursSinceService
        {
            get;
            set;
        }

        /// <summary>
        /// Offline and online settings are saved by separate calls.
        /// </summary>
        void SaveOfflineSettings();
        void MarkMaterialLoaded(System.DateTime time);

        void SaveOnlineSettings();

        double ModelHeaterOffset
        {
            get;
            set;
        }

        double SupportHeaterOffset
        {
            get;
            set;
        }

        double ChamberHeaterOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Int results report status; index picks the calibration or coefficient entry.
        /// </summary>
        int SetCalibrationValue(int index, uint value);

        int SetCoefficient(int index, int value);
        int SetCoefficientFactor(int index, float value);
        int GetCoefficient(int count);

        /// <summary>
        /// Field descriptions come back through out arrays and the int is a status.
        /// </summary>
        int GetConfigFields(out SoloController.VLIWFieldInfo[] fields);

        int GetCalibrationFields(out SoloController.VLIWFieldInfo[] fields);

        int GetCoefficients(out System.Collections.Generic.KeyValuePair<int, double>[] coefficients);

        bool IsModelHeaterReady
        {
            get;
            set;
        }

        bool IsSupportHeaterReady
        {
            get;
            set;
        }

        bool IsChamberHeaterReady
        {
            get;
            set;
        }

        string FirmwarePath
        {
            get;
            set;
        }

        SoloController.FlashRegion FirmwareRegion
        {
            get;
            set;
        }

        /// <summary>
        /// Pending, running, failed and succeeded are separate flags, so they are not mutually
        /// exclusive by type.
        /// </summary>
        bool FirmwareUpdatePending
        {
            get;
            set;
        }

        bool FirmwareUpdateRunning
        {
            get;
            set;
        }

        bool FirmwareUpdateFailed
        {
            get;
            set;
        }

        bool FirmwareUpdateSucceeded
        {
            get;
            set;
        }

        SoloController.SoloErrorCode FirmwareErrorCode
        {
            get;
            set;
        }

        bool ModelSensorPresent
        {
            get;
            set;
        }

        bool SupportSensorPresent
        {
            get;
            set;
        }

        bool ModelSensorValid
        {
            get;
            set;
        }

        bool SupportSensorValid
        {
            get;
            set;
        }

        uint ModelSensorValue
        {
            get;
            set;
        }

        uint ModelSensorThreshold
        {
            get;
            set;
        }

        /// <summary>
        /// Sensor history arrays are replaced as a whole through the setter.
        /// </summary>
        uint[] ModelSensorHistory
        {
            get;
            set;
        }

        bool SupportSensorEnabled
        {
            get;
            set;
        }

        uint SupportSensorValue
        {
            get;
            set;
        }

        uint SupportSensorThreshold
        {
            get;
            set;
        }

        uint[] SupportSensorHistory
        {
            get;
            set;
        }

        bool IsModelSensorCalibrated
        {
            get;
            set;
        }

        bool IsSupportSensorCalibrated
        {
            get;
            set;
        }

        /// <summary>
        /// Reads heater state and three coefficients through ref; SetHeaterCoefficients writes them
        /// and persists only when persist is true.
        /// </summary>
        int GetHeaterCoefficients(ref bool enabled, ref double a, ref double b, ref double k);
        int SetHeaterCoefficients(bool enabled, double a, double b, double k, bool persist);
        bool IsZCalibrated
        {
            get;
            set;
        }

        uint DepositionState
        {
            get;
            set;
        }
        SoloController.CalibrationType CalibrationKind
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only; derived by the implementation, not set directly.
        /// </summary>
        bool IsCalibrationRequired
        {
            get;
        }

        uint CalibrationCount
        {
            get;
            set;
        }

        SoloCommon.MachineGender MachineGender
        {
            get;
            set;
        }

        bool UseTipShield
        {
            get;
            set;
        }

        bool UseTallTip
        {
            get;
            set;
        }

        bool UseTeflonShield
        {
            get;
            set;
        }

        bool UseAutoLevel
        {
            get;
            set;
        }

        bool UseAutoPurge
        {
            get;
            set;
        }

        bool UseAutoCalibrate
        {
            get;
            set;
        }

        bool UseDoorLock
        {
            get;
            set;
        }

        bool UseLidLock
        {
            get;
            set;
        }

        bool UseChamberHeater
        {
            get;
            set;
        }

        bool UseSupport
        {
            get;
            set;
        }

        bool UseRaft
        {
            get;
            set;
        }

        bool UseQuietMode
        {
            get;
            set;
        }

        bool UseEcoMode
        {
            get;
            set;
        }

        uint SettingsVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Enable calls return a bool showing whether the change took effect.
        /// </summary>
        bool EnableModelHeater(bool enable);

        bool EnableSupportHeater(bool enable);

        bool ConfigureMaterial(int material, bool ready);

        bool CalculatePressures();

        /// <summary>
        /// Returns the value as object and its runtime type through out; HasField checks an id
        /// first.
        /// </summary>
        object GetFieldValue(int id, out System.Type type);

        bool HasField(int id);

        int FieldCount
        {
            get;
        }

        void SetFlashed(bool value);

        bool IsCalibrationFlashed
        {
            get;
            set;
        }
        bool IsModelPurged
        {
            get;
            set;
        }

        bool IsSupportPurged
        {
            get;
            set;
        }

        bool IsHeadCleaned
        {
            get;
            set;
        }

        bool IsTrayCleaned
        {
            get;
            set;
        }

        bool IsWasteEmptied
        {
            get;
            set;
        }

        /// <summary>
        /// Message codes are checked first; ApplyConfig then applies a code through the given sink.
        /// </summary>
        bool ValidateMessage(uint code);

        bool ApplyConfig(uint code, IConfigSink sink);

        bool SaveConfig();

        bool IsModelAutoLoad
        {
            get;
            set;
        }

        bool IsSupportAutoLoad
        {
            get;
            set;
        }

        uint ModelLoadCount
        {
            get;
            set;
        }

        uint SupportLoadCount
        {
            get;
            set;
        }

        /// <summary>
        /// Set calls for auto-load and auto-purge report success as bool, unlike the plain property
        /// setters.
        /// </summary>
        bool SetModelAutoLoad(bool value);

        bool SetSupportAutoLoad(bool value);

        bool SetAutoPurge(bool value);

        uint DispenserVolume
        {
            get;
        }

        uint SupplyVolume
        {
            get;
        }

        IConfigSink ConfigSink
        {
            get;
        }

        /// <summary>
        /// Setting and locking each material are separate steps; the lock calls return a bool
        /// result.
        /// </summary>
        void SetModelMaterial(SoloController.MaterialCode material);
        bool LockModelMaterial(bool value);

        bool HasModelSensor
        {
            get;
            set;
        }

        SoloController.MaterialCode ModelMaterial
        {
            get;
        }

        void SetModelSensor(bool value);
        bool IsModelMaterialLocked
        {
            get;
            set;
        }

        bool IsSupportMaterialLocked
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only; computed from the model and support material state.
        /// </summary>
        bool IsMaterialMismatch
        {
            get;
        }

        void SetSupportMaterial(SoloController.MaterialCode material);
        bool LockSupportMaterial(bool value);

        bool HasSupportSensor
        {
            get;
            set;
        }

        SoloController.MaterialCode SupportMaterial
        {
            get;
        }

        /// <summary>
        /// Applies a whole toggle state; Toggle flips one value and returns a bool result.
        /// </summary>
        void ApplyToggleState(ToggleState state);

        ToggleState CurrentToggleState
        {
            get;
        }

        bool Toggle(bool value);
    }
}
