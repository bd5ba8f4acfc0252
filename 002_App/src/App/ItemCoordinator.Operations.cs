/*
 * Turns printer commands into work on a fixed set of items and watchers that share m_LockObject.
 * Setpoints are written straight into a watcher's Value2, with the caller's callback subscribed.
 * Motions, jobs, flash loads, purges and posts check IsIdle, configure one item and start it
 * through StartItem, which records it as m_currentItem. RefreshStatus refreshes thirteen watchers
 * before stepping the items, and the pause is kept both in m_pauseRequested and in
 * m_settings.Paused. The explicit interface region at the end maps each IPrinterController member
 * onto these methods.
 */
using System;
using SoloController;

namespace App
{
	/// <summary>
	/// The command half of the coordinator: setpoints go to their watchers, operations to their
	/// items; RefreshStatus, called by the controller's 250 ms timer, refreshes every watcher and
	/// steps every item once.
	/// </summary>
	public sealed partial class ItemCoordinator
	{
		/// <summary>
		/// Set by PauseBuild and by StopSimulationAndMachine with keep. Cleared by a new job, by
		/// ResetMachine, and by RefreshStatus once m_cancelWatcher.Value2 is true and m_settings is
		/// no longer paused. IsPaused reads it.
		/// </summary>
		private bool m_pauseRequested;
		/// <summary>
		/// Its Paused flag is written together with m_pauseRequested, and RefreshStatus reads it.
		/// </summary>
		private IMachineSettings m_settings;

		/// <summary>
		/// Sets the watcher's Value2 and subscribes the callback without taking m_LockObject or
		/// checking IsIdle. The four setpoint methods below do the same on their own watchers.
		/// </summary>
		public void SetPartTemp( float temperature, Action callback )
		{
			this.m_timeoutProgressWatcher.Value2 = temperature;
			this.m_timeoutProgressWatcher.Subscribe( callback );
		}

		public void SetSupportTemp( float temperature, Action callback )
		{
			this.m_cancelProgressWatcher.Value2 = temperature;
			this.m_cancelProgressWatcher.Subscribe( callback );
		}

		public void SetOvenTemp( float temperature, Action callback )
		{
			this.m_progressWatcher.Value2 = temperature;
			this.m_progressWatcher.Subscribe( callback );
		}

		public void TogglePart( float position, Action callback )
		{
			this.m_resultProgressWatcher.Value2 = position;
			this.m_resultProgressWatcher.Subscribe( callback );
		}

		public void ToggleSupport( float position, Action callback )
		{
			this.m_errorProgressWatcher.Value2 = position;
			this.m_errorProgressWatcher.Subscribe( callback );
		}

		public int MoveToXY( double x, double y, Action callback )
		{
			return this.StartMotion( MotionAxes.eXYAxes, x, y, callback );
		}

		public int MoveToXY( double x, double y, double velocity, double acceleration, double jerk, Action callback )
		{
			return this.StartMotion( MotionAxes.eXYAxes, x, y, callback );
		}

		public int MoveToZ( double z, Action callback )
		{
			return this.StartMotion( MotionAxes.eZAxis, z, 0.0, callback );
		}

		public int MoveToZ( double z, double velocity, double acceleration, double jerk, Action callback )
		{
			return this.StartMotion( MotionAxes.eZAxis, z, 0.0, callback );
		}

		public int ExtrudePart( double volume, Action callback )
		{
			return this.StartMotion( MotionAxes.eP1Axis, volume, 0.0, callback );
		}

		public int ExtrudePart( double volume, double velocity, double acceleration, double jerk, Action callback )
		{
			return this.StartMotion( MotionAxes.eP1Axis, volume, 0.0, callback );
		}

		public int ExtrudeSupport( double volume, Action callback )
		{
			return this.StartMotion( MotionAxes.eP2Axis, volume, 0.0, callback );
		}

		public int ExtrudeSupport( double volume, double velocity, double acceleration, double jerk, Action callback )
		{
			return this.StartMotion( MotionAxes.eP2Axis, volume, 0.0, callback );
		}

		/// <summary>
		/// Under m_LockObject it returns PrinterBusy while IsIdle is true; otherwise it loads the
		/// move into m_motionItem and starts it. Single-axis moves pass 0.0 as the second value.
		/// </summary>
		private int StartMotion( MotionAxes axes, double first, double second, Action callback )
		{
			lock ( this.m_LockObject )
			{
				if ( this.IsIdle )
				{
					return (int)SoloErrorCode.PrinterBusy;
				}

				this.m_motionItem.SetMove( axes, first, second );
				return this.StartItem( this.m_motionItem, callback );
			}
		}

		/// <summary>
		/// Makes the item the current one and starts it. Called under m_LockObject.
		/// </summary>
		private int StartItem( ControllerBase item, Action callback )
		{
			// Recorded before Start, so m_currentItem already names the item if Start throws.
			// Unless Start throws, the result is Success.
			this.m_currentItem = item;
			item.Start( callback );
			return (int)SoloErrorCode.Success;
		}

		public int CompileCmb( string path, Action callback, ref string outputPath, bool debugBuild )
		{
			lock ( this.m_LockObject )
			{
				if ( this.IsIdle )
				{
					return (int)SoloErrorCode.PrinterBusy;
				}

				this.m_compileItem.OutputPath = path;
				this.m_compileItem.IsDebugBuild = debugBuild;
				return this.StartItem( this.m_compileItem, callback );
			}
		}

		public int SimulateCmbFile( string path, Action callback )
		{
			lock ( this.m_LockObject )
			{
				if ( this.IsIdle )
				{
					return (int)SoloErrorCode.PrinterBusy;
				}

				// A new job drops any pause left over from the last one.
				this.m_pauseRequested = false;

				// A new job starts from clean parts, so nothing of the last job (an abort) shows.
				this.m_compileItem.Stop();
				this.m_buildItem.Stop();
				this.m_preBuildItem.Stop();
				// The path goes to TargetPath on the combined item, while SimulateFwFile uses
				// TargetName on m_buildItem.
				this.m_completeAndBuildItem.TargetPath = path;
				return this.StartItem( this.m_completeAndBuildItem, callback );
			}
		}

		public int SimulateFwFile( string path, bool disableChecks, bool reserved, bool verbose, Action callback )
		{
			lock ( this.m_LockObject )
			{
				if ( this.IsIdle )
				{
					return (int)SoloErrorCode.PrinterBusy;
				}

				this.m_pauseRequested = false;
				// Stops the other job items before configuring m_buildItem, as SimulateCmbFile
				// does for its own item; reserved is passed on as IsRebuilt.
				this.m_completeAndBuildItem.Stop();
				this.m_buildItem.Stop();
				this.m_preBuildItem.Stop();
				this.m_buildItem.TargetName = path;
				this.m_buildItem.IsRebuilt = reserved;
				this.m_buildItem.IsVerbose = verbose;
				return this.StartItem( this.m_buildItem, callback );
			}
		}

		/// <summary>
		/// Stops the running job; keep leaves the build resumable (the pause stays, nothing is
		/// aborted).
		/// </summary>
		public int StopSimulationAndMachine( bool keep, Action callback )
		{
			lock ( this.m_LockObject )
			{
				// keep only records the pause and aborts nothing. Without keep, at most one job is
				// aborted, and m_completeAndBuildItem takes precedence when both report CanStart.
				if ( keep )
				{
					this.m_pauseRequested = true;
					this.m_settings.Paused = true;
				}
				else if ( this.m_completeAndBuildItem.CanStart )
				{
					this.m_completeAndBuildItem.Abort();
				}
				else if ( this.m_buildItem.CanStart )
				{
					this.m_buildItem.Abort();
				}
			}

			// The callback runs on the caller's thread after the lock is released and before
			// returning; every branch returns Success.
			if ( callback != null )
			{
				callback();
			}

			return (int)SoloErrorCode.Success;
		}

		public void PauseBuild( Action callback )
		{
			lock ( this.m_LockObject )
			{
				this.m_pauseRequested = true;
				// Clearing m_cancelWatcher.Value2 keeps RefreshStatus from releasing
				// m_pauseRequested until that value reads true again while m_settings.Paused is
				// false.
				this.m_cancelWatcher.Value2 = false;
				this.m_settings.Paused = true;
			}

			if ( callback != null )
			{
				callback();
			}
		}

		public int MaintenancePurge( MaterialCode material, Action callback )
		{
			lock ( this.m_LockObject )
			{
				if ( this.IsIdle )
				{
					return (int)SoloErrorCode.PrinterBusy;
				}

				this.m_maintenancePurgeItem.PurgeMaterial = material;
				// Only this operation catches a failing Start: the exception is logged as a
				// warning and PrinterCmdFail is returned, with m_currentItem already set to the
				// purge item.
				try
				{
					return this.StartItem( this.m_maintenancePurgeItem, callback );
				}
				catch ( Exception ex )
				{
					Log.Write( Log.Category.eWarning, ex.Message );
					return (int)SoloErrorCode.PrinterCmdFail;
				}
			}
		}

		public int LoadFlash( string path, bool encrypted, Action callback )
		{
			// Loads every region from one file, through the same checks as LoadFlashFile.
			return this.LoadFlashFile( FlashRegion.eAll, path, encrypted, callback );
		}

		public int LoadFlashFile( FlashRegion region, string path, bool encrypted, Action callback )
		{
			lock ( this.m_LockObject )
			{
				if ( this.IsIdle )
				{
					return (int)SoloErrorCode.PrinterBusy;
				}

				// Checked here so that a missing file returns FlashFileNotFound before any item
				// state changes.
				if ( !System.IO.File.Exists( path ) )
				{
					return (int)SoloErrorCode.FlashFileNotFound;
				}

				this.m_flashLoadItem.Region = region;
				this.m_flashLoadItem.FilePath = path;
				return this.StartItem( this.m_flashLoadItem, callback );
			}
		}

		public int RunPost( uint index, Action callback )
		{
			return this.StartPost( PostItem.Request.Run, index, callback );
		}

		public int GetPost( uint index, Action callback )
		{
			return this.StartPost( PostItem.Request.Get, index, callback );
		}

		public int ClearPost( Action callback )
		{
			// Clear takes no index, so 0 is passed.
			return this.StartPost( PostItem.Request.Clear, 0u, callback );
		}

		/// <summary>
		/// Uses the same busy check as the other operations. Prepare sets the request and index
		/// before the item starts.
		/// </summary>
		private int StartPost( PostItem.Request request, uint index, Action callback )
		{
			lock ( this.m_LockObject )
			{
				if ( this.IsIdle )
				{
					return (int)SoloErrorCode.PrinterBusy;
				}

				this.m_postItem.Prepare( request, index );
				return this.StartItem( this.m_postItem, callback );
			}
		}

		/// <summary>
		/// Takes back every request: items stop, a running job is aborted and the pause is
		/// released.
		/// </summary>
		public void ResetMachine()
		{
			// Stops every item, clears the pause in both places and forgets the current item;
			// nothing here checks IsIdle.
			lock ( this.m_LockObject )
			{
				foreach ( ControllerBase item in this.Items )
				{
					item.Stop();
				}

				this.m_pauseRequested = false;
				this.m_settings.Paused = false;
				this.m_currentItem = null;
			}
		}

		/// <summary>
		/// Read without taking m_LockObject.
		/// </summary>
		public double GetPreBuildProgress()
		{
			return this.m_preBuildItem.Progress;
		}

		/// <summary>
		/// Runs without m_LockObject. Watchers are refreshed first, so the pause check below reads
		/// m_cancelWatcher after its refresh in this call.
		/// </summary>
		public void RefreshStatus()
		{
			this.m_readinessWatcher.Refresh();
			this.m_dispatchWatcher.Refresh();
			this.m_validationWatcher.Refresh();
			this.m_executionWatcher.Refresh();
			this.m_retryWatcher.Refresh();
			this.m_timeoutProgressWatcher.Refresh();
			this.m_cancelProgressWatcher.Refresh();
			this.m_progressWatcher.Refresh();
			this.m_resultProgressWatcher.Refresh();
			this.m_errorProgressWatcher.Refresh();
			this.m_boolWatcher.Refresh();
			this.m_cancelWatcher.Refresh();
			this.m_toggleWatcher.Refresh();

			// The pause ends here only once the watcher reads true and m_settings no longer shows
			// Paused; PauseBuild sets that value to false to hold the pause.
			if ( this.m_cancelWatcher.Value2 && !this.m_settings.Paused )
			{
				this.m_pauseRequested = false;
			}

			foreach ( ControllerBase item in this.Items )
			{
				item.Refresh();
			}
		}

		/// <summary>
		/// Builds a new twelve-element array on each call. ResetMachine, RefreshStatus, Dispose and
		/// Cancel all walk the items in this order.
		/// </summary>
		private ControllerBase[] Items
		{
			get
			{
				return new ControllerBase[] { this.m_motionItem, this.m_compileItem, this.m_buildItem, this.m_completeAndBuildItem, this.m_flashLoadItem,
				                              this.m_findZHomeItem, this.m_findHomeItem, this.m_calibrateItem, this.m_spoolLockDetectItem, this.m_postItem,
				                              this.m_maintenancePurgeItem, this.m_preBuildItem };
			}
		}

		/// <summary>
		/// Only the disposing path releases anything: every item first, then the thirteen watchers,
		/// without taking m_LockObject.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if ( disposing )
			{
				foreach ( ControllerBase item in this.Items )
				{
					item.Dispose();
				}

				foreach ( IDisposable watcher in new IDisposable[] { this.m_readinessWatcher, this.m_dispatchWatcher, this.m_validationWatcher, this.m_executionWatcher,
				                                                     this.m_retryWatcher, this.m_timeoutProgressWatcher, this.m_cancelProgressWatcher, this.m_progressWatcher,
				                                                     this.m_resultProgressWatcher, this.m_errorProgressWatcher, this.m_boolWatcher, this.m_cancelWatcher,
				                                                     this.m_toggleWatcher } )
				{
					watcher.Dispose();
				}
			}
		}

		#region IPrinterController

		/// <summary>
		/// Each member forwards to a method or property above, often under a different name.
		/// Setting IsBusy, Home, Resume, PurgeModel and PurgeSupport throw NotSupportedException.
		/// </summary>
		int IPrinterController.SetBuildMode( bool keep, Action callback ) { return this.StopSimulationAndMachine( keep, callback ); }
		int IPrinterController.LoadFile( string path, Action callback, ref string message, bool overwrite ) { return this.CompileCmb( path, callback, ref message, overwrite ); }
		bool IPrinterController.IsBusy { get { return this.IsIdle; } set { throw new NotSupportedException(); } }
		bool IPrinterController.IsConnected { get { return this.IsPostPending; } }
		bool IPrinterController.IsHomed { get { return this.IsRestartBusy; } }
		/// <summary>
		/// Heating while a job item reports CanStart but m_buildItem has not started; IsPrinting
		/// below drops that last condition.
		/// </summary>
		bool IPrinterController.IsHeating { get { lock ( this.m_LockObject ) { return ( this.m_completeAndBuildItem.CanStart || this.m_buildItem.CanStart ) && !this.m_buildItem.IsStarted; } } }
		bool IPrinterController.IsPrinting { get { lock ( this.m_LockObject ) { return this.m_completeAndBuildItem.CanStart || this.m_buildItem.CanStart; } } }
		bool IPrinterController.IsPaused { get { lock ( this.m_LockObject ) { return this.m_pauseRequested; } } }
		bool IPrinterController.IsCancelled { get { return this.IsPurgeAborted; } }
		bool IPrinterController.IsDoorOpen { get { return this.IsSyncPending; } }
		bool IPrinterController.IsLidOpen { get { return this.IsPostComplete; } }
		bool IPrinterController.IsFilamentPresent { get { return this.IsWaitingOnItems; } }
		bool IPrinterController.IsModelLoaded { get { return this.IsPurgeQueued; } }
		bool IPrinterController.IsSupportLoaded { get { return this.IsPurgeIdle; } }
		bool IPrinterController.IsCalibrated { get { return this.IsPurgeActive; } }
		bool IPrinterController.IsTrayPresent { get { return this.IsFinalizing; } }
		bool IPrinterController.IsHeadReady { get { return this.IsPostAccepted; } }
		bool IPrinterController.IsPurging { get { return this.IsPurgeBusy; } }
		bool IPrinterController.IsCooling { get { return this.IsPurgeBlocked; } }
		bool IPrinterController.IsUpdating { get { return this.IsQueueBusy; } }
		bool IPrinterController.HasError { get { return this.IsPostFailed; } }
		SoloErrorCode IPrinterController.ErrorCode { get { return this.LastErrorCode; } }
		/// <summary>
		/// Clearing an error only runs one RefreshStatus pass.
		/// </summary>
		void IPrinterController.ClearError() { this.RefreshStatus(); }
		ToolState IPrinterController.ToolStatus { get { return this.ReadinessStatus; } set { this.ReadinessStatus = value; } }
		int IPrinterController.MoveX( double position, Action callback ) { return this.ExtrudePart( position, callback ); }
		int IPrinterController.MoveX( double position, double speed, double acceleration, double tolerance, Action callback ) { return this.ExtrudePart( position, speed, acceleration, tolerance, callback ); }
		int IPrinterController.MoveY( double position, Action callback ) { return this.ExtrudeSupport( position, callback ); }
		int IPrinterController.MoveY( double position, double speed, double acceleration, double tolerance, Action callback ) { return this.ExtrudeSupport( position, speed, acceleration, tolerance, callback ); }
		int IPrinterController.MoveXY( double x, double y, Action callback ) { return this.MoveToXY( x, y, callback ); }
		int IPrinterController.MoveXY( double x, double y, double speed, double acceleration, double tolerance, Action callback ) { return this.MoveToXY( x, y, speed, acceleration, tolerance, callback ); }
		int IPrinterController.MoveZ( double position, Action callback ) { return this.MoveToZ( position, callback ); }
		int IPrinterController.MoveZ( double position, double speed, double acceleration, double tolerance, Action callback ) { return this.MoveToZ( position, speed, acceleration, tolerance, callback ); }
		FanState IPrinterController.ModelFanState { get { return this.DispatchStatus; } set { this.DispatchStatus = value; } }
		float IPrinterController.ModelTemperature { get { return this.TimeoutProgress; } }
		FanState IPrinterController.SupportFanState { get { return this.ValidationStatus; } set { this.ValidationStatus = value; } }
		float IPrinterController.SupportTemperature { get { return this.CancelProgress; } }
		float IPrinterController.ChamberTemperature { get { return this.ProgressValue; } }
		int IPrinterController.Home( Action callback ) { throw new NotSupportedException(); }
		int IPrinterController.StartJob( string path, bool preheat, bool calibrate, bool verify, Action callback ) { return this.SimulateFwFile( path, preheat, calibrate, verify, callback ); }
		int IPrinterController.SendFile( string path, Action callback ) { return this.SimulateCmbFile( path, callback ); }
		void IPrinterController.SetModelTemperature( float value, Action callback ) { this.SetPartTemp( value, callback ); }
		void IPrinterController.SetSupportTemperature( float value, Action callback ) { this.SetSupportTemp( value, callback ); }
		void IPrinterController.SetChamberTemperature( float value, Action callback ) { this.SetOvenTemp( value, callback ); }
		void IPrinterController.SetModelFanSpeed( float value, Action callback ) { this.TogglePart( value, callback ); }
		void IPrinterController.SetSupportFanSpeed( float value, Action callback ) { this.ToggleSupport( value, callback ); }
		FanState IPrinterController.ChamberFanState { get { return this.ExecutionStatus; } set { this.ExecutionStatus = value; } }
		float IPrinterController.AmbientTemperature { get { return this.ResultProgress; } }
		float IPrinterController.BedTemperature { get { return this.ErrorProgress; } }
		int IPrinterController.UpdateFirmware( FlashRegion region, string path, bool verify, Action callback ) { return this.LoadFlashFile( region, path, verify, callback ); }
		int IPrinterController.Calibrate( string profile, bool apply, Action callback ) { return this.LoadFlash( profile, apply, callback ); }
		void IPrinterController.Pause( Action callback ) { this.PauseBuild( callback ); }
		void IPrinterController.Resume( Action callback ) { throw new NotSupportedException(); }
		/// <summary>
		/// Stops the running job, then puts every failed or aborted item back into its first state:
		/// the states call this once they have taken the error, so it does not show again.
		/// </summary>
		void IPrinterController.Cancel( Action callback )
		{
			// The callback fires inside StopSimulationAndMachine, before the items below are
			// stopped.
			this.StopSimulationAndMachine( false, callback );
			lock ( this.m_LockObject )
			{
				foreach ( ControllerBase item in this.Items )
				{
					// Only items that report CanPause or CanResume are stopped; the others keep
					// their state.
					if ( item.CanPause || item.CanResume )
					{
						item.Stop();
					}
				}
			}
		}
		void IPrinterController.PurgeModel( Action callback ) { throw new NotSupportedException(); }
		void IPrinterController.PurgeSupport( Action callback ) { throw new NotSupportedException(); }
		FanState IPrinterController.CoolingFanState { get { return this.RetryStatus; } set { this.RetryStatus = value; } }
		int IPrinterController.LoadMaterial( uint slot, Action callback ) { return this.RunPost( slot, callback ); }
		int IPrinterController.UnloadMaterial( uint slot, Action callback ) { return this.GetPost( slot, callback ); }
		int IPrinterController.RunDiagnostics( Action callback ) { return this.ClearPost( callback ); }
		/// <summary>
		/// Disconnect is a full ResetMachine.
		/// </summary>
		void IPrinterController.Disconnect() { this.ResetMachine(); }

		#endregion
	}
}
