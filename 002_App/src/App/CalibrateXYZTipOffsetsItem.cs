using System;
using SoloCommon;
using ISupport;
using SoloController;

namespace App
{
    /// <summary>
    /// Tracks a tip offset calibration run and blocks reactivation until its state is back at
    /// Inactive.
    /// </summary>
    public sealed partial class CalibrateXYZTipOffsetsItem : ControllerBase
    { 
        #region Variables

        /// <summary>
        /// Overall state of the CalibrateXYZTipOffsets item
        /// </summary>
        private CalibrateXYZTipOffsetsItemState overallState;

        /// <summary>
        /// Previous state of the CalibrateXYZTipOffsets item
        /// </summary>
        private CalibrateXYZTipOffsetsItemState previousState;

        /// <summary>
        /// Collaborators and timing for the calibration run.
        /// </summary>
        private IMachineSettings machineSettings;
        private IMachineState machineState;
        private IPrintSettings printSettings;
        private IPrinterController printerController;
        private bool stateChanged;
        private TimeSpan elapsedTimeSpan = TimeSpan.Zero;
        private DateTime startTime;

        /// <summary>
        /// Maximum number of attempts to complete the command
        /// </summary>
        private readonly int maxAttempts = 8;

        /// <summary>
        /// Number of attempts remaining to complete the command
        /// </summary>
        private int numberOfAttemptsRemaining = 8;

        /// <summary>
        /// Number of calibration points to go across
        /// </summary>
        private int numberOfCalibrationPoints = 4;

        /// <summary>
        /// Material Code to test for
        /// </summary>
        private MaterialCode materialCode = MaterialCode.eMaterialCodeCount;

        #endregion // Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CalibrateXYZTipOffsetsItem class.
        /// </summary>
        /// <param name="machineState">The machine state.</param>
        /// <param name="printSettings">The print settings.</param>
        /// <param name="machineSettings">The machine settings.</param>
        /// <param name="printerController">The printer controller.</param>
        public CalibrateXYZTipOffsetsItem(IMachineState machineState, IPrintSettings printSettings, IMachineSettings machineSettings, IPrinterController printerController)
        {
            // References are stored unchecked.
            this.machineState = machineState;
            this.printSettings = printSettings;
            this.machineSettings = machineSettings;
            this.printerController = printerController;
        }

        /// <summary>
        /// The private constructor leaves the collaborators null. The field initialisers still set
        /// 8 attempts, 4 points and the count material code.
        /// </summary>
        private CalibrateXYZTipOffsetsItem()
        {
        }

        #endregion // Constructor

        /// <summary>
        /// Indicates whether the item is in progress, otherwise whether the base item is active.
        /// </summary>
        public override bool CanStart
        {
            // True while calibration is mid-run or while the item is active. Inactive, Complete,
            // Failed and Aborted are the resting states.
            get
            {
                lock (this.SyncLock)
                {
                    return (this.overallState != CalibrateXYZTipOffsetsItemState.Inactive &&
                            this.overallState != CalibrateXYZTipOffsetsItemState.Complete &&
                            this.overallState != CalibrateXYZTipOffsetsItemState.Failed &&
                            this.overallState != CalibrateXYZTipOffsetsItemState.Aborted) ||
                           base.IsActive;
                }
            }
        }

        /// <summary>
        /// Indicates whether or not this item completed successfully.
        /// </summary>
        public override bool CanStop
        {
            // True only in Complete.
            get
            {
                lock (this.SyncLock)
                {
                    if (this.overallState == CalibrateXYZTipOffsetsItemState.Complete)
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
            // True only in Failed.
            get
            {
                lock (this.SyncLock)
                {
                    if (this.overallState == CalibrateXYZTipOffsetsItemState.Failed)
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
            // True only in Aborted.
            get
            {
                lock (this.SyncLock)
                {
                    if (this.overallState == CalibrateXYZTipOffsetsItemState.Aborted)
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

            // Activation is accepted only from Inactive. Deactivation is never checked.
            set
            {
                lock (this.SyncLock)
                {
                    if (!base.IsActive)
                    {
                        // if the build item is not in the prepared state, we can't allow this change
                        if (value && this.overallState != CalibrateXYZTipOffsetsItemState.Inactive)
                        {
                            // A finished, failed or aborted calibration must be reset to Inactive
                            // before it can run again.
                            throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_BUILDSTATE);
                        }
                    }

                    // everything checked out, apply the new value
                    base.IsActive = value;
                }
            }
        }
    }
}
