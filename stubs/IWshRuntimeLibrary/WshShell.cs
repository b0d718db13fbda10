// Stands in for the Windows Script Host shortcut object (IWshRuntimeLibrary): Save() writes the shortcut as a plain desktop-entry text file.
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	/// <summary>
	/// The shell object; here it only makes shortcut objects.
	/// </summary>
	public class WshShellClass
	{
		/// <summary>
		/// Returns the shortcut to be written at pathLink (typed object, as from COM). Nothing is
		/// written before Save.
		/// </summary>
		public object CreateShortcut(string pathLink)
		{
			return new WshShortcut(pathLink);
		}
	}

	public interface IWshShortcut
	{
		string Arguments { get; set; }
		string Description { get; set; }
		string TargetPath { get; set; }
		string WorkingDirectory { get; set; }
		void Save();
	}

	internal class WshShortcut : IWshShortcut
	{
		private readonly string _FullName;

		public string Arguments { get; set; } = string.Empty;
		public string Description { get; set; } = string.Empty;
		public string TargetPath { get; set; } = string.Empty;
		public string WorkingDirectory { get; set; } = string.Empty;

		public WshShortcut(string fullName)
		{
			_FullName = fullName;
		}

		/// <summary>
		/// Writes the shortcut file: its name, the target with its arguments, the working folder,
		/// the description, and the target as the icon (the shortcut's default icon). The folder
		/// is made when missing, as the shell folders of Windows always exist.
		/// </summary>
		public void Save()
		{
			string fullName = _FullName.Replace('\\', Path.DirectorySeparatorChar);
			Directory.CreateDirectory(Path.GetDirectoryName(fullName));
			StringBuilder text = new StringBuilder();
			text.Append("[Desktop Entry]\n");
			text.Append("Type=Application\n");
			text.Append("Name=" + Path.GetFileNameWithoutExtension(fullName) + "\n");
			text.Append("Comment=" + Description + "\n");
			text.Append("Exec=\"" + TargetPath + "\"" + (string.IsNullOrEmpty(Arguments) ? "" : " " + Arguments) + "\n");
			text.Append("Path=" + WorkingDirectory + "\n");
			text.Append("Icon=" + TargetPath + "\n");
			File.WriteAllText(fullName, text.ToString());
		}
	}
}
