using System;

namespace SoloController
{
  /**
   * @page Error Category
   *
   * @div ModeDetails
   *
   * | Error Category |  |
   * | ------------- | ------------- |
   * | Warning  | Warnings  |
   * | Pause  | Pauses |
   * | Fault  | Faults  |
   * | Error  | Errors  |
   *
   * @enddiv
   */
  public enum ErrorCategory
  {
    /// <summary>
    /// Implicit values 0 to 3 follow declaration order; eSWError is 3.
    /// </summary>
    eWarning,
    ePause,
    eFault,
    eSWError
  }

  /**
   * @page EventCode
   *
   * @div ModeDetails
   *
   * | Name  | Description |
   * | ------| ----------- |
   * | eConditionalTestFaultTimer | A timer based diagnostic event |
   * | eConditionalTestWarningTimer  | A timer based diagnostic event |
   * | eVLIWConditionalTestFault  | Fault caused by VLIW |
   * | eVLIWConditionalTestWarning | Warning caused by VLIW |
   * | eBackgroundConditionalTestFault | Fault caused by background |
   * | eBackgroundConditionalTestWarning | Warning caused by background  |
   * | eLAM | LAM |
   * | eEmbeddedTaskComplete | VLIW toolpath in engine is complete |
   * | eToolpathComplete |  Toolpath is complete |
   * | eEngineStatusUpdate | General Engine State update  |
   * | eModelEngineStatusUpdate  | Model Engine State Update |
   * | eSupportEngineStatusUpdate  | Support Engine Status Update |
   * | ePOSTTest | Power on self test is complete |
   * | eNullEvent  | NULL Event  in engine |
   * | eCalibrationEvent | Calibration Complete |
   * | eVersionInfoEvent | Version Information notification |
   * | eFindZHomeEvent | ZHome Complete  |
   *
   * @enddiv
   **/
  /*
   * eConditionalTestFaultTimer -- A timer based diagnostic event
   * eConditionalTestWarningTimer -- A timer based diagnostic event
   * eVLIWConditionalTestFault -- Indicates a VLIW based event
   * eVLIWConditionalTestWarning -- Indicates a VLIW based event
   * eBackgroundConditionalTestFault -- cleared by the reset error command
   * eBackgroundConditionalTestWarning -- cleared by the reset error command
   * eLAM -- Changes LAM state in VLIW
   * eEmbeddedTaskComplete -- VLIW toolpath is complete
   * eToolpathComplete -- VLIW toolpath is complete and all relevant fans and heaters are off
   * eEngineStatusUpdate -- Contains new engine state list
   * ePOSTTest -- Power on self test complete
   * eNullEvent -- The null event
   * eCalibrationEvent -- Calibrate Complete
   * eVersionInfoEvent -- Version Information notification
   */
  public enum EventCode
  {
    /// <summary>
    /// Stands for a received event code that is no member below.
    /// </summary>
    eUnknown = 0,
    /// <summary>
    /// eFirstEvent shares 86 with the first real event and eLastEvent equals 102, giving the
    /// inclusive range 86 to 102, 17 codes. A new event appended after eFindZHomeEvent must also
    /// move eLastEvent.
    /// </summary>
    eFirstEvent = 86,
    eConditionalTestFaultTimer = 86,
    eConditionalTestWarningTimer = 87,
    eVLIWConditionalTestFault = 88,
    eVLIWConditionalTestWarning = 89,
    eBackgroundConditionalTestFault = 90,
    eBackgroundConditionalTestWarning = 91,
    eLAM = 92,
    eEmbeddedTaskComplete = 93,
    eToolpathComplete = 94,
    eEngineStatusUpdate = 95,
    eModelEngineStatusUpdate = 96,
    eSupportEngineStatusUpdate = 97,
    ePOSTTest = 98,
    eNullEvent = 99,
    eCalibrationEvent = 100,
    eVersionInfoEvent = 101,
    eFindZHomeEvent = 102,
    /// <summary>
    /// eLastEvent is an alias, not a separate event; both names give 102.
    /// </summary>
    eLastEvent = eFindZHomeEvent
  };

  /// <summary>
  /// eFlashRegionCount is 8, one past eEnigmaSafe (7), and eAll shares that value, so eAll names no
  /// single region. A region added before eFlashRegionCount raises both.
  /// </summary>
  public enum FlashRegion
  {
    eFPGAImage,
    eYodaDDRImage,
    eWorkingVectors,
    eReservedToolpaths,
    eHeadPic,
    eHanPic,
    eEnigmaWorking,
    eEnigmaSafe,
    eFlashRegionCount,
    eAll = eFlashRegionCount
  }

  /* The enum should match the actual error codes in src/include/errors.h *
   * Please update this list if errors.h is updated and vice-versa */
  public enum ErrorCode
  {
    /// <summary>
    /// Values after eSuccess are implicit, so inserting or removing a member renumbers every later
    /// code; the trailing comments mark the first member of each group. Example: eError is 1,
    /// eNoResponse 72, eCount 73.
    /// </summary>
    eSuccess = 0,
    eError,
    eUnknown,                                                /* Argument or Data Type errors */
    eBug,
    eBufferTooBig,
    eBufferTooSmall,
    eIndexOutOfBounds,
    eInvalidArgument,
    eInvalidChannel,
    eInvalidCommand,
    eInvalidDataType,
    eInvalidOpCode,
    eNotImplemented,
    eTimeout,
    eAgain,                                                  /* Execution and Programming errors */
    eKilled,
    eHalt,
    eMessageTooBig,
    eDataUnitSizeError,                                      /* Filesystem errors */
    eChecksumError,
    eLUTFull,
    eParameterIndexOutOfRange,
    eQueueOverflow,
    eSectorCountTooSmall,
    eSectorSizeNotDivisorOfBufferSize,
    eToolpathNotFound,
    eToolpathSectorWriteFailure,                             /* FLASH errors */
    eFlashInitFailed,
    eFlashEraseFailed,
    eFlashWriteFailed,
    eFlashReadFailed,
    eFlashDataInvalidSize,
    eAttemptToWriteOutsideFlashAddressSpace,
    eAttemptToWriteAcrossPageBoundary,
    eAttemptToWriteOutsideOfFlashRange,
    eAttemptToWriteOutsideOfFlashUserZone,
    eFlashEraseAddressNotOn64kBoundary,
    eFlashEraseSizeNotMultipleOf64K,
    eFlashError,
    ePICReadBusyError,                                       /* PIC errors */
    ePICWriteBusyError,
    ePICReadError,
    ePICWriteError,
    eHeadCommThermocoupleError,
    eCalibrateXYZTipOffsetsFailed,
    ePICFwInvalidBootloaderRev,                              /* PIC FW Update errors */
    ePICFwTimeoutBootloader,
    ePICFwErrorPendingCommandCompleteHi,
    ePICFwCrcError,
    ePICFwWriteError,
    eMaterialReadError,
    eMaterialWriteError,
    ePICFwTimeoutCommandCompleteHi,                          /* New FW Update errors */
    ePICFwTimeoutCommandCompleteLo,
    ePICFwTimeoutWaitingWriteComplete,
    ePICFwTimeoutWaitingReset,
    ePICFwTimeoutWaitingForErrorCleared,
    ePICRWModelEngineNotPresent,                             /* PIC Read/Write failures */
    ePICRWSupportEngineNotPresent,
    ePICRWErrorTimeoutForPeekHigh,
    ePICRWErrorTimeoutForPokeHigh,
    ePICRWErrorWaitingForPeekHigh,
    ePICRWErrorWaitingForPokeHigh,
    ePICRWErrorTimeoutForPeekLow,
    ePICRWErrorTimeoutForPokeLow,
    ePICRWErrorWaitingForPeekLow,
    ePICRWErrorWaitingForPokeLow,
    ePICRWErrorWaitingForReady,
    ePICRWUnexpectedCommandWaitingForPeekHigh,
    ePICRWUnexpectedCommandWaitingForPokeHigh,
    ePICRWUnexpectedCommandWaitingForPeekLow,
    ePICRWUnexpectedCommandWaitingForPokeLow,

    /// <summary>
    /// eCount stays last; it equals the number of codes before it, 73.
    /// </summary>
    eNoResponse,                                             /* No Response failures */
    eCount
  };

}
