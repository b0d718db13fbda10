using System.IO;
using System.Windows.Forms;

namespace BaseLib.Settings
{
	/// <summary>
	/// The last folder and filter of an open or save dialog, kept in XML settings.
	/// </summary>
	public class FileDialogSettings
	{
		public string Folder;
		public int FilterIndex = 1;

		public FileDialogSettings()
		{
		}

		/// <summary>
		/// Takes the folder of the chosen file and the chosen filter of a confirmed dialog.
		/// </summary>
		public FileDialogSettings(FileDialog dialog)
		{
			Folder = Path.GetDirectoryName(dialog.FileName);
			FilterIndex = dialog.FilterIndex;
		}

		/// <summary>
		/// A folder that no longer exists is forgotten.
		/// </summary>
		public void Check(bool readOk)
		{
			if (string.IsNullOrEmpty(Folder) == false && Directory.Exists(Folder) == false)
			{
				Folder = null;
			}
			if (FilterIndex < 1)
			{
				FilterIndex = 1;
			}
		}

		/// <summary>
		/// Opens dialog in the stored folder with the stored filter selected.
		/// </summary>
		public void SetToForm(FileDialog dialog)
		{
			if (string.IsNullOrEmpty(Folder) == false)
			{
				dialog.InitialDirectory = Folder;
			}
			dialog.FilterIndex = FilterIndex;
		}
	}
}
