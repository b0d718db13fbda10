/*
 * Static helpers used across the application: the help-file path, launching processes and links,
 * start-up shortcuts, a network check before opening links, and the XML serializers.
 * SetSerializeVars must run before gXmlSerializerSymbols or gXmlSerializerFileControlData is used,
 * because both stay null until it does. GetSerializedSymbolTypes supplies the known types that let
 * a serializer rooted at object write and read every listed symbol class.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SymbolLib;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Web;
using System.Windows.Forms;

namespace VSynth
{
	public static class Global
	{
		public static int MAX_SOUNDS_PER_DEVICE = 1000;
		/// <summary>
		/// Flag values combine bitwise, as wininet returns them in dwFlags.
		/// </summary>
		[FlagsAttribute]
		public enum InternetConnectionStateFlags
		{
			INTERNET_CONNECTION_MODEM = 0x1,
			INTERNET_CONNECTION_LAN = 0x2,
			INTERNET_CONNECTION_PROXY = 0x4,
			INTERNET_RAS_INSTALLED = 0x10,
			INTERNET_CONNECTION_OFFLINE = 0x20,
			INTERNET_CONNECTION_CONFIGURED = 0x40
		}

		/// <summary>
		/// Windows API call; it returns true when the system reports an active connection, and
		/// ReservedValue must be 0.
		/// </summary>
		[DllImport("wininet.dll")]
		public extern static bool InternetGetConnectedState(out InternetConnectionStateFlags dwFlags,
		  int ReservedValue);

		public static System.Xml.Serialization.XmlSerializer gXmlSerializerSymbols;
		public static System.Xml.Serialization.XmlSerializer gXmlSerializerFileControlData;
		public static Devices.WaveOutDevice WaveOutDevice;

		public static string HelpNamespace
		{
			get
			{
				// The help file depends on the thread culture, for example
				// StartupPath\Help\de\VSynth.chm under a German culture.
				return Application.StartupPath + 
					System.IO.Path.DirectorySeparatorChar + 
					"Help" + System.IO.Path.DirectorySeparatorChar +
					System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + 
					System.IO.Path.DirectorySeparatorChar +
					"VSynth.chm";
			}
		}
		public static void ShowHelp( System.Windows.Forms.Control parent, string page )
		{
			// A null or empty page falls back to index.htm.
			if( string.IsNullOrEmpty( page ) ) page = "index.htm";
			// The keyword form opens the page as a topic (HelpNavigator.Topic); Mono runs its help
			// viewer (MONO_HELP_VIEWER) for this form only.
			System.Windows.Forms.Help.ShowHelp( parent, HelpNamespace, page );
		}
		public static string TextCopyright
		{
			get
			{
				object[] copyright = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyCopyrightAttribute ), false );
				return (copyright[ 0 ] as AssemblyCopyrightAttribute).Copyright;
			}
		}

		//<summary>
		//Create or remove shortcuts
		//</summary>
		//<summary>
		//Create or remove shortcuts at startup
		//</summary>
		//<param name="checkOnly">check only an existing shortcut</param>
		//<param name="create">true or false to create or remove the shortcut in the startup</param>
		//<param name="specialFolder">one of Environment.SpecialFolder.*</param>
		//<param name="arguments">add additional arguments to used by the shortcut</param>
		//<returns>returns true when success</returns>
		public static bool ApplicationShortcut( bool checkOnly, bool create, Environment.SpecialFolder specialFolder, string arguments )
		{
			string startupPath = Environment.GetFolderPath( specialFolder );
			// The product version is part of the file name, so a shortcut made under a different
			// version is not found and is not removed.
			startupPath = startupPath + "\\" + Application.ProductName + " " + Application.ProductVersion + ".lnk";
			bool res = System.IO.File.Exists( startupPath );
			// Apart from checkOnly, the return value tells whether the shortcut exists afterwards:
			// true after it is created or already present, false after it is deleted or when it
			// was absent.
			if( checkOnly ) return res;
			if( create )
			{
				if( !res )
				{
					// The shortcut is written through the Windows Script Host COM object.
					IWshRuntimeLibrary.WshShellClass WshShell = new IWshRuntimeLibrary.WshShellClass();
					IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)WshShell.CreateShortcut( startupPath );
					shortcut.WorkingDirectory = Application.StartupPath;
					shortcut.TargetPath = Application.ExecutablePath;
					shortcut.Description = "Launch " + Application.ProductName + " " + Application.ProductVersion;
					if( !string.IsNullOrEmpty( arguments ) ) shortcut.Arguments = arguments;
					shortcut.Save();
					res = true;
				}
			}
			else
			{
				if( res )
				{
					System.IO.File.Delete( startupPath );
					res = false;
				}
			}
			return res;
		}

		public static void ShowLink( System.Windows.Forms.IWin32Window owner, string link )
		{
			InternetConnectionStateFlags flags;
			// The link is opened only when a connection is reported; otherwise an error box is
			// shown.
			if( InternetGetConnectedState( out flags, 0 ) )
				StartProcess( link );
			else
				System.Windows.Forms.MessageBox.Show( owner, VSynth.Properties.Resources.NetworkNotAvailable, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
		}
		public static void StartProcess(string name)
		{
			// Failures are shown in a message box with the name appended and are not rethrown.
			try
			{
				// Mono on Unix finds xdg-open for a URL or mailto: but never runs it, so the name
				// goes to xdg-open itself.
				if (Environment.OSVersion.Platform == PlatformID.Unix)
					System.Diagnostics.Process.Start("xdg-open", "\"" + name + "\"");
				else
					System.Diagnostics.Process.Start(name);
			}
			catch (Exception oE)
			{
				System.Windows.Forms.MessageBox.Show(oE.Message + Environment.NewLine + name, VSynth.Properties.Resources.StartProcess, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		public static void OpenFileWith(string exePath, string path, string arguments)
		{
			try
			{
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo.WorkingDirectory = path;
				process.StartInfo.FileName = exePath;
				// Arguments are joined to the quoted path with no space added, so the caller ends
				// them with one. For example, "-o " and C:\x give -o "C:\x". The working directory
				// is that same path.
				process.StartInfo.Arguments = string.Format("{0}\"{1}\"", arguments, path );
				process.Start();
			}
			catch (Exception oE)
			{
				System.Windows.Forms.MessageBox.Show(oE.Message, VSynth.Properties.Resources.StartProcess, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
		public static bool isEmail(string emailAdress)
		{
			// Accepts a local part of letters, digits, underscore, hyphen and dot, then either a
			// bracketed numeric dotted prefix or dot-separated labels, then a last part of 2–4
			// letters or 1–3 digits, with an optional closing bracket.
			string pattern = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
		  @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";

			return System.Text.RegularExpressions.Regex.IsMatch(emailAdress, pattern);
		}

		public static List<Type> GetSerializedSymbolTypes()
		{
			// A new list is built on every call, so SetSerializeVars can clear it without touching
			// anything else. A symbol class left off this list cannot be written through
			// gXmlSerializerSymbols.
			return new List<Type>( new Type[] { 
				typeof( VSynth.Sound.SoundModule ),
				typeof( VSynth.Sound.MultiSoundModules ),
				typeof( PanelTextSymbol ),
				typeof( StructTextSymbol ),
				typeof( PanelGraphicSymbol ),
				typeof( SSymbolText ),
				typeof( SSymbolTrackerResize ),
				typeof( SSymbolComboBox.SSymbolDropDownButton ),
				typeof( StructMIDIInSymbol ),
				typeof( StructMIDIKeyboardSymbol ),
				typeof( PanelMIDIKeyboardSymbol ),
				typeof( StructNoteToFrequency ),
				typeof( StructADSRSymbol ),
				typeof( StructMIDINoteOffsetSymbol ),
				typeof( StructMIDINoteVelocitySymbol ),
				typeof( StructMIDIPitchbendSymbol ),
				typeof( StructMIDIAftertouchSymbol ),
				typeof( PanelFaderMIDIControllerSymbol ),
				typeof(StructMIDIControllerSymbol),
				typeof( StructRecordNotesSymbol ),
				typeof( PanelRecordNotesSymbol ),
				typeof( StructMIDIMonitorSymbol ),
				typeof( PanelMacroSymbolGroup ),
				typeof( StructMacroSymbol ),
				typeof( PanelMacroSymbol ),
				typeof( StructMacroInputAmplitudeSymbol ),
				typeof( StructMacroOutputAmplitudeSymbol ),
				typeof( StructMacroInputFrequencySymbol ),
				typeof( StructMacroOutputFrequencySymbol ),
				typeof( StructMacroInputMidiSymbol ),
				typeof( StructMacroOutputMidiSymbol ),
				typeof( PanelFaderFrequencySymbol ),
				typeof( PanelFaderAmplitudeSymbol ),
				typeof( StructFaderFrequencySymbol ),
				typeof( StructFaderAmplitudeSymbol ),
				typeof( StructGeneratorSymbol ),
				typeof( StructPWGeneratorSymbol ),
				typeof( StructWaveGeneratorSymbol ),
				typeof( StructIIRFilterSymbol ),
				typeof( StructBiQuadFilterSymbol ),
				typeof( StructFMSymbol ),
				typeof( StructDelaySymbol ),
				typeof( StructDelayNoteSymbol ),
				typeof( StructInputs ),
				typeof( StructOutputs ),
				typeof( StructInputAmplitude ),
				typeof( StructOutputAmplitude ),
				typeof( StructInputFrequency ),
				typeof( StructOutputFrequency ),
				typeof( StructInputMidi ),
				typeof( StructOutputMidi ),
				typeof( StructConnection ),
				typeof( StructMicroSymbol ),
				typeof( StructSpeakerSymbol ),
				typeof( StructShowWaveSymbol ),
				typeof( PanelShowWaveSymbol ),
				typeof( PanelMeterSymbol ),
				typeof( StructMeterSymbol ),
				typeof( StructCombinerSymbol ),
				typeof( StructAddSymbol ),
				typeof( StructMultiplySymbol ),
				typeof( StructModuloSymbol ),
				typeof( StructPanSymbol ),
				typeof( StructCrossfadeSymbol ),
				typeof( PanelOnOffSymbol ),
				typeof( StructOnOffSymbol ),
				typeof( PanelSwitchSymbol ),
				typeof( StructSwitchSymbol ),
				typeof( StructLimitSymbol ),
				typeof( StructCutSymbol ),
				typeof( StructBitCrusherSymbol )
			} );
		}

		public static void SetSerializeVars()
		{
			List<Type> types = GetSerializedSymbolTypes();
			gXmlSerializerSymbols = new XmlSerializer( typeof( object ), types.ToArray() );
			// ToArray has already copied the types, so clearing and reusing the list does not
			// change the first serializer.
			types.Clear();
			types.Add( typeof( VSynth.FileControl.ItemDataFile ) );
			types.Add( typeof( VSynth.FileControl.ItemDataFileFolder ) );
			gXmlSerializerFileControlData = new XmlSerializer( typeof( object ), types.ToArray() );
		}
	}
}
