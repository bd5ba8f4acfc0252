namespace SoloCommon
{
    /// <summary>
    /// Support material types as the engine reports them; support material numbers start at 400.
    /// The order matters: callers compare with &gt;=.
    /// </summary>
    public enum SupportMaterial
    {
        eSUPPORT_NylonCarbonAt20C = 400
    }
}
