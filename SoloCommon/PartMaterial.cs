namespace SoloCommon
{
    /// <summary>
    /// Part material types as the engine reports them; part material numbers start at 401.
    /// The order matters: callers compare with &gt;=.
    /// </summary>
    public enum PartMaterial
    {
        ePART_MED_GRNtemp20 = 401
    }
}
