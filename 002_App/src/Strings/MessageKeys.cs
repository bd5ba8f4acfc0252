namespace App
{
    /// <summary>
    /// The program's hidden key table. Its data is not part of the sources, so every entry is a
    /// placeholder made from its id alone ("MK" + id), the same on every side.
    /// </summary>
    public static class MessageKeys
    {
        public static string Get(int id)
        {
            return "MK" + id.ToString();
        }

        public static string afm(int id)
        {
            return Get(id);
        }
    }
}
