/*
 * Numeric error codes: Success is 0, UserPause is 500, and every other code fills the range 2000
 * to 2045 without gaps.
 */
namespace SoloController
{
    public enum SoloErrorCode
    {
        Success = 0,
        UserPause = 500,
        /// <summary>
        /// Explicit values keep each code fixed when members are added, and the next unused code in
        /// the block is 2046.
        /// </summary>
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
        /// <summary>
        /// The general tip offset failure also has per-material variants at 2041 and 2042.
        /// </summary>
        TipOffsetCalibrationFailed = 2035,
        NoConditionData = 2036,
        /// <summary>
        /// A version mismatch is reported in both directions, here and at 2045.
        /// </summary>
        PCSWOlderThanPrinterFW = 2037,
        /// <summary>
        /// A USB disconnect has a fault code and a separate warning code.
        /// </summary>
        USBDisconnectFault = 2038,
        USBDisconnectWarning = 2039,
        CMBFileNotMojo = 2040,
        TipOffsetCalibrationFailedModel = 2041,
        TipOffsetCalibrationFailedSupport = 2042,
        /// <summary>
        /// Spool lock detection failures are split by material, with model first and support
        /// second.
        /// </summary>
        SpoolLockDetectModel = 2043,
        SpoolLockDetectSupport = 2044,
        PrinterFWOlderThanPCSW = 2045
    }
}
