using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using SoloCommon;
using IController;
using ISupport;
using ISolo;
using SoloController;


namespace App
{
    /// <summary>
    /// CompleteAndBuildItem class keepts track of everything that happens while a build is running.
    /// </summary>
    public sealed partial class CompleteAndBuildItem : ControllerBase, IDeviceInfo
    {
        #region Variables

        /// <summary>
        /// Printer controller used by this build.
        /// </summary>
        private IPrinterController printerController;

        /// <summary>
        /// Print settings used by this build.
        /// </summary>
        private IPrintSettings printSettings;

        /// <summary>
        /// Machine settings used by this build.
        /// </summary>
        private IMachineSettings machineSettings;

        /// <summary>
        /// Indicates whether or not this item has started building
        /// </summary>
        private bool hasStartedBuild;

        /// <summary>
        /// Indicates whether or not this item has stopped building
        /// </summary>
        private bool hasStoppedBuild;

        /// <summary>
        /// Build progress flags. The shown properties read only hasStartedBuild and
        /// hasStoppedBuild.
        /// </summary>
        private bool buildQueued;

        /// <summary>
        /// Indicates whether or not the build advances automatically.
        /// </summary>
        private bool autoAdvance;

        /// <summary>
        /// Source path of this build.
        /// </summary>
        private String name = String.Empty;

        /// <summary>
        /// Target path of this build.
        /// </summary>
        private String libName = String.Empty;

        /// <summary>
        /// Overall state of the build item.
        /// </summary>
        private CmplNBldItemState overallState;

        /// <summary>
        /// Previous state of the build item.
        /// </summary>
        private CmplNBldItemState previousState;

        /// <summary>
        /// Worker state. The Semaphore serialises builds across items.
        /// </summary>
        private bool workerBusy;

        /// <summary>
        /// Worker thread object to handle performing the actual operations.
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// Used to ensure that only one build happens at a time.
        /// </summary>
        private Semaphore buildLock;

        /// <summary>
        /// Current progress of the build.
        /// </summary>
        private int currentProgress;

        /// <summary>
        /// Start delay value. Its unit is not shown.
        /// </summary>
        private readonly int startDelay = 5;

        /// <summary>
        /// Timer used to indicate how long the whole process has been going!
        /// </summary>
        private Stopwatch elapsedTime;

        #endregion // Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CompleteAndBuildItem class.
        /// </summary>
        /// <param name="printSettings">The print settings.</param>
        /// <param name="machineSettings">The machine settings.</param>
        /// <param name="printerController">The printer controller.</param>
        public CompleteAndBuildItem(IPrintSettings printSettings, IMachineSettings machineSettings, IPrinterController printerController)
        {
            // elapsedTime is created here only. An item made through the private constructor has a
            // null stopwatch.
            this.printSettings = printSettings;
            this.machineSettings = machineSettings;
            this.printerController = printerController;
            this.elapsedTime = new Stopwatch();
        }

        /// <summary>
        /// This private parameterless constructor leaves every collaborator null.
        /// </summary>
        private CompleteAndBuildItem()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Indicates whether the build can be started.
        /// </summary>
        public bool CanStart2
        {
            // This checks the base Active flag, not the overridden CanStart. The build can start
            // only while active and before it has begun.
            get
            {
                lock (this.SyncLock)
                {
                    return this.Active && !this.hasStartedBuild;
                }
            }
        }

        /// <summary>
        /// Indicates whether the build can be stopped.
        /// </summary>
        public bool CanStop2
        {
            get
            {
                lock (this.SyncLock)
                {
                    // Stopping is allowed only between the start of the build and its first stop.
                    return this.Active && this.hasStartedBuild && !this.hasStoppedBuild;
                }
            }
        }

        /// <summary>
        /// Indicates whether or not the build advances automatically.
        /// </summary>
        public bool AutoAdvance
        {
            get
            {
                lock (this.SyncLock)
                {
                    return this.autoAdvance;
                }
            }

            // Auto-advance is locked while the item is running or active, so it must be set before
            // activation.
            set
            {
                lock (this.SyncLock)
                {
                    if (this.CanStart)
                    {
                        throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_AUTOADVANCE);
                    }

                    this.autoAdvance = value;
                }
            }
        }

        /// <summary>
        /// Target path of this build, or null if none is set.
        /// </summary>
        public string TargetPath
        {
            get
            {
                lock (this.SyncLock)
                {
                    // An empty string and null are both reported as null.
                    return String.IsNullOrEmpty(this.libName) ? null : this.libName;
                }
            }

            set
            {
                lock (this.SyncLock)
                {
                    if (this.CanStart)
                    {
                        throw new SoloException(ResourceStrings.EXS_CANT_CHANGE_TARGETPATH);
                    }

                    this.libName = value;
                }
            }
        }

        /// <summary>
        /// Source path of this build, or null if none is set.
        /// </summary>
        public string SourcePath
        {
            get
            {
                lock (this.SyncLock)
                {
                    // SourcePath is read-only here, so name stays empty unless it is set
                    // internally.
                    return String.IsNullOrEmpty(this.name) ? null : this.name;
                }
            }
        }

        /// <summary>
        /// Indicates whether the item is in progress, otherwise whether it is active.
        /// </summary>
        public override bool CanStart
        {
            get
            {
                lock (this.SyncLock)
                {
                    // As in the other items, this is true while the build is mid-run or active.
                    // Only Inactive, Complete, Failed and Aborted count as at rest.
                    return (this.overallState != CmplNBldItemState.Inactive &&
                            this.overallState != CmplNBldItemState.Complete &&
                            this.overallState != CmplNBldItemState.Failed &&
                            this.overallState != CmplNBldItemState.Aborted) ||
                           this.Active;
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
                    if (this.overallState == CmplNBldItemState.Complete)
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
                    if (this.overallState == CmplNBldItemState.Failed)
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
            get 
            {
                // The result is copied out under the lock and returned after it is released. The
                // outcome matches returning inside the lock.
                bool returnValue = false;

                lock (this.SyncLock)
                {
                    if (this.overallState == CmplNBldItemState.Aborted)
                    {
                        returnValue = true;
                    }
                }

                return returnValue;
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

            // Activating requires a target path and the Inactive state. Deactivation is never
            // checked.
            set
            {
                lock (this.SyncLock)
                {
                    if (!base.IsActive)
                    {
                        if (value)
                        {
                            // a target path is required
                            if (String.IsNullOrEmpty(this.libName))
                            {
                                // The path check comes before the state check, so a missing path
                                // is reported first even for an item that has already run.
                                throw new SoloException(ResourceStrings.EXS_TARGETPATH_NOT_SET);
                            }

                            // if the build item is not in the prepared state, we can't allow this change
                            if (this.overallState != CmplNBldItemState.Inactive)
                            {
                                // A finished, failed or aborted build cannot be reactivated
                                // without a reset to Inactive.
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
