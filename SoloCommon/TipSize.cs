namespace SoloCommon
{
    /// <summary>
    /// The liquefier tip sizes.
    /// </summary>
    public enum TipSize
    {
        eSmall = 0,
        Size406 = 1
    }
}
