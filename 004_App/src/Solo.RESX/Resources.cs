/*
 * Gives the control panel's shared strings by name. The ResourceManager is made on first use for
 * the "Solo.RESX.Resources" resources of this class's assembly and reused after that. Each
 * property looks up its string for the current UI culture.
 */
namespace Solo.RESX
{
    /// <summary>
    /// The control panel's shared strings (Resources.resx beside this file).
    /// </summary>
    public static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Solo.RESX.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static string UnhandledErrorRUDPlease
        {
            get { return ResourceManager.GetString("UnhandledErrorRUDPlease"); }
        }
    }
}
