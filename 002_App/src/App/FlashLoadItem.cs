using System;
using SoloCommon;
using ISupport;
using ISolo;
using SoloController;


namespace App
{
    /// <summary>
    /// FlashLoadItem class keepts track of everything that happens while a FlashLoad action is being performed.
    /// </summary>
    public sealed partial class FlashLoadItem : ControllerBase, IFlashTarget
    {
        /// <summary>
        /// Overall state of the FlashLoad item.
        /// </summary>
        private FlashLoadItemState overallState;

        /// <summary>
        /// Previous state of the FlashLoad item.
        /// </summary>
        private FlashLoadItemState previousState;

        /// <summary>
        /// Flash region to load.
        /// </summary>
        private FlashRegion region = FlashRegion.eFlashRegionCount;

        /// <summary>
        /// Print settings used by this item.
        /// </summary>
        private IPrintSettings printSettings;

        /// <summary>
        /// Machine settings used by this item.
        /// </summary>
        private IMachineSettings machineSettings;

        /// <summary>
        /// name of the file to load.
        /// </summary>
        private String name;

        /// <summary>
        /// Indicates whether or not the the file should be verified after loading.
        /// </summary>
        private bool verifyFile= true;

        /// <summary>
        /// Change and timing tracking for the load.
        /// </summary>
        private bool stateChanged;

        /// <summary>
        /// Elapsed time of the FlashLoad action.
        /// </summary>
        private TimeSpan elapsedTimeSpan = TimeSpan.Zero;

        /// <summary>
        /// Time at which the FlashLoad action started.
        /// </summary>
        private DateTime startTime;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the FlashLoadItem class.
        /// </summary>
        /// <param name="printSettings">The print settings.</param>
        /// <param name="machineSettings">The machine settings.</param>
        public FlashLoadItem(IPrintSettings printSettings, IMachineSettings machineSettings)
        {
            // Only the settings are stored. This item holds no printer controller or machine
            // state.
            this.printSettings = printSettings;
            this.machineSettings = machineSettings;
        }

        /// <summary>
        /// This private constructor leaves the settings null.
        /// </summary>
        private FlashLoadItem()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Flash region to load.
        /// </summary>
        public FlashRegion Region
        {
            get
            {
                lock (this.SyncLock)
                {
                    return this.region;
                }
            }

            // Unlike FilePath and IsEnabled, Region can be changed while the load is running or
            // active.
            set
            {
                lock (this.SyncLock)
                {
                    this.region = value;
                }
            }
        }

        /// <summary>
        /// Name of the file to load.
        /// </summary>
        public string FilePath
        {
            get
            {
                lock (this.SyncLock)
                {
                    return this.name;
                }
            }

            // The file path is locked while the item is running or active.
            set
            {
                lock (this.SyncLock)
                {
                    if (this.CanStart)
                    {
                        throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_FILEPATH);
                    }

                    this.name = value;
                }
            }
        }

        /// <summary>
        /// Indicates whether or not the the file should be verified after loading.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                lock (this.SyncLock)
                {
                    return this.verifyFile;
                }
            }

            // Despite the name, this flag controls post-load verification, and it defaults to
            // true.
            set
            {
                lock (this.SyncLock)
                {
                    if (this.CanStart)
                    {
                        throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_VERIFYFILE);
                    }

                    this.verifyFile = value;
                }
            }
        }

        /// <summary>
        /// Indicates whether the item is in progress, otherwise whether the base item is active.
        /// </summary>
        public override bool CanStart
        {
            // Flash loading has no Aborted state. Inactive, Complete and Failed are the only
            // resting states.
            get
            {
                lock (this.SyncLock)
                {
                    return (this.overallState != FlashLoadItemState.Inactive &&
                            this.overallState != FlashLoadItemState.Complete &&
                            this.overallState != FlashLoadItemState.Failed) ||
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
                    if (this.overallState == FlashLoadItemState.Complete)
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
            // True only in Failed. There is no CanResume override because an abort is not modelled
            // for this item.
            get
            {
                lock (this.SyncLock)
                {
                    if (this.overallState == FlashLoadItemState.Failed)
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

            // Activation needs a file path and the Inactive state. An empty path is treated the
            // same as null.
            set
            {
                lock (this.SyncLock)
                {
                    if (!base.IsActive)
                    {
                        if (value)
                        {
                            // a file to load is required
                            if (String.IsNullOrEmpty(this.name))
                            {
                                // The path check runs before the state check, so this message
                                // takes priority.
                                throw new SoloException(ResourceStrings.EXS_FILEPATH_NOT_SET);
                            }

                            // if the build item is not in the prepared state, we can't allow this change
                            if (this.overallState != FlashLoadItemState.Inactive)
                            {
                                throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_BUILDSTATE);
                            }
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
