/*
 * Maps numeric printer status codes to PrinterCodeInformation records. Each record pairs a code
 * with resource-text guidance, a severity, a boolean flag and a required action. A single lazily
 * created instance builds the whole table once, in its private constructor, through
 * InitPrinterCodeInfo; after that, GetInfo only reads from it. A lookup for a code that was never
 * registered does not throw to the caller: GetInfo writes a trace line and returns a generic
 * record with Unknown severity that points the user to the service provider. Nothing in the class
 * adds, removes or replaces entries after construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Solo.PrinterUI.UIServiceLayer.Properties;

namespace Solo.PrinterUI.UIServiceLayer
{
    /// <summary>
    /// Callers reach the table only through Instance, because the constructor is private. There is
    /// no way to build a second table or to reload the existing one.
    /// </summary>
    public class PrinterCodes
    {
        /// <summary>
        /// Keyed by printer code, and each value is built with a code argument equal to its key.
        /// InitPrinterCodeInfo fills it once and it is only read afterwards, so its contents stay
        /// the same for the life of the shared instance.
        /// </summary>
        private Dictionary<int, PrinterCodeInformation> codes;

        /// <summary>
        /// The one shared object. It stays null until Instance is first read.
        /// </summary>
        private static PrinterCodes _instance; 
        /// <summary>
        /// Lazy accessor. The first read runs the private constructor, which fills the whole table,
        /// and later reads return that same object. If construction throws, for example from a
        /// duplicate key in InitPrinterCodeInfo, the assignment below never happens, _instance
        /// stays null, and the next read tries to build the table again.
        /// </summary>
        public static PrinterCodes Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrinterCodes();
                }
                return _instance; 
            }
        } 
                 

        /// <summary>
        /// Builds the full table before the object is handed out, so the object that Instance
        /// returns already holds every entry GetInfo can find.
        /// </summary>
        private PrinterCodes()
        {
            InitPrinterCodeInfo();        
        }       

        /// <summary>
        /// Returns the record registered for printerCode, or a fallback record when the code is
        /// unknown. For example, GetInfo(2019) returns the entry with the install-modeling-base
        /// text, Error severity and the Substrate action. GetInfo(504) falls in the gap between 503
        /// and 505, so it drops into the catch block and returns the generic call-service record.
        /// </summary>
        public PrinterCodeInformation GetInfo(int printerCode)
        {
            try
            {
                // The Dictionary indexer throws KeyNotFoundException for a missing key instead of
                // returning null, and that exception is what switches the method to the fallback
                // below. An int key cannot be null, so a missing key is the only failing case
                // here.
                return codes[printerCode];
            }
            catch (Exception e)
            {
                // Each miss writes the code and the exception message to the trace listeners.
                // Repeated queries for the same unknown code therefore produce repeated trace
                // lines.
                System.Diagnostics.Trace.WriteLine(string.Format("** MojoControlPanel, PrinterCodeInformation, code {0} not in set of codes. Exception message: {1}", printerCode, e.Message));
                // A new fallback is built on every miss and is not stored in codes, so two calls
                // for the same unknown code return two distinct objects and the table never grows.
                // It carries the requested code, the call-service text, Unknown severity, the flag
                // set to true and NoAction. No registered entry uses Unknown, so this severity
                // marks an unrecognized code.
                return new PrinterCodeInformation(printerCode, Resources.CallServiceProvider, CodeSeverities.Unknown, true, RequiredActions.NoAction);
            }
        }
        
        /// <summary>
        /// Builds the table in three commented groups, but a line's group does not decide its
        /// severity. Severity comes only from the CodeSeverities argument, and several lines in the
        /// error group pass Fault or PauseWarning. Dictionary.Add throws ArgumentException on a
        /// repeated key, so each code may appear once; a duplicate aborts construction and the
        /// exception surfaces from the Instance getter. The order of the Add calls does not matter
        /// to GetInfo, which looks up by key only. Calls pass either five arguments or six, where
        /// the sixth-form call puts a second resource string after the first text.
        /// </summary>
        private void InitPrinterCodeInfo()
        {
            // populate faults
            codes = new Dictionary<int, PrinterCodeInformation>();

            // Codes 8 through 63 form one contiguous fault block. Codes 0 through 7 and 64 through
            // 99 are not registered and reach the fallback in GetInfo.
            codes.Add(8, new PrinterCodeInformation(8, Resources.DoorOpenDuringBuild, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(9, new PrinterCodeInformation(9, Resources.TopOpenDuringBuild, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // In this six-argument call, the first string is the shared call-service text and the
            // second names the specific motor, as it does for 11 and 12.
            codes.Add(10, new PrinterCodeInformation(10, Resources.CallServiceProvider, Resources.FaultUMotorPositionLost, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(11, new PrinterCodeInformation(11, Resources.CallServiceProvider, Resources.FaultVMotorPositionLost, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(12, new PrinterCodeInformation(12, Resources.CallServiceProvider, Resources.FaultZMotorPositionLost, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // The material-related faults 13, 14, 18, 19, 22, 23, 31 and 32 pass
            // RequiredActions.CoverOpen, while the call-service faults around them pass NoAction.
            codes.Add(13, new PrinterCodeInformation(13, Resources.PrinterTextOutOfPartMaterial, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(14, new PrinterCodeInformation(14, Resources.PrinterTextOutOfSupportMaterial, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            // Codes 15, 16, 17, 20, 21 and 24 through 30 share the call-service text with NoAction
            // and no second string, so only the code separates them.
            codes.Add(15, new PrinterCodeInformation(15, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(16, new PrinterCodeInformation(16, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(17, new PrinterCodeInformation(17, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(18, new PrinterCodeInformation(18, Resources.PrinterTextOutOfPartMaterial, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(19, new PrinterCodeInformation(19, Resources.PrinterTextOutOfSupportMaterial, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(20, new PrinterCodeInformation(20, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(21, new PrinterCodeInformation(21, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // Codes 22 and 23 reuse the out-of-material texts but add a heater-specific second
            // string. Codes 31 and 32 below do the same with temperature strings.
            codes.Add(22, new PrinterCodeInformation(22, Resources.PrinterTextOutOfPartMaterial, Resources.FaultModelHeater, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(23, new PrinterCodeInformation(23, Resources.PrinterTextOutOfSupportMaterial, Resources.FaultSupportHeater, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(24, new PrinterCodeInformation(24, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(25, new PrinterCodeInformation(25, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(26, new PrinterCodeInformation(26, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(27, new PrinterCodeInformation(27, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(28, new PrinterCodeInformation(28, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(29, new PrinterCodeInformation(29, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(30, new PrinterCodeInformation(30, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(31, new PrinterCodeInformation(31, Resources.PrinterTextOutOfPartMaterial, Resources.FaultModelTemperature, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(32, new PrinterCodeInformation(32, Resources.PrinterTextOutOfSupportMaterial, Resources.FaultSupportTemperature, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            // Codes 33 through 50 are eighteen consecutive call-service faults whose arguments are
            // identical apart from the code.
            codes.Add(33, new PrinterCodeInformation(33, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(34, new PrinterCodeInformation(34, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(35, new PrinterCodeInformation(35, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(36, new PrinterCodeInformation(36, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(37, new PrinterCodeInformation(37, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(38, new PrinterCodeInformation(38, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(39, new PrinterCodeInformation(39, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(40, new PrinterCodeInformation(40, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(41, new PrinterCodeInformation(41, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(42, new PrinterCodeInformation(42, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(43, new PrinterCodeInformation(43, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(44, new PrinterCodeInformation(44, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(45, new PrinterCodeInformation(45, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(46, new PrinterCodeInformation(46, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(47, new PrinterCodeInformation(47, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(48, new PrinterCodeInformation(48, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(49, new PrinterCodeInformation(49, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(50, new PrinterCodeInformation(50, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // Code 51 pairs the power-cycle text with a printer-control second string. It is the
            // only entry between 8 and 63 that uses the power-cycle text.
            codes.Add(51, new PrinterCodeInformation(51, Resources.CyclePower, Resources.FaultPrinterControl, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // Codes 52 through 57 alternate part and support out-of-material text as 13 and 14 do,
            // yet pass NoAction. The action is therefore set per entry and cannot be inferred from
            // the text.
            codes.Add(52, new PrinterCodeInformation(52, Resources.PrinterTextOutOfPartMaterial, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(53, new PrinterCodeInformation(53, Resources.PrinterTextOutOfSupportMaterial, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(54, new PrinterCodeInformation(54, Resources.PrinterTextOutOfPartMaterial, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(55, new PrinterCodeInformation(55, Resources.PrinterTextOutOfSupportMaterial, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(56, new PrinterCodeInformation(56, Resources.PrinterTextOutOfPartMaterial, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(57, new PrinterCodeInformation(57, Resources.PrinterTextOutOfSupportMaterial, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // Codes 58 through 63 close the first fault block with the call-service text and
            // NoAction.
            codes.Add(58, new PrinterCodeInformation(58, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(59, new PrinterCodeInformation(59, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(60, new PrinterCodeInformation(60, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(61, new PrinterCodeInformation(61, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(62, new PrinterCodeInformation(62, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(63, new PrinterCodeInformation(63, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // A second fault block runs from 1000 through 1014 with no gaps. Codes 1015 through
            // 1999 are not registered.
            codes.Add(1000, new PrinterCodeInformation(1000, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1001, new PrinterCodeInformation(1001, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1002, new PrinterCodeInformation(1002, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // Codes 1003 and 1004 are the only entries in the fault group that pass
            // RequiredActions.Substrate. Their two first texts reappear with Substrate at 2019 and
            // 2020 in the error group.
            codes.Add(1003, new PrinterCodeInformation(1003, Resources.InstallModelingBase, CodeSeverities.Fault, true, RequiredActions.Substrate));
            codes.Add(1004, new PrinterCodeInformation(1004, Resources.ReplaceModelingBase, CodeSeverities.Fault, true, RequiredActions.Substrate));
            // Codes 1005 through 1009, 1013 and 1014 share the power-cycle text with no second
            // string.
            codes.Add(1005, new PrinterCodeInformation(1005, Resources.CyclePower, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1006, new PrinterCodeInformation(1006, Resources.CyclePower, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1007, new PrinterCodeInformation(1007, Resources.CyclePower, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1008, new PrinterCodeInformation(1008, Resources.CyclePower, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1009, new PrinterCodeInformation(1009, Resources.CyclePower, CodeSeverities.Fault, true, RequiredActions.NoAction));
            // Codes 1010 and 1011 are the only entries in the 1000 block that pass CoverOpen.
            codes.Add(1010, new PrinterCodeInformation(1010, Resources.PrinterTextOutOfPartMaterial, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(1011, new PrinterCodeInformation(1011, Resources.PrinterTextOutOfSupportMaterial, CodeSeverities.Fault, true, RequiredActions.CoverOpen));
            codes.Add(1012, new PrinterCodeInformation(1012, Resources.CallServiceProvider, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1013, new PrinterCodeInformation(1013, Resources.CyclePower, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(1014, new PrinterCodeInformation(1014, Resources.CyclePower, CodeSeverities.Fault, true, RequiredActions.NoAction));

            // populate warnings
            codes.Add(100, new PrinterCodeInformation(100, Resources.SeeTroubleshooting, Resources.WarningGantryLost, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            // Warnings 100 through 153 are contiguous, and all pass PauseWarning with the
            // troubleshooting text. Some add a second string naming the condition; others, such as
            // 110 and 111, pass none. Codes 154 through 499 are not registered.
            codes.Add(101, new PrinterCodeInformation(101, Resources.SeeTroubleshooting, Resources.WarningGantryLost, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(102, new PrinterCodeInformation(102, Resources.SeeTroubleshooting, Resources.WarningZMotorLost, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(103, new PrinterCodeInformation(103, Resources.SeeTroubleshooting, Resources.WarningModelFollowingError, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(104, new PrinterCodeInformation(104, Resources.SeeTroubleshooting, Resources.WarningSupportFollowingError, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(105, new PrinterCodeInformation(105, Resources.SeeTroubleshooting, Resources.WarningGantryCurrent, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            // Several codes share one second string, such as 100 with 101 and 105 with 106. A
            // caller cannot recover the code from the strings alone; only the code argument tells
            // these entries apart.
            codes.Add(106, new PrinterCodeInformation(106, Resources.SeeTroubleshooting, Resources.WarningGantryCurrent, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(107, new PrinterCodeInformation(107, Resources.SeeTroubleshooting, Resources.WarningZMotorCurrent, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(108, new PrinterCodeInformation(108, Resources.SeeTroubleshooting, Resources.WarningModelEngineCurrent, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(109, new PrinterCodeInformation(109, Resources.SeeTroubleshooting, Resources.WarningSupportEngineCurrent, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(110, new PrinterCodeInformation(110, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(111, new PrinterCodeInformation(111, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(112, new PrinterCodeInformation(112, Resources.SeeTroubleshooting, Resources.WarningModelTempCurrent, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(113, new PrinterCodeInformation(113, Resources.SeeTroubleshooting, Resources.WarningSupportTempCurrent, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(114, new PrinterCodeInformation(114, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(115, new PrinterCodeInformation(115, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(116, new PrinterCodeInformation(116, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(117, new PrinterCodeInformation(117, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(118, new PrinterCodeInformation(118, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(119, new PrinterCodeInformation(119, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(120, new PrinterCodeInformation(120, Resources.SeeTroubleshooting, Resources.WarningOvenTemp, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(121, new PrinterCodeInformation(121, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(122, new PrinterCodeInformation(122, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            // Codes 123 through 140 are a run of eighteen codes with the same low-voltage second
            // string.
            codes.Add(123, new PrinterCodeInformation(123, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(124, new PrinterCodeInformation(124, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(125, new PrinterCodeInformation(125, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(126, new PrinterCodeInformation(126, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(127, new PrinterCodeInformation(127, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(128, new PrinterCodeInformation(128, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(129, new PrinterCodeInformation(129, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(130, new PrinterCodeInformation(130, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(131, new PrinterCodeInformation(131, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(132, new PrinterCodeInformation(132, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(133, new PrinterCodeInformation(133, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(134, new PrinterCodeInformation(134, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(135, new PrinterCodeInformation(135, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(136, new PrinterCodeInformation(136, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(137, new PrinterCodeInformation(137, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(138, new PrinterCodeInformation(138, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(139, new PrinterCodeInformation(139, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(140, new PrinterCodeInformation(140, Resources.SeeTroubleshooting, Resources.WarningLowVoltages, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(141, new PrinterCodeInformation(141, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(142, new PrinterCodeInformation(142, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(143, new PrinterCodeInformation(143, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(144, new PrinterCodeInformation(144, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(145, new PrinterCodeInformation(145, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(146, new PrinterCodeInformation(146, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(147, new PrinterCodeInformation(147, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            // Code 148 is the only entry from 141 to 153 that carries a second string.
            codes.Add(148, new PrinterCodeInformation(148, Resources.SeeTroubleshooting, Resources.WarningHeadFanCurrentLow, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(149, new PrinterCodeInformation(149, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(150, new PrinterCodeInformation(150, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(151, new PrinterCodeInformation(151, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(152, new PrinterCodeInformation(152, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(153, new PrinterCodeInformation(153, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            // Code 500 is the only registered entry that passes false for the boolean argument;
            // every other Add call and the GetInfo fallback pass true. It also uses the user-pause
            // text rather than the troubleshooting text.
            codes.Add(500, new PrinterCodeInformation(500, Resources.UserPause, CodeSeverities.PauseWarning, false, RequiredActions.NoAction));
            // Codes 501 and 502 mirror the out-of-material faults, with the same first texts and
            // CoverOpen. They differ in passing PauseWarning severity and their own second
            // strings.
            codes.Add(501, new PrinterCodeInformation(501, Resources.PrinterTextOutOfPartMaterial, Resources.WarningOutOfModel, CodeSeverities.PauseWarning, true, RequiredActions.CoverOpen));
            codes.Add(502, new PrinterCodeInformation(502, Resources.PrinterTextOutOfSupportMaterial, Resources.WarningOutOfSupport, CodeSeverities.PauseWarning, true, RequiredActions.CoverOpen));
            codes.Add(503, new PrinterCodeInformation(503, Resources.SeeTroubleshooting, Resources.WarningLossOfCommands, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            // Code 504 is skipped, so a lookup for it goes to the fallback. Codes 505 through 507
            // complete this block, and 508 through 999 are not registered.
            codes.Add(505, new PrinterCodeInformation(505, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(506, new PrinterCodeInformation(506, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(507, new PrinterCodeInformation(507, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));

            // populate errors
            codes.Add(2000, new PrinterCodeInformation(2000, Resources.SeeTroubleshooting, Resources.ErrorMoveCompiler, CodeSeverities.Error, true, RequiredActions.NoAction));
            // The error group begins at 2000 on the line above and runs without gaps to 2045.
            // Codes 2001 and 2009 are the only entries that use the power-and-USB text.
            codes.Add(2001, new PrinterCodeInformation(2001, Resources.CheckPowerAndUSB, Resources.ErrorNotConnected, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2002, new PrinterCodeInformation(2002, Resources.SeeTroubleshooting, Resources.ErrorFileNotFound, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2003, new PrinterCodeInformation(2003, Resources.SeeTroubleshooting, Resources.ErrorDiskFull, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2004, new PrinterCodeInformation(2004, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2005, new PrinterCodeInformation(2005, Resources.ErrorCodeDoorOpen, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2006, new PrinterCodeInformation(2006, Resources.ErrorCodeTopOpen, CodeSeverities.Error, true, RequiredActions.NoAction));
            // Codes 2007, 2008, 2026, 2027, 2032 and 2033 reuse the out-of-material texts yet pass
            // NoAction. This differs from the CoverOpen entries in the fault group and at 501 and
            // 502.
            codes.Add(2007, new PrinterCodeInformation(2007, Resources.PrinterTextOutOfPartMaterial, Resources.ErrorModelEngineMissing, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2008, new PrinterCodeInformation(2008, Resources.PrinterTextOutOfSupportMaterial, Resources.ErrorSupportEngineMissing, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2009, new PrinterCodeInformation(2009, Resources.CheckPowerAndUSB, Resources.ErrorNoResponse, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2010, new PrinterCodeInformation(2010, Resources.CallServiceProvider, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2011, new PrinterCodeInformation(2011, Resources.CallServiceProvider, CodeSeverities.Error, true, RequiredActions.NoAction));
            // Code 2012 is the only entry that uses the part-aborted text.
            codes.Add(2012, new PrinterCodeInformation(2012, Resources.PartAborted, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2013, new PrinterCodeInformation(2013, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2014, new PrinterCodeInformation(2014, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2015, new PrinterCodeInformation(2015, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2016, new PrinterCodeInformation(2016, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2017, new PrinterCodeInformation(2017, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2018, new PrinterCodeInformation(2018, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            // Codes 2019 and 2020 pass Substrate with the same first texts as 1003 and 1004,
            // adding base-specific second strings. They are the only error-group entries with an
            // action other than NoAction.
            codes.Add(2019, new PrinterCodeInformation(2019, Resources.InstallModelingBase, Resources.ErrorBaseMissing, CodeSeverities.Error, true, RequiredActions.Substrate));
            codes.Add(2020, new PrinterCodeInformation(2020, Resources.ReplaceModelingBase, Resources.ErrorBaseNotLevel, CodeSeverities.Error, true, RequiredActions.Substrate));
            codes.Add(2021, new PrinterCodeInformation(2021, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2022, new PrinterCodeInformation(2022, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2023, new PrinterCodeInformation(2023, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2024, new PrinterCodeInformation(2024, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2025, new PrinterCodeInformation(2025, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2026, new PrinterCodeInformation(2026, Resources.PrinterTextOutOfPartMaterial, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2027, new PrinterCodeInformation(2027, Resources.PrinterTextOutOfSupportMaterial, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2028, new PrinterCodeInformation(2028, Resources.SeeTroubleshooting, Resources.ErrorHomingFailed, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2029, new PrinterCodeInformation(2029, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2030, new PrinterCodeInformation(2030, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2031, new PrinterCodeInformation(2031, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2032, new PrinterCodeInformation(2032, Resources.PrinterTextOutOfPartMaterial, Resources.ErrorModelNotHeating, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2033, new PrinterCodeInformation(2033, Resources.PrinterTextOutOfSupportMaterial, Resources.ErrorSupportNotHeating, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2034, new PrinterCodeInformation(2034, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2035, new PrinterCodeInformation(2035, Resources.SeeTroubleshooting, Resources.ErrorCalibrationTimedOut, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2036, new PrinterCodeInformation(2036, Resources.SeeTroubleshooting, CodeSeverities.Error, true, RequiredActions.NoAction));
            // Codes 2037 and 2045 share the troubleshooting text but have different second
            // strings, so only the code and that second string tell them apart.
            codes.Add(2037, new PrinterCodeInformation(2037, Resources.SeeTroubleshooting, Resources.ErrorFWNewerThanPC, CodeSeverities.Error, true, RequiredActions.NoAction));
            // Although it sits in the error group, 2038 passes Fault severity, and 2039 through
            // 2042 below pass PauseWarning. A caller reading the severity gets what these
            // arguments say, not what the group heading says.
            codes.Add(2038, new PrinterCodeInformation(2038, Resources.CallServiceProvider, Resources.ErrorFaultWhileDisconnected, CodeSeverities.Fault, true, RequiredActions.NoAction));
            codes.Add(2039, new PrinterCodeInformation(2039, Resources.SeeTroubleshooting, Resources.ErrorPauseWhileDisconnected, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(2040, new PrinterCodeInformation(2040, Resources.SeeTroubleshooting, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(2041, new PrinterCodeInformation(2041, Resources.SeeTroubleshooting, Resources.ErrorTipCalFailedModel, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            codes.Add(2042, new PrinterCodeInformation(2042, Resources.SeeTroubleshooting, Resources.ErrorTipCalFailedSupport, CodeSeverities.PauseWarning, true, RequiredActions.NoAction));
            // Codes 2043 and 2044 are the only entries whose first string is a locked-material
            // text, each paired with a spool-locked second string.
            codes.Add(2043, new PrinterCodeInformation(2043, Resources.ErrorCodePartMaterialLocked, Resources.ErrorModelSpoolLocked, CodeSeverities.Error, true, RequiredActions.NoAction));
            codes.Add(2044, new PrinterCodeInformation(2044, Resources.ErrorCodeSupportMaterialLocked, Resources.ErrorSupportSpoolLocked, CodeSeverities.Error, true, RequiredActions.NoAction));
            // Code 2045 is the highest registered code. GetInfo(2046), or any code above 2045,
            // writes a trace line and returns the fallback record.
            codes.Add(2045, new PrinterCodeInformation(2045, Resources.SeeTroubleshooting, Resources.ErrorFWOlderThanPC, CodeSeverities.Error, true, RequiredActions.NoAction));
        }
    }
}
