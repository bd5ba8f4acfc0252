using System;

namespace App
{
	/// <summary>
	/// Event arguments to contain the IsUserInitiated member.
	/// </summary>
	public sealed class UserInitiatedEventArgs : EventArgs
	{
		///<summary>Constructor sets the IsUserInitiated member.</summary>
		public UserInitiatedEventArgs(Boolean isUserInitiated)
		{
			// The value is fixed once built; the setter is private.
			this.IsUserInitiated = isUserInitiated;
		}

		//=================================================================================
		#region Public API

		/// <summary>Getter gets the IsUserInitiated member.</summary>
		public Boolean IsUserInitiated
		{
			get { return this.m_IsUserInitiated; }
			private set { this.m_IsUserInitiated = value; }
		}
		#endregion

		//=================================================================================
		#region Declarations

		/// <summary>Stores the IsUserInitiated member.</summary>
		private Boolean m_IsUserInitiated;
		#endregion
	}
}
