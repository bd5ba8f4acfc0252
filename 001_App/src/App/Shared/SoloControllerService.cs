#pragma warning disable 1591

namespace App.Shared {
    
    internal interface ILabeled {
        
        string GetLabel();
    }
}

namespace FWLoad.SoloControllerService {
    using CommServer.SoloController;
    
    public enum CalibrationType : int {
        
        eToggleCalibration = 0,
        
        eFindHome = 1,
        
        eFindZHome = 2,
        
        eCalibrateXYZTipOffsets = 3,
    }
    
    public enum FlashRegion : int {
        
        eFPGAImage = 0,
        
        eYodaDDRImage = 1,
        
        eWorkingVectors = 2,
        
        eReservedToolpaths = 3,
        
        eHeadPic = 4,
        
        eHanPic = 5,
        
        eEnigmaWorking = 6,
        
        eEnigmaSafe = 7,
        
        eFlashRegionCount = 8,
        
        eAll = 8,
    }
    
    [System.ServiceModel.ServiceContractAttribute(CallbackContract=typeof(FWLoad.SoloControllerService.IDebugCallback))]
    public interface IDebug {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/EdictUInt", ReplyAction="http://tempuri.org/IDebug/EdictUIntResponse")]
        int EdictUInt(int index, uint value);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/EdictSInt", ReplyAction="http://tempuri.org/IDebug/EdictSIntResponse")]
        int EdictSInt(int index, int value);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/EdictFloat", ReplyAction="http://tempuri.org/IDebug/EdictFloatResponse")]
        int EdictFloat(int index, float value);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/ClearEdict", ReplyAction="http://tempuri.org/IDebug/ClearEdictResponse")]
        int ClearEdict(int index);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetVLIWFieldsList", ReplyAction="http://tempuri.org/IDebug/GetVLIWFieldsListResponse")]
        int GetVLIWFieldsList(out VLIWFieldInfo[] vliwFields);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/GetEdicts", ReplyAction="http://tempuri.org/IDebug/GetEdictsResponse")]
        int GetEdicts(out System.Collections.Generic.KeyValuePair<int, double>[] edictList);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/LoadReservedVLIWs", ReplyAction="http://tempuri.org/IDebug/LoadReservedVLIWsResponse")]
        int LoadReservedVLIWs();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/RunControlCommand", ReplyAction="http://tempuri.org/IDebug/RunControlCommandResponse")]
        int RunControlCommand(ControlParam[] ctlPkt);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/SetPrinterTraceControl", ReplyAction="http://tempuri.org/IDebug/SetPrinterTraceControlResponse")]
        int SetPrinterTraceControl(TraceCategory category, bool enable);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/SetPCTraceControl", ReplyAction="http://tempuri.org/IDebug/SetPCTraceControlResponse")]
        int SetPCTraceControl(SystemLog.LogCategory category, bool enable);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/LoadFlashFile", ReplyAction="http://tempuri.org/IDebug/LoadFlashFileResponse")]
        int LoadFlashFile(FlashRegion region, string flashFileName, bool encrypted);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/LoadFlashAll", ReplyAction="http://tempuri.org/IDebug/LoadFlashAllResponse")]
        int LoadFlashAll(string flashFilePath, bool encrypted);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/WriteMaterialEEPROM", ReplyAction="http://tempuri.org/IDebug/WriteMaterialEEPROMResponse")]
        int WriteMaterialEEPROM(uint material, uint offset, byte[] data);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/Calibrate", ReplyAction="http://tempuri.org/IDebug/CalibrateResponse")]
        int Calibrate(CalibrationType type);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDebug/SetConditionDataCaptureInterval", ReplyAction="http://tempuri.org/IDebug/SetConditionDataCaptureIntervalResponse")]
        int SetConditionDataCaptureInterval(uint interval);
    }
    
    public interface IDebugCallback {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDebug/FlashLoadComplete")]
        void FlashLoadComplete();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDebug/POSTOperationComplete")]
        void POSTOperationComplete();
    }
    
    [System.ServiceModel.ServiceContractAttribute()]
    public interface IStatus {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/ControllerVersion", ReplyAction="http://tempuri.org/IStatus/ControllerVersionResponse")]
        string ControllerVersion();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsPrinterAttached", ReplyAction="http://tempuri.org/IStatus/IsPrinterAttachedResponse")]
        bool IsPrinterAttached();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsEnginePresent", ReplyAction="http://tempuri.org/IStatus/IsEnginePresentResponse")]
        bool IsEnginePresent(MaterialBay BaySelect);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsPartEnginePresent", ReplyAction="http://tempuri.org/IStatus/IsPartEnginePresentResponse")]
        bool IsPartEnginePresent();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/IsSupportEnginePresent", ReplyAction="http://tempuri.org/IStatus/IsSupportEnginePresentResponse")]
        bool IsSupportEnginePresent();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPrinterState", ReplyAction="http://tempuri.org/IStatus/GetPrinterStateResponse")]
        int GetPrinterState(ref SoloStateCode CurrentState);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetJobStatus", ReplyAction="http://tempuri.org/IStatus/GetJobStatusResponse")]
        int GetJobStatus(ref JobInfo CurrentJobInfo);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/RunTimeOdometer", ReplyAction="http://tempuri.org/IStatus/RunTimeOdometerResponse")]
        System.TimeSpan RunTimeOdometer();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/BuildTimeOdometer", ReplyAction="http://tempuri.org/IStatus/BuildTimeOdometerResponse")]
        System.TimeSpan BuildTimeOdometer();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/PrinterSerialNumber", ReplyAction="http://tempuri.org/IStatus/PrinterSerialNumberResponse")]
        string PrinterSerialNumber();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/Reset", ReplyAction="http://tempuri.org/IStatus/ResetResponse")]
        int Reset();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/ClearError", ReplyAction="http://tempuri.org/IStatus/ClearErrorResponse")]
        int ClearError();
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPrinterFaultCode", ReplyAction="http://tempuri.org/IStatus/GetPrinterFaultCodeResponse")]
        int GetPrinterFaultCode(ref int CurrentFaultCode);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPrinterPauseCode", ReplyAction="http://tempuri.org/IStatus/GetPrinterPauseCodeResponse")]
        int GetPrinterPauseCode(ref int CurrentPauseCode);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSWErrorCode", ReplyAction="http://tempuri.org/IStatus/GetSWErrorCodeResponse")]
        int GetSWErrorCode(ref int CurrentSWErrorCode);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPartTemp", ReplyAction="http://tempuri.org/IStatus/GetPartTempResponse")]
        int GetPartTemp(ref double TempC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPartTargetTemp", ReplyAction="http://tempuri.org/IStatus/GetPartTargetTempResponse")]
        int GetPartTargetTemp(ref double TempC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSupportTemp", ReplyAction="http://tempuri.org/IStatus/GetSupportTempResponse")]
        int GetSupportTemp(ref double TempC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSupportTargetTemp", ReplyAction="http://tempuri.org/IStatus/GetSupportTargetTempResponse")]
        int GetSupportTargetTemp(ref double TempC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetOvenTemp", ReplyAction="http://tempuri.org/IStatus/GetOvenTempResponse")]
        int GetOvenTemp(ref double TempC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetOvenTargetTemp", ReplyAction="http://tempuri.org/IStatus/GetOvenTargetTempResponse")]
        int GetOvenTargetTemp(ref double TempC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetDoorStatus", ReplyAction="http://tempuri.org/IStatus/GetDoorStatusResponse")]
        int GetDoorStatus(ref bool IsClosed);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetCoverStatus", ReplyAction="http://tempuri.org/IStatus/GetCoverStatusResponse")]
        int GetCoverStatus(ref bool IsClosed);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetLatchStatus", ReplyAction="http://tempuri.org/IStatus/GetLatchStatusResponse")]
        int GetLatchStatus(ref bool IsLocked);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPartLiqFanStatus", ReplyAction="http://tempuri.org/IStatus/GetPartLiqFanStatusResponse")]
        int GetPartLiqFanStatus(ref bool IsEnabled);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetSupportLiqFanStatus", ReplyAction="http://tempuri.org/IStatus/GetSupportLiqFanStatusResponse")]
        int GetSupportLiqFanStatus(ref bool IsEnabled);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetOvenBlowerStatus", ReplyAction="http://tempuri.org/IStatus/GetOvenBlowerStatusResponse")]
        int GetOvenBlowerStatus(ref bool IsEnabled);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetVacuumStatus", ReplyAction="http://tempuri.org/IStatus/GetVacuumStatusResponse")]
        int GetVacuumStatus(ref bool IsEnabled);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetVacuumSensor", ReplyAction="http://tempuri.org/IStatus/GetVacuumSensorResponse")]
        int GetVacuumSensor(ref bool IsVacuum);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionX", ReplyAction="http://tempuri.org/IStatus/GetPositionXResponse")]
        int GetPositionX(ref double XPosInches);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionY", ReplyAction="http://tempuri.org/IStatus/GetPositionYResponse")]
        int GetPositionY(ref double YPosInches);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionZ", ReplyAction="http://tempuri.org/IStatus/GetPositionZResponse")]
        int GetPositionZ(ref double ZPosInches);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionPartToggle", ReplyAction="http://tempuri.org/IStatus/GetPositionPartToggleResponse")]
        int GetPositionPartToggle(ref double TPosInches);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionSupportToggle", ReplyAction="http://tempuri.org/IStatus/GetPositionSupportToggleResponse")]
        int GetPositionSupportToggle(ref double TPosInches);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionPart", ReplyAction="http://tempuri.org/IStatus/GetPositionPartResponse")]
        int GetPositionPart(ref double PumpPosMIC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetPositionSupport", ReplyAction="http://tempuri.org/IStatus/GetPositionSupportResponse")]
        int GetPositionSupport(ref double PumpPosMIC);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStatus/GetBuildInfo", ReplyAction="http://tempuri.org/IStatus/GetBuildInfoResponse")]
        int GetBuildInfo(ref int Layer, ref int Toolpath, ref int Vertex);
    }
    
    public enum MaterialBay : int {
        
        Left = 0,
        
        Part = 0,
        
        Right = 1,
        
        Support = 1,
    }
    
    public enum SoloErrorCode : int {
        
        Success = 0,
        
        UserPause = 500,
        
        SMMCFail = 2000,
        
        NoPrinter = 2001,
        
        FileNotFound = 2002,
        
        DiskFull = 2003,
        
        PrinterBusy = 2004,
        
        DoorOpen = 2005,
        
        CoverOpen = 2006,
        
        NoPartEngine = 2007,
        
        NoSupportEngine = 2008,
        
        USBCommErr = 2009,
        
        PrinterCmdFail = 2010,
        
        TPFileReadErr = 2011,
        
        AbortRequested = 2012,
        
        RsvdTPLoadDone = 2013,
        
        StartMC = 2014,
        
        FlashTimeout = 2015,
        
        FlashFileReadErr = 2016,
        
        FlashFileNotFound = 2017,
        
        FindZHomeFailed = 2018,
        
        FindZHomeSubstrateMissing = 2019,
        
        FindZHomeSubstrateNotLevel = 2020,
        
        InvalidCMBFileName = 2021,
        
        CMBFileNotFound = 2022,
        
        CMBFileRead = 2023,
        
        CMBFileVersion = 2024,
        
        NoActiveJob = 2025,
        
        ModelEngineInvalid = 2026,
        
        SupportEngineInvalid = 2027,
        
        FindHomeFailed = 2028,
        
        SystemPOSTFailed = 2029,
        
        P1EnginePOSTFailed = 2030,
        
        P2EnginePOSTFailed = 2031,
        
        P1EngineTempNotReached = 2032,
        
        P2EngineTempNotReached = 2033,
        
        OvenTempNotReached = 2034,
        
        TipOffsetCalibrationFailed = 2035,
        
        NoConditionData = 2036,
        
        PCSWOlderThanPrinterFW = 2037,
        
        USBDisconnectFault = 2038,
        
        USBDisconnectWarning = 2039,
        
        CMBFileNotMojo = 2040,
        
        TipOffsetCalibrationFailedModel = 2041,
        
        TipOffsetCalibrationFailedSupport = 2042,
        
        SpoolLockDetectModel = 2043,
        
        SpoolLockDetectSupport = 2044,
        
        PrinterFWOlderThanPCSW = 2045,
    }
    
    public enum SoloStateCode : int {
        
        Disconnected = 0,
        
        Connecting = 1,
        
        Initializing = 2,
        
        Idle = 3,
        
        Busy = 4,
        
        Prebuild = 5,
        
        Building = 6,
        
        Paused_Machine = 7,
        
        Paused_User = 8,
        
        Cooldown = 9,
        
        PartDone = 10,
        
        PartAborted = 11,
        
        Fault = 12,
        
        Error = 13,
        
        Updating = 14,
        
        Maintenance = 15,
    }
    
    public enum TraceCategory : int {
        
        eCommandAll = 0,
        
        eCommandCompletion = 1,
        
        eCommandDetails = 2,
        
        eCommandNames = 3,
        
        eCommandParameters = 4,
        
        eEvents = 5,
        
        eToolpathExecution = 6,
        
        eCommandExecutionTime = 7,
        
        eLog = 8,
        
        eSerial = 9,
        
        eExceptions = 10,
        
        eVLIW = 11,
        
        eIPC = 12,
        
        eUSB = 13,
        
        eFlash = 14,
        
        ePIC = 15,
        
        eMaterial = 16,
        
        eStatus = 17,
        
        eTraceCategoryCount = 18,
    }
}

#pragma warning restore 1591
