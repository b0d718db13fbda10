/*
 * Holds the file tree root, the recent-files list and dialog settings. After loading, Check
 * creates whichever of the first two is missing and seeds a new file tree from the per-user
 * application data folder.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using BaseLib.Settings;

namespace VSynth.FileControl
{
	public class FileSettings //Files and RecentFiles
    {
		public ItemDataFiles      Files;
		public ItemDataRecentFiles RecentFiles;
		public FileDialogSettings FileDialogSettings;

		public FileSettings()
		{
		}

		public void Reset()
		{
		}

		public void Check(bool readOk)
		{
			if (Files == null)
			{
				Files = new ItemDataFiles();
				string folder = Application.LocalUserAppDataPath;
				if (Directory.Exists(folder))
				{
					// Subfolders are added without recursion, so only their direct files are
					// listed.
					Files.AddFolders(Directory.GetDirectories(folder));
					Files.AddFiles(folder);
				}
			}
			if (RecentFiles == null)
			{
				RecentFiles = new ItemDataRecentFiles();
			}
		}
    }

}
