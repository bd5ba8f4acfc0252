using System;
using SoloCommon;
using ISupport;
using SoloController;

namespace App
{
	/// <summary>
	/// FindZHomeItem class keepts track of everything that happens while a FindZHome is running.
	/// </summary>
	public sealed partial class FindZHomeItem : ControllerBase
	{
        #region Variables

        /// <summary>
        /// Overall state of the FindZHome Item.
        /// </summary>
        private FindZHomeItemState overallState;

        /// <summary>
        /// Previous state of the FindZHome Item.
        /// </summary>
        private FindZHomeItemState previousState;

        /// <summary>
        /// Collaborators and timing for the Z homing run. They are not used by the members shown.
        /// </summary>
        private IPrintSettings printSettings;
        private IMachineSettings machineSettings;
        private IMachineState machineState;
        private IPrinterController printerController;
        private bool stateChanged;
        private TimeSpan elapsedTimeSpan = TimeSpan.Zero;
        private DateTime startTime;
        #endregion // Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the FindZHomeItem class.
        /// </summary>
        /// <param name="machineState">The machine state.</param>
        /// <param name="printSettings">The print settings.</param>
        /// <param name="machineSettings">The machine settings.</param>
        /// <param name="printerController">The printer controller.</param>
        public FindZHomeItem(IMachineState machineState, IPrintSettings printSettings, IMachineSettings machineSettings, IPrinterController printerController)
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
        private FindZHomeItem()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Indicates whether the item is in progress, otherwise whether the base item is active.
        /// </summary>
        public override bool CanStart
        {
            // True while Z homing is mid-run or while the item is active. Inactive, Complete,
            // Failed and Aborted are the resting states.
            get
            {
                lock (this.SyncLock)
                {
                    return (this.overallState != FindZHomeItemState.Inactive &&
                            this.overallState != FindZHomeItemState.Complete &&
                            this.overallState != FindZHomeItemState.Failed &&
                            this.overallState != FindZHomeItemState.Aborted) ||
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
                    if (this.overallState == FindZHomeItemState.Complete)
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
                    if (this.overallState == FindZHomeItemState.Failed)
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
                    if (this.overallState == FindZHomeItemState.Aborted)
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
                        if (value && this.overallState != FindZHomeItemState.Inactive)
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
