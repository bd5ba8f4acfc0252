namespace CommServer.SoloController {
    using System.Runtime.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MaterialBay", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    public enum MaterialBay : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Left = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Part = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Right = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Support = 1,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SoloStateCode", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    public enum SoloStateCode : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disconnected = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connecting = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Initializing = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Idle = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Busy = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Prebuild = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Building = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Paused_Machine = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Paused_User = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Cooldown = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartDone = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartAborted = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Fault = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Updating = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Maintenance = 15,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TraceCategory", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    public enum TraceCategory : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eCommandAll = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eCommandCompletion = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eCommandDetails = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eCommandNames = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eCommandParameters = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eEvents = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eToolpathExecution = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eCommandExecutionTime = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eLog = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eSerial = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eExceptions = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eVLIW = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eIPC = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eUSB = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eFlash = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ePIC = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eMaterial = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eStatus = 17,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eTraceCategoryCount = 18,
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", CallbackContract=typeof(CommServer.SoloController.IMotionCallback), ConfigurationName="SoloController.IMotion")]
    public interface IMotion {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/MoveToXY_p", ReplyAction="http://tempuri.org/IMotion/MoveToXY_pResponse")]
        int MoveToXY_p(double XPosInches, double YPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/MoveToXY", ReplyAction="http://tempuri.org/IMotion/MoveToXYResponse")]
        int MoveToXY(double XPosInches, double YPosInches, double Vel, double Acc, double Jerk);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/MoveToZ_p", ReplyAction="http://tempuri.org/IMotion/MoveToZ_pResponse")]
        int MoveToZ_p(double ZPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/MoveToZ", ReplyAction="http://tempuri.org/IMotion/MoveToZResponse")]
        int MoveToZ(double ZPosInches, double Vel, double Acc, double Jerk);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/TogglePart_p", ReplyAction="http://tempuri.org/IMotion/TogglePart_pResponse")]
        int TogglePart_p(double TPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/TogglePart", ReplyAction="http://tempuri.org/IMotion/TogglePartResponse")]
        int TogglePart(double TPosInches, double Vel, double Acc, double Jerk);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/ToggleSupport_p", ReplyAction="http://tempuri.org/IMotion/ToggleSupport_pResponse")]
        int ToggleSupport_p(double TPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/ToggleSupport", ReplyAction="http://tempuri.org/IMotion/ToggleSupportResponse")]
        int ToggleSupport(double TPosInches, double Vel, double Acc, double Jerk);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/ExtrudePart_p", ReplyAction="http://tempuri.org/IMotion/ExtrudePart_pResponse")]
        int ExtrudePart_p(double VolMic);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/ExtrudePart", ReplyAction="http://tempuri.org/IMotion/ExtrudePartResponse")]
        int ExtrudePart(double VolMic, double Vel, double Acc, double Jerk);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/ExtrudeSupport_p", ReplyAction="http://tempuri.org/IMotion/ExtrudeSupport_pResponse")]
        int ExtrudeSupport_p(double VolMic);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMotion/ExtrudeSupport", ReplyAction="http://tempuri.org/IMotion/ExtrudeSupportResponse")]
        int ExtrudeSupport(double VolMic, double Vel, double Acc, double Jerk);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IMotionCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IMotion/MotionCompleteXY")]
        void MotionCompleteXY();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IMotion/MotionCompleteZ")]
        void MotionCompleteZ();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IMotion/ToggleComplete")]
        void ToggleComplete();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IMotion/ExtrusionComplete")]
        void ExtrusionComplete();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", CallbackContract=typeof(CommServer.SoloController.IDebugCallback), ConfigurationName="SoloController.IDebug")]
    public interface IDebug {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/EdictUInt", ReplyAction="http://tempuri.org/IDebug/EdictUIntResponse")]
        int EdictUInt(int index, uint value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/EdictSInt", ReplyAction="http://tempuri.org/IDebug/EdictSIntResponse")]
        int EdictSInt(int index, int value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/EdictFloat", ReplyAction="http://tempuri.org/IDebug/EdictFloatResponse")]
        int EdictFloat(int index, float value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/ClearEdict", ReplyAction="http://tempuri.org/IDebug/ClearEdictResponse")]
        int ClearEdict(int index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetVLIWFieldsList", ReplyAction="http://tempuri.org/IDebug/GetVLIWFieldsListResponse")]
        int GetVLIWFieldsList(out CommServer.SoloController.VLIWFieldInfo[] vliwFields);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetEdicts", ReplyAction="http://tempuri.org/IDebug/GetEdictsResponse")]
        int GetEdicts(out System.Collections.Generic.KeyValuePair<int, double>[] edictList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetVLCWFieldsList", ReplyAction="http://tempuri.org/IDebug/GetVLCWFieldsListResponse")]
        int GetVLCWFieldsList(out CommServer.SoloController.VLIWFieldInfo[] vlcwFields);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetVLCWFieldUInt", ReplyAction="http://tempuri.org/IDebug/GetVLCWFieldUIntResponse")]
        int GetVLCWFieldUInt(int index, ref uint value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetVLCWFieldInt", ReplyAction="http://tempuri.org/IDebug/GetVLCWFieldIntResponse")]
        int GetVLCWFieldInt(int index, ref int value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetVLCWFieldFloat", ReplyAction="http://tempuri.org/IDebug/GetVLCWFieldFloatResponse")]
        int GetVLCWFieldFloat(int index, ref float value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/LoadReservedVLIWs", ReplyAction="http://tempuri.org/IDebug/LoadReservedVLIWsResponse")]
        int LoadReservedVLIWs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/RunControlCommand", ReplyAction="http://tempuri.org/IDebug/RunControlCommandResponse")]
        int RunControlCommand(CommServer.SoloController.ControlParam[] ctlPkt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/SetPrinterTraceControl", ReplyAction="http://tempuri.org/IDebug/SetPrinterTraceControlResponse")]
        int SetPrinterTraceControl(CommServer.SoloController.TraceCategory category, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/SetPCTraceControl", ReplyAction="http://tempuri.org/IDebug/SetPCTraceControlResponse")]
        int SetPCTraceControl(SystemLog.Category category, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/LoadFlashFile", ReplyAction="http://tempuri.org/IDebug/LoadFlashFileResponse")]
        int LoadFlashFile(CommServer.SoloController.FlashRegion region, string flashFileName, bool encrypted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/LoadFlashAll", ReplyAction="http://tempuri.org/IDebug/LoadFlashAllResponse")]
        int LoadFlashAll(string flashFilePath, bool encrypted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/WriteMaterialEEPROM", ReplyAction="http://tempuri.org/IDebug/WriteMaterialEEPROMResponse")]
        int WriteMaterialEEPROM(uint material, uint offset, byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/Calibrate", ReplyAction="http://tempuri.org/IDebug/CalibrateResponse")]
        int Calibrate(CommServer.SoloController.CalibrationType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/SetConditionDataCaptureInterval", ReplyAction="http://tempuri.org/IDebug/SetConditionDataCaptureIntervalResponse")]
        int SetConditionDataCaptureInterval(uint interval);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/SetSystemData", ReplyAction="http://tempuri.org/IDebug/SetSystemDataResponse")]
        int SetSystemData(uint serialNumber, int gender, uint extraData);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IDebugCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDebug/FlashLoadComplete")]
        void FlashLoadComplete();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="SoloController.IMaterial")]
    public interface IMaterial {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMaterial/GetMaterialInfo", ReplyAction="http://tempuri.org/IMaterial/GetMaterialInfoResponse")]
        int GetMaterialInfo(CommServer.SoloController.MaterialBay BaySelect, ref CommServer.SoloController.MaterialInfo MatInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMaterial/Verify", ReplyAction="http://tempuri.org/IMaterial/VerifyResponse")]
        int Verify(ref bool IsValid);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", CallbackContract=typeof(CommServer.SoloController.ITemperatureCallback), ConfigurationName="SoloController.ITemperature")]
    public interface ITemperature {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITemperature/SetPartTemp", ReplyAction="http://tempuri.org/ITemperature/SetPartTempResponse")]
        int SetPartTemp(int TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITemperature/SetSupportTemp", ReplyAction="http://tempuri.org/ITemperature/SetSupportTempResponse")]
        int SetSupportTemp(int TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITemperature/SetOvenTemp", ReplyAction="http://tempuri.org/ITemperature/SetOvenTempResponse")]
        int SetOvenTemp(int TempC);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ITemperatureCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ITemperature/PartAtTemp")]
        void PartAtTemp();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ITemperature/SupportAtTemp")]
        void SupportAtTemp();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ITemperature/OvenAtTemp")]
        void OvenAtTemp();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="SoloController.IStatus")]
    public interface IStatus {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetVacuumSensor", ReplyAction="http://tempuri.org/IStatus/GetVacuumSensorResponse")]
        int GetVacuumSensor(ref bool IsVacuum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionX", ReplyAction="http://tempuri.org/IStatus/GetPositionXResponse")]
        int GetPositionX(ref double XPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionY", ReplyAction="http://tempuri.org/IStatus/GetPositionYResponse")]
        int GetPositionY(ref double YPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionZ", ReplyAction="http://tempuri.org/IStatus/GetPositionZResponse")]
        int GetPositionZ(ref double ZPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionPartToggle", ReplyAction="http://tempuri.org/IStatus/GetPositionPartToggleResponse")]
        int GetPositionPartToggle(ref double TPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionSupportToggle", ReplyAction="http://tempuri.org/IStatus/GetPositionSupportToggleResponse")]
        int GetPositionSupportToggle(ref double TPosInches);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionPart", ReplyAction="http://tempuri.org/IStatus/GetPositionPartResponse")]
        int GetPositionPart(ref double PumpPosMIC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionSupport", ReplyAction="http://tempuri.org/IStatus/GetPositionSupportResponse")]
        int GetPositionSupport(ref double PumpPosMIC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetBuildInfo", ReplyAction="http://tempuri.org/IStatus/GetBuildInfoResponse")]
        int GetBuildInfo(ref int Layer, ref int Toolpath, ref int Vertex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/ControllerVersion", ReplyAction="http://tempuri.org/IStatus/ControllerVersionResponse")]
        string ControllerVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsPrinterAttached", ReplyAction="http://tempuri.org/IStatus/IsPrinterAttachedResponse")]
        bool IsPrinterAttached();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsEnginePresent", ReplyAction="http://tempuri.org/IStatus/IsEnginePresentResponse")]
        bool IsEnginePresent(CommServer.SoloController.MaterialBay BaySelect);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsPartEnginePresent", ReplyAction="http://tempuri.org/IStatus/IsPartEnginePresentResponse")]
        bool IsPartEnginePresent();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsSupportEnginePresent", ReplyAction="http://tempuri.org/IStatus/IsSupportEnginePresentResponse")]
        bool IsSupportEnginePresent();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPrinterState", ReplyAction="http://tempuri.org/IStatus/GetPrinterStateResponse")]
        int GetPrinterState(ref CommServer.SoloController.SoloStateCode CurrentState);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetJobStatus", ReplyAction="http://tempuri.org/IStatus/GetJobStatusResponse")]
        int GetJobStatus(ref CommServer.SoloController.JobInfo CurrentJobInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/RunTimeOdometer", ReplyAction="http://tempuri.org/IStatus/RunTimeOdometerResponse")]
        System.TimeSpan RunTimeOdometer();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/BuildTimeOdometer", ReplyAction="http://tempuri.org/IStatus/BuildTimeOdometerResponse")]
        System.TimeSpan BuildTimeOdometer();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/PrinterSerialNumber", ReplyAction="http://tempuri.org/IStatus/PrinterSerialNumberResponse")]
        string PrinterSerialNumber();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/Reset", ReplyAction="http://tempuri.org/IStatus/ResetResponse")]
        int Reset();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/ClearError", ReplyAction="http://tempuri.org/IStatus/ClearErrorResponse")]
        int ClearError();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPrinterFaultCode", ReplyAction="http://tempuri.org/IStatus/GetPrinterFaultCodeResponse")]
        int GetPrinterFaultCode(ref int CurrentFaultCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPrinterPauseCode", ReplyAction="http://tempuri.org/IStatus/GetPrinterPauseCodeResponse")]
        int GetPrinterPauseCode(ref int CurrentPauseCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSWErrorCode", ReplyAction="http://tempuri.org/IStatus/GetSWErrorCodeResponse")]
        int GetSWErrorCode(ref int CurrentSWErrorCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPartTemp", ReplyAction="http://tempuri.org/IStatus/GetPartTempResponse")]
        int GetPartTemp(ref double TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPartTargetTemp", ReplyAction="http://tempuri.org/IStatus/GetPartTargetTempResponse")]
        int GetPartTargetTemp(ref double TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSupportTemp", ReplyAction="http://tempuri.org/IStatus/GetSupportTempResponse")]
        int GetSupportTemp(ref double TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSupportTargetTemp", ReplyAction="http://tempuri.org/IStatus/GetSupportTargetTempResponse")]
        int GetSupportTargetTemp(ref double TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetOvenTemp", ReplyAction="http://tempuri.org/IStatus/GetOvenTempResponse")]
        int GetOvenTemp(ref double TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetOvenTargetTemp", ReplyAction="http://tempuri.org/IStatus/GetOvenTargetTempResponse")]
        int GetOvenTargetTemp(ref double TempC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetDoorStatus", ReplyAction="http://tempuri.org/IStatus/GetDoorStatusResponse")]
        int GetDoorStatus(ref bool IsClosed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetCoverStatus", ReplyAction="http://tempuri.org/IStatus/GetCoverStatusResponse")]
        int GetCoverStatus(ref bool IsClosed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetLatchStatus", ReplyAction="http://tempuri.org/IStatus/GetLatchStatusResponse")]
        int GetLatchStatus(ref bool IsLocked);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPartLiqFanStatus", ReplyAction="http://tempuri.org/IStatus/GetPartLiqFanStatusResponse")]
        int GetPartLiqFanStatus(ref bool IsEnabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSupportLiqFanStatus", ReplyAction="http://tempuri.org/IStatus/GetSupportLiqFanStatusResponse")]
        int GetSupportLiqFanStatus(ref bool IsEnabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetOvenBlowerStatus", ReplyAction="http://tempuri.org/IStatus/GetOvenBlowerStatusResponse")]
        int GetOvenBlowerStatus(ref bool IsEnabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetVacuumStatus", ReplyAction="http://tempuri.org/IStatus/GetVacuumStatusResponse")]
        int GetVacuumStatus(ref bool IsEnabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPreBuildProgress", ReplyAction="http://tempuri.org/IStatus/GetPreBuildProgressResponse")]
        int GetPreBuildProgress(ref double progress);
    }
}
