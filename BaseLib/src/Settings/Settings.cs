using System.Windows.Forms;

namespace BaseLib.Settings
{
	/// <summary>
	/// The settings files of the program, in the user's application data folder
	/// (Application.UserAppDataPath: company, product and version below the roaming data folder).
	/// </summary>
	public class Settings : ApplicationFilePath
	{
		public Settings()
			: base(Application.UserAppDataPath)
		{
		}
	}
}
