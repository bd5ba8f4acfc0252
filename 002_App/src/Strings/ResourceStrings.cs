namespace App
{
    /// <summary>
    /// The program's hidden string table. Its data is not part of the sources, so every entry is a
    /// placeholder made from its id alone ("RS" + id), the same on every side.
    /// </summary>
    public static class ResourceStrings
    {
        public static string Get(int id)
        {
            return "RS" + id.ToString();
        }

        public static string GetString(int id)
        {
            return Get(id);
        }

        public static string afm(int id)
        {
            return Get(id);
        }

        // named entries stand for their own member name
        public static string EXS_CANT_CHANGE_AUTOADVANCE { get { return "EXS_CANT_CHANGE_AUTOADVANCE"; } }
        public static string EXS_CANT_CHANGE_BUILDSTATE { get { return "EXS_CANT_CHANGE_BUILDSTATE"; } }
        public static string EXS_CANT_CHANGE_FILEPATH { get { return "EXS_CANT_CHANGE_FILEPATH"; } }
        public static string EXS_CANT_CHANGE_TARGETPATH { get { return "EXS_CANT_CHANGE_TARGETPATH"; } }
        public static string EXS_CANT_CHANGE_VERIFYFILE { get { return "EXS_CANT_CHANGE_VERIFYFILE"; } }
        public static string EXS_FILEPATH_NOT_SET { get { return "EXS_FILEPATH_NOT_SET"; } }
        public static string EXS_TARGETPATH_NOT_SET { get { return "EXS_TARGETPATH_NOT_SET"; } }
    }
}
