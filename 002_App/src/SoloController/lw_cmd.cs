namespace SoloController
{
	// Commands.
	// WARNING! Existing command opcodes should not be changed, even between different revisions,
	//  since doing so will break backward compatibility with the host command-line utilities.
	//  Adding new commands is okay as long as they have distinct opcodes.

	public enum OpCode
	{
		/// <summary>
		/// The values are implicit and sequential, so inserting a member anywhere before the end
		/// would shift every later opcode.
		/// </summary>
		eFirstCommand = 0,
		eNoOp = eFirstCommand,
		eAck,
		eOverlay,
		eAllocateReservedToolpathSectors,
		eAllocateToolpathSectors,
		eClearEdict,
		eContinue,
		eDeleteToolpath,
		eDebugDump,
		eEnableEvent,
		eEraseFlashMemory,
		eGetConditionDataCaptureInterval,
		eGetConditionDataNumSectors,
		eGetConditionDataSector,
		eGetConditionDataSectorSize,
		eGetEdict,
		eGetExceptionLog,
		eGetFlashMemory,
		eGetLastCompleteConditionDataSectorIndex,
		eGetLed,
		eGetLoadedToolpaths,
		eGetNumberOfLoadedToolpaths,
		eGetOdometers,
		eGetServoPeriod,
		eGetToolpathSectorSize,
		eGetToolpathStatus,
		eLoadFlashRegion,
		eLoadToolpathSector,
		eNewPrintEngine,
		ePause,
		ePoke,
		ePrintSerial,
		eReadEventData,
		eReadEventStatus,
		eReadMaterialEeprom,
		eReset,
		eResetEdict,
		eResetReservedToolpathMemory,
		eResetToolpathMemory,
		eRunToolpath,
		eSaveCalibrationData,
		eSaveHomingWaypoint,
		eSetConditionDataCaptureInterval,
		eSetConditionDataSectorSize,
		eSetEdict,
		eSetEpoch,
		eSetLed,
		eSetNEdict,
		eSetToolpathSectorSize,
		eTemplate,
		eTraceControl,
		eTraceToolpathExecution,
		eWriteFlashMemory,
		eWriteMaterialEeprom,
		eConditionerCalibrateToggle,
		eCalibrate,
		eGetConditionTest,
		eReadHanPic,
		eWriteHanPic,
		eSetLatch,
		eFindHome,
		eFindZHome,
		ePurge,
		eSetCurrentOffsets,
		eReadHeadPic,
		eWriteHeadPic,
		eReadEeprom,
		eWriteEeprom,
		eGetXYZTipOffsets,
		eSetXYZTipOffsets,
		eUpdateMaterials,
		eTortureTest,
		eCalibrateXYZTipOffsets,
		eSaveCalibrateXYZTipOffsets,
		ePutAwayPurge,
		eGetPOST,
		eRunPOST,
		eClearPOST,
		eClearStatusBit,
		eSetStatusBit,
		eGetSystemData,
		eSetSystemData,
		eVerifyEngines,
		eGetConditionDataCaptureParameters,
		eSendEvent,
		eCleanTip,
		/// <summary>
		/// This alias marks the end of the first block, so new commands in that block would move
		/// this bound.
		/// </summary>
		eLast_1_0_46_Command = eCleanTip,
		/// <summary>
		/// Commands from here on are numbered from 500, leaving a gap after the first block.
		/// </summary>
		eFirst_1_0_47_Command = 500,
		eMaintenancePurge,
		eGetCalibrationData,
		eAbort,
		eSpoolLockDetect,
		eSetFilamentSensor,
		eSetChamberLed,
		/// <summary>
		/// If a command is added after eSetChamberLed, this alias must be moved to the new last
		/// member.
		/// </summary>
		eLastCommand = eSetChamberLed,	/* ALWAYS KEEP THIS ONE LAST.  It is used as an end bound. */
		/// <summary>
		/// Stands for a received opcode that is no member above.
		/// </summary>
		eReserved = -1,
	}

	// Trace categories.
	public enum TraceCategory
	{
		/// <summary>
		/// The implicit values are category indexes.
		/// </summary>
		eCommandAll,
		eCommandCompletion,
		eCommandDetails,
		eCommandNames,
		eCommandParameters,
		eEvents,
		eToolpathExecution,
		eCommandExecutionTime,
		eLog,
		eSerial,
		eExceptions,
		eVLIW,
		eIPC,
		eUSB,
		eFlash,
		ePIC,
		eMaterial,
		eStatus,
		eMemoryCheck,
		/// <summary>
		/// eTraceCategoryCount is the count and must stay last.
		/// </summary>
		eTraceCategoryCount
	}
}
