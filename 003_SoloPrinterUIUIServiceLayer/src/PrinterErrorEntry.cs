/*
 * Printer code severities and required operator actions; Unknown and NoAction, the zero values,
 * are each enum's default.
 */
namespace Solo.PrinterUI.UIServiceLayer
{
    public enum CodeSeverities
    {
        Unknown = 0,
        PauseWarning = 1,
        Error = 2,
        Fault = 3
    }

    public enum RequiredActions
    {
        NoAction = 0,
        CoverOpen = 1,
        DoorOpen = 2,
        Substrate = 3
    }
}
