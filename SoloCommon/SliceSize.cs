namespace SoloCommon
{
    /// <summary>
    /// The slice heights a job can be built with.
    /// </summary>
    public enum SliceSize
    {
    }
}
