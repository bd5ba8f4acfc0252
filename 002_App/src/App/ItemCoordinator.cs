/*
 * Builds a set of value watchers and job items around one machine interface and one settings
 * object, links the job items into a chain, and exposes their combined states as boolean flags.
 * The job items report their state through CanStart, CanStop, CanPause, CanResume and a few extra
 * flags. Most status properties read those flags under m_LockObject and combine them in fixed
 * rules. LastErrorCode picks a search order from the type of m_currentItem and returns the first
 * item error it finds. The value properties pass Value2 straight through to the matching watcher.
 */
using System;
using SoloController;

namespace App
{
	/// <summary>
	/// This class manages the creation and states of the controller's "multi-state" objects.
	/// </summary>
	public sealed partial class ItemCoordinator : IDisposable, IPrinterController
	{
		/// <summary>
		/// Checks three of the four arguments before anything is built. It then creates every
		/// watcher and item from the same interface and settings, and links the job items only
		/// after all of them exist.
		/// </summary>
		public ItemCoordinator(IMachineState machineInterface, IPrintSettings timeouts, IChannelSettings factory, IMachineSettings taskFactory)
		{
			this.m_LockObject = new object();

			if ( machineInterface == null )
			{
				throw new ArgumentNullException( "machineInterface" ) ;
			}

			if ( timeouts == null )
			{
				throw new ArgumentNullException( "timeouts" ) ;
			}

			if ( taskFactory == null )
			{
				throw new ArgumentNullException( "taskFactory" ) ;
			}

			this.m_settings = taskFactory;

			// Create all the objects that manage the operations.
			this.m_readinessWatcher = new ObjectValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_dispatchWatcher = new StatusValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_validationWatcher = new ModeValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_executionWatcher = new PositionValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_retryWatcher = new CountValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_timeoutProgressWatcher = new FloatValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_cancelProgressWatcher = new SpeedValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_progressWatcher = new TorqueValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_resultProgressWatcher = new TimedFloatWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_errorProgressWatcher = new TimedSpeedWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_motionItem = new MotionItem( machineInterface, timeouts, factory, taskFactory ) ;
			this.m_compileItem = new CompileItem( taskFactory, timeouts, factory ) ;
			// BuildItem, CompleteAndBuildItem and the homing, calibration, spool-lock, purge and
			// pre-build items receive this coordinator itself as an argument, so they hold a
			// reference back to it.
			this.m_buildItem = new BuildItem( machineInterface, timeouts, taskFactory, this ) ;
			this.m_completeAndBuildItem = new CompleteAndBuildItem( timeouts, taskFactory, this ) ;
			this.m_boolWatcher = new BoolValueWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_cancelWatcher = new EnableWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_toggleWatcher = new ToggleWatcher( machineInterface, timeouts, taskFactory ) ;
			this.m_flashLoadItem = new FlashLoadItem( timeouts, taskFactory ) ;
			this.m_findZHomeItem = new FindZHomeItem( machineInterface, timeouts, taskFactory, this ) ;
			this.m_findHomeItem = new FindHomeItem( machineInterface, timeouts, taskFactory, this ) ;
			this.m_calibrateItem = new CalibrateXYZTipOffsetsItem( machineInterface, timeouts, taskFactory, this ) ;
			this.m_spoolLockDetectItem = new SpoolLockDetectItem( machineInterface, timeouts, taskFactory, this ) ;
			this.m_postItem = new PostItem( machineInterface, taskFactory ) ;
			this.m_maintenancePurgeItem = new MaintenancePurgeItem( machineInterface, timeouts, taskFactory, this ) ;
			this.m_preBuildItem = new PreBuildItem( machineInterface, timeouts, taskFactory, this ) ;

			// The job items run their parts themselves.
			this.m_completeAndBuildItem.SetParts( this.m_compileItem, this.m_buildItem ) ;
			this.m_buildItem.SetParts( this.m_preBuildItem ) ;
			this.m_preBuildItem.SetParts( this.m_findHomeItem, this.m_findZHomeItem ) ;
		}

		/// <summary>
		/// Private and empty, so code outside the class can only use the four-argument constructor,
		/// which sets every readonly field.
		/// </summary>
		private ItemCoordinator()
		{
		}

		public void Dispose()
		{
			this.Dispose( true ) ;
			// Suppressing finalization after Dispose(true) keeps the finalizer from running again
			// on an object that is already cleaned up.
			GC.SuppressFinalize( this ) ;
		}

		/// <summary>
		/// Checks four cases in order, and the first match sets the result. For example, if
		/// BuildItem is not ready, BuildItem can start, PreBuildItem cannot start, and BuildItem is
		/// not started, the first two tests fail and the third gives true.
		/// </summary>
		public bool IsPostPending
		{
			get
			{
				bool result = false;
				lock ( this.m_LockObject )
				{
					if ( this.m_buildItem.IsReady )
					{
						result = true;
					}
					else if ( this.m_buildItem.CanStart && this.m_preBuildItem.CanStart )
					{
						result = true;
					}
					else if ( this.m_buildItem.CanStart && !this.m_buildItem.IsStarted )
					{
						result = true;
					}
					else if ( this.m_completeAndBuildItem.CanStart && this.m_compileItem.CanStart && !this.m_buildItem.CanStart )
					{
						result = true;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Both levels must hold. PreBuildItem must be resumable or not startable, and
		/// CompleteAndBuildItem must be resumable while CompileItem is resumable or stoppable. If
		/// PreBuildItem can start and cannot resume, the result is false whatever the other items
		/// report.
		/// </summary>
		public bool IsPurgeActive
		{
			get
			{
				bool result = false;
				lock ( this.m_LockObject )
				{
					if ( this.m_preBuildItem.CanResume || !this.m_preBuildItem.CanStart )
					{
						if ( this.m_completeAndBuildItem.CanResume && ( this.m_compileItem.CanResume || this.m_compileItem.CanStop ) )
						{
							result = true;
						}
					}
				}

				return result;
			}
		}

		public bool IsFinalizing
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_compileItem.CanStart;
				}
			}
		}

		public bool IsPostAccepted
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.IsStarted;
				}
			}
		}

		public bool IsPostRunning
		{
			get
			{
				bool result = false;
				// IsPurgeActive takes the same lock again from inside this one. C# locks are
				// re-entrant for the owning thread, so the nested call does not block.
				lock ( this.m_LockObject )
				{
					if ( this.m_buildItem.CanPause )
					{
						result = true;
					}
					else if ( this.m_buildItem.CanResume && this.IsPurgeActive )
					{
						result = true;
					}
					else if ( this.m_buildItem.CanResume && this.m_buildItem.IsVerbose )
					{
						result = true;
					}
					else if ( this.m_buildItem.CanStop && ( this.m_buildItem.IsRebuilt || this.m_preBuildItem.CanStop ) )
					{
						result = true;
					}
				}

				return result;
			}
		}

		public bool IsRestartPending
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.IsVerbose;
				}
			}
		}

		public bool IsSyncPending
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.IsRebuilt;
				}
			}
		}

		public bool IsPostComplete
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.CanStop;
				}
			}
		}

		/// <summary>
		/// True only while BuildItem can resume and PreBuildItem can stop or resume.
		/// </summary>
		public bool IsWaitingOnItems
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.CanResume
					       && ( this.m_preBuildItem.CanStop || this.m_preBuildItem.CanResume );
				}
			}
		}

		public bool IsPurgeQueued
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_postItem.CanStart;
				}
			}
		}

		/// <summary>
		/// True as soon as any one of the listed items can start. CompleteAndBuildItem is not part
		/// of this check.
		/// </summary>
		public bool IsIdle
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.CanStart
					       || this.m_compileItem.CanStart
					       || this.m_motionItem.CanStart
					       || this.m_flashLoadItem.CanStart
					       || this.m_findZHomeItem.CanStart
					       || this.m_findHomeItem.CanStart
					       || this.m_calibrateItem.CanStart
					       || this.m_spoolLockDetectItem.CanStart
					       || this.m_postItem.CanStart
					       || this.m_maintenancePurgeItem.CanStart
					       || this.m_preBuildItem.CanStart;
				}
			}
		}

		public bool IsQueueBusy
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_flashLoadItem.CanStart;
				}
			}
		}

		/// <summary>
		/// Uses the same test as IsIdle but leaves out CompileItem and PreBuildItem. Either of
		/// those can be startable while this still returns false.
		/// </summary>
		public bool IsPurgeIdle
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.CanStart
					       || this.m_motionItem.CanStart
					       || this.m_flashLoadItem.CanStart
					       || this.m_findZHomeItem.CanStart
					       || this.m_findHomeItem.CanStart
					       || this.m_calibrateItem.CanStart
					       || this.m_spoolLockDetectItem.CanStart
					       || this.m_postItem.CanStart
					       || this.m_maintenancePurgeItem.CanStart;
				}
			}
		}

		/// <summary>
		/// True if any item can pause. For PostItem and MaintenancePurgeItem, CanPause means their
		/// Failed state.
		/// </summary>
		public bool IsPostFailed
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_buildItem.CanPause
					       || this.m_compileItem.CanPause
					       || this.m_motionItem.CanPause
					       || this.m_flashLoadItem.CanPause
					       || this.m_findZHomeItem.CanPause
					       || this.m_findHomeItem.CanPause
					       || this.m_calibrateItem.CanPause
					       || this.m_spoolLockDetectItem.CanPause
					       || this.m_postItem.CanPause
					       || this.m_maintenancePurgeItem.CanPause
					       || this.m_preBuildItem.CanPause;
				}
			}
		}

		/// <summary>
		/// Checks only four items. For MaintenancePurgeItem, CanResume means its Aborted state.
		/// </summary>
		public bool IsPurgeAborted
		{
			get
			{
				lock ( this.m_LockObject )
				{
					return this.m_completeAndBuildItem.CanResume
					       || this.m_compileItem.CanResume
					       || this.m_buildItem.CanResume
					       || this.m_maintenancePurgeItem.CanResume;
				}
			}
		}

		/// <summary>
		/// For example, if MotionItem cannot start, CompileItem can start and CompleteAndBuildItem
		/// can start, the second test fails. If FindHomeItem can start, the result then depends on
		/// BuildItem: it is true only if BuildItem cannot start.
		/// </summary>
		public bool IsPurgeBlocked
		{
			get
			{
				bool result = false;
				lock ( this.m_LockObject )
				{
					if ( this.m_motionItem.CanStart )
					{
						result = true;
					}
					else if ( this.m_compileItem.CanStart && !this.m_completeAndBuildItem.CanStart )
					{
						result = true;
					}
					else if ( this.m_findHomeItem.CanStart || this.m_findZHomeItem.CanStart || this.m_calibrateItem.CanStart )
					{
						if ( !this.m_buildItem.CanStart )
						{
							result = true;
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Reads without m_LockObject. MaintenancePurgeItem.CanStart takes the item's own SyncLock.
		/// </summary>
		public bool IsPurgeBusy
		{
			get
			{
				return this.m_maintenancePurgeItem.CanStart;
			}
		}

		public bool IsRestartBusy
		{
			get
			{
				return this.m_findHomeItem.CanStart;
			}
		}

		/// <summary>
		/// Gets the error code of the current item, falling back to the related items in turn
		/// and finally to the POST item.
		/// </summary>
		public SoloErrorCode LastErrorCode
		{
			get
			{
				lock ( this.m_LockObject )
				{
					// The current item is read once, so every type test below sees the same
					// reference. A null reference matches no test and goes to the Success branch.
					ControllerBase current = this.m_currentItem;

					if ( current is MotionItem )
					{
						this.m_lastErrorCode = this.m_motionItem.LastErrorCode;
					}
					else if ( current is CompleteAndBuildItem )
					{
						// FirstError returns the first non-Success code in this order. For
						// example, if the composite item and BuildItem report Success but
						// PreBuildItem has an error, that error is returned.
						this.m_lastErrorCode = FirstError( this.m_completeAndBuildItem, this.m_buildItem, this.m_preBuildItem, this.m_findZHomeItem,
						                                   this.m_calibrateItem, this.m_spoolLockDetectItem, this.m_findHomeItem, this.m_compileItem );
					}
					else if ( current is BuildItem )
					{
						this.m_lastErrorCode = FirstError( this.m_buildItem, this.m_preBuildItem, this.m_findZHomeItem, this.m_calibrateItem,
						                                   this.m_spoolLockDetectItem, this.m_findHomeItem, this.m_compileItem );
					}
					else if ( current is CompileItem )
					{
						this.m_lastErrorCode = this.m_compileItem.LastErrorCode;
					}
					else if ( current is FlashLoadItem )
					{
						this.m_lastErrorCode = this.m_flashLoadItem.LastErrorCode;
					}
					else if ( current is PreBuildItem )
					{
						this.m_lastErrorCode = FirstError( this.m_preBuildItem, this.m_findZHomeItem, this.m_calibrateItem, this.m_spoolLockDetectItem,
						                                   this.m_findHomeItem, this.m_buildItem, this.m_compileItem );
					}
					else if ( current is FindZHomeItem )
					{
						this.m_lastErrorCode = FirstError( this.m_findZHomeItem, this.m_calibrateItem, this.m_spoolLockDetectItem, this.m_findHomeItem,
						                                   this.m_preBuildItem, this.m_buildItem, this.m_compileItem );
					}
					else if ( current is CalibrateXYZTipOffsetsItem )
					{
						this.m_lastErrorCode = FirstError( this.m_calibrateItem, this.m_findHomeItem, this.m_spoolLockDetectItem, this.m_preBuildItem,
						                                   this.m_buildItem, this.m_compileItem );
					}
					else if ( current is SpoolLockDetectItem )
					{
						this.m_lastErrorCode = FirstError( this.m_spoolLockDetectItem, this.m_findHomeItem, this.m_preBuildItem, this.m_buildItem,
						                                   this.m_compileItem );
					}
					else if ( current is FindHomeItem )
					{
						this.m_lastErrorCode = FirstError( this.m_findHomeItem, this.m_preBuildItem, this.m_buildItem, this.m_compileItem );
					}
					else if ( current is PostItem )
					{
						this.m_lastErrorCode = this.m_postItem.LastErrorCode;
					}
					else if ( current is MaintenancePurgeItem )
					{
						this.m_lastErrorCode = this.m_maintenancePurgeItem.LastErrorCode;
					}
					else
					{
						this.m_lastErrorCode = SoloErrorCode.Success;
					}

					// Any case that produced Success, including an unknown or null current item,
					// falls back to the POST item's error.
					if ( this.m_lastErrorCode == SoloErrorCode.Success && this.m_postItem.LastErrorCode != SoloErrorCode.Success )
					{
						this.m_lastErrorCode = this.m_postItem.LastErrorCode;
					}

					return this.m_lastErrorCode;
				}
			}
		}

		/// <summary>
		/// These five watcher values can be read and written. The five float progress values below
		/// can only be read.
		/// </summary>
		public ToolState ReadinessStatus
		{
			get { return this.m_readinessWatcher.Value2; }
			set { this.m_readinessWatcher.Value2 = value; }
		}

		public FanState DispatchStatus
		{
			get { return this.m_dispatchWatcher.Value2; }
			set { this.m_dispatchWatcher.Value2 = value; }
		}

		public FanState ValidationStatus
		{
			get { return this.m_validationWatcher.Value2; }
			set { this.m_validationWatcher.Value2 = value; }
		}

		public FanState ExecutionStatus
		{
			get { return this.m_executionWatcher.Value2; }
			set { this.m_executionWatcher.Value2 = value; }
		}

		public FanState RetryStatus
		{
			get { return this.m_retryWatcher.Value2; }
			set { this.m_retryWatcher.Value2 = value; }
		}

		public float TimeoutProgress
		{
			get { return this.m_timeoutProgressWatcher.Value2; }
		}

		public float CancelProgress
		{
			get { return this.m_cancelProgressWatcher.Value2; }
		}

		public float ProgressValue
		{
			get { return this.m_progressWatcher.Value2; }
		}

		public float ResultProgress
		{
			get { return this.m_resultProgressWatcher.Value2; }
		}

		public float ErrorProgress
		{
			get { return this.m_errorProgressWatcher.Value2; }
		}

		public bool IsCancelled
		{
			get
			{
				return this.m_cancelWatcher.Value2;
			}
			// Setting true also marks the readiness watcher Cancelled before the cancel watcher is
			// written. Setting false leaves readiness as it was.
			set
			{
				if ( value )
				{
					this.m_readinessWatcher.Value2 = ToolState.Cancelled;
				}

				this.m_cancelWatcher.Value2 = value;
			}
		}

		/// <summary>
		/// Returns the first error code other than Success, checking the items in the given order.
		/// </summary>
		private static SoloErrorCode FirstError( params ControllerBase[] items )
		{
			// With no items the loop does not run and Success is returned. Otherwise the loop
			// returns the first non-Success code, or Success if every item succeeded.
			SoloErrorCode errorCode = SoloErrorCode.Success;
			foreach ( ControllerBase item in items )
			{
				errorCode = item.LastErrorCode;
				if ( errorCode != SoloErrorCode.Success )
				{
					break;
				}
			}

			return errorCode;
		}

		#region Declarations

		//m_LockObject is used for locks.
		private readonly object m_LockObject = new object();

		/// <summary>
		/// Each watcher is created with the same machine interface, timeouts and settings, and
		/// serves one or more of the public value properties.
		/// </summary>
		private readonly ObjectValueWatcher m_readinessWatcher;
		private readonly StatusValueWatcher m_dispatchWatcher;
		private readonly ModeValueWatcher m_validationWatcher;
		private readonly PositionValueWatcher m_executionWatcher;
		private readonly CountValueWatcher m_retryWatcher;
		private readonly FloatValueWatcher m_timeoutProgressWatcher;
		private readonly SpeedValueWatcher m_cancelProgressWatcher;
		private readonly TorqueValueWatcher m_progressWatcher;
		private readonly TimedFloatWatcher m_resultProgressWatcher;
		private readonly TimedSpeedWatcher m_errorProgressWatcher;
		private readonly MotionItem m_motionItem;
		private readonly CompileItem m_compileItem;
		private readonly BuildItem m_buildItem;
		private readonly CompleteAndBuildItem m_completeAndBuildItem;
		private readonly BoolValueWatcher m_boolWatcher;
		private readonly EnableWatcher m_cancelWatcher;
		private readonly ToggleWatcher m_toggleWatcher;
		private readonly FlashLoadItem m_flashLoadItem;
		private readonly FindZHomeItem m_findZHomeItem;
		private readonly FindHomeItem m_findHomeItem;
		private readonly CalibrateXYZTipOffsetsItem m_calibrateItem;
		private readonly SpoolLockDetectItem m_spoolLockDetectItem;
		private readonly PostItem m_postItem;
		private readonly MaintenancePurgeItem m_maintenancePurgeItem;
		private readonly PreBuildItem m_preBuildItem;

		/// <summary>
		/// Overwritten on every read of LastErrorCode. It holds only the most recently computed
		/// result.
		/// </summary>
		private SoloErrorCode m_lastErrorCode;
		/// <summary>
		/// LastErrorCode chooses its search order from the runtime type of this reference.
		/// </summary>
		private ControllerBase m_currentItem;

		#endregion
	}
}
