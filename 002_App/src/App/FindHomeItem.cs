using System;
using SoloCommon;
using ISupport;
using SoloController;


namespace App
{
    /// <summary>
    /// FindHomeItem class keepts track of everything that happens while a FindHome is running.
    /// </summary>
    public sealed partial class FindHomeItem : ControllerBase
    {
        #region Variables
        /// <summary>
        /// Overall state of the FindHome Item.
        /// </summary>
        private FindHomeItemState overallState;

        /// <summary>
        /// Previous state of the FindHome Item.
        /// </summary>
        private FindHomeItemState previousState;

        /// <summary>
        /// Collaborators and timing for the homing run. They are not used by the members shown.
        /// </summary>
        private IMachineSettings machineSettings;
        private IMachineState machineState;
        private IPrinterController printerController;
        private IPrintSettings printSettings;
        private bool stateChanged;
        private TimeSpan elapsedTimeSpan = TimeSpan.Zero;
        private DateTime startTime;

        #endregion // Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the FindHomeItem class.
        /// </summary>
        /// <param name="machineState">The machine state.</param>
        /// <param name="printSettings">The print settings.</param>
        /// <param name="machineSettings">The machine settings.</param>
        /// <param name="printerController">The printer controller.</param>
        public FindHomeItem(IMachineState machineState, IPrintSettings printSettings, IMachineSettings machineSettings, IPrinterController printerController)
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
        private FindHomeItem()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Indicates whether the item is in progress, otherwise whether the base item is active.
        /// </summary>
        public override bool CanStart
        {
            // True while homing is mid-run or while the item is active. Inactive, Complete, Failed
            // and Aborted are the resting states.
            get
            {
                lock (this.SyncLock)
                {
                    return (this.overallState != FindHomeItemState.Inactive &&
                            this.overallState != FindHomeItemState.Complete &&
                            this.overallState != FindHomeItemState.Failed &&
                            this.overallState != FindHomeItemState.Aborted) ||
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
                    if (this.overallState == FindHomeItemState.Complete)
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
                    if (this.overallState == FindHomeItemState.Failed)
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
                    if (this.overallState == FindHomeItemState.Aborted)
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

            // Activation is accepted only from Inactive. Deactivation, or re-setting true while
            // already active, passes without a check.
            set
            {
                lock (this.SyncLock)
                {
                    if (!base.IsActive)
                    {
                        // if the build item is not in the prepared state, we can't allow this change
                        if (value && this.overallState != FindHomeItemState.Inactive)
                        {
                            // An item that finished, failed or aborted must be returned to
                            // Inactive before it can run again.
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
