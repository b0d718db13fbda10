using System;
using System.IO;
using System.Xml.Serialization;

namespace BaseLib.Settings
{
	/// <summary>
	/// Keeps one XML file per settings type in a folder; the file is named after the type, for
	/// example AppSettings.xml.
	/// </summary>
	public class ApplicationFilePath
	{
		private readonly string _Folder;

		protected ApplicationFilePath(string folder)
		{
			_Folder = folder;
		}

		private string GetFileName<T>()
		{
			return Path.Combine(_Folder, typeof(T).Name + ".xml");
		}

		/// <summary>
		/// Returns whether the file of T was read. When it was not (no file, or a file that cannot
		/// be read), settings keeps its object, or gets a new T if it was null.
		/// </summary>
		public bool Read<T>(ref T settings) where T : new()
		{
			string fileName = GetFileName<T>();
			if (File.Exists(fileName))
			{
				try
				{
					using (FileStream stream = File.OpenRead(fileName))
					{
						object o = new XmlSerializer(typeof(T)).Deserialize(stream);
						if (o != null)
						{
							settings = (T)o;
							return true;
						}
					}
				}
				catch (InvalidOperationException)
				{
				}
				catch (IOException)
				{
				}
			}

			if (settings == null)
			{
				settings = new T();
			}
			return false;
		}

		/// <summary>
		/// Writes settings to the file of T, replacing an older one.
		/// </summary>
		public void Write<T>(T settings)
		{
			Directory.CreateDirectory(_Folder);
			using (FileStream stream = File.Create(GetFileName<T>()))
			{
				new XmlSerializer(typeof(T)).Serialize(stream, settings);
			}
		}

		public void Delete<T>()
		{
			string fileName = GetFileName<T>();
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}
		}
	}
}
