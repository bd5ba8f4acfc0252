namespace App.Shared {
    /// <summary>
    /// The hidden string table the data contracts name their changed properties from. Its data is
    /// not in the sources, so each id stands for a placeholder made from the id alone.
    /// </summary>
    internal static class k {
        internal static string aat(int id) {
            return "K" + id;
        }
    }
}
