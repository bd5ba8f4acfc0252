namespace Ssys.Units
{
    /// <summary>
    /// The measurement systems a value can be shown in. Internal is the system values are stored
    /// in, and is first so an unset system reads as Internal.
    /// </summary>
    public enum UnitSystems
    {
        Internal,
        English,
        Metric
    }
}
