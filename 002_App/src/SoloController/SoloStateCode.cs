/*
 * Printer states 0 to 15, returned by IStatus.GetPrinterState, where machine and user pauses are
 * separate values.
 */
namespace SoloController
{
    public enum SoloStateCode
    {
        Disconnected = 0,
        Connecting = 1,
        Initializing = 2,
        Idle = 3,
        Busy = 4,
        Prebuild = 5,
        Building = 6,
        Paused_Machine = 7,
        Paused_User = 8,
        Cooldown = 9,
        PartDone = 10,
        PartAborted = 11,
        Fault = 12,
        Error = 13,
        Updating = 14,
        Maintenance = 15
    }
}
