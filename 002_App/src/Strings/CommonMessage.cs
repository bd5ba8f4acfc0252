namespace Common.Properties
{
    /// <summary>
    /// Shared messages (their .resx is not part of the sources); plain values in words taken from
    /// their keys. MojoVersion is what a CMB file's MojoVersion header must hold.
    /// </summary>
    internal static class Message
    {
        internal static string MojoVersion { get { return "Mojo Version"; } }
        internal static string VLCW_Code_Exception { get { return "VLCW code exception"; } }
    }
}
