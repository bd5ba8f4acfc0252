namespace ControlPanel
{
    /// <summary>
    /// A three-state switch value.
    /// </summary>
    public enum Toggle
    {
        /// <summary>
        /// Off is zero, so default and unset Toggle values read as Off.
        /// </summary>
        Off = 0,
        On = 1,
        Auto = 2,
    }
}
