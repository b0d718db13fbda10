/*
 * Carries the version, machine and user name, start count, language and registration state, and
 * builds the title text from them. Check forces the language to en-US and refreshes the
 * registration flag from info.Data.Test(). Until Check or UpdateRegFlag runs, Reg stays false and
 * start_one_instance reads true.
 */
using System;

using System.Runtime.CompilerServices;

using System.Web;
using System.Windows.Forms;


using VSynth._RUnitTest;
using VSynth.Properties;

namespace VSynth.Settings
{
	public class InfoSettings
	{
		public string version
		{
			get { return Application.ProductVersion; }
			// Assignments are ignored; the getter always reads the running application's product
			// version.
			set { }
		}

		public string username
		{
			get { return Environment.MachineName + " | " + Environment.UserName; }
			set { }
		}

		private bool _Reg = false;

		private int _starts = 0;
		public int starts
		{
			get { return _starts; }
			// Stores one more than the assigned value, so setting 4 makes starts read 5.
			set { _starts = value + 1; }
		}

		public string language = string.Empty;

		private bool _start_one_instance=true;
		public bool start_one_instance//Deschide o singura aplicatie daca "true"
		{
			// The stored choice is returned only when Reg is true; otherwise this reads true.
			get { return Reg ? _start_one_instance : true; }
			set { _start_one_instance = value; }
		}

		public _XmlRDataUnitTest info = new _XmlRDataUnitTest();

		public InfoSettings()
		{
		}

		public void Check()
		{
			if (language != "en-US")
			{
				language = "en-US";
			}

			UpdateRegFlag();
		}

		public void Reset()
		{
			start_one_instance = true;
		}

		public void UpdateRegFlag()
		{
			_Reg = info.Data.Test();
		}

		#region CP Data

		public static void CPData()
		{
			// All but the last 16 bytes of _Data are passed with the executable path to FileCheck.
			// A false result ends the process with exit code 0.
			byte[] data = new byte[_Data.Length - 16];
			Array.Copy(_Data, data, data.Length);

			bool compare = Utilities.Hash.FileCheck(Application.ExecutablePath, data, false);

			if (!compare)
			{
				Environment.Exit(0);
			}
		}

		static byte[] _Data = new byte[]
		{
			0xFF,0x09,0x0A,0x0D,0xF4,0x63,0x01,0x08,0x79,0xD4,0x02,0x08,0x2C,0xFF,0x9C,0x28,
			0x3F,0xE4,0x53,0x97,0x73,0xED,0xD3,0x75,0x5D,0x1F,0x79,0x1A,0x41,0xF7		
		};

		#endregion

		public bool Reg
		{
			get { return _Reg; }
		}

		public bool Demo
		{
			get { return true; }
		}

		public bool FullVersion
		{
			get { return Demo == false; }
		}

		public string VersionText
		{
			get
			{
				string versionText = Application.ProductName + " - ";

				if (Reg)
				{
					versionText += Properties.Resources.Professional;
				}
				else if (FullVersion)
				{
					versionText += Properties.Resources.Professional + " [" + Properties.Resources.NotRegistered + "]";
				}
				else
				{
					versionText += Properties.Resources.Demo;
				}

				return versionText;
			}
		}
	}
}
