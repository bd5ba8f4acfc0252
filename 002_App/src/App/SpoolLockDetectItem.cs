using System;
using SoloCommon;
using ISupport;
using SoloController;

namespace App
{
    /// <summary>
    /// Tracks a spool lock detection run and blocks reactivation until its state is back at
    /// Inactive.
    /// </summary>
    public sealed partial class SpoolLockDetectItem : ControllerBase
    {
        #region Variables

        /// <summary>
        /// Overall state of the SpoolLockDetect Item.
        /// </summary>
        private SpoolLockDetectItemState overallState;

        /// <summary>
        /// Previous state of the SpoolLockDetect Item.
        /// </summary>
        private SpoolLockDetectItemState previousState;

        /// <summary>
        /// Collaborators and timing for the detection run.
        /// </summary>
        private IMachineSettings machineSettings;
        private IPrintSettings printSettings;
        private IMachineState machineState;
        private IPrinterController printerController;
        private bool stateChanged;
        private DateTime startTime;
        private TimeSpan elapsedTimeSpan = TimeSpan.Zero;
        #endregion // Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SpoolLockDetectItem class.
        /// </summary>
        /// <param name="machineState">The machine state.</param>
        /// <param name="printSettings">The print settings.</param>
        /// <param name="machineSettings">The machine settings.</param>
        /// <param name="printerController">The printer controller.</param>
        public SpoolLockDetectItem(IMachineState machineState, IPrintSettings printSettings, IMachineSettings machineSettings, IPrinterController printerController)
        {
            // References are stored unchecked.
            this.machineState = machineState;
            this.printSettings = printSettings;
            this.machineSettings = machineSettings;
            this.printerController = printerController;
        }

        /// <summary>
        /// The private constructor leaves the collaborators null.
        /// </summary>
        private SpoolLockDetectItem()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Indicates whether the item is in progress, otherwise whether the base item is active.
        /// </summary>
        public override bool CanStart
        {
            // True while detection is mid-run or while the item is active. Inactive, Complete,
            // Failed and Aborted are the resting states.
            get
            {
                lock (this.SyncLock)
                {
                    return (this.overallState != SpoolLockDetectItemState.Inactive &&
                            this.overallState != SpoolLockDetectItemState.Complete &&
                            this.overallState != SpoolLockDetectItemState.Failed &&
                            this.overallState != SpoolLockDetectItemState.Aborted) ||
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
                    if (this.overallState == SpoolLockDetectItemState.Complete)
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
                    if (this.overallState == SpoolLockDetectItemState.Failed)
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
                    if (this.overallState == SpoolLockDetectItemState.Aborted)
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
                        if (value && this.overallState != SpoolLockDetectItemState.Inactive)
                        {
                            // A finished, failed or aborted detection must be reset to Inactive
                            // before it can run again.
                            throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_BUILDSTATE);
                        }
                    }

                    // everything checked out, apply the new value
                    base.IsActive = value;
                }
            }
        }
        #endregion
    }

}
