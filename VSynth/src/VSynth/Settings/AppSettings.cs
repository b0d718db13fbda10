/*
 * Holds the application's persisted settings: window layout, audio and MIDI sub-settings, dialog
 * state, recent files, record settings and process options. Check repairs an instance after it is
 * read. It creates missing sub-objects and passes readOk down so each one can validate itself.
 * SetDefaultSettings then applies the top-most flag and the process priority to the running
 * program.
 */
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;

using VSynth.Record;

using BaseLib.Settings;
using Devices;

namespace VSynth.Settings
{
	public class AppSettings
	{
		public FormSettings MainForm;

		public AudioSettings Audio;
		public MidiSettings Midi;

		public FileDialogSettings OpenSaveDialogSettings;

		public bool ShowOnTop;

		public System.Drawing.Size SymbolOptionsDialog = new System.Drawing.Size(270, 300);
		public int WorkspaceWidth = 240;
		public int PropertiesWidth = 220;

		public ProcessPriorityClass ProcessPriority=ProcessPriorityClass.High;

		public List<string> LastOpenFiles;

		public RecordUserControl.Settings RecordSettings;

		public bool RestoreLastSounds=true;
		public bool ShowMessageNotSupportedDevice = true;

		public static string StartSoundFilename
		{
			get
			{
				return Application.LocalUserAppDataPath + Path.DirectorySeparatorChar + "Fat" + Path.DirectorySeparatorChar + "techno.vssound";
			}
		}

		/// <summary>
		/// Program.MainForm must already exist because TopMost is set on it; the current process's
		/// priority class is also set to ProcessPriority.
		/// </summary>
		public void SetDefaultSettings()
		{
			Program.MainForm.TopMost = ShowOnTop;
			Process.GetCurrentProcess().PriorityClass = ProcessPriority;
		}
		
		public void Check(bool readOk)
		{
			if (MainForm == null)
			{
				MainForm = new FormSettings();
			}

			MainForm.Check(readOk);

			// Pane widths below 20 are clamped, so a stored 5 becomes 20.
			if (WorkspaceWidth < 20)
			{
				WorkspaceWidth = 20;
			}

			if (PropertiesWidth < 20)
			{
				PropertiesWidth = 20;
			}

			if (Audio == null)
			{
				Audio = new AudioSettings();
			}
			Audio.Check(readOk);

			if (Midi == null)
			{
				Midi = new MidiSettings();
			}
			Midi.Check(readOk);

			if (OpenSaveDialogSettings != null)
			{
				OpenSaveDialogSettings.Check(readOk);
			}

			// A newly created RecordSettings is not checked; only one that was read gets
			// Check(readOk).
			if (RecordSettings == null)
			{
				RecordSettings = new RecordUserControl.Settings();
			}
			else
			{
				RecordSettings.Check(readOk);
			}

			if (LastOpenFiles == null)
			{
				LastOpenFiles = new List<string>();
			}
		}
	}
}
