/*
 * Declares a request-reply WCF service that reports the printer's versions, state, temperatures,
 * sensors, positions and odometers, and that also offers reset and error clearing. Most getters
 * return an int and hand the value back through a ref parameter. WCF sends that parameter to the
 * service and returns it with the reply, so the caller's starting value travels too. The contract
 * has no callback, so clients must poll it.
 */
using System.ServiceModel;

namespace SoloController
{
    [ServiceContract]
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    public interface IStatus
    {
        [OperationContract]
        string ControllerVersion();

        [OperationContract]
        string FirmwareVersion();

        [OperationContract]
        string HeadVersion();

        [OperationContract]
        string HanVersion();

        [OperationContract]
        string FPGAVersion();

        [OperationContract]
        string Python1Version();

        [OperationContract]
        string Python2Version();

        [OperationContract]
        bool IsPrinterAttached();

        /// <summary>
        /// MaterialBay.Left and MaterialBay.Part both pass 0, and Right and Support both pass 1, so
        /// each pair selects the same bay.
        /// </summary>
        [OperationContract]
        bool IsEnginePresent(MaterialBay BaySelect);

        [OperationContract]
        bool IsPartEnginePresent();

        [OperationContract]
        bool IsSupportEnginePresent();

        /// <summary>
        /// The state comes back as a SoloStateCode through the ref argument, separately from the
        /// int result.
        /// </summary>
        [OperationContract]
        int GetPrinterState(ref SoloStateCode CurrentState);

        [OperationContract]
        int GetJobStatus(ref JobInfo CurrentJobInfo);

        /// <summary>
        /// Odometer readings come back directly as a TimeSpan, with no separate int result.
        /// </summary>
        [OperationContract]
        System.TimeSpan RunTimeOdometer();

        [OperationContract]
        System.TimeSpan BuildTimeOdometer();

        [OperationContract]
        string PrinterSerialNumber();

        [OperationContract]
        string PrinterGenderNumber();

        [OperationContract]
        string PrinterGenderName();

        [OperationContract]
        int Reset();

        [OperationContract]
        int ClearError();

        [OperationContract]
        int GetPrinterFaultCode(ref int CurrentFaultCode);

        [OperationContract]
        int GetPrinterPauseCode(ref int CurrentPauseCode);

        [OperationContract]
        int GetSWErrorCode(ref int CurrentSWErrorCode);

        [OperationContract]
        int GetPartTemp(ref double TempC);

        [OperationContract]
        int GetPartTargetTemp(ref double TempC);

        /// <summary>
        /// Unlike the temperature getters, the PWM getters return an int, though their parameter is
        /// still named TempC.
        /// </summary>
        [OperationContract]
        int GetPartPWM(ref int TempC);

        [OperationContract]
        int GetSupportTemp(ref double TempC);

        [OperationContract]
        int GetSupportTargetTemp(ref double TempC);

        [OperationContract]
        int GetSupportPWM(ref int TempC);

        [OperationContract]
        int GetOvenTemp(ref double TempC);

        [OperationContract]
        int GetOvenTargetTemp(ref double TempC);

        [OperationContract]
        int GetOvenPWM(ref int TempC);

        /// <summary>
        /// The door, cover and latch getters report through a bool whose name gives the meaning of
        /// true: closed or locked.
        /// </summary>
        [OperationContract]
        int GetDoorStatus(ref bool IsClosed);

        [OperationContract]
        int GetCoverStatus(ref bool IsClosed);

        [OperationContract]
        int GetLatchStatus(ref bool IsLocked);

        [OperationContract]
        int GetPartLiqFanStatus(ref bool IsEnabled);

        [OperationContract]
        int GetSupportLiqFanStatus(ref bool IsEnabled);

        [OperationContract]
        int GetOvenBlowerStatus(ref bool IsEnabled);

        [OperationContract]
        int GetVacuumStatus(ref bool IsEnabled);

        [OperationContract]
        int GetVacuumSensor(ref bool IsVacuum);

        [OperationContract]
        int GetChamberLEDStatus(ref bool IsEnabled);

        [OperationContract]
        int GetPositionX(ref double XPosInches);

        [OperationContract]
        int GetPositionY(ref double YPosInches);

        [OperationContract]
        int GetPositionZ(ref double ZPosInches);

        [OperationContract]
        int GetPositionPartToggle(ref double TPosInches);

        [OperationContract]
        int GetPositionSupportToggle(ref double TPosInches);

        [OperationContract]
        int GetPositionPart(ref double PumpPosMIC);

        [OperationContract]
        int GetPositionSupport(ref double PumpPosMIC);

        /// <summary>
        /// All three counters come back together in a single reply.
        /// </summary>
        [OperationContract]
        int GetBuildInfo(ref int Layer, ref int Toolpath, ref int Vertex);

        /// <summary>
        /// The IsCalibrated flag comes back in the same reply as the three offsets, so callers can
        /// check it before using them.
        /// </summary>
        [OperationContract]
        int GetXYZTipOffsets(ref bool IsCalibrated, ref double XOffset, ref double YOffset, ref double ZOffset);

        /// <summary>
        /// Progress is reported as a double, and the contract does not fix its scale.
        /// </summary>
        [OperationContract]
        int GetPreBuildProgress(ref double progress);
    }
}
