using System.Reflection;
using System.Resources;


namespace Solo.PrinterUI.UIServiceLayer
{
	public static class LocalizedStrings
	{
		private static ResourceManager resManager = new ResourceManager("Solo.PrinterUI.UIServiceLayer.Properties.Resources", Assembly.GetAssembly(typeof(LocalizedStrings)));

		/// <summary>
		/// Returns the localized string for the given input or reports an error if none can be found
		/// </summary>
		/// <param name="stringName"></param>
		/// <returns></returns>
		public static string LocalizedString(string stringName)
		{
			try
			{
				var rm = resManager.GetString(stringName);
				return rm;
			}
			catch
			{
				return "failed to get resource";
			}
		}
    }
}
