namespace SoloController.Properties
{
    /// <summary>
    /// The controller's messages (its .resx is not part of the sources); plain values in words
    /// taken from their keys.
    /// </summary>
    internal static class Resources
    {
        internal static string MessageMatInfo_NA { get { return "n/a"; } }
    }
}
