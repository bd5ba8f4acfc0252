/*
 * Three controller items, each derived from ControllerBase, hold the parameters for one motion,
 * compile or build step and report where that step stands. Each item keeps a private state value
 * (motionState, compileState or buildState) and derives CanStart, CanStop and CanPause from it,
 * plus CanResume for the compile and build items, all read under the shared SyncLock. CanStart
 * also acts as the edit lock. In an idle state it mirrors base IsActive, so guarded setters throw
 * ApplicationException once the item has been switched active or its state leaves the idle set.
 * Activation through each IsActive setter is checked against the state and, for compile and build
 * items, against a required name, so callers set parameters first and activate last.
 */
using System;
using System.Diagnostics;

namespace App
{
    #region public class MotionItem : ControllerBase, IMotionAxes
    /// <summary>
    /// This class represents a motion item, which is something that causes motion to occur.
    /// </summary>
    public sealed partial class MotionItem : ControllerBase, IMotionAxes
    {
        #region public constructors
        /// <summary>
        /// Constructs a new motion item instance.
        /// </summary>
        /// <param name="machineState">The machine state</param>
        /// <param name="printSettings">The print settings</param>
        /// <param name="channelSettings">The channel settings</param>
        /// <param name="machineSettings">The machine settings</param>
        public MotionItem(
            IMachineState machineState,
            IPrintSettings printSettings,
            IChannelSettings channelSettings,
            IMachineSettings machineSettings
        )
        {
            // The item starts in the XY mode. Each of the five axis setters below overwrites
            // mode_, so the mode always names the axis group of whichever of them was assigned
            // last.
            mode_ = SoloController.MotionAxes.eXYAxes;
            // Save values for later use
            machineState_ = machineState;
            // Both references are stored as given, with no null check or copy, so a null argument
            // is kept and only fails later if something dereferences it.
            machineSettings_ = machineSettings;
            // The print and channel settings are not kept as fields. They are handed to a new
            // ProcessRunner created per item, and that runner backs the twelve properties from
            // Acceleration through SettleTime.
            motionSettings_ = new ProcessRunner(printSettings, channelSettings);
        }
        #endregion public constructors

        #region public properties
        /// <summary>
        /// The x start value.
        /// </summary>
        public double XStart2
        {
            // This value has a getter only. It reads xStart2_ inside SyncLock, so the read is
            // ordered with any write made under the same lock.
            get 
            {
                lock (SyncLock)
                {
                    return xStart2_;
                }
            }
        }

        /// <summary>
        /// The x end value.
        /// </summary>
        public double XEnd2
        {
            // This getter is read-only and uses the same locked read as XStart2.
            get 
            {
                lock (SyncLock)
                {
                    return xEnd2_;
                }
            }
        }

        /// <summary>
        /// The x speed value.
        /// </summary>
        public double XSpeed2
        {
            // This getter returns the stored x speed under SyncLock. No setter exists on this
            // property.
            get 
            {
                lock (SyncLock)
                {
                    return xSpeed2_;
                }
            }
        }

        /// <summary>
        /// The y start value.
        /// </summary>
        public double YStart2
        {
            // This getter is read-only. The y values have no individual setters and share only the
            // combined XYSpeed2 setter.
            get
            {
                lock (SyncLock)
                {
                    return yStart2_;
                }
            }
        }

        /// <summary>
        /// The y end value.
        /// </summary>
        public double YEnd2
        {
            // This getter returns yEnd2_ under SyncLock, in the same pattern as the other
            // read-only axis values.
            get
            {
                lock (SyncLock)
                {
                    return yEnd2_;
                }
            }
        }

        /// <summary>
        /// The x and y speed value.
        /// </summary>
        public double XYSpeed2
        {
            // This getter returns the combined speed that the setter below stores.
            get
            {
                lock (SyncLock)
                {
                    return xySpeed2_;
                }
            }
            // Setting the combined speed also selects the XY axes. Example: with motionState
            // Inactive and IsActive false, assigning 50 stores 50 and sets mode_ to eXYAxes. After
            // IsActive is set true, CanStart is true and the same assignment throws before either
            // field changes.
            set 
            {
                lock (SyncLock)
                {
                    // The check runs inside the lock, so a state or activation change made by
                    // another thread under SyncLock cannot slip in between the test and the
                    // assignment.
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    xySpeed2_ = value;
                    // The mode is assigned after the value, and both happen only when the guard
                    // passed, so a rejected call changes neither field.
                    mode_ = SoloController.MotionAxes.eXYAxes;
                }
            }
        }

        /// <summary>
        /// The z start value.
        /// </summary>
        public double ZStart2
        {
            // This getter returns the z start value stored by the setter below.
            get
            {
                lock (SyncLock)
                {
                    return zStart2_;
                }
            }
            // Assigning the z start selects the Z axis. ZSpeed2 selects the same mode, so setting
            // both, in either order, leaves mode_ at eZAxis.
            set 
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    // The value is stored as given. No range or sign check is applied before it is
                    // saved.
                    zStart2_ = value;
                    mode_ = SoloController.MotionAxes.eZAxis;
                }
            }
        }

        /// <summary>
        /// The z speed value.
        /// </summary>
        public double ZSpeed2
        {
            // This getter reads the z speed under the lock, like the other axis getters.
            get
            {
                lock (SyncLock)
                {
                    return zSpeed2_;
                }
            }
            // This setter uses the same guard as ZStart2. Example: set ZStart2, then ZSpeed2, then
            // P1Position2 while idle, and mode_ ends at eP1Axis, because the last axis setter
            // wins.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    zSpeed2_ = value;
                    // The mode is set again even when it is already eZAxis, so the call order
                    // among Z setters does not matter.
                    mode_ = SoloController.MotionAxes.eZAxis;
                }
            }
        }

        /// <summary>
        /// The p1 position.
        /// </summary>
        public double P1Position2
        {
            // This getter returns the p1 position stored by the setter below.
            get
            {
                lock (SyncLock)
                {
                    return p1Position2_;
                }
            }
            // Assigning the p1 position switches the mode to the P1 axis, replacing any XY or Z
            // mode chosen earlier.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    p1Position2_ = value;
                    // The mode is reassigned only after a successful store.
                    mode_ = SoloController.MotionAxes.eP1Axis;
                }
            }
        }

        /// <summary>
        /// The p2 position.
        /// </summary>
        public double P2Position2
        {
            // This getter returns the p2 position stored by the setter below.
            get
            {
                lock (SyncLock)
                {
                    return p2Position2_;
                }
            }
            // This setter mirrors P1Position2 but selects the P2 axis. Assigning P1 and then P2
            // leaves mode_ at eP2Axis.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    p2Position2_ = value;
                    // This is the last of the five mode-changing setters. The runner-backed
                    // properties that follow do not touch mode_.
                    mode_ = SoloController.MotionAxes.eP2Axis;
                }
            }
        }

        /// <summary>
        /// The acceleration.
        /// </summary>
        public double Acceleration
        {
            // Acceleration has no field of its own. It reads and writes BedTemperatureOverride on
            // the per-item ProcessRunner, and each property below maps in the same way onto a
            // differently named override on that runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.BedTemperatureOverride;
                }
            }
            // This setter uses the same CanStart guard as the axis setters. The value is passed to
            // the runner without a range check, and mode_ is left unchanged.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.BedTemperatureOverride = value;
                }
            }
        }

        /// <summary>
        /// The deceleration.
        /// </summary>
        public double Deceleration
        {
            // This getter reads NozzleTemperatureOverride from the runner under SyncLock.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.NozzleTemperatureOverride;
                }
            }
            // This setter is guarded by CanStart. Because the store goes through the runner, the
            // value lives only in motionSettings_ and has no copy on this item.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.NozzleTemperatureOverride = value;
                }
            }
        }

        /// <summary>
        /// The jerk in value.
        /// </summary>
        public double JerkIn
        {
            // This getter reads FanSpeedOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.FanSpeedOverride;
                }
            }
            // This setter is blocked while CanStart is true, that is, while the item is active or
            // its state is outside Inactive, Complete and Failed.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.FanSpeedOverride = value;
                }
            }
        }

        /// <summary>
        /// The jerk out value.
        /// </summary>
        public double JerkOut
        {
            // This getter reads MotionSpeedOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.MotionSpeedOverride;
                }
            }
            // This setter is guarded like the others, and its value lands in MotionSpeedOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.MotionSpeedOverride = value;
                }
            }
        }

        /// <summary>
        /// The smoothing value.
        /// </summary>
        public double Smoothing
        {
            // This getter reads ExposureTimeOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.ExposureTimeOverride;
                }
            }
            // This setter uses the same edit lock. The value is written to ExposureTimeOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.ExposureTimeOverride = value;
                }
            }
        }

        /// <summary>
        /// The backlash value.
        /// </summary>
        public double Backlash
        {
            // This getter reads LiftDistanceOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.LiftDistanceOverride;
                }
            }
            // This setter is guarded by CanStart, and its value is written to
            // LiftDistanceOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.LiftDistanceOverride = value;
                }
            }
        }

        /// <summary>
        /// The tolerance value.
        /// </summary>
        public double Tolerance
        {
            // This getter reads LiftSpeedOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.LiftSpeedOverride;
                }
            }
            // This setter is guarded by CanStart, and its value is written to LiftSpeedOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.LiftSpeedOverride = value;
                }
            }
        }

        /// <summary>
        /// The timeout value.
        /// </summary>
        public double Timeout
        {
            // This getter reads RetractSpeedOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.RetractSpeedOverride;
                }
            }
            // This setter is guarded by CanStart, and its value is written to
            // RetractSpeedOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.RetractSpeedOverride = value;
                }
            }
        }

        /// <summary>
        /// The dwell value.
        /// </summary>
        public double Dwell
        {
            // This getter reads DwellTimeOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.DwellTimeOverride;
                }
            }
            // This setter is guarded by CanStart, and its value is written to DwellTimeOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(
                                                        c_ChangeSettingsWhileMotioningMsg
                                                        );
                    }
                    motionSettings_.DwellTimeOverride = value;
                }
            }
        }

        /// <summary>
        /// The retract distance.
        /// </summary>
        public double RetractDistance
        {
            // This getter reads RetractDistanceOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.RetractDistanceOverride;
                }
            }
            // This setter is guarded by CanStart, and its value is written to
            // RetractDistanceOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException( 
                                                        c_ChangeSettingsWhileMotioningMsg 
                                                        );
                    }
                    motionSettings_.RetractDistanceOverride = value;
                }
            }
        }

        /// <summary>
        /// The home offset.
        /// </summary>
        public double HomeOffset
        {
            // This getter reads LayerOffsetOverride on the runner.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.LayerOffsetOverride;
                }
            }
            // This setter is guarded by CanStart, and its value is written to LayerOffsetOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException( 
                                                        c_ChangeSettingsWhileMotioningMsg 
                                                        );
                    }
                    motionSettings_.LayerOffsetOverride = value;
                }
            }
        }

        /// <summary>
        /// The settle time.
        /// </summary>
        public double SettleTime
        {
            // This getter reads SettleTimeOverride on the runner, the last of the twelve
            // runner-backed values.
            get
            {
                lock (SyncLock)
                {
                    return motionSettings_.SettleTimeOverride;
                }
            }
            // This setter is guarded by CanStart, and its value is written to SettleTimeOverride.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException( 
                                                        c_ChangeSettingsWhileMotioningMsg 
                                                        );
                    }
                    motionSettings_.SettleTimeOverride = value;
                }
            }
        }

        /// <summary>
        /// Returns whether a command is still being processed.
        /// </summary>
        public override bool CanStart
        {
            get
            {
                // The result starts true, so any state outside the idle set counts as in progress.
                // Example: Inactive with IsActive false gives false, and Inactive with IsActive
                // true gives true.
                bool result = true;
                lock (SyncLock)
                {
                    // Only these states are idle. Inactive is before the item ran, and Complete
                    // and Failed are after. Any other motion state keeps CanStart true, whatever
                    // IsActive says.
                    if  (
                            (motionState == SoloController.MotionItemState.Inactive) ||
                            (motionState == SoloController.MotionItemState.Complete) ||
                            (motionState == SoloController.MotionItemState.Failed)
                        )
                    {
                        // In an idle state the answer follows base.IsActive. An item that has been
                        // activated but whose state is still Inactive therefore already blocks
                        // every guarded setter.
                        result = base.IsActive;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether the command is complete.
        /// </summary>
        public override bool CanStop
        {
            // This getter maps only the Complete state to true. Failed is reported through
            // CanPause, and every other state gives false.
            get
            {
                bool result = false;
                lock (SyncLock)
                {
                    if (motionState == SoloController.MotionItemState.Complete)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether the command failed.
        /// </summary>
        public override bool CanPause 
        {
            // This getter is true only in the Failed state. Complete and in-progress states both
            // give false.
            get
            {
                bool result = false;
                lock (SyncLock)
                {
                    if (motionState == SoloController.MotionItemState.Failed)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Set this command to be active.
        /// </summary>
        public override bool IsActive
        {
            // The getter reads base.IsActive without taking SyncLock, unlike the setter.
            get
            {
                return base.IsActive;
            }
            set
            {
                lock (SyncLock)
                {
                    // Only the inactive-to-active change is checked. Deactivating, or setting true
                    // while already active, always passes. An item can be activated only from
                    // Inactive, so it cannot be run a second time after it left that state.
                    if (
                            !base.IsActive &&
                            value &&
                            (motionState != SoloController.MotionItemState.Inactive)
                        )
                    {
                        // The check runs before base.IsActive is assigned, so a rejected
                        // activation leaves the item inactive.
                        throw new ApplicationException(
                                                        c_CannotActivateAfterAppliedMsg
                                                        );
                    }
                    // This line is reached for every deactivation and for each activation that
                    // passed the check above.
                    base.IsActive = value;
                }
            }
        }
        #endregion public properties

        #region private/protected constructors
        /// <summary>
        /// Private constructor - this prevents the default constructor from being used.
        /// </summary>
        private MotionItem()
        {
        }
        #endregion private/protected constructors
        #region private static const fields
        /// <summary>
        /// A variable that is no value.
        /// </summary>
        private const UInt32 c_NullValue = 0xAAAA;

        /// <summary>
        /// Error message.
        /// </summary>
        private const string c_ChangeSettingsWhileMotioningMsg =
                                "Unable to change settings while motion already in progress.";

        /// <summary>
        /// Error message when activating a command that was already applied.
        /// </summary>
        private static readonly string c_CannotActivateAfterAppliedMsg = ResourceStrings.GetString(4387);
        #endregion private static const fields

        #region private fields, default to null.
        /// <summary>
        /// A new item starts in Inactive, the only state from which IsActive may be switched on.
        /// </summary>
        private SoloController.MotionItemState motionState = SoloController.MotionItemState.Inactive;
        /// <summary>
        /// The machine state is stored from the constructor argument.
        /// </summary>
        private IMachineState machineState_;
        /// <summary>
        /// The machine settings are stored from the constructor argument.
        /// </summary>
        private IMachineSettings machineSettings_;
        /// <summary>
        /// The runner is created per instance in the constructor and holds the values behind the
        /// twelve runner-backed properties.
        /// </summary>
        private ProcessRunner motionSettings_;
        /// <summary>
        /// The fields from xStart2_ through yEnd2_ are exposed through getters only. The fields
        /// from xySpeed2_ onward also have guarded setters that change mode_.
        /// </summary>
        private double xStart2_;
        private double xEnd2_;
        private double xSpeed2_;
        private double yStart2_;
        private double yEnd2_;
        /// <summary>
        /// The combined XY speed is the only XY value with a setter.
        /// </summary>
        private double xySpeed2_;
        private double zStart2_;
        private double zSpeed2_;
        /// <summary>
        /// The p1 and p2 positions each select their own axis mode when assigned.
        /// </summary>
        private double p1Position2_;
        private double p2Position2_;
        /// <summary>
        /// This initializer gives the same value the constructor assigns. The field is later
        /// replaced by the five axis setters, each naming its own axis group.
        /// </summary>
        private SoloController.MotionAxes mode_ = SoloController.MotionAxes.eXYAxes;
        #endregion private fields
    }
    #endregion public class MotionItem : ControllerBase
    #region public class CompileItem : ControllerBase, IFileEntry
    /// <summary>
    /// This class represents the item to compile features
    /// </summary>
    public sealed partial class CompileItem : ControllerBase, IFileEntry
    {
        #region public constructors
        /// <summary>
        /// Constructs a new compile item instance.
        /// </summary>
        /// <param name="machineSettings">The machine settings</param>
        /// <param name="printSettings">The print settings</param>
        /// <param name="channelSettings">The channel settings</param>
        public CompileItem(
            IMachineSettings machineSettings,
            IPrintSettings printSettings,
            IChannelSettings channelSettings
        )
        {
            // Save values for later use
            machineSettings_ = machineSettings;
            // The settings are stored by reference without null checks.
            printSettings_ = printSettings;
            channelSettings_ = channelSettings;
            // create a new worker
            worker_ = new SVICWorker();
            // set its default delegate
            worker_.WorkDelegate = WorkerMethods.CompileChip;
            // The stopwatch is created here but not started.
            compileStopWatch_ = new Stopwatch();
        }
        #endregion public contructors

        #region public properties
        /// <summary>
        /// The output path handled by the worker.
        /// </summary>
        public string OutputPath
        {
            // OutputPath is a view of the worker's PhaseName. The path lives on worker_, not in a
            // field of this item.
            get
            {
                string phaseName = null;
                lock (SyncLock)
                {
                    // The value is copied to a local inside the lock and returned after the lock
                    // is released.
                    phaseName = worker_.PhaseName;
                }
                return phaseName;
            }
            // This setter is allowed only while CanStart is false, that is, in an idle compile
            // state while not active. It must be set before activation, because IsActive refuses a
            // null or empty path.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(c_ChangePhaseMsg);
                    }
                    // The value is passed to the worker as given. Null and empty are accepted here
                    // and only rejected at activation.
                    worker_.PhaseName = value;
                }
            }
        }

        /// <summary>
        /// The source text resolved by the worker.
        /// </summary>
        public string SourceText
        {
            // This property is read-only. It returns the worker's ResolvedPhaseName, and this
            // class has no setter for it.
            get
            {
                string phaseName = null;
                lock (SyncLock)
                {
                    phaseName = worker_.ResolvedPhaseName;
                }
                return phaseName;
            }
        }

        /// <summary>
        /// Whether this is a debug build or not
        /// </summary>
        public bool IsDebugBuild
        {
            // This getter copies the flag under the lock, like OutputPath.
            get
            {
                bool isDebugBuild = false;
                lock (SyncLock)
                {
                    isDebugBuild = debugBuild_;
                }
                return isDebugBuild;
            }
            // This setter is guarded by the same CanStart check and message as OutputPath.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(c_ChangePhaseMsg);
                    }
                    debugBuild_ = value;
                }
            }
        }

        /// <summary>
        /// Returns whether a command is still being processed.
        /// </summary>
        public override bool CanStart
        {
            // This follows the same rule as MotionItem.CanStart, but Aborted also counts as idle.
            // An inactive aborted item can therefore accept edits again, although IsActive still
            // refuses to reactivate it.
            get
            {
                bool result = true; // true until complete is set

                lock (SyncLock)
                {
                    if  (
                            (compileState == SoloController.CompileItemState.Inactive) ||
                            (compileState == SoloController.CompileItemState.Complete) ||
                            (compileState == SoloController.CompileItemState.Aborted) ||
                            (compileState == SoloController.CompileItemState.Failed)
                        )
                    {
                        // Inside the idle set the result equals base.IsActive. Example: Complete
                        // with IsActive false gives false.
                        result = base.IsActive;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether the command is complete.
        /// </summary>
        public override bool CanStop
        {
            // This getter is true only for Complete.
            get
            {
                bool result = false;
                lock (SyncLock)
                {
                    if (compileState == SoloController.CompileItemState.Complete)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether the command has been aborted.
        /// </summary>
        public override bool CanResume
        {
            // This getter is computed as a single comparison and is true only in the Aborted
            // state.
            get
            {
                bool result = false;
                lock (SyncLock)
                {
                    result = (compileState == SoloController.CompileItemState.Aborted);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether the command failed.
        /// </summary>
        public override bool CanPause 
        {
            // This getter is true only for Failed.
            get
            {
                bool result = false;
                lock (SyncLock)
                {
                    if (compileState == SoloController.CompileItemState.Failed)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Mark this command as being active or not.
        /// </summary>
        public override bool IsActive
        {
            // The getter reads base.IsActive without the lock.
            get
            {
                return base.IsActive;
            }
            // Two checks guard the change from inactive to active, in this order. Example: with an
            // empty path and state Complete, the call throws the path message, not the state
            // message, because the path test runs first.
            set
            {
                lock (SyncLock)
                {
                    if (!base.IsActive && value)
                    {
                        // OutputPath is read while SyncLock is already held. Its getter locks
                        // again, which succeeds because a C# lock can be re-entered by the thread
                        // that already holds it.
                        if  (
                                (OutputPath == null) ||
                                (OutputPath.Length == 0)
                            )
                        {
                            throw new ApplicationException(c_PhaseNameNotSetMessage);
                        }
                        // Only a fresh item in Inactive can be activated, so Complete, Aborted and
                        // Failed all block a second run.
                        if  (
                                (compileState != SoloController.CompileItemState.Inactive)
                            )
                        {
                            throw new ApplicationException(c_CannotActivateMessage);
                        }
                    }
                    // Deactivation, or setting true while already active, skips both checks and
                    // always reaches this line.
                    base.IsActive = value;
                }
            }
        }
        #endregion public properties

        #region private static const fields
        /// <summary>
        /// Message when phase name changes
        /// </summary>
        private const string c_ChangePhaseMsg =
                                "Cannot change phase name or create contours after operation is complete!";

        /// <summary>
        /// Message when the phase name is not set
        /// </summary>
        private static readonly string c_PhaseNameNotSetMessage = ResourceStrings.GetString(5006);

        /// <summary>
        /// Message when the command cannot be activated
        /// </summary>
        private static readonly string c_CannotActivateMessage = ResourceStrings.GetString(5105);
        #endregion private static const fields

        #region private fields, default to null.
        /// <summary>
        /// A new compile item starts in Inactive, the only state from which it can be activated.
        /// </summary>
        private SoloController.CompileItemState compileState = SoloController.CompileItemState.Inactive;
        /// <summary>
        /// The debug flag defaults to false and can be changed only through the guarded
        /// IsDebugBuild setter.
        /// </summary>
        private bool debugBuild_;
        /// <summary>
        /// The stopwatch is created in the constructor.
        /// </summary>
        private Stopwatch compileStopWatch_;
        /// <summary>
        /// The machine settings are stored from the constructor argument.
        /// </summary>
        private IMachineSettings machineSettings_;
        /// <summary>
        /// The print settings are stored from the constructor argument.
        /// </summary>
        private IPrintSettings printSettings_;
        #endregion private fields, default to null.
    }
    #endregion public class CompileItem : ControllerBase
    #region public class BuildItem : ControllerBase, IConnectionFlags
    /// <summary>
    /// This class represents an item to build a layer.
    /// </summary>
    public sealed partial class BuildItem : ControllerBase, IConnectionFlags
    {
        #region public constructors
        /// <summary>
        /// Constructs a new build item instance.
        /// </summary>
        /// <param name="machineState">The machine state</param>
        /// <param name="printSettings">The print settings</param>
        /// <param name="machineSettings">The machine settings</param>
        /// <param name="printerController">The printer controller</param>
        public BuildItem(
            IMachineState machineState,
            IPrintSettings printSettings,
            IMachineSettings machineSettings,
            IPrinterController printerController
        )
        {
            // Save values for later use
            machineState_ = machineState;
            // The constructor arguments are stored by reference with no null checks.
            printSettings_ = printSettings;
            machineSettings_ = machineSettings;
            // The printer controller is kept as given, alongside the other settings.
            printerController_ = printerController;
        }
        #endregion public constructors

        #region public properties
        /// <summary>
        /// Whether the build is a rebuild.
        /// </summary>
        public bool IsRebuilt
        {
            // This getter reads the rebuild flag under SyncLock.
            get
            {
                lock (SyncLock)
                {
                    return isRebuilt_;
                }
            }
            // Unlike TargetName and IsCancelled, this setter has no CanStart check, so the flag
            // can be changed while the build is in progress.
            set
            {
                lock (SyncLock)
                {
                    isRebuilt_ = value;
                }
            }
        }

        /// <summary>
        /// The target to build, or null when none is set.
        /// </summary>
        public string TargetName
        {
            // The getter maps empty to null, so a stored empty string reads back as null and
            // callers need only test for null.
            get
            {
                string result = null;

                lock (SyncLock)
                {
                    if (!string.IsNullOrEmpty(targetName_))
                    {
                        result = targetName_;
                    }
                }
                return result;
            }
            // This setter is guarded by CanStart. An empty string may still be stored here, and
            // activation then refuses it.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(c_ChangePhaseMsg);
                    }

                    targetName_ = value;
                }
            }
        }

        /// <summary>
        /// Whether the build is verbose.
        /// </summary>
        public bool IsVerbose
        {
            // This getter reads the verbose flag under SyncLock.
            get
            {
                lock (SyncLock)
                {
                    return isVerbose_;
                }
            }
            // Like IsRebuilt, this setter has no CanStart guard and takes effect in any state.
            set
            {
                lock (SyncLock)
                {
                    isVerbose_ = value;
                }
            }
        }

        /// <summary>
        /// Whether the build is cancelled.
        /// </summary>
        public bool IsCancelled
        {
            // This getter reads the cancel flag under SyncLock.
            get
            {
                lock (SyncLock)
                {
                    return isCancelled_;
                }
            }
            // This setter is guarded by CanStart, so it throws while the build is active or its
            // state is outside the idle set, such as Preparing or Started.
            set
            {
                lock (SyncLock)
                {
                    if (CanStart)
                    {
                        throw new ApplicationException(c_ChangePhaseMsg);
                    }

                    isCancelled_ = value;
                }
            }
        }

        /// <summary>
        /// Returns whether a build command is a preBuild command.
        /// </summary>
        public bool IsReady
        {
            // This getter is true for PreBuild or Preparing. Because a new item starts in
            // PreBuild, it reads as ready from construction.
            get
            {
                bool result = false;

                lock (SyncLock)
                {
                    if  
                        (
                            (buildState == SoloController.BuildItemState.PreBuild) ||
                            (buildState == SoloController.BuildItemState.Preparing)
                        )
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether a build command has actually started to build a layer.
        /// </summary>
        public bool IsStarted
        {
            // This getter is true only in the Started state. PreBuild and Preparing are reported
            // through IsReady instead.
            get
            {
                bool result = false;

                lock (SyncLock)
                {
                    if  
                        (
                            (buildState == SoloController.BuildItemState.Started)
                        )
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether a command is still being processed.
        /// </summary>
        public override bool CanStart
        {
            get
            {
                // The result starts true, so a state outside the idle set, such as Preparing or
                // Started, reports in progress whatever IsActive holds.
                bool result = true;

                lock (SyncLock)
                {
                    // The idle set here has five states: PreBuild, Inactive, Complete, Failed and
                    // Aborted. Because buildState starts at PreBuild, a new item with IsActive
                    // false gives false and accepts edits.
                    if  
                        (
                            (buildState == SoloController.BuildItemState.PreBuild) ||
                            (buildState == SoloController.BuildItemState.Inactive) ||
                            (buildState == SoloController.BuildItemState.Complete) ||
                            (buildState == SoloController.BuildItemState.Failed) ||
                            (buildState == SoloController.BuildItemState.Aborted)
                        )
                    {
                        result = base.IsActive;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether a build command is complete.
        /// </summary>
        public override bool CanStop
        {
            // A true result needs both the Complete state and flushBuffer_. Complete with
            // flushBuffer_ false still gives false.
            get
            {
                bool result = false;

                lock (SyncLock)
                {
                    if (buildState == SoloController.BuildItemState.Complete)
                    {
                        if (flushBuffer_)
                        {
                            result = true;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether a build command had failed.
        /// </summary>
        public override bool CanPause
        {
            // This getter is true only for Failed.
            get
            {
                bool result = false;

                lock (SyncLock)
                {
                    if (buildState == SoloController.BuildItemState.Failed)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns whether a build command was aborted
        /// </summary>
        public override bool CanResume
        {
            // This getter is true only for Aborted.
            get
            {
                bool result = false;

                lock (SyncLock)
                {
                    if (buildState == SoloController.BuildItemState.Aborted)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Mark this command as being active or not.
        /// </summary>
        public override bool IsActive
        {
            // The getter reads base.IsActive without the lock.
            get
            {
                return base.IsActive;
            }
            set
            {
                lock (SyncLock)
                {
                    // The checks apply only when switching from inactive to active. Deactivation
                    // and setting true while already active pass straight through.
                    if (!base.IsActive && value)
                    {
                        // This check tests the raw field rather than TargetName. Both treat null
                        // and empty alike, so the outcome is the same.
                        if ((targetName_ == null) || (targetName_.Length == 0))
                        {
                            throw new ApplicationException(c_FeatureName_Not_Set);
                        }
                        // Activation is allowed from the two pre-run states. Example: Complete,
                        // Failed or Aborted all throw here, even though CanStart treats them as
                        // idle.
                        if  
                            (
                                (buildState != SoloController.BuildItemState.PreBuild) &&
                                (buildState != SoloController.BuildItemState.Inactive)
                            )
                        {
                            throw new ApplicationException(c_Not_Active_State);
                        }
                    }

                    // This line is reached only after both checks pass, or when no check applies.
                    base.IsActive = value;
                }
            }
        }
        #endregion public properties

        #region private/protected constructors
        /// <summary>
        /// Private constructor
        /// </summary>
        private BuildItem()
        {
        }
        #endregion private/protected constructors

        #region private fields, default to null.
        /// <summary>
        /// The state starts at PreBuild rather than Inactive. Both count as idle in CanStart and
        /// both permit activation.
        /// </summary>
        private SoloController.BuildItemState buildState = SoloController.BuildItemState.PreBuild;
        // The target to build.
        private string targetName_;
        /// <summary>
        /// The machine state is stored from the constructor.
        /// </summary>
        private IMachineState machineState_;
        private IPrintSettings printSettings_;
        private IMachineSettings machineSettings_;
        /// <summary>
        /// The printer controller is stored from the constructor.
        /// </summary>
        private IPrinterController printerController_;
        /// <summary>
        /// The verbose flag defaults to false and has an unguarded setter.
        /// </summary>
        private bool isVerbose_;
        /// <summary>
        /// The rebuild flag defaults to false and has an unguarded setter.
        /// </summary>
        private bool isRebuilt_;
        /// <summary>
        /// This flag defaults to false. CanStop requires it, so a Complete build reports CanStop
        /// false until the flag is set.
        /// </summary>
        private bool flushBuffer_;
        /// <summary>
        /// The cancel flag defaults to false and is changed only through the guarded IsCancelled
        /// setter.
        /// </summary>
        private bool isCancelled_;
        #endregion private fields, default to null.

        #region private static const fields
        /// <summary>
        /// The message for when the build command active and the feature name is not set.
        /// </summary>
        private const string c_FeatureName_Not_Set
            = "Unable to mark command for build as active.  The feature name not specified.";

        /// <summary>
        /// The message for when the build is already active, but not in a correct state.
        /// </summary>
        private const string c_Not_Active_State
            = "Unable to mark build command as active since state is indicating application.";
        /// <summary>
        /// Message to return when the build command is already active
        /// </summary>
        private const string c_ChangePhaseMsg
            = "Cannot change build parameters once the build is already applied.";
        #endregion private static const fields
    }
    #endregion public class BuildItem : ControllerBase
}
