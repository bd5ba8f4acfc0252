/*
 * Names the printer's connection, build, pause, fault, maintenance and part-removal states as one
 * enumeration.
 */
namespace Solo.PrinterUI.PrinterUIModel
{
	public enum PrinterStates
	{
		Disconnected,
		Connecting,
		Initializing,
		Idle,
		Busy,
		Prebuild,
		Building,
		Paused_Machine,
		Paused_User,
		Cooldown,
		PartDone,
		PartAborted,
		Fault,
		Error,
		Updating,
        PausePending,
        CancelPending,
        PrinterRebooted,
		Maintenance,
        IdlePartNeedsRemoval
	}
}
