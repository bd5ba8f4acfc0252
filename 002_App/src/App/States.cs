/*
 * Two job items built on ControllerBase map a private state enum to the CanStart, CanStop,
 * CanPause and CanResume flags that ItemCoordinator combines. Each guards its state with SyncLock.
 * PostItem rejects setting changes while it is running. MaintenancePurgeItem refuses activation
 * unless it is Inactive and has a material code below eMaterialCodeCount.
 */
using System;
using SoloController;

namespace App
{
	public sealed partial class PostItem : ControllerBase, IAdvancedOptions
	{
		#region Constructors

		public PostItem(IMachineState machineInterface, IMachineSettings machineSettings)
		{
			m_machineInterface = machineInterface;
			m_machineSettings = machineSettings;
			// The error catalog is created here and held through the IConfigSink interface.
			m_errorCatalog = new ErrorCatalog2();
		}

		#endregion

		#region Implementation of abstract methods

		public override bool IsActive {
			get {
				return base.IsActive;
			}
			set {
				// Activation changes only when CanStart is false and the item is still
				// Disconnected. In every other state the assignment is dropped with no error.
				lock (SyncLock) {
					// Activation changes only when CanStart is false and the item is still
					// Disconnected; in every other state the assignment is dropped with no error.
					if (!CanStart && m_currentPOSTItemState == POSTItemState.Disconnected) {
						base.IsActive = value;
					}
				}
			}
		}

		public override bool CanStart {
			get {
				lock (SyncLock) {
					// True in the three states where a run is in progress. The property setters
					// below use it to refuse changes during a run.
					return (m_currentPOSTItemState == POSTItemState.ResultRetrieval)
					       || (m_currentPOSTItemState == POSTItemState.POSTRunning)
					       || (m_currentPOSTItemState == POSTItemState.ClearingPOST);
				}
			}
		}

		public override bool CanStop {
			get {
				lock (SyncLock) {
					return (m_currentPOSTItemState == POSTItemState.Complete);
				}
			}
		}

		public override bool CanPause {
			get {
				lock (SyncLock) {
					return (m_currentPOSTItemState == POSTItemState.Failed);
				}
			}
		}

		#endregion

		#region Properties

		public Boolean Pinned {
			get {
				lock (SyncLock) {
					return m_isInBulkLoadingMode;
				}
			}
			set {
				// CanStart takes SyncLock again on the same thread, which is allowed because locks
				// are re-entrant.
				lock (SyncLock) {
					if (CanStart) {
						throw SingletonHolder160.CreateError (MessageKeys.Get (15104));
					}

					m_isInBulkLoadingMode = value;
				}
			}
		}

		public bool Suppressed {
			get {
				lock (SyncLock) {
					return m_isInstantPOST;
				}
			}
			set {
				lock (SyncLock) {
					if (CanStart) {
						throw SingletonHolder160.CreateError (MessageKeys.Get (15248));
					}

					m_isInstantPOST = value;
				}
			}
		}

		/// <summary>
		/// Stores its value in m_responseTimeoutPeriod and, like the two flags above, can only
		/// change while CanStart is false.
		/// </summary>
		public uint Revision {
			get {
				lock (SyncLock) {
					return m_responseTimeoutPeriod;
				}
			}
			set {
				lock (SyncLock) {
					if (CanStart) {
						throw SingletonHolder160.CreateError (MessageKeys.Get (15386));
					}

					m_responseTimeoutPeriod = value;
				}
			}
		}

		#endregion

		#region Declarations

		private POSTItemState m_currentPOSTItemState;
		private POSTItemState m_nextPOSTItemState;
		private IMachineState m_machineInterface;
		private IMachineSettings m_machineSettings;
		private uint m_responseTimeoutPeriod;
		private bool m_isInBulkLoadingMode;
		private bool m_isInstantPOST;
		private bool m_stopRequested;
		private IConfigSink m_errorCatalog;

		#endregion
	}

	public sealed partial class MaintenancePurgeItem : ControllerBase
	{
		#region Declarations

		private MaintenancePurgeItemState m_currentMaintenancePurgeItemState, m_nextMaintenancePurgeItemState;
		private IMachineSettings m_machineSettings;
		private IPrintSettings m_timeouts;
		private IMachineState m_machineInterface;
		private IPrinterController m_printerHardware;

		private bool m_stopRequested;
		private DateTime m_startTime;
		/// <summary>
		/// Starts at eMaterialCodeCount, the value IsActive rejects. PurgeMaterial must be set
		/// before the item can be activated.
		/// </summary>
		private MaterialCode m_code = MaterialCode.eMaterialCodeCount;
		private TimeSpan m_pauseDuration;

		#endregion

		#region Constructors

		public MaintenancePurgeItem (IMachineState machineInterface, IPrintSettings timeouts, IMachineSettings machineSettings, IPrinterController printerHardware )
		{
			m_machineInterface = machineInterface ;
			m_timeouts = timeouts ;
			m_machineSettings = machineSettings ;
			m_printerHardware = printerHardware ;
		}

		private MaintenancePurgeItem ()
		{
		}

		#endregion

		#region Implementation of abstract methods

		public override bool CanStart {
			get {
				lock (SyncLock) {
					// In the four resting states, startability follows IsActive. For example, a
					// Complete item that is not active gives false. Any other state counts as busy
					// and gives true.
					if ((m_currentMaintenancePurgeItemState == MaintenancePurgeItemState.Inactive)
					    || (m_currentMaintenancePurgeItemState == MaintenancePurgeItemState.Complete)
					    || (m_currentMaintenancePurgeItemState == MaintenancePurgeItemState.Failed)
					    || (m_currentMaintenancePurgeItemState == MaintenancePurgeItemState.Aborted)) {
						return base.IsActive;
					}

					return true;
				}
			}
		}

		public override bool CanStop {
			get {
				bool result = false;

				lock (SyncLock) {
					if (m_currentMaintenancePurgeItemState == MaintenancePurgeItemState.Complete) {
						result = true;
					}
				}

				return result;
			}
		}

		public override bool CanPause {
			get {
				bool result = false;

				lock (SyncLock) {
					if (m_currentMaintenancePurgeItemState == MaintenancePurgeItemState.Failed) {
						result = true;
					}
				}

				return result;
			}
		}

		public override bool CanResume {
			get {
				bool result = false;

				lock (SyncLock) {
					if (m_currentMaintenancePurgeItemState == MaintenancePurgeItemState.Aborted) {
						result = true;
					}
				}

				return result;
			}
		}

		public override bool IsActive
		{
			get
			{
				return base.IsActive;
			}
			set {
				lock (SyncLock) {
					// The checks apply only to a false-to-true change. For example, activating an
					// Inactive item whose material equals eMaterialCodeCount throws. Deactivating,
					// or re-setting the current value, is always accepted.
					if (!base.IsActive && value) {
						if (m_currentMaintenancePurgeItemState != MaintenancePurgeItemState.Inactive) {
							throw SingletonHolder160.CreateError (MessageKeys.Get (15499));
						}

						if (m_code >= MaterialCode.eMaterialCodeCount) {
							throw SingletonHolder160.CreateError (MessageKeys.Get (15620));
						}
					}

					base.IsActive = value;
				}
			}
		}

		#endregion

		#region Properties

		public MaterialCode PurgeMaterial {
			get {
				return m_code ;
			}
			// No lock or range check here. The code is validated only when the item is activated.
			set {
				m_code = value ;
			}
		}

		#endregion
	}
}
