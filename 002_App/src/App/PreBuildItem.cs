using System;
using System.Diagnostics;
using SoloCommon;
using SoloController;
using ISupport;
using System.Collections.Generic;
using IErrorReporter;

namespace App
{
    /// <summary>
    /// PreBuildItem class keepts track of everything that happens while a prebuild is running.
    /// </summary>
    public sealed partial class PreBuildItem : ControllerBase
    {
        #region Variables

        /// <summary>
        /// Printer controller used by this prebuild.
        /// </summary>
        private IPrinterController printerController;

        /// <summary>
        /// Print settings used by this prebuild.
        /// </summary>
        private IPrintSettings printSettings;

        /// <summary>
        /// Machine state used by this prebuild.
        /// </summary>
        private IMachineState machineState;

        /// <summary>
        /// Machine settings used by this prebuild.
        /// </summary>
        private IMachineSettings machineSettings;

        /// <summary>
        /// Overall state of the prebuild item.
        /// </summary>
        private PreBuildItemState overallState;

        /// <summary>
        /// Previous state of the prebuild item.
        /// </summary>
        private PreBuildItemState previousState;

        /// <summary>
        /// Is this prebuild collecting data?
        /// </summary>
        private bool collectData;

        /// <summary>
        /// Is this prebuild dumping data?
        /// </summary>
        private bool dumpData;

        /// <summary>
        /// Phase flags for this prebuild; none of them is read or written by the code shown here.
        /// </summary>
        private bool performHoming;
        private bool spoolLockDetect;
        private bool enginesVerified;
        private bool homingComplete;
        private bool ovenHeated;
        private bool spoolLockChecked;
        private bool tipOffsetsCalibrated;
        private bool zHomingComplete;
        private bool liquefiersHeated;
        private bool stateInitialized;

        /// <summary>
        /// Number of attempts made for the current state.
        /// </summary>
        private int attemptCount;

        /// <summary>
        /// Total timespan this prebuild should take.
        /// </summary>
        private TimeSpan totalTimeSpan = TimeSpan.Zero;

        /// <summary>
        /// Time estimator for this prebuild.
        /// </summary>
        private TimeEstimator timeEstimator;

        /// <summary>
        /// Time at which this prebuild started.
        /// </summary>
        private DateTime startTime;

        /// <summary>
        /// Time at which the current state started.
        /// </summary>
        private DateTime stateStartTime;

        /// <summary>
        /// Total elapsed timespan for this prebuild.
        /// </summary>
        private TimeSpan elapsedTimespan = TimeSpan.Zero;

        /// <summary>
        /// How much total time is remaining?
        /// </summary>
        private TimeSpan etcDisplayTimeSpan = TimeSpan.Zero;

        /// <summary>
        /// Per-state timing values used alongside the overall estimate fields above.
        /// </summary>
        private TimeSpan stateElapsedTimeSpan = TimeSpan.Zero;
        private TimeSpan stateTotalTimeSpan = TimeSpan.Zero;
        private TimeSpan lagTimeSpan = TimeSpan.Zero;
        private TimeSpan remainingTimeSpan = TimeSpan.Zero;

        #endregion // Variables

        #region Properties

        /// <summary>
        /// Indicates whether the item is in progress, otherwise whether the base item is active.
        /// </summary>
        public override bool CanStart
        {
            // Despite the name, this is true while a phase is still running or while the item is
            // active. Setters elsewhere use the same test to refuse changes during a run.
            get
            {
                // The read is taken under SyncLock so that the state and the active flag are seen
                // together.
                lock (this.SyncLock)
                {
                    // Inactive, Complete, Failed and Aborted count as at rest. Any other state
                    // means a phase is running, and the check then returns true even when IsActive
                    // is false.
                    return (this.overallState != PreBuildItemState.Inactive &&
                            this.overallState != PreBuildItemState.Complete &&
                            this.overallState != PreBuildItemState.Failed &&
                            this.overallState != PreBuildItemState.Aborted) ||
                           base.IsActive;
                }
            }
        }

        /// <summary>
        /// Indicates whether or not this item completed successfully.
        /// </summary>
        public override bool CanStop
        {
            // Despite the name, this reports success and is true only in the Complete state.
            get 
            {
                lock (this.SyncLock)
                {
                    if (this.overallState == PreBuildItemState.Complete)
                    {
                        return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Indicates whether or not this item failed.
        /// </summary>
        public override bool CanPause
        {
            // Despite the name, this reports failure and is true only in the Failed state.
            get
            {
                lock (this.SyncLock)
                {
                    if (this.overallState == PreBuildItemState.Failed)
                    {
                        return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Indicates whether or not this item was aborted.
        /// </summary>
        public override bool CanResume
        {
            // Despite the name, this reports an abort and is true only in the Aborted state.
            get
            {
                lock (this.SyncLock)
                {
                    if (this.overallState == PreBuildItemState.Aborted)
                    {
                        return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Is this build item active?
        /// </summary>
        public override bool IsActive
        {
            get
            {
                return base.IsActive;
            }

            // Activation is allowed only from the Inactive state. Deactivating, or setting the
            // flag while it is already active, is never checked.
            set
            {
                lock (this.SyncLock)
                {
                    // The state check applies only on a change from inactive, so re-asserting true
                    // on an active item does not throw.
                    if (!base.IsActive)
                    {
                        // if the build item is not in the prepared state, we can't allow this change
                        if (value && this.overallState != PreBuildItemState.Inactive)
                        {
                            // An item that has already run, failed or been aborted cannot be
                            // reactivated until its state returns to Inactive.
                            throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_BUILDSTATE);
                        }
                    }

                    // everything checked out, apply the new value
                    base.IsActive = value;
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PreBuildItem class.
        /// </summary>
        /// <param name="machineState">The machine state.</param>
        /// <param name="printSettings">The print settings.</param>
        /// <param name="machineSettings">The machine settings.</param>
        /// <param name="printerController">The printer controller.</param>
        public PreBuildItem(IMachineState machineState, IPrintSettings printSettings, IMachineSettings machineSettings, IPrinterController printerController)
        {
            // The constructor only stores the four collaborators and does not check them for null.
            this.machineState = machineState;
            this.printSettings = printSettings;
            this.machineSettings = machineSettings;
            this.printerController = printerController;
        }

        #endregion // Constructor

        #region Nested Types

        /// <summary>
        /// Estimates the time it will take to process a prebuild.
        /// </summary>
        protected sealed class TimeEstimator
        {
            /// <summary>
            /// Second counts for the estimate. The constructor fills only totalSeconds.
            /// </summary>
            private double elapsedSeconds;
            private double totalSeconds;
            private double remainingSeconds;
            private PreBuildItemState currentState;
            private Stopwatch stateTimer = new Stopwatch();
            /// <summary>
            /// Estimated seconds for each prebuild state. The constructor gives every state a value
            /// so the summing loop below finds each key.
            /// </summary>
            private Dictionary<PreBuildItemState, double> preBuildItem = new Dictionary<PreBuildItemState, double>();

            /// <summary>
            /// The phase estimates are built from fixed base times, then scaled and trimmed by the
            /// options and the oven temperatures passed in.
            /// </summary>
            public TimeEstimator(bool bPerformHoming, 
                                 bool spoolLockDetect, 
                                 double targetOvenTemperature, 
                                 double currentOvenTemperature,
                                 double ovenHeatingLagTimeSecs,
                                 PartMaterial partMaterial,
                                 SupportMaterial supportMaterial)
            {
                // time estimates in seconds for the different phases
                preBuildItem[PreBuildItemState.Inactive] = 20;
                // These base values are in seconds. The lag entry comes from the caller, and the
                // terminal states cost nothing.
                preBuildItem[PreBuildItemState.VerifyingEngines] = 1;
                preBuildItem[PreBuildItemState.Homing] = 30;
                preBuildItem[PreBuildItemState.HeatingOven] = 240;
                preBuildItem[PreBuildItemState.HeatingOvenLagTime] = ovenHeatingLagTimeSecs;
                preBuildItem[PreBuildItemState.SpoolLockDetect] = 100;
                preBuildItem[PreBuildItemState.CalibratingXYZTipOffsets] = 400;
                preBuildItem[PreBuildItemState.ZHoming] = 120;
                preBuildItem[PreBuildItemState.HeatingLiquefiers] = 30;
                preBuildItem[PreBuildItemState.Complete] = 0;
                preBuildItem[PreBuildItemState.Aborted] = 0;
                preBuildItem[PreBuildItemState.Failed] = 0;

                // The heating span is measured from a fixed base of 20, so heating from 20 up to
                // the target takes the full 240 s.
                double diffTemp = targetOvenTemperature - 20;
                // The remaining rise is clamped to no less than 0, so an oven already at or above
                // target adds no heating time. It is also clamped to no more than the full span,
                // so a reading below 20 cannot push the estimate past 240 s.
                double newtemp = Math.Max(targetOvenTemperature - currentOvenTemperature, 0);
                newtemp = Math.Min(newtemp, diffTemp);
                // Example: with a target of 80 and a current temperature of 50, diffTemp is 60 and
                // newtemp is 30, so the estimate is 240 * 30/60 = 120 s.
                preBuildItem[PreBuildItemState.HeatingOven] *= (newtemp / diffTemp);

                // adjust estimate based on whether homing will be done
                if (!bPerformHoming)
                {
                    // shave off homing time
                    preBuildItem[PreBuildItemState.Homing] = 0;
                }
                else
                {
                    // homing happens while the oven heats, deduct the homing duration from the HeatingOven estimate
                    preBuildItem[PreBuildItemState.HeatingOven] -= preBuildItem[PreBuildItemState.Homing];

                    // if heating oven time is less than zero, just make it zero
                    if (preBuildItem[PreBuildItemState.HeatingOven] < 0)
                    {
                        // Continuing that example, with homing on the estimate becomes 120 - 30 =
                        // 90 s. A short heat that drops below 0 is clamped at 0 so the total is
                        // never reduced.
                        preBuildItem[PreBuildItemState.HeatingOven] = 0;
                    }
                }

                if(!spoolLockDetect)
                {
                    // shave off spool lock time
                    preBuildItem[PreBuildItemState.SpoolLockDetect] = 0;
                }
                else
                {
                    // take into account the spool lock time for part material
                    if (partMaterial >= PartMaterial.ePART_MED_GRNtemp20)
                    {
                        // This relies on the declaration order of the enum. A part material at or
                        // past this value replaces the 100 s base with 50.
                        preBuildItem[PreBuildItemState.SpoolLockDetect] = 50;
                    }

                    // take into account the spool lock time for support material
                    if (supportMaterial >= SupportMaterial.eSUPPORT_NylonCarbonAt20C)
                    {
                        // Support material adds 50 on top of the part value. When the part check
                        // did not hit, the result is 150 on top of the base.
                        preBuildItem[PreBuildItemState.SpoolLockDetect] += 50;
                    }
                }

                // total estimated time is the sum of all phase estimates
                foreach (PreBuildItemState foo in Enum.GetValues(typeof(PreBuildItemState)))
                {
                    // Every enum value must have an entry in the dictionary. Adding a state
                    // without giving it an estimate throws KeyNotFoundException here.
                    this.totalSeconds += preBuildItem[foo];
                }
            }
        }

        #endregion // Nested Types
    }
}
