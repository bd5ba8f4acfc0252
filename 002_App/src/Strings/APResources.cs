namespace AP.Properties
{
    /// <summary>
    /// The flash loader's messages (its .resx is not part of the sources); plain values in words
    /// taken from their keys.
    /// </summary>
    internal static class Resources
    {
        internal static string EX_FLASHLOAD_INPROGRES { get { return "Flash load in progress"; } }
        internal static string ST_LOADING_FPGA { get { return "Loading FPGA"; } }
        internal static string ST_LOADING_DDRIMAGE { get { return "Loading DDR image"; } }
        internal static string ST_LOADING_WORKINGVEC { get { return "Loading working vectors"; } }
        internal static string ST_LOADING_MOTIONPROFILE { get { return "Loading motion profile"; } }
        internal static string ST_LOADING_HEADPIC { get { return "Loading head PIC"; } }
        internal static string ST_LOADING_HANPIC { get { return "Loading HAN PIC"; } }
        internal static string ST_LOADING_GRAPHICS { get { return "Loading graphics"; } }
        internal static string ST_LOADING_GRAPHICALVEC { get { return "Loading graphical vectors"; } }
    }
}
