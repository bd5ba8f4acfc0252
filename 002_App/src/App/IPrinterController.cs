/*
 * Top-level printer command and status contract. Moves, homing, jobs, file sends, firmware
 * updates, calibration, material loading and diagnostics return an int and take a parameterless
 * callback. Pause, resume, cancel, purge and the temperature and fan-speed setters return void and
 * take a callback. Status flags and temperatures are read-only, while IsBusy, ToolStatus and the
 * fan states can be set.
 */
namespace App
{
    public interface IPrinterController
    {
        /// <summary>
        /// SetBuildMode and LoadFile return an int. LoadFile passes text back through a ref string,
        /// so callers must pass an initialised variable.
        /// </summary>
        int SetBuildMode(bool force, System.Action callback);
        int LoadFile(string path, System.Action callback, ref string message, bool overwrite);
        /// <summary>
        /// IsBusy is the only settable one among the Is* and HasError flags; all the others are
        /// read-only.
        /// </summary>
        bool IsBusy
        {
            get;
            set;
        }

        bool IsConnected
        {
            get;
        }

        bool IsHomed
        {
            get;
        }

        bool IsHeating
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

        bool IsCancelled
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

        bool IsFilamentPresent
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

        bool IsCalibrated
        {
            get;
        }

        bool IsTrayPresent
        {
            get;
        }

        bool IsHeadReady
        {
            get;
        }

        bool IsPurging
        {
            get;
        }

        bool IsCooling
        {
            get;
        }

        bool IsUpdating
        {
            get;
        }

        bool HasError
        {
            get;
        }

        SoloController.SoloErrorCode ErrorCode
        {
            get;
        }

        /// <summary>
        /// ClearError is void and takes no callback.
        /// </summary>
        void ClearError();

        ToolState ToolStatus
        {
            get;
            set;
        }
        /// <summary>
        /// Each move has a short overload and one that also takes speed, acceleration and
        /// tolerance. MoveXY takes both coordinates in a single call.
        /// </summary>
        int MoveX(double position, System.Action callback);
        int MoveX(double position, double speed, double acceleration, double tolerance, System.Action callback);

        int MoveY(double position, System.Action callback);
        int MoveY(double position, double speed, double acceleration, double tolerance, System.Action callback);

        int MoveXY(double x, double y, System.Action callback);
        int MoveXY(double x, double y, double speed, double acceleration, double tolerance, System.Action callback);

        int MoveZ(double position, System.Action callback);
        int MoveZ(double position, double speed, double acceleration, double tolerance, System.Action callback);

        /// <summary>
        /// Fan states use FanState (Off is 0, On is 1) and are settable, while temperatures are
        /// read-only floats. Setpoints go through the Set* methods, each of which takes a float and
        /// a callback.
        /// </summary>
        FanState ModelFanState
        {
            get;
            set;
        }
        float ModelTemperature
        {
            get;
        }
        FanState SupportFanState
        {
            get;
            set;
        }
        float SupportTemperature
        {
            get;
        }
        float ChamberTemperature
        {
            get;
        }
        int Home(System.Action callback);

        /// <summary>
        /// Besides the path, StartJob takes three bool options: preheat, calibrate and verify.
        /// </summary>
        int StartJob(string path, bool preheat, bool calibrate, bool verify, System.Action callback);

        int SendFile(string path, System.Action callback);
        void SetModelTemperature(float value, System.Action callback);

        void SetSupportTemperature(float value, System.Action callback);

        void SetChamberTemperature(float value, System.Action callback);

        void SetModelFanSpeed(float value, System.Action callback);

        void SetSupportFanSpeed(float value, System.Action callback);
        FanState ChamberFanState
        {
            get;
            set;
        }

        float AmbientTemperature
        {
            get;
        }

        float BedTemperature
        {
            get;
        }

        /// <summary>
        /// UpdateFirmware takes a FlashRegion, the type that IFlashTarget and IHeadState also use.
        /// </summary>
        int UpdateFirmware(SoloController.FlashRegion region, string path, bool verify, System.Action callback);

        int Calibrate(string profile, bool apply, System.Action callback);

        void Pause(System.Action callback);
        void Resume(System.Action callback);

        void Cancel(System.Action callback);
        void PurgeModel(System.Action callback);
        void PurgeSupport(System.Action callback);

        /// <summary>
        /// GetPreBuildProgress returns a double directly with no callback, so callers can poll it.
        /// </summary>
        double GetPreBuildProgress();
        FanState CoolingFanState
        {
            get; set;
        }

        /// <summary>
        /// Material slots are uint, so a negative slot number cannot be passed.
        /// </summary>
        int LoadMaterial(uint slot, System.Action callback);
        int UnloadMaterial(uint slot, System.Action callback);

        int RunDiagnostics(System.Action callback);

        /// <summary>
        /// Disconnect is void and takes no callback.
        /// </summary>
        void Disconnect();
    }
}
