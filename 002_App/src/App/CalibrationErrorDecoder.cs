/*
 * Holds a raw calibration error code together with a mask built from every defined calibration
 * error value, plus private enums for step and scan status flags. Each error value occupies one
 * hex digit in bits 8–11, 12–15 or 16–19, so codes are numbered within a digit field rather than
 * being single bits.
 */
using System;

namespace App
{
    internal sealed class CalibrationErrorDecoder
    {
        /// <summary>
        /// OR of all CalibrationErrorCode values. Every digit 1–F appears in bits 8–15 and 1–9 in
        /// bits 16–19, so the result is 0x000FFF00, covering whole digit fields.
        /// </summary>
        private uint knownCodesMask;
        /// <summary>
        /// Holds the code exactly as passed to the constructor; it is neither masked nor validated.
        /// </summary>
        private uint rawCode;

        public CalibrationErrorDecoder(uint code)
        {
            rawCode = code;
            // Enum.GetValues returns each member once, so the loop ORs every defined code into a
            // mask that starts at zero.
            foreach (CalibrationErrorCode errorCode in Enum.GetValues(typeof(CalibrationErrorCode)))
            {
                knownCodesMask |= (uint)errorCode;
            }
        }

        /// <summary>
        /// Callable only from inside the class; it leaves rawCode and knownCodesMask at zero.
        /// </summary>
        private CalibrationErrorDecoder()
        {
        }

        private enum StepStatus
        {
            Pending = 0x10,
            Done = 0x20
        }

        private enum ScanStatus
        {
            AllFlags = 0x000FFFF3,
            Flag1 = 0x01, // bit 0 
            Flag2 = 0x02, // bit 1 
            Flag3 = 0x04, // bit 2 
        }

        /// <summary>
        /// Values are digit-field codes, not independent bit flags: 0x00000300 is digit 3 of the
        /// bits 8–11 field, and OR-ing two codes from the same field (0x100 | 0x200 = 0x300) yields
        /// a different code.
        /// </summary>
        private enum CalibrationErrorCode
        {
            GenericFailure                                          = 0x00000100,

            BackEdgeofCalibrationBlockNotFound						= 0x00000200,
            NorthSouthTrenchOfAlignmentMarkNotFound					= 0x00000300,

            VicinityMove_N2S_Failed								    = 0x00000400,
            VicinityMove_W2E_Failed									= 0x00000500,
            VicinityMove_S2N_Failed									= 0x00000600,
            VicinityMove_E2W_Failed									= 0x00000700,

            RefinedMove_N2S_Failed								    = 0x00000800,
            RefinedMove_W2E_Failed									= 0x00000900,
            RefinedMove_S2N_Failed									= 0x00000A00,
            RefinedMove_E2W_Failed									= 0x00000B00,

            GrossScan_N2S_Failed								    = 0x00000C00,
            GrossScan_W2E_Failed									= 0x00000D00,
            GrossScan_S2N_Failed									= 0x00000E00,
            GrossScan_E2W_Failed									= 0x00000F00,
            
            RefinedScan_N2S_Failed								    = 0x00001000,
            RefinedScan_W2E_Failed									= 0x00002000,
            RefinedScan_S2N_Failed									= 0x00003000,
            RefinedScan_E2W_Failed									= 0x00004000,
			MaxRetryExceededInDoRefinedScan						    = 0x00005000,

            Timeout_SetWaypointInMiddleOfFeature					= 0x00006000,
            Timeout_ScratchPad2_manifest_SaveZWaypointRightHere     = 0x00007000,

            Timeout_SaveIterationFailed                             = 0x00008000,

            PossibleBadAlignmentBlock											
                                                                    = 0x00009000,
            ZCalTimeoutInInitialVLIW								= 0x0000A000,
            ZCalExcessiveFollowingErrorInRamp1						= 0x0000B000,
            ZCalTimeoutInRamp1										= 0x0000C000,
            ZCalExcessiveFollowingErrorInRamp2						= 0x0000D000,
            ZCalTimeoutInReposition									= 0x0000E000,
            ZCalExcessiveFollowingErrorInReposition					= 0x0000F000,

            MaximumTravelBeforeTipDropDetect_N2S					= 0x00010000,
            MaximumTravelBeforeTipDropDetect_W2E					= 0x00020000,
            MaximumTravelBeforeTipDropDetect_S2N					= 0x00030000,
            MaximumTravelBeforeTipDropDetect_E2W					= 0x00040000,

            ErroredTrenchCoordinate_T1								= 0x00050000,
            ErroredTrenchCoordinate_T2								= 0x00060000,
            MaximumTravelBeforeTipDropDetect_T2west					= 0x00070000,
            MaximumTravelBeforeTipDropDetect_T2south				= 0x00080000,
            MaximumTravelBeforeTipDropDetect_T2east					= 0x00090000,
        }
    }
}
