/*
 * Main window of a synthesizer editor. It reads settings, fills the workspace and property panels,
 * opens the audio in, audio out and MIDI in devices, starts the sound worker thread, reopens
 * files, and counts down a demo period when the program is not registered. Device callbacks and
 * worker-thread errors are posted to the UI thread with BeginInvoke before any control is touched.
 * Each sound, multisound or MIDI sound file becomes a tab whose control is registered as a MIDI in
 * receiver; MidiEventData fans incoming bytes out to these receivers under a lock, and a control
 * is unregistered when its tab closes. Load reads options before it posts AfterLoad. Closing stops
 * the to-do thread and the worker before SaveSettings records the layout and the open files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.IO;
using System.Xml.Serialization;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using System.Runtime.InteropServices; //  Dll-Import
using System.Reflection;
using System.Reflection.Emit;

using System.Threading;
using System.Runtime;

using Devices;
using BaseLib;
using SymbolLib;
using Utilities;
using XmlClasses;
using VSynth.Symbols;
using VSynth.Settings;
using VSynth.Forms;
using VSynth.Forms.Wave;
using VSynth.Sound;
using MIDI;
using VSynth.ToolBox;



using Navigation;
using WaveMidiLib.MMSystem;




namespace VSynth
{
#region class MainForm

/// <summary>
/// Main window that hosts the sound tabs, the workspace tree and the property grid. It owns the
/// MIDI in device, the sound worker thread, the to-do thread and the demo countdown.
/// </summary>
public class MainForm : System.Windows.Forms.Form
{
/// <summary>
/// Windows message that another process sends with a file path to open in this window.
/// </summary>
private const int                 WM_COPYDATA                                    = 0x004A;

//***********************************************************************
//following vars are only used to show the settings. don't change them directly
public PropertyControl            PropertyControl                                = new PropertyControl();
/// <summary>
/// The workspace tree panel. Load places it in the left container and hooks its file control's
/// action manager and open-file events. Its file control also reads and writes its own settings
/// next to AppSettings.
/// </summary>
public WorkspaceControl           WorkspaceControl                               = new WorkspaceControl();

//***********************************************************************
public SoundsWorkerThread         SoundsWorkerThread                             = new SoundsWorkerThread();

//***********************************************************************
private List<IMidiMessage>        _MidiInMessageList                             = new List<IMidiMessage>();


/// <summary>
/// Set to true only on the demo timeout path, just before Application.Exit is called.
/// </summary>
public bool                       ApplicationExit                                = false;
/// <summary>
/// Routes edit, align and zoom commands to the current receiver. It is created in the constructor
/// after InitializeComponent, so the public menu and toolbar fields it reaches through this form
/// already exist.
/// </summary>
public MainFormActionGUIWrapper   ActionGUIWrapper;                              

/// <summary>
/// Backing field of MidiInDevice. It is null while no MIDI in device is open. CreateMIDIInDevice
/// compares against it so the same device is not opened twice.
/// </summary>
private MidiBase.MidiInDevice     _MidiInDevice                                  = null;
/// <summary>
/// Filled by ReadOptions through a ref argument. OptionsResetToolStripMenuItem_Click sets it to
/// null and SaveSettings checks for that. Most other members read it without a null check, so they
/// rely on it being set from Load on.
/// </summary>
public AppSettings                AppSettings;
            
//***********************************************************************
//===  Todo
public ToDoThread                 ToDoThread                                     = new ToDoThread();

/// <summary>
/// The MIDI in polling item. It is assigned in two places, and nothing in this class sets it back
/// to null, so the null guards let polling be added at most once per run.
/// </summary>
private ToDoItem                  _ToDoMIDIInCheckDeviceItem;

//***********************************************************************
//=== Demo
private DateTime                  _DemoTimeStart                                 = DateTime.Now;
/// <summary>
/// The demo runs for 20 minutes, counted from when this form is constructed.
/// </summary>
private TimeSpan                  _DemoTimeSpanAll                               = new TimeSpan(0,20,0);
/// <summary>
/// Each flag makes its tooltip show only once per run, even though the demo timer ticks every
/// second.
/// </summary>
private bool                      _DemoTimeShowToolTip                           = false;
private bool                      _DemoTimeShowShutDownToolTip                   = false;


#region Designer replacement
/// <summary>
/// Owns both timers and every demo tooltip, and Dispose frees them all together.
/// </summary>
private System.ComponentModel.IContainer components;
private System.Windows.Forms.MenuStrip menuStrip;
private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem CloseToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem OptionsDefaultToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator languageTopToolStripSeparator;
private System.Windows.Forms.ToolStripMenuItem LanguagesToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem germanToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
private System.Windows.Forms.ToolStripMenuItem OptionsResetToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
private System.Windows.Forms.ToolStripMenuItem JalnoToOnlineToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemWebsite;
private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEMailSupport;
private System.Windows.Forms.ToolStripMenuItem UpdateSearchToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparatorProfessional;
private System.Windows.Forms.ToolStripMenuItem BuyToolStripMenuItem;
/// <summary>
/// Taken out of the Help menu once registration succeeds, either at startup or after the key
/// dialog.
/// </summary>
private System.Windows.Forms.ToolStripMenuItem InputKeyToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
private System.Windows.Forms.ToolStripMenuItem InfoToolStripMenuItem;
private System.Windows.Forms.ToolStrip toolStrip;
private System.Windows.Forms.ToolStripMenuItem LoadToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
private System.Windows.Forms.StatusStrip statusStrip;
private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelMidi;
private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonMidiOut;
private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelAudio;
private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSeperatorMidiAudio;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
private System.Windows.Forms.ToolStripMenuItem AlignToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
public System.Windows.Forms.ToolStripMenuItem LeftToolStripMenuItemAlign;
public System.Windows.Forms.ToolStripMenuItem RightToolStripMenuItemAlign;
public System.Windows.Forms.ToolStripMenuItem TopToolStripMenuItemAlign;
public System.Windows.Forms.ToolStripMenuItem BottomToolStripMenuItemAlign;
public System.Windows.Forms.ToolStripButton BringToTopToolStripButton;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
public System.Windows.Forms.ToolStripMenuItem BringToTopToolStripMenuItem;
public System.Windows.Forms.ToolStripMenuItem BringToBottomToolStripMenuItem;
public System.Windows.Forms.ToolStripButton BringToBottomToolStripButton;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
public System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem;
public System.Windows.Forms.ToolStripMenuItem UndoToolStripMenuItem;
public System.Windows.Forms.ToolStripMenuItem CutToolStripMenuItem;
public System.Windows.Forms.ToolStripMenuItem CopyToolStripMenuItem;
public System.Windows.Forms.ToolStripMenuItem PasteToolStripMenuItem;
public System.Windows.Forms.ToolStripMenuItem DeleteToolStripMenuItem;
public System.Windows.Forms.ToolStripMenuItem RedoToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
public System.Windows.Forms.ToolStripButton CutToolStripButton;
public System.Windows.Forms.ToolStripButton CopyToolStripButton;
public System.Windows.Forms.ToolStripButton PasteToolStripButton;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
public System.Windows.Forms.ToolStripMenuItem SelectAllToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
private System.Windows.Forms.ToolStripButton OpenStripButton;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
public System.Windows.Forms.ToolStripMenuItem EditLockModeToolStripMenuItem;
/// <summary>
/// Enabled from construction with a 160 ms interval. Each tick copies loudness and CPU load from
/// the worker thread into the two meters.
/// </summary>
private System.Windows.Forms.Timer timerUpdate;
private System.Windows.Forms.ToolStripDropDownButton toolStripSplitButtonAudioOut;
/// <summary>
/// Peak meter for output loudness. Its FormatString prints a whole percent, so timerUpdate_Tick
/// scales the worker's fraction by 100.
/// </summary>
private PeakMeterControl AudioOutToolStripProgressBar;
/// <summary>
/// Shows the output volume as text and opens the volume popup on click. It stays disabled until the
/// output device reports that it is open.
/// </summary>
private System.Windows.Forms.ToolStripDropDownButton AudioOutToolStripStatusLabel;
private System.Windows.Forms.ToolStripMenuItem errorListToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
public System.Windows.Forms.ToolStripMenuItem SaveToolStripMenuItem;
public System.Windows.Forms.ToolStripButton SaveStripButton;
public System.Windows.Forms.ToolStripMenuItem SaveAsToolStripMenuItem;
public System.Windows.Forms.ToolStripButton UndoToolStripButton;
public System.Windows.Forms.ToolStripButton RedoToolStripButton;
public System.Windows.Forms.ToolStripDropDownButton AlignStripButton;
public System.Windows.Forms.ToolStripMenuItem AlignLeftToolStripButton;
public System.Windows.Forms.ToolStripMenuItem AlignTopToolStripButton;
public System.Windows.Forms.ToolStripMenuItem AlignRightToolStripButton;
public System.Windows.Forms.ToolStripMenuItem AlignBottomToolStripButton;
public System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem SequencerToolStripMenuItem;
/// <summary>
/// Ticks once a second but starts disabled. AfterLoad enables it only when the program is not
/// registered.
/// </summary>
private System.Windows.Forms.Timer timerDemo;
private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelDemoTime;
private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSpace;
private System.Windows.Forms.ToolStripDropDownButton toolStripButtonDebug;
private System.Windows.Forms.ToolStripMenuItem testFormToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem testForm2ToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
private System.Windows.Forms.ToolStripMenuItem gCCollectToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem createGraphicsAllModulesToolStripMenuItem;
public System.Windows.Forms.ToolStripSplitButton ZoomToolStripButton;
private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem25;
private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem50;
private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem75;
private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem100;
private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem200;
private System.Windows.Forms.ToolStripMenuItem fullScreenToolStripMenuItem;
private System.Windows.Forms.ToolStripDropDownButton toolStripSplitButtonAudioIn;
private System.Windows.Forms.ToolStripMenuItem sequencerFormToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem designerToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem programInformationToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
/// <summary>
/// Its image is the MIDI in status LED, green while the device is open and red otherwise. A click
/// on the button part opens the MIDI in page of the settings dialog.
/// </summary>
private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonMidiIn;
private System.Windows.Forms.ToolStripMenuItem midiResetToolStripMenuItem;
private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSeperatorAudioCPUusag;
private PeakMeterControl CPUuseToolStripProgressBar;
private System.Windows.Forms.ToolStripMenuItem utilitiesToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem waveEditToolStripMenuItem;
/// <summary>
/// The left panel is the fixed one, so resizing the window changes only the content area. Its
/// SplitterDistance is saved as WorkspaceWidth.
/// </summary>
private System.Windows.Forms.SplitContainer splitContainerWorkspace;
/// <summary>
/// The right panel holds the property grid and is the fixed one, which is why its width, not the
/// splitter position, is stored.
/// </summary>
private System.Windows.Forms.SplitContainer splitContainerContent;
private ContainerUserControl Workspace;
private ContainerUserControl Property;
/// <summary>
/// Holds one page per open module. Its ClosingPage event lets a page veto closing, and ClosePage
/// does the cleanup; both are handled below.
/// </summary>
private SSymbolTabControl SoundTabControl;
private System.Windows.Forms.ToolStripMenuItem newSoundToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem newMultisoundToolStripMenuItem;
private System.Windows.Forms.ToolStripSeparator NewToolStripMenuItem;
private System.Windows.Forms.ToolStripMenuItem newMidisoundToolStripMenuItem;

#endregion
//***********************************************************************

#region Properties
public void SetProperties(object[] obj)
{
	// With several objects selected, the grid shows only the properties they share.
	PropertyControl.propertyGrid.SelectedObjects = obj;
}
public void SetProperty(object obj)
{
	// Replaces any multi-selection with a single object.
	PropertyControl.propertyGrid.SelectedObject = obj;
}
/// <summary>
/// Gathers the tab contents whose runtime type passes the IsAssignableFrom test against T. The
/// closing code and the open-file duplicate checks use this.
/// </summary>
private List<Control> GetTabControls<T>()
{
	// A new list on each call. It is empty when no tab matches, so the loops in
	// MainForm_FormClosing simply skip.
	List<Control> result = new List<Control>();
	foreach (Control control in SoundTabControl.ContentControls)
	{
		// The test passes when T can be assigned to the control's type, so a control whose runtime
		// type is exactly T is always collected.
		if (control.GetType().IsAssignableFrom(typeof(T)))
		{
			result.Add(control);
		}
	}
	return result;
}
#region Worker Thread
/// <summary>
/// Runs on the UI thread. The worker thread is closed only when the error came from it, so a failed
/// sound thread does not keep running.
/// </summary>
private void InvokeWorkerThread_ExceptionEvent(string info, Exception ex, bool fromSoundWorkerThread)
{
	// fromSoundWorkerThread separates errors raised by the sound thread from other errors reported
	// through the same event.
	if (fromSoundWorkerThread)
	{
		// The thread is closed on the UI thread before the message is shown, so a modal error box
		// does not keep a failed sound thread running.
		SoundsWorkerThread.Close();
	}
	// The true flag is the same flag CreateMIDIInDevice passes as showMessage, so worker errors
	// are always shown to the user and not only logged.
	Program.AddMessage(info,ex,true);
}
/// <summary>
/// Set as SoundsWorkerThread.ExceptionEvent in AfterLoad before the worker starts, so the thread
/// has a reporter from its first run.
/// </summary>
private void WorkerThread_ExceptionEvent(string info, Exception ex, bool fromSoundWorkerThread)
{
	// BeginInvoke queues the report and returns at once, so the thread that raised the error never
	// waits on the UI.
	this.BeginInvoke(new Events.Action<string, Exception, bool>(InvokeWorkerThread_ExceptionEvent), new object[] {info, ex, fromSoundWorkerThread});
}
#endregion
#region MIDI In
/// <summary>
/// Setting this replaces the open device. The old one is unhooked and disposed, and a null value
/// leaves no device open.
/// </summary>
public MidiBase.MidiInDevice MidiInDevice
{
	set
	{
		if (_MidiInDevice != null)
		{
			// The handler is removed before Dispose so the old device can no longer feed the
			// message list.
			_MidiInDevice.OnData                                                    -= MidiEventData;
			// Dispose is reached only for a device that is open, so setting null twice in a row
			// does nothing the second time.
			_MidiInDevice.Dispose();
		}
		_MidiInDevice = value;
		if (_MidiInDevice != null)
		{
			// The handler is attached before Start so the first incoming bytes are not lost.
			_MidiInDevice.OnData                                                    += MidiEventData;
			// In this class the setter is only called on the UI thread, from CreateMIDIInDevice
			// and InvokeMIDIInEventOpenClose.
			_MidiInDevice.Start();
		}
	}
	get
	{
		// Null while no device is open. CreateMIDIInDevice reads this getter to decide whether
		// polling is needed.
		return _MidiInDevice;
	}
}
/// <summary>
/// Sends every incoming MIDI message to each registered receiver. The lock stops Register and
/// Unregister from changing the list while it is being walked, which would make the foreach throw.
/// </summary>
private void MidiEventData(byte status, byte data1, byte data2)
{
	lock (_MidiInMessageList)
	{
		foreach (IMidiMessage midiMessage in _MidiInMessageList)
		{
			// Each receiver runs on the thread that raised OnData while the lock is held, so a
			// slow receiver delays the rest and holds off Register and Unregister. An exception
			// from one receiver is not caught here and stops delivery to the receivers after it.
			midiMessage.MidiMessage(status, data1, data2);
		}
	}
}
/// <summary>
/// Used by the Send Midi Reset menu item. It runs on the UI thread and takes the same lock that
/// device data does.
/// </summary>
private void MidiInReset()
{
	// 0xFF is the MIDI System Reset status byte. Here it goes only to the local receivers, not to
	// a device.
	MidiEventData(0xFF, 0, 0);
}
/// <summary>
/// Each tab control registers itself only after its page has been added and it has been given its
/// module.
/// </summary>
public void MidiInRegister(IMidiMessage midiInMessage)
{
	// A null receiver is ignored. A receiver already in the list is not added again, so it never
	// gets each message twice.
	if (midiInMessage != null && !_MidiInMessageList.Contains(midiInMessage))
	{
		lock (_MidiInMessageList)
		{
		    _MidiInMessageList.Add(midiInMessage);
		}
	}
}
public void MidiInUnRegister(IMidiMessage midiInMessage)
{
	// Removing a receiver that is not in the list changes nothing, because List.Remove just
	// returns false.
	if (midiInMessage != null)
	{
		lock (_MidiInMessageList)
		{
		    _MidiInMessageList.Remove(midiInMessage);
		}
	}
}
#endregion
#endregion

#region Constructor
/// <summary>
/// InitializeComponent must come first, because the wrapper and the two image assignments below use
/// controls it creates. Settings and devices are not touched here; Load and AfterLoad handle them.
/// </summary>
public MainForm()
{
	InitializeComponent();
	ActionGUIWrapper                                                                = new MainFormActionGUIWrapper(this);
	//the following images are created by code
	this.newSoundToolStripMenuItem.Image                                            = Utilities.GraphicPaint.PaintLogo(16);
	// Both images are drawn in code at 16 pixels, not taken from resources like the other menu
	// images.
	this.newMultisoundToolStripMenuItem.Image                                       = Utilities.GraphicPaint.PaintMultiSound(16);
}
#endregion

#region MainForm_Load
private void MainForm_Load(object sender, EventArgs e)
{
	this.Icon                                                                       = VSynth.Properties.Resources.AppIcon;
	// Must run first. It loads AppSettings, which AfterLoad and the device setup read.
	ReadOptions(true);

	// Workspace and Property are caption containers. Their Content is set here, not in
	// InitializeComponent.
	Workspace.Content                                                               = WorkspaceControl;
	// Action changes in the workspace file control refresh the edit buttons, the same way sound
	// modules do in CreateSound.
	WorkspaceControl.FileUserControl.ActionManager.OnMsgChange                      += this.MsgChangeAction;
	// User property edits made in the workspace are handed to the property control.
	WorkspaceControl.FileUserControl.ActionManager.OnUserPropertyChange             += this.PropertyControl.AddAction;
	// Files chosen in the workspace tree go through the same OpenFile path as the menu, drag and
	// drop and WM_COPYDATA.
	WorkspaceControl.FileUserControl.OnMsgOpenFile                                  += this.OpenFile;

	Property.Content            		                                            = PropertyControl;

	// Posting AfterLoad lets the Load handler return before the slower splash, device and file
	// opening work runs.
	BeginInvoke(new MethodInvoker(AfterLoad));
}

/// <summary>
/// Startup work in order: splash, volume, audio in and out, MIDI in, MIDI out polling, worker
/// thread, files, and then the demo or registration state.
/// </summary>
private void AfterLoad()
{
	InfoSettings.CPData();
	// The form stays disabled until AfterLoad has finished the splash and device setup. It is
	// disabled here, once its window is shown: Mono never enables a form again that was created
	// disabled.
	Enabled                                                                         = false;
	// Set again after a successful key entry in ShowRegistrationDialog, so a changed version text
	// is shown there too.
	this.Text = Program.InfoSettings.VersionText;

	// Gets this form as owner. The form is enabled again right after this call, so the call is
	// treated as finished when it returns.
	SplashInitializeForm.SplashInitialize(this);

	// Re-enables the form that was disabled above, once the splash and device setup are done.
	Enabled                                                                         = true;

	// Sends the saved volume to the worker thread and the status label before any device is
	// created.
	AudioOutVolume_Handler(this.AppSettings.Audio.AudioOut.Volume);

	// Errors raised by the thread end up in InvokeWorkerThread_ExceptionEvent on the UI thread.
	SoundsWorkerThread.ExceptionEvent                                               = WorkerThread_ExceptionEvent;

	AudioSettings audioSettings                                                     = this.AppSettings.Audio;
	// Input is created before output. Each Create method catches and reports its own errors, so a
	// missing audio device does not stop the rest of startup.
	CreateWaveInDevice(audioSettings.AudioIn.CurrentWaveDeviceInfo);
	CreateWaveOutDevice(audioSettings.AudioOut.CurrentWaveDeviceInfo);

	// showMessage is true here, so a busy or failing MIDI in device gets reported to the user at
	// startup.
	CreateMIDIInDevice(this.AppSettings.Midi.MidiIn.CurrentDeviceInfo, true);
	// Checks the MIDI out device every 3 seconds.
	this.ToDoThread.Add(new ToDoIntervalItem(new TimeSpan(0,0,3), AppSettings.Midi.MidiOut.MIDIOutToDoCheckDevice));
	// Started only after both audio devices have been handed over with SetWaveInDevice and
	// SetWaveOutDevice.
	SoundsWorkerThread.Start();

	// Collects the paths to open. The three sources below exclude each other: a command-line file,
	// the start sound, or the last open files.
	List<string> filesLoad                                                =  new List<string>();
	// Index 0 is the program path, so args[1] is the first real argument. Only that one file is
	// opened.
	string[] args                                                         =  Environment.GetCommandLineArgs();
	// For example, started as "program a.vssound b.vssound", args holds three entries and only
	// a.vssound is opened.
	if (args != null && args.Length > 1)
	{
		filesLoad.Add(args[1]);
	}
	else if (Program.InfoSettings.starts == 0)
	{
		// The start sound is opened only on the very first start, when starts is 0, and only when
		// no file was passed in.
		filesLoad.Add(Settings.AppSettings.StartSoundFilename);
	}
	else
	{
		// Files are restored only when the user setting allows it. Otherwise later starts open
		// nothing by default.
		if (this.AppSettings.RestoreLastSounds)
		{
			// The list is opened in the reverse of its saved order.
			filesLoad.AddRange(this.AppSettings.LastOpenFiles);
			filesLoad.Reverse();
		}
	}
	foreach (string file in filesLoad)
	{
		// Saved files that no longer exist are skipped here without a message, so OpenFile's error
		// box never shows for them.
		if (File.Exists(file))
		{
			// Passing this and null fits the MsgOpenFile signature that OpenFile also serves.
			OpenFile(this, file, null);
		}
	}

	// Reg and FullVersion come from InfoSettings, which SaveSettings writes back on exit.
	if (!Program.InfoSettings.Reg)
	{
		// The countdown is measured from construction, not from here, so the splash and device
		// setup count against the demo period.
		timerDemo.Enabled                                                         = true;
		toolStripStatusLabelDemoTime.Visible                                      = true;
		// The key entry dialog is shown at startup only when FullVersion is set. Otherwise the
		// demo just counts down.
		if (Program.InfoSettings.FullVersion)
		{
			ShowRegistrationDialog();
		}
	}
	else
	{
		// Once registered, the key entry menu item is taken out of the Help menu.
		this.helpToolStripMenuItem.DropDownItems.Remove(this.InputKeyToolStripMenuItem);
	}
}

#endregion

#region MainForm_FormClosed
/// <summary>
/// InfoSettings is always written. AppSettings is written only when it is not null, and the reset
/// command sets it to null so that the restart does not write the deleted settings back.
/// </summary>
private void SaveSettings()
{
	// A single Settings object writes both settings classes and the workspace file control's own
	// settings.
	BaseLib.Settings.Settings settings = new BaseLib.Settings.Settings();

	//===Info save
	settings.Write(Program.InfoSettings);
	//===Options save
	if (this.AppSettings != null)
	{
		// Panel1 is fixed, so the splitter distance equals the workspace width directly.
		this.AppSettings.WorkspaceWidth                                                                                  = splitContainerWorkspace.SplitterDistance;
		// Saved as the width of the right-hand panel rather than as the splitter position. Panel2
		// is the fixed panel, so the properties column keeps its width when the window size
		// changes.
		this.AppSettings.PropertiesWidth                                                                                 = splitContainerContent.Width - splitContainerContent.SplitterDistance;
		// Rebuilt from the open tabs so the next start can restore exactly those files.
		this.AppSettings.LastOpenFiles.Clear();
		// Only the three module control types are recorded. Any other tab content is left out.
		foreach (Control c in SoundTabControl.ContentControls)
		{
			SoundUserControl soundUserControl                                                                            = c as SoundUserControl;
			if (soundUserControl != null)
			{
				// The stored name is the module's FileName as it is now. AfterLoad later skips any
				// entry for which File.Exists is false, including a null one.
				this.AppSettings.LastOpenFiles.Add(soundUserControl.SoundModule.FileName);
			}
			else
			{
				MultiSoundsUserControl multiSoundUserControl                                                             = c as MultiSoundsUserControl;
				if (multiSoundUserControl != null)
				{
					this.AppSettings.LastOpenFiles.Add(multiSoundUserControl.MultiSoundModule.FileName);
				}
				else
				{
					MidiSoundUserControl midiSoundUserControl                                                            = c as MidiSoundUserControl;
					if (midiSoundUserControl != null)
					{
						this.AppSettings.LastOpenFiles.Add(midiSoundUserControl.MidiSoundModule.FileName);
					}
				}
			}
		}
		// Stores this window's state, which ReadOptions restores with SetToForm.
		this.AppSettings.MainForm.Set(this);
		settings.Write(this.AppSettings);
	}

	// Runs even after a reset has cleared AppSettings.
	this.WorkspaceControl.FileUserControl.WriteSettings(settings);
}
/// <summary>
/// The to-do thread is stopped first so no polling item posts into a closing form. The worker
/// thread is closed before settings are saved.
/// </summary>
private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
{
	this.ToDoThread.Stop();

	this.SoundsWorkerThread.Close();

	SaveSettings();
	if (!Program.InfoSettings.Reg)
	{
		// Without registration, symbol data is cleared from the clipboard on exit.
		Utilities.Clipboard.ClearDataSymbols();
	}
}

/// <summary>
/// Asks each open tab to confirm closing, sounds first, then multisounds, then MIDI sounds. The
/// first tab that sets Cancel keeps the window open, and the tabs after it are not asked.
/// </summary>
private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
{
	//sound
	foreach (SoundUserControl userControl in this.GetTabControls<SoundUserControl>())
	{
		// Every control gets the same event args, so a cancel from any tab is seen by the check
		// right after it.
		userControl.Closing(this, e);
		if (e.Cancel)
		{
			return;
		}
	}
	//MultiSounds
	foreach (MultiSoundsUserControl userControl in this.GetTabControls<MultiSoundsUserControl>())
	{
		userControl.Closing(this, e);
		if (e.Cancel)
		{
			return;
		}
	}
	//MidiSound
	foreach (MidiSoundUserControl userControl in this.GetTabControls<MidiSoundUserControl>())
	{
		userControl.Closing(this, e);
		if (e.Cancel)
		{
			return;
		}
	}
}
#endregion

#region Options
/// <summary>
/// onLoad is not read in this body. Saved layout is applied only when reading succeeded. Otherwise
/// the window gets a default size inside the screen's working area.
/// </summary>
private void ReadOptions(bool onLoad)
{
	BaseLib.Settings.Settings settings                                                                                 = new BaseLib.Settings.Settings();
	// The ref argument lets Read replace the AppSettings instance. readResult is false when no
	// stored settings could be read.
	bool readResult                                                                                                    = settings.Read(ref this.AppSettings);
	// Check is called on whatever Read left behind, even on failure, so Read must leave a non-null
	// instance.
	this.AppSettings.Check(readResult);
	if (readResult)
	{
		// Restores the window placement stored by MainForm.Set in SaveSettings.
		this.AppSettings.MainForm.SetToForm(this);
		// For example, a saved width of 220 puts the splitter 220 pixels from the left edge.
		this.splitContainerWorkspace.SplitterDistance                                                                  = this.AppSettings.WorkspaceWidth; 
		// Turns the saved properties width back into a splitter position, for example 539 - 235 =
		// 304. The value is clamped to at least 20, so a stale width larger than the window still
		// leaves the sound area visible.
		int distance                                                                                                   = splitContainerContent.Width - this.AppSettings.PropertiesWidth;
		if (distance < 20){distance = 20;}
		this.splitContainerContent.SplitterDistance                                                                    = distance; 
	}
	else
	{
		// WorkingArea excludes the taskbar, so the default window never sits under it.
		Rectangle bounds                                                                                               = Screen.PrimaryScreen.WorkingArea;
		// Shrinks the working area by a tenth on each side and keeps it centred. For example,
		// 1920x1040 becomes 1536x832.
		bounds.Inflate(new Size(-bounds.Width/10,-bounds.Height/10));
		this.Bounds                                                                                                    = bounds;
	}

	// Runs whether or not reading succeeded.
	this.AppSettings.SetDefaultSettings();

	// The workspace file control reads its own section from the same Settings object, whether or
	// not AppSettings was read.
	WorkspaceControl.FileUserControl.ReadSettings(settings);
}

/// <summary>
/// Clears the info settings, deletes the saved AppSettings and restarts the program, after the user
/// confirms.
/// </summary>
private void OptionsResetToolStripMenuItem_Click(object sender, EventArgs e)
{
	// The box uses the menu item's text as its caption. Only Yes goes on.
	if (MessageBox.Show(this, "Reset Settings will Restart the Application.", this.OptionsResetToolStripMenuItem.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
	{
		// Resets InfoSettings in memory. SaveSettings still writes it during the close that the
		// restart causes.
		Program.InfoSettings.Reset();
		BaseLib.Settings.Settings settings                                                                             = new BaseLib.Settings.Settings();
		// Deletes the stored AppSettings, so the next ReadOptions returns false and the window
		// gets default bounds.
		settings.Delete<AppSettings>();
		// Null makes SaveSettings skip AppSettings during the closing that Restart triggers.
		AppSettings                                                                                                    = null;
		// Restart closes this form, so FormClosing and FormClosed run before the new process
		// starts.
		Application.Restart();
	}
}
#endregion

#region DragDrop
/// <summary>
/// Handles the copy-data message that another process sends to pass on a path.
/// </summary>
protected override void WndProc(ref Message m)
{
	// The text is read at once, while the message data is still valid. The file is opened later
	// through BeginInvoke so the sending process is not kept waiting while the file loads.
	if (m.Msg == WM_COPYDATA)
	{
		// ProgramCommunication.GetText reads the string out of the message's data block.
		string text                                                                                                    = ProgramCommunication.GetText(m);
		// Restores and raises this window whether or not a file path came with the message.
		if (this.WindowState == FormWindowState.Minimized)
		{
			this.WindowState                                                                                           = FormWindowState.Normal;
		}
		// BringToFront and Activate raise the window so the user sees the file being opened.
		this.BringToFront();
		this.Activate();
		if (!string.IsNullOrEmpty(text))
		{
			// OpenFile matches the MsgOpenFile signature, so the delegate can be built from it
			// directly.
			this.BeginInvoke(new VSynth.FileControl.FileUserControl.MsgOpenFile(this.OpenFile), new object[] {this, text, null});
		}
	}
	// Every message, WM_COPYDATA included, still goes to the base handler.
	base.WndProc(ref m);
}
/// <summary>
/// Filters a list of paths down to those the file layer accepts. A null result means none is
/// accepted.
/// </summary>
public static string[] GetDragDropAcceptedFiles(string[] files)
{
	return VSynth.FileControl.DragEvent.GetAcceptedFiles(files);
}
/// <summary>
/// Accepts files dropped from Explorer or an item dragged from the workspace tree. Returns null
/// when the drag holds neither, or when the accepted-files helper gives null.
/// </summary>
public static string[] GetDragDropAcceptedFiles(DragEventArgs e)
{
	string[] acceptFiles = null;
	// Explorer drops are checked first. A drag that carries file names is never examined as a tree
	// item.
	if (e.Data.GetDataPresent(DataFormats.FileDrop))
	{
		string[] files                                                                                                 = (string[])e.Data.GetData(DataFormats.FileDrop);
		acceptFiles                                                                                                    = MainForm.GetDragDropAcceptedFiles(files);
	}
	else
	{
		// The as cast gives null for any tree item that is not a file item, which leaves
		// acceptFiles null.
		VSynth.FileControl.ItemDataFile itemData                                                                             = VSynth.FileControl.FileUserControl.GetDragItemData(e) as VSynth.FileControl.ItemDataFile;
		if (itemData != null)
		{
			// A tree item goes through the same filter as a path array with one entry.
			acceptFiles = MainForm.GetDragDropAcceptedFiles(new string[] {itemData.File});
		}
	}
	return acceptFiles;
}
private void MainForm_DragEnter(object sender, DragEventArgs e)
{
	string[] acceptFiles                                                                                               = MainForm.GetDragDropAcceptedFiles(e);
	// Null means the drop is not accepted, so the effect is cleared. Otherwise it shows as a copy.
	e.Effect                                                                                                           = (acceptFiles != null ? DragDropEffects.Copy : e.Effect = 0);
}
private void MainForm_DragDrop(object sender, DragEventArgs e)
{
	// Runs the acceptance check again, since DragEnter's result is not kept.
	string[] acceptFiles                                                                                               = MainForm.GetDragDropAcceptedFiles(e);
	if (acceptFiles != null)
	{
		foreach (string filename in acceptFiles)
		{
			// Every accepted path goes through OpenFile, so a file that is already open is only
			// selected and unknown extensions are ignored.
			OpenFile(this, filename, null);
		}
	}
}
#endregion

#region MIDI-In
/// <summary>
/// Runs on the to-do thread every 3 seconds while no MIDI in device is open. It re-reads the system
/// device list and hands any current device to the UI thread to open.
/// </summary>
private void MIDIInToDoCheckDevice(ToDoIntervalItem item, ToDoThread toDoThread)
{
	// A new settings object on each poll, so polling never changes the saved settings.
	MidiInSettings midiInSettings                                                                        = new MidiInSettings();
	// Refreshes the device list from the system before CurrentDeviceInfo is read.
	midiInSettings.MergeFromSystem();

	if (midiInSettings.CurrentDeviceInfo!=null)
	{
		// showMessage is false so the repeated checks never pop up dialogs.
		BeginInvoke(new Events.Action<MidiDeviceInfo, bool>(CreateMIDIInDevice), new object[] {midiInSettings.CurrentDeviceInfo, false});
	}
}
/// <summary>
/// Runs on the UI thread. On close the device is released, the LED turns red, and if auto-detect is
/// on, polling for a device starts unless a polling item already exists.
/// </summary>
public void InvokeMIDIInEventOpenClose(bool open)
{
	// open is the state the device reported through its callback.
	if (open)
	{
		this.toolStripSplitButtonMidiIn.Image                                                            = VSynth.Properties.Resources.ledGreenImage;
	}
	else
	{
		// Setting the property disposes the closed device and unhooks MidiEventData.
		MidiInDevice                                                                                     = null;
		this.toolStripSplitButtonMidiIn.Image                                                            = VSynth.Properties.Resources.ledRedImage;
		// Polling is started here only if no item was added before. An earlier item keeps running
		// and serves the same purpose.
		if (this.AppSettings.Midi.MidiIn.DeviceAutoDetect && _ToDoMIDIInCheckDeviceItem == null && _ToDoMIDIInCheckDeviceItem == null)
		{
			_ToDoMIDIInCheckDeviceItem                                                                   = this.ToDoThread.Add(new ToDoIntervalItem(new TimeSpan(0,0,3), MIDIInToDoCheckDevice));
		}
	}
}
/// <summary>
/// Device callback. It is marshalled to the UI thread because it updates controls.
/// </summary>
public void MIDIInEventOpenClose(MidiBase.MidiInDevice midiInDevice, bool open)
{
	// BeginInvoke returns at once, so the device thread is not held up by the LED update or by
	// disposing the device.
	BeginInvoke(new Action<bool>(InvokeMIDIInEventOpenClose), new object[] {open});
}
/// <summary>
/// Opens the given device only when none is open or a different device is open. A null device info
/// changes nothing.
/// </summary>
public void CreateMIDIInDevice(MidiDeviceInfo midiDeviceInfo, bool showMessage)
{
	try
	{
		// A null device info goes straight to the polling check below.
		if (midiDeviceInfo != null)
		{
			// The same device is not reopened, so choosing the current device again leaves the
			// running device alone.
			if (this._MidiInDevice == null                        ||
			   (this._MidiInDevice != null && 
			   !this._MidiInDevice.MidiDeviceInfo.Equal(midiDeviceInfo))
			   )
			{
				// The property setter disposes any previous device before starting the new one. If
				// the constructor throws, the assignment never happens and the old device stays in
				// place.
				MidiInDevice                                                                             = new MidiBase.MidiInDevice(midiDeviceInfo, MIDIInEventOpenClose);
			}
		}
	}
	catch(MMException e)
	{
		// With showMessage false, an MMException is dropped without any report, which keeps the
		// repeated polling calls quiet.
		if (showMessage)
		{
			string caption                                                                               = "Open Midi In Device";
			// MMSYSERR_NOMEM from the MIDI in open is shown to the user as the device being in use
			// by another program.
			if (e.Result == WaveMidiLib.MMSystem.MMRESULT.MMSYSERR_NOMEM)
			{
				MessageBox.Show(this, caption + " failed!\nAnother Program has opened the same MIDI In Device", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The specific box has already been shown, so the general message is logged
				// without a second dialog.
				showMessage                                                                              = false;
			}
			// The third argument controls whether a dialog is shown along with the logged message.
			Program.AddMessage(caption,e,showMessage);
		}
	}
	// With auto-detect on and no device open, a 3 second polling item is registered, at most once.
	if (this.AppSettings.Midi.MidiIn.DeviceAutoDetect && MidiInDevice == null && _ToDoMIDIInCheckDeviceItem == null)
	{
		{
			// The item runs MIDIInToDoCheckDevice on the to-do thread every 3 seconds.
			_ToDoMIDIInCheckDeviceItem                                                                   = this.ToDoThread.Add(new ToDoIntervalItem(new TimeSpan(0,0,3), MIDIInToDoCheckDevice));
		}
	}
}
#endregion

#region WaveOut
/// <summary>
/// The volume label is enabled only while the output device is open.
/// </summary>
public void InvokeWaveEventOpenOutClose(WaveOutDevice sender, bool open)
{
	// The volume can be changed only while there is an output device to play it.
	AudioOutToolStripStatusLabel.Enabled                                                                               = open;
	// Uses the same LED images as the MIDI in button.
	this.toolStripSplitButtonAudioOut.Image                                                                            = open ? VSynth.Properties.Resources.ledGreenImage : VSynth.Properties.Resources.ledRedImage;
}
/// <summary>
/// The device callback passed to CreateDevice below. It only posts the update and touches no
/// control itself.
/// </summary>
public void WaveEventOpenOutClose(WaveOutDevice sender, bool open)
{
	// BeginInvoke needs a window handle. A device event that arrives before the handle exists is
	// dropped.
	if (this.IsHandleCreated)
	{
		BeginInvoke(new Events.Action<WaveOutDevice, bool>(InvokeWaveEventOpenOutClose), new object[]{sender, open});
	}
}
/// <summary>
/// A null settings object hands a null device to the worker thread. Open errors are reported and do
/// not propagate.
/// </summary>
public void CreateWaveOutDevice(WaveSettingsOut waveSettingsOut)
{
	try
	{
		// Stays null when there are no output settings, and the worker is then handed no output
		// device.
		WaveOutDevice waveOutDevice                                                                                    = null;
		if (waveSettingsOut != null)
		{
			// The callback lets the device report opening and closing to the status bar.
			waveOutDevice = waveSettingsOut.CreateDevice(this.WaveEventOpenOutClose);
		}
		this.SoundsWorkerThread.SetWaveOutDevice(waveOutDevice, true);
	}
	catch(Exception e)
	{
		// If CreateDevice throws, SetWaveOutDevice is never called for this attempt.
		Program.AddMessage("Open Wave Out Device",e,true);
	}
}
#endregion

#region WaveIn
/// <summary>
/// For audio input only the LED changes; there is no input volume label.
/// </summary>
public void InvokeWaveEventOpenInClose(WaveInDeviceCoreAudioApi sender, bool open)
{
	toolStripSplitButtonAudioIn.Image                                                                                  = open ? VSynth.Properties.Resources.ledGreenImage : VSynth.Properties.Resources.ledRedImage;
}
/// <summary>
/// The callback given to CreateDevice in CreateWaveInDevice. The update is posted to the UI thread.
/// </summary>
public void WaveEventOpenInClose(WaveInDeviceCoreAudioApi sender, bool open)
{
	BeginInvoke(new Action<WaveInDeviceCoreAudioApi, bool>(InvokeWaveEventOpenInClose), new object[]{sender, open});
}
/// <summary>
/// A null settings object hands a null input device to the worker thread. Open errors are reported
/// and do not propagate.
/// </summary>
public void CreateWaveInDevice(WaveSettingsIn waveSettingsIn)
{
	try
	{
		WaveInDeviceCoreAudioApi waveInDevice                                                                          = null;
		if (waveSettingsIn != null)
		{
			waveInDevice = waveSettingsIn.CreateDevice(this.WaveEventOpenInClose);
		}
		this.SoundsWorkerThread.SetWaveInDevice(waveInDevice, true);
	}
	catch(Exception e)
	{
		// If CreateDevice throws, SetWaveInDevice is never reached for this attempt.
		Program.AddMessage("Open Wave In Device",e,true);
	}
}
#endregion

#region MainForm_Menu
/// <summary>
/// Builds a context menu with the caller's items first, then a separator, then the entries of the
/// Edit menu.
/// </summary>
public void ShowContextMenuStrip_Edit(List<ToolStripItem> addToolStripItems)
{
	// A new menu is built on every call.
	ContextMenuStrip contextMenuStrip                                                                                  = new ContextMenuStrip();
	// With null, the menu holds only the Edit entries, with no leading separator.
	if (addToolStripItems != null)
	{
		contextMenuStrip.Items.AddRange(addToolStripItems.ToArray());
		contextMenuStrip.Items.Add(new ToolStripSeparator());
	}
	// Fills the new menu from the Edit menu's drop-down items, so it offers the same commands as
	// the menu bar.
	VSynthUtilities.Forms.CreateMenu(editToolStripMenuItem.DropDownItems, contextMenuStrip.Items);
	// Cursor.Position is in screen coordinates, which this Show overload expects.
	contextMenuStrip.Show(Cursor.Position);
}

/// <summary>
/// Runs on the UI thread through MsgChangeAction. With no current receiver there are no states to
/// refresh.
/// </summary>
private void InvokeMsgChangeAction()
{
	if (this.ActionGUIWrapper.CurrentGUIReceiver != null)
	{
		this.ActionGUIWrapper.UpdateStatesReceiver();
	}
}
/// <summary>
/// The update is posted through the message queue so the edit button states are refreshed on the UI
/// thread.
/// </summary>
private void MsgChangeAction(ActionManager actionManager, object sender, ActionManager.ActionType action)
{
	// The post happens even when the caller is already on the UI thread, so the refresh runs after
	// the current action has finished.
	BeginInvoke(new MethodInvoker(InvokeMsgChangeAction));
}

/// <summary>
/// Asks the tab's content to confirm closing. It may set e.Cancel to keep the tab open.
/// </summary>
private void TabControls_ClosingPage(Control obj, FormClosingEventArgs e)
{
	// Only the three module control types can veto. Any other content closes without being asked.
	SoundUserControl soundUserControl                                                                                   = obj as SoundUserControl;
	if (soundUserControl != null)
	{
	    soundUserControl.Closing(this, e);                                                                              
	}
	else
	{
		MultiSoundsUserControl multiSoundsUserControl                                                                   = obj as MultiSoundsUserControl;
		if (multiSoundsUserControl != null)
		{
		    multiSoundsUserControl.Closing(this, e);                                                                    
		}
		else
		{
			MidiSoundUserControl midiSoundUserControl                                                                   = obj as MidiSoundUserControl;
			if (midiSoundUserControl != null)
			{
				midiSoundUserControl.Closing(this, e);                                                                  
			}
		}
	}
}
private void SoundTabControl_ClosePage(Control obj)
{
	// The edit command receiver is cleared first so toolbar and menu commands no longer reach the
	// page being closed.
	this.ActionGUIWrapper.SetReceiver(null, false);
	// Each branch unregisters MIDI before calling Closed, the reverse of the register-last order
	// in the Create methods.
	SoundUserControl soundUserControl                                                                                   = obj as SoundUserControl;
	if (soundUserControl != null)
	{
		// Unregistered from MIDI in before Closed so no messages reach a closed control.
		this.MidiInUnRegister(soundUserControl);
		soundUserControl.Closed(this, null);
	}
	else
	{
		MultiSoundsUserControl multiSoundsUserControl                                                                   = obj as MultiSoundsUserControl;
		if (multiSoundsUserControl != null)
		{
			this.MidiInUnRegister(multiSoundsUserControl);
			multiSoundsUserControl.Closed(this, null);
		}
		else
		{
			MidiSoundUserControl midiSoundUserControl                                                                   = obj as MidiSoundUserControl;
			if (midiSoundUserControl != null)
			{
				this.MidiInUnRegister(midiSoundUserControl);
				midiSoundUserControl.Closed(this, null);
			}
		}
	}
}
#region new
/// <summary>
/// fromStream false marks a module that did not come from a file.
/// </summary>
private void newSoundToolStripMenuItem_Click(object sender, EventArgs e)
{
	CreateSound(new SoundModule(), false);
}

private void newMultisoundToolStripMenuItem_Click(object sender, EventArgs e)
{
	MultiSoundModules multiSoundModule                                                                                  = new MultiSoundModules();
	this.CreateMultiSound(multiSoundModule, false);
}

/// <summary>
/// fromStream is true when the module came from a file. The generator and the event handlers are
/// attached before Create runs.
/// </summary>
private void CreateSound(SoundModule soundModule, bool fromStream)
{
	// Action changes refresh the edit buttons, and user property edits reach the property control.
	soundModule.ActionManager.OnMsgChange                                                                               += MsgChangeAction;
	soundModule.ActionManager.OnUserPropertyChange                                                                      += PropertyControl.AddAction;
	// The worker thread is set as the module's sound generator before Create runs.
	soundModule.RegisterSoundGenerator                                                                                   = SoundsWorkerThread;
	// Create runs after the handlers and the generator are set, so anything it triggers already
	// reaches them.
	soundModule.Create(fromStream);



	SSymbolTabPageSound sSymbolTabPage           				                                                            = new SSymbolTabPageSound(soundModule);
	SoundUserControl soundUserControl                           		                                                    = new SoundUserControl();

	// The page is added before New, and MIDI in is registered last, so MIDI only reaches a control
	// that already holds its module.
	SoundTabControl.AddPage(soundUserControl, sSymbolTabPage, true);
	soundUserControl.New(soundModule);
	this.MidiInRegister(soundUserControl);
}

/// <summary>
/// A file that is already open in a tab is only selected. Matching is by exact path string.
/// Otherwise the file is read, decompressed and deserialized. Errors are reported, and the cursor
/// is always reset.
/// </summary>
private void OpenSoundFile(string file)
{
	try
	{
		//Check for already open Sound
		Control control                                                                                                 = this.GetTabControls<SoundUserControl>().Find(delegate(Control tabControl) {return (tabControl as SoundUserControl).SoundModule.FileName == file;});
		// Find gives null when no sound tab holds this exact path. For example, "Sounds\A.vssound"
		// and "Sounds\a.vssound" count as different files.
		if (control != null)
		{
			this.SoundTabControl.SelectedControl                                                                        = control;
		}
		else
		{
		// The wait cursor stays until the finally block resets it, even when reading or parsing
		// throws.
		this.Cursor                                                                                                     = Cursors.WaitCursor;
	
		SoundModule soundModule                                                                                         = null;
	
		// ReadFileData gives the stored bytes and a version string. The bytes are still compressed
		// at this point.
		FileData fileData                                                                                               = FileData.ReadFileData(file);
		fileData.Data                                                                                                   = Compression.Decompress(fileData.Data);
	
		try
		{
			// Sound and multisound files share Global.gXmlSerializerSymbols. A parse failure goes
			// on to the version check below.
			soundModule                                                                                                 = XmlSerialize.CreateFromBytes<SoundModule>(Global.gXmlSerializerSymbols, fileData.Data);
		
		}
		catch(Exception ex)
		{ 
			// When parsing fails and the file's version string sorts above the running version,
			// the error says the versions are incompatible. Otherwise the original exception is
			// thrown again.
			if (fileData.Version.CompareTo(Application.ProductVersion) > 0)
			{
				// For example, a file with version "2.0" opened by version "1.5" gets this
				// message, because "2.0" sorts above "1.5".
				throw new Exception("This Version["+Application.ProductVersion+"] is not compatible with the FileVersion["+fileData.Version+"]");
			}
			else
			{
				throw ex;
			}
		}

		// The path is set before CreateSound so the tab and later saves use it.
		soundModule.FileName                                                                                            = file;
		// fromStream true tells Create that the module came from a file.
		CreateSound(soundModule, true);
		}
	}
	catch(Exception ex)
	{
		this.Cursor                                                                                         = Cursors.Default;
		// Every failure inside the outer try, whether reading, decompressing or parsing, ends here
		// with the path in the message.
		Program.AddMessage("Open Sound file: " + file, ex, true);
	}
	finally
	{
		this.Cursor                                                                                                     = Cursors.Default;
	}
}
/// <summary>
/// Same steps as CreateSound for a multisound, with no action manager events attached here.
/// </summary>
private void CreateMultiSound(MultiSoundModules multiSoundModule, bool fromStream)
{
	// Only the generator is set before Create. No action manager events are attached for
	// multisounds.
	multiSoundModule.RegisterSoundGenerator                                                                             = SoundsWorkerThread;
	multiSoundModule.Create(fromStream);

	SSymbolTabPageMultiSound sSymbolTabPage             				                                               = new SSymbolTabPageMultiSound(multiSoundModule);
	MultiSoundsUserControl multiSoundsUserControl                   		                                               = new MultiSoundsUserControl();

	SoundTabControl.AddPage(multiSoundsUserControl, sSymbolTabPage, true);
	multiSoundsUserControl.Create(multiSoundModule);
	this.MidiInRegister(multiSoundsUserControl);
}
/// <summary>
/// Same steps as OpenSoundFile, applied to multisound tabs and MultiSoundModules.
/// </summary>
private void OpenMultiSoundFile(string file)
{
	try
	{
		//Check for already open Sound
		Control control                                                                                                 = this.GetTabControls<MultiSoundsUserControl>().Find(delegate(Control tabControl) {return (tabControl as MultiSoundsUserControl).MultiSoundModule.FileName == file;});
		// Matching is by exact path string, as in OpenSoundFile.
		if (control != null)
		{
			this.SoundTabControl.SelectedControl                                                                        = control;
		}
		else
		{
		this.Cursor                                                                                                     = Cursors.WaitCursor;
	
		MultiSoundModules multiSoundModule                                                                              = null;
	
		FileData fileData                                                                                               = FileData.ReadFileData(file);
		fileData.Data                                                                                                   = Compression.Decompress(fileData.Data);
		
		try
		{
			multiSoundModule                                                                                            = XmlSerialize.CreateFromBytes<MultiSoundModules>(Global.gXmlSerializerSymbols, fileData.Data);
	
		}
		catch(Exception ex)
		{ 
			if (fileData.Version.CompareTo(Application.ProductVersion) > 0)
			{
				throw new Exception("This Version["+Application.ProductVersion+"] is not compatible with the FileVersion["+fileData.Version+"]");
			}
			else
			{
				throw ex;
			}
		}
		// Set before CreateMultiSound so the tab and the saved file list use this path.
		multiSoundModule.FileName                                                                                       = file;
		CreateMultiSound(multiSoundModule, true);
		}
	}
	catch(Exception ex)
	{
		this.Cursor                                                                                         = Cursors.Default;
		Program.AddMessage("Open Multisound file: " + file, ex, true);
	}
	finally
	{
		this.Cursor                                                                                                     = Cursors.Default;
	}
}

private void newMidisoundToolStripMenuItem_Click(object sender, EventArgs e)
{
	MidiSoundModule multiSoundModule                                                                                    = new MidiSoundModule();
	CreateMidiSound(multiSoundModule, false);
}
/// <summary>
/// Each MIDI sound gets new sound settings whose MIDI out comes from the application settings.
/// </summary>
private void CreateMidiSound(MidiSoundModule midiSoundModule, bool fromStream)
{
	// A MIDI sound is not given the worker thread as generator. Its output settings are set here
	// instead.
	SoundSettings soundSettings                                                                                         = new SoundSettings();
	soundSettings.MidiOut                                                                                               = this.AppSettings.Midi.MidiOut;
	midiSoundModule.SoundSettings                                                                                       = soundSettings;
	// Create runs only after SoundSettings has been set.
	midiSoundModule.Create(fromStream);

	SSymbolTabPageMidiSound sSymbolTabPage                                                                              = new SSymbolTabPageMidiSound(midiSoundModule);
	MidiSoundUserControl midiSoundUserControl                                                                           = new MidiSoundUserControl();

	SoundTabControl.AddPage(midiSoundUserControl, sSymbolTabPage, true);
	midiSoundUserControl.Create(midiSoundModule);
	this.MidiInRegister(midiSoundUserControl);
}
/// <summary>
/// Same steps as OpenSoundFile, applied to MIDI sound tabs.
/// </summary>
private void OpenMidiSoundFile(string file)
{
	try
	{
		//Check for already open Sound
		Control control                                                                                                 = this.GetTabControls<MidiSoundUserControl>().Find(delegate(Control tabControl) {return (tabControl as MidiSoundUserControl).MidiSoundModule.FileName == file;});
		if (control != null)
		{
			this.SoundTabControl.SelectedControl                                                                        = control;
		}
		else
		{
		this.Cursor                                                                                                     = Cursors.WaitCursor;

		MidiSoundModule midiSoundModule                                                                                 = null;

		FileData fileData                                                                                               = FileData.ReadFileData(file);
		fileData.Data                                                                                                   = Compression.Decompress(fileData.Data);
		
		try
		{
			// Uses the plain type serializer, unlike sound and multisound files, which pass the
			// shared symbol serializer.
			midiSoundModule                                                                                             = XmlSerialize.CreateFromBytes<MidiSoundModule>(fileData.Data);
	
		}
		catch(Exception ex)
		{ 
			if (fileData.Version.CompareTo(Application.ProductVersion) > 0)
			{
				throw new Exception("This Version["+Application.ProductVersion+"] is not compatible with the FileVersion["+fileData.Version+"]");
			}
			else
			{
				throw ex;
			}
		}
		midiSoundModule.FileName                                                                                       = file;
		CreateMidiSound(midiSoundModule, true);
		}

	}
	catch(Exception ex)
	{
		this.Cursor                                                                                         = Cursors.Default;
		Program.AddMessage("Open Midisound file: " + file, ex, true);
	}
	finally
	{
		this.Cursor                                                                                                     = Cursors.Default;
	}
}
#endregion
#region File
private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
{
	OpenFileDialog openFileDialog                                                                                       = new OpenFileDialog();
	// Null until a dialog has been confirmed once. Until then the dialog keeps its own defaults.
	if (this.AppSettings.OpenSaveDialogSettings != null)
	{
		this.AppSettings.OpenSaveDialogSettings.SetToForm(openFileDialog);
	}
	// Filters are added in this order. FilterIndex is 1-based, so 1 selects the first one added,
	// the all-files filter.
	openFileDialog.Filter                                                                                               = ConstantsFile.AddDialogFilter(openFileDialog.Filter, ConstantsFile.GetFilterAll());
	openFileDialog.Filter                                                                                               = ConstantsFile.AddDialogFilter(openFileDialog.Filter, ConstantsFile.GetFilterExtensionSound());
	openFileDialog.Filter                                                                                               = ConstantsFile.AddDialogFilter(openFileDialog.Filter, ConstantsFile.GetFilterExtensionMultiSound());
	openFileDialog.Filter                                                                                               = ConstantsFile.AddDialogFilter(openFileDialog.Filter, ConstantsFile.GetFilterExtensionMidiSound());
	openFileDialog.FilterIndex                                                                                          = 1;
	// Modal, with this form as owner.
	DialogResult result                                                                                                 = openFileDialog.ShowDialog(this);
	if (result == DialogResult.OK)
	{
		// The dialog's folder and state are remembered only after OK.
		this.AppSettings.OpenSaveDialogSettings                                                                         = new BaseLib.Settings.FileDialogSettings(openFileDialog);
		// One file only, because the dialog allows a single selection by default.
		OpenFile(this, openFileDialog.FileName, null);
	}
}

/// <summary>
/// Chooses the loader by exact file extension. Other extensions are ignored without a message. A
/// missing file shows an error box.
/// </summary>
private void OpenFile(object sender, string file, object extra)
{
	// Also checked here because OpenFile is reached from the workspace tree and from WM_COPYDATA,
	// which do not test the path first.
	if (File.Exists(file))
	{
		// GetExtension keeps the dot, so "song.vssound" gives ".vssound".
		string extension                                                                                                = Path.GetExtension(file);
		// The match is case-sensitive. "SONG.VSSOUND" gives ".VSSOUND", which is ignored like any
		// unknown extension.
		if (extension == ".vssound")
		{
			OpenSoundFile(file);
		}
		else if (extension == ".vsmsound")
		{
			OpenMultiSoundFile(file);
		}
		else if (extension == ".vsmidisound")
		{
			OpenMidiSoundFile(file);
		}
	}
	else
	{
		MessageBox.Show(this, "File \"" + file + "\" does not exist!", "Error open File", MessageBoxButtons.OK, MessageBoxIcon.Error);
	}
}
/// <summary>
/// Close raises FormClosing, where any tab can cancel, and then FormClosed.
/// </summary>
private void CloseToolStripMenuItem_Click(object sender, EventArgs e)
{
	Close();
}
#endregion
#region View
#region Sequencer view
/// <summary>
/// Shows the sequencer modally in a plain 800x600 window.
/// </summary>
private void CreateSequencerForm()
{
	// A new sequencer control and window are made each time. Nothing is kept after the dialog
	// closes.
	VSynth.Sequencer.SequencerUserControl sequencerUserControl                                                          = new VSynth.Sequencer.SequencerUserControl();
	Form form                                                                                                           = new Form();
	form.Controls.Add(sequencerUserControl);
	sequencerUserControl.Dock                                                                                           = DockStyle.Fill;
	form.Width                                                                                                          = 800;
	form.Height                                                                                                         = 600;
	// ShowDialog is called without an owner.
	form.ShowDialog();
}
private void SequencerToolStripMenuItem_Click(object sender, EventArgs e)
{
	CreateSequencerForm();
}
#endregion
/// <summary>
/// InvariantCulture makes the dot the decimal separator, so "0.50" gives 0.5 on any locale, even
/// one where the comma is the separator.
/// </summary>
private void ZoomToolStripMenuItemPercent_Click(object sender, EventArgs e)
{
	// The Tag holds the zoom factor as text, for example "0.25" for the 25% item and "2" for 200%.
	double zoom                                                                                                         = Double.Parse((string)((ToolStripMenuItem)sender).Tag, System.Globalization.CultureInfo.InvariantCulture);
	this.ActionGUIWrapper.SetZoom(zoom);
}
private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
{
	// The toggle is done here, because the item does not check itself on click.
	bool fullScreen                                                                                                     = !fullScreenToolStripMenuItem.Checked;
	fullScreenToolStripMenuItem.Checked                                                                                 = fullScreen;
	// Full screen means no border and maximized. Turning it off goes back to a sizable, normal
	// window.
	this.FormBorderStyle                                                                                                = fullScreen       ? FormBorderStyle.None  : FormBorderStyle.Sizable;
	this.WindowState                                                                                                    = fullScreen       ? FormWindowState.Maximized : FormWindowState.Normal;
}
private void programInformationToolStripMenuItem_Click(object sender, EventArgs e)
{
	FormProgramInformation form                                                                                         = new FormProgramInformation();
	form.ShowDialog(this);
}
private void errorListToolStripMenuItem_Click(object sender, EventArgs e)
{
	// The error list control is shown in a generic host form without an owner.
	FormUserControl form                                                                                                = new FormUserControl(new VSynth.ErrorHandling.ErrorListUserControl());
	form.ShowDialog();
}
#endregion
#region Utilities
private void waveEditToolStripMenuItem_Click(object sender, EventArgs e)
{
	FormWaveUtilities form                                                                                              = new FormWaveUtilities();
	form.ShowDialog(this);
}
#endregion
#region Options
/// <summary>
/// defaultType chooses the page that opens first. Settings are saved only when the dialog ends with
/// OK.
/// </summary>
private void ShowOptionsDialog(Type defaultType)
{
	// Each page is handed the settings objects it edits.
	BaseUserControl[] controls                                                                                          = new BaseUserControl[]
	{
	  new VSynth.DefaultUserControl(this.AppSettings, Program.InfoSettings)
	, new VSynth.Forms.MIDIInUserControl(this.AppSettings.Midi)
	, new VSynth.Forms.MIDIOutUserControl(this.AppSettings.Midi.MidiOut)
	, new VSynth.Forms.AudioInCoreAudioUserControl(this.AppSettings.Audio)
	, new VSynth.Forms.AudioOutCoreAudioUserControl(this.AppSettings.Audio)
	};
	SettingsForm form                                                                                                   = new SettingsForm(controls, defaultType);
	if (form.ShowDialog(this) == DialogResult.OK)
	{
		// Writes all settings at once. No device is re-created in this method.
		SaveSettings();
	}
}

private void OptionsDefaultToolStripMenuItem_Click(object sender, EventArgs e)
{
	ShowOptionsDialog(typeof(VSynth.DefaultUserControl));
}

/// <summary>
/// Each status-bar button opens the settings dialog on its own page.
/// </summary>
private void toolStripSplitButtonMidiIn_Click(object sender, EventArgs e)
{
	ShowOptionsDialog(typeof(VSynth.Forms.MIDIInUserControl));
}
/// <summary>
/// Sends the reset to the local MIDI receivers, not to a device.
/// </summary>
private void midiResetToolStripMenuItem_Click(object sender, EventArgs e)
{
	MidiInReset();
}

private void toolStripDropDownButtonMidiOut_Click(object sender, EventArgs e)
{
	ShowOptionsDialog(typeof(VSynth.Forms.MIDIOutUserControl));
}

private void toolStripSplitButtonAudioIn_ButtonClick(object sender, EventArgs e)
{
	ShowOptionsDialog(typeof(VSynth.Forms.AudioInCoreAudioUserControl));
}
public void toolStripSplitButtonAudioOut_Click(object sender, EventArgs e)
{
	ShowOptionsDialog(typeof(VSynth.Forms.AudioOutCoreAudioUserControl));
}
#endregion
#region Statusbar etc.
#region Toolstrip Out
/// <summary>
/// Closes the volume popup as soon as it loses focus, so a click elsewhere dismisses it.
/// </summary>
private void ValueForm_Deactivate(object sender, EventArgs e)
{
	(sender as ValueForm).Close();
}

/// <summary>
/// Applies the volume live to the settings, the worker thread and the label. For example, 0.8 shows
/// "80%".
/// </summary>
private void AudioOutVolume_Handler(double value)
{
	// Stored in the settings, so SaveSettings writes the last value used.
	this.AppSettings.Audio.AudioOut.Volume                                                                               = value;
	// The worker thread applies the new volume to the output.
	this.SoundsWorkerThread.Volume                                                                                       = value;
	// Math.Round gives whole percents, so 0.333 shows "33%".
	this.AudioOutToolStripStatusLabel.Text                                                                               = System.Math.Round(value*100D).ToString()+"%";
}
/// <summary>
/// Opens a small volume popup right above the volume label. Each change comes back through OnValue.
/// </summary>
private void AudioOutToolStripStatusLabel_Click(object sender, EventArgs e)
{
	// A new popup on each click. It closes itself on Deactivate.
	ValueForm form                                                                                                       = new ValueForm();
	form.Text                                                                                                            = "Out";
	form.Deactivate                                                                                                      += new EventHandler(ValueForm_Deactivate);
	Point p                                                                                                              = AudioOutToolStripStatusLabel.Bounds.Location;
	// Moves the popup up by its own height so it sits above the label and not over the status bar.
	p.Y                                                                                                                  = p.Y - form.Size.Height;
	// The label's bounds are relative to the status strip, so they are converted to screen
	// coordinates.
	form.Location                                                                                                        = statusStrip.PointToScreen(p);
	// Starts at the stored volume.
	form.SetValue(this.AppSettings.Audio.AudioOut.Volume);
	form.OnValue                                                                                                         += new ValueForm.MsgValueHandler(AudioOutVolume_Handler);
	// Shown non-modal with this form as owner, so the popup stays above the main window and volume
	// changes apply while it is open.
	form.Show(this);
}
#endregion

/// <summary>
/// Runs every 160 ms. Both meters take fractions from the worker thread; for example, a loudness of
/// 0.42 shows as 42%.
/// </summary>
private void timerUpdate_Tick(object sender, EventArgs e)
{
	AudioOutToolStripProgressBar.Value                                                                                  = SoundsWorkerThread.CurrentLoudness * 100d;
	// CPUuse is also a fraction. The meter's format adds the "CPU" prefix.
	CPUuseToolStripProgressBar.Value                                                                                    = SoundsWorkerThread.CPUuse * 100d;
}
#endregion
#region Registration
/// <summary>
/// The tooltip belongs to components, so it is disposed with the form. It shows near the centre of
/// the window for 6 seconds.
/// </summary>
private void DemoShowToolTip(string msg)
{
	// A new tooltip on each call. Each one stays in components until the form is disposed.
	ToolTip toolTip1                                                                                                    = new ToolTip(components);
	// The point is relative to the form. For a 763x402 window it is (281, 121), and the tip stays
	// for 6000 ms.
	toolTip1.Show(msg, this, new Point(this.Width/2-100, this.Height/2-80), 6000);
}
/// <summary>
/// Runs once a second while the demo runs. Remaining time is 20 minutes minus the time elapsed
/// since the form was constructed. For example, after 18:30 the label reads "Demo Time  [01:30]".
/// </summary>
private void timerDemo_Tick(object sender, EventArgs e)
{
	// For example, 125 seconds after construction, ts is 1200 - 125 = 1075 seconds, which is
	// 17:55.
	TimeSpan ts                                                                                                         = _DemoTimeSpanAll -  (DateTime.Now - _DemoTimeStart);
	// Below zero the demo ends. The timer stops and the application exits.
	if (ts.TotalSeconds < 0d)
	{
		// Disabled first, so no further tick runs while the application shuts down.
		timerDemo.Enabled                                                                                               = false;
		this.ApplicationExit                                                                                            = true;
		// Exit closes the forms, so FormClosing and FormClosed run and the settings are saved.
		Application.Exit();
	}
	else if (!_DemoTimeShowToolTip && ts.TotalSeconds < 120d)
	{
		// Shown once when less than 120 seconds remain.
		DemoShowToolTip(" \n\n The Demo Time time runs out in two minutes! \n\n ");
		// The branches are chained, so the 9-second tip can only appear on a later tick than the
		// two-minute tip. A tick that is under both limits takes the first branch.
		_DemoTimeShowToolTip                                                                                            = true;
	}
	else if (!_DemoTimeShowShutDownToolTip && ts.TotalSeconds < 9d)
	{
		// Shown once when less than 9 seconds remain.
		DemoShowToolTip(" \n\n The Demo Time is over and the program will close now... \n\n ");
		_DemoTimeShowShutDownToolTip                                                                                    = true;
	}
	// Minutes and Seconds are parts of the span, so 17:55 left shows "[17:55]".
	toolStripStatusLabelDemoTime.Text                                                                                   = String.Format("Demo Time  [{0:00}:{1:00}]", ts.Minutes, ts.Seconds);
}
#endregion
#region Help
/// <summary>
/// Also reached through F1, by way of MainForm_HelpRequested.
/// </summary>
private void toolStripMenuItemHelp_Click(object sender, EventArgs e)
{
	Global.ShowHelp(this, string.Empty);
}
private void UpdateSearchToolStripMenuItem_Click(object sender, EventArgs e)
{
	// Opens the update page using the address built by CreateUrlWithDefaultParameter.
	Global.ShowLink(this.Parent, ConstantsLinks.CreateUrlWithDefaultParameter("http://www.synth-vendor.example/program/update/"));
}
private void toolStripMenuItemWebsite_Click(object sender, EventArgs e)
{
	Global.ShowLink(this.Parent, ConstantsLinks.CreateUrlWithDefaultParameter("http://www.synth-vendor.example"));
}
private void toolStripMenuItemEMailSupport_Click(object sender, EventArgs e)
{
	// Starts the default mail program with a subject made from the about text, the product name
	// and the version.
	Global.StartProcess("mailto:support@synth-vendor.example?subject=" + VSynth.Properties.Resources.AboutInfo + " " + Application.ProductName + " " + Application.ProductVersion);
}
private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
{
	this.toolStripMenuItemHelp_Click(this, EventArgs.Empty);
}

public void BuyToolStripMenuItem_Click(object sender, EventArgs e)
{
	// Also opened by clicking the demo countdown label, which is wired to this handler.
	VSynth._RUnitTest.BuyUserControl buyUserControl                                                                    = new VSynth._RUnitTest.BuyUserControl();
	FormUserControl.ShowDialog(this, buyUserControl, false);
}
/// <summary>
/// After OK the window title is refreshed. If the key made the program registered, the key menu
/// item, the demo timer and the countdown label are removed for this run.
/// </summary>
public DialogResult ShowRegistrationDialog()
{
	VSynth._RUnitTest.EnterKeyUserControl enterKeyUserControl                                                          = new VSynth._RUnitTest.EnterKeyUserControl();
	DialogResult result                                                                                                 = FormUserControl.ShowDialog(this, enterKeyUserControl, false);
	if (result == DialogResult.OK)
	{
		// Refreshed after OK whether or not the key made the program registered.
		this.Text                                                                                                       = Program.InfoSettings.VersionText;
		if (Program.InfoSettings.Reg)
		{
			this.helpToolStripMenuItem.DropDownItems.Remove(this.InputKeyToolStripMenuItem);
			this.timerDemo.Enabled                                                                                      = false;
			this.toolStripStatusLabelDemoTime.Visible                                                                   = false;
		}
	}
	// The caller gets the dialog's result. AfterLoad ignores it.
	return result;
}
private void InputKeyToolStripMenuItem_Click(object sender, EventArgs e)
{
	ShowRegistrationDialog();
}
private void InfoToolStripMenuItem_Click(object sender, EventArgs e)
{
	FormUserControl.ShowDialog(this, new VSynth.Forms.AboutUserControl(), false);
}
#endregion
#region Debug
#region Designer
private void designerToolStripMenuItem_Click(object sender, EventArgs e)
{
}
#endregion

public void TestFunction()
{
}

#region Testform
private void testFormToolStripMenuItem_Click(object sender, EventArgs e)
{
}
private void testForm2ToolStripMenuItem_Click(object sender, EventArgs e)
{

}
#endregion

#region Call Garbage Collection manual
private void gCCollectToolStripMenuItem_Click(object sender, EventArgs e)
{
}
#endregion

#region 3D graphics
private void createGraphicsAllModulesToolStripMenuItem_Click(object sender, EventArgs e)
{
}
#endregion

#endregion
#region Sequencer

private void sequencerFormToolStripMenuItem_Click(object sender, EventArgs e)
{
	// The same sequencer window as the View menu's Sequencer item.
	CreateSequencerForm();
}

#endregion

#endregion

#region Designer
/// <summary>
/// Disposes the designer components, including both timers and the demo tooltips.
/// </summary>
protected override void Dispose(bool disposing)
{
	// components is null only if InitializeComponent never ran.
	if (disposing && (components != null))
	{
		components.Dispose();
	}
	base.Dispose(disposing);
}

/// <summary>
/// Builds the menus, tool strip, status strip and the two split containers, and wires the event
/// handlers used above. The zoom items carry their factors as text tags. timerUpdate starts enabled
/// at 160 ms, while timerDemo starts disabled at 1000 ms until AfterLoad decides. The MIDI in and
/// audio LEDs start red and the MIDI out LED starts green. Layout is suspended while items are
/// added and resumed at the end, so the form lays itself out once.
/// </summary>
private void InitializeComponent()
{
	this.components = new System.ComponentModel.Container();
	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
	this.menuStrip = new System.Windows.Forms.MenuStrip();
	this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.newSoundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.newMultisoundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.newMidisoundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.NewToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
	this.LoadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
	this.SaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.SaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
	this.CloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.UndoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.RedoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
	this.EditLockModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
	this.CutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.CopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.PasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
	this.SelectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
	this.AlignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.LeftToolStripMenuItemAlign = new System.Windows.Forms.ToolStripMenuItem();
	this.RightToolStripMenuItemAlign = new System.Windows.Forms.ToolStripMenuItem();
	this.TopToolStripMenuItemAlign = new System.Windows.Forms.ToolStripMenuItem();
	this.BottomToolStripMenuItemAlign = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
	this.BringToTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.BringToBottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.SequencerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
	this.ZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.fullScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
	this.programInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
	this.errorListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.utilitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.waveEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.OptionsDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.languageTopToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
	this.LanguagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
	this.OptionsResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
	this.JalnoToOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripMenuItemWebsite = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripMenuItemEMailSupport = new System.Windows.Forms.ToolStripMenuItem();
	this.UpdateSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparatorProfessional = new System.Windows.Forms.ToolStripSeparator();
	this.BuyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.InputKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
	this.InfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStrip = new System.Windows.Forms.ToolStrip();
	this.OpenStripButton = new System.Windows.Forms.ToolStripButton();
	this.SaveStripButton = new System.Windows.Forms.ToolStripButton();
	this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
	this.CutToolStripButton = new System.Windows.Forms.ToolStripButton();
	this.CopyToolStripButton = new System.Windows.Forms.ToolStripButton();
	this.PasteToolStripButton = new System.Windows.Forms.ToolStripButton();
	this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
	this.UndoToolStripButton = new System.Windows.Forms.ToolStripButton();
	this.RedoToolStripButton = new System.Windows.Forms.ToolStripButton();
	this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
	this.AlignStripButton = new System.Windows.Forms.ToolStripDropDownButton();
	this.AlignLeftToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
	this.AlignRightToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
	this.AlignTopToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
	this.AlignBottomToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
	this.BringToTopToolStripButton = new System.Windows.Forms.ToolStripButton();
	this.BringToBottomToolStripButton = new System.Windows.Forms.ToolStripButton();
	this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
	this.ZoomToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
	this.ZoomToolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
	this.ZoomToolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
	this.ZoomToolStripMenuItem75 = new System.Windows.Forms.ToolStripMenuItem();
	this.ZoomToolStripMenuItem100 = new System.Windows.Forms.ToolStripMenuItem();
	this.ZoomToolStripMenuItem200 = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripButtonDebug = new System.Windows.Forms.ToolStripDropDownButton();
	this.designerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.testFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.testForm2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.gCCollectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.sequencerFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
	this.createGraphicsAllModulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.statusStrip = new System.Windows.Forms.StatusStrip();
	this.toolStripStatusLabelMidi = new System.Windows.Forms.ToolStripStatusLabel();
	this.toolStripSplitButtonMidiIn = new System.Windows.Forms.ToolStripSplitButton();
	this.midiResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	this.toolStripDropDownButtonMidiOut = new System.Windows.Forms.ToolStripDropDownButton();
	this.toolStripStatusLabelSeperatorMidiAudio = new System.Windows.Forms.ToolStripStatusLabel();
	this.toolStripStatusLabelAudio = new System.Windows.Forms.ToolStripStatusLabel();
	this.toolStripSplitButtonAudioIn = new System.Windows.Forms.ToolStripDropDownButton();
	this.toolStripSplitButtonAudioOut = new System.Windows.Forms.ToolStripDropDownButton();
	this.AudioOutToolStripStatusLabel = new System.Windows.Forms.ToolStripDropDownButton();
	this.toolStripStatusLabelSeperatorAudioCPUusag = new System.Windows.Forms.ToolStripStatusLabel();
	this.toolStripStatusLabelSpace = new System.Windows.Forms.ToolStripStatusLabel();
	this.toolStripStatusLabelDemoTime = new System.Windows.Forms.ToolStripStatusLabel();
	this.timerUpdate = new System.Windows.Forms.Timer(this.components);
	this.timerDemo = new System.Windows.Forms.Timer(this.components);
	this.splitContainerWorkspace = new System.Windows.Forms.SplitContainer();
	this.splitContainerContent = new System.Windows.Forms.SplitContainer();
	this.SoundTabControl = new SSymbolTabControl();
	this.Workspace = new ContainerUserControl();
	this.Property = new ContainerUserControl();
	this.AudioOutToolStripProgressBar = new PeakMeterControl();
	this.CPUuseToolStripProgressBar = new PeakMeterControl();
	this.menuStrip.SuspendLayout();
	this.toolStrip.SuspendLayout();
	this.statusStrip.SuspendLayout();
	this.splitContainerWorkspace.Panel1.SuspendLayout();
	this.splitContainerWorkspace.Panel2.SuspendLayout();
	this.splitContainerWorkspace.SuspendLayout();
	this.splitContainerContent.Panel1.SuspendLayout();
	this.splitContainerContent.Panel2.SuspendLayout();
	this.splitContainerContent.SuspendLayout();
	this.SuspendLayout();
	// 
	// menuStrip
	// 
	this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.fileToolStripMenuItem,
		this.editToolStripMenuItem,
		this.viewToolStripMenuItem,
		this.utilitiesToolStripMenuItem,
		this.optionsToolStripMenuItem,
		this.helpToolStripMenuItem});
	this.menuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
	this.menuStrip.Location = new System.Drawing.Point(0, 0);
	this.menuStrip.Name = "menuStrip";
	this.menuStrip.Size = new System.Drawing.Size(763, 24);
	this.menuStrip.TabIndex = 11;
	this.menuStrip.Text = "menuStrip";
	// 
	// fileToolStripMenuItem
	// 
	this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.newSoundToolStripMenuItem,
		this.newMultisoundToolStripMenuItem,
		this.newMidisoundToolStripMenuItem,
		this.NewToolStripMenuItem,
		this.LoadToolStripMenuItem,
		this.toolStripSeparator19,
		this.SaveToolStripMenuItem,
		this.SaveAsToolStripMenuItem,
		this.toolStripSeparator2,
		this.CloseToolStripMenuItem});
	this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
	this.fileToolStripMenuItem.ShortcutKeyDisplayString = "";
	this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
	this.fileToolStripMenuItem.Text = "&File";
	// 
	// newSoundToolStripMenuItem
	// 
	this.newSoundToolStripMenuItem.Name = "newSoundToolStripMenuItem";
	this.newSoundToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
	this.newSoundToolStripMenuItem.Text = "New Sound...";
	this.newSoundToolStripMenuItem.Click += new System.EventHandler(this.newSoundToolStripMenuItem_Click);
	// 
	// newMultisoundToolStripMenuItem
	// 
	this.newMultisoundToolStripMenuItem.Name = "newMultisoundToolStripMenuItem";
	this.newMultisoundToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
	this.newMultisoundToolStripMenuItem.Text = "New Multisound...";
	this.newMultisoundToolStripMenuItem.Click += new System.EventHandler(this.newMultisoundToolStripMenuItem_Click);
	// 
	// newMidisoundToolStripMenuItem
	// 
	this.newMidisoundToolStripMenuItem.Image = VSynth.Properties.Resources.MIDIImage;
	this.newMidisoundToolStripMenuItem.Name = "newMidisoundToolStripMenuItem";
	this.newMidisoundToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
	this.newMidisoundToolStripMenuItem.Text = "New Midisound...";
	this.newMidisoundToolStripMenuItem.Click += new System.EventHandler(this.newMidisoundToolStripMenuItem_Click);
	// 
	// NewToolStripMenuItem
	// 
	this.NewToolStripMenuItem.Name = "NewToolStripMenuItem";
	this.NewToolStripMenuItem.Size = new System.Drawing.Size(168, 6);
	// 
	// LoadToolStripMenuItem
	// 
	this.LoadToolStripMenuItem.Image = VSynth.Properties.Resources.openImage;
	this.LoadToolStripMenuItem.Name = "LoadToolStripMenuItem";
	this.LoadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
	this.LoadToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
	this.LoadToolStripMenuItem.Text = "&Open";
	this.LoadToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
	// 
	// toolStripSeparator19
	// 
	this.toolStripSeparator19.Name = "toolStripSeparator19";
	this.toolStripSeparator19.Size = new System.Drawing.Size(168, 6);
	// 
	// SaveToolStripMenuItem
	// 
	this.SaveToolStripMenuItem.Image = VSynth.Properties.Resources.saveImage;
	this.SaveToolStripMenuItem.Name = "SaveToolStripMenuItem";
	this.SaveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
	this.SaveToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
	this.SaveToolStripMenuItem.Text = "&Save";
	// 
	// SaveAsToolStripMenuItem
	// 
	this.SaveAsToolStripMenuItem.Name = "SaveAsToolStripMenuItem";
	this.SaveAsToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
	this.SaveAsToolStripMenuItem.Text = "Save &As...";
	// 
	// toolStripSeparator2
	// 
	this.toolStripSeparator2.Name = "toolStripSeparator2";
	this.toolStripSeparator2.Size = new System.Drawing.Size(168, 6);
	// 
	// CloseToolStripMenuItem
	// 
	this.CloseToolStripMenuItem.Name = "CloseToolStripMenuItem";
	this.CloseToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
	this.CloseToolStripMenuItem.Text = "&Close";
	this.CloseToolStripMenuItem.Click += new System.EventHandler(this.CloseToolStripMenuItem_Click);
	// 
	// editToolStripMenuItem
	// 
	this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.UndoToolStripMenuItem,
		this.RedoToolStripMenuItem,
		this.toolStripSeparator6,
		this.EditLockModeToolStripMenuItem,
		this.toolStripSeparator16,
		this.CutToolStripMenuItem,
		this.CopyToolStripMenuItem,
		this.PasteToolStripMenuItem,
		this.DeleteToolStripMenuItem,
		this.toolStripSeparator5,
		this.SelectAllToolStripMenuItem,
		this.toolStripSeparator13,
		this.AlignToolStripMenuItem});
	this.editToolStripMenuItem.Name = "editToolStripMenuItem";
	this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
	this.editToolStripMenuItem.Text = "&Edit";
	// 
	// UndoToolStripMenuItem
	// 
	this.UndoToolStripMenuItem.Image = VSynth.Properties.Resources.undoImage;
	this.UndoToolStripMenuItem.Name = "UndoToolStripMenuItem";
	this.UndoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
	this.UndoToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.UndoToolStripMenuItem.Text = "Undo";
	// 
	// RedoToolStripMenuItem
	// 
	this.RedoToolStripMenuItem.Image = VSynth.Properties.Resources.redoImage;
	this.RedoToolStripMenuItem.Name = "RedoToolStripMenuItem";
	this.RedoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
	this.RedoToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.RedoToolStripMenuItem.Text = "Redo";
	// 
	// toolStripSeparator6
	// 
	this.toolStripSeparator6.Name = "toolStripSeparator6";
	this.toolStripSeparator6.Size = new System.Drawing.Size(167, 6);
	// 
	// EditLockModeToolStripMenuItem
	// 
	this.EditLockModeToolStripMenuItem.Image = VSynth.Properties.Resources.configurationImage;
	this.EditLockModeToolStripMenuItem.Name = "EditLockModeToolStripMenuItem";
	this.EditLockModeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
	this.EditLockModeToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.EditLockModeToolStripMenuItem.Text = "Edit Mode";
	// 
	// toolStripSeparator16
	// 
	this.toolStripSeparator16.Name = "toolStripSeparator16";
	this.toolStripSeparator16.Size = new System.Drawing.Size(167, 6);
	// 
	// CutToolStripMenuItem
	// 
	this.CutToolStripMenuItem.Image = VSynth.Properties.Resources.cutImage;
	this.CutToolStripMenuItem.Name = "CutToolStripMenuItem";
	this.CutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
	this.CutToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.CutToolStripMenuItem.Text = "Cut";
	// 
	// CopyToolStripMenuItem
	// 
	this.CopyToolStripMenuItem.Image = VSynth.Properties.Resources.copyImage;
	this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
	this.CopyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
	this.CopyToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.CopyToolStripMenuItem.Text = "Copy";
	// 
	// PasteToolStripMenuItem
	// 
	this.PasteToolStripMenuItem.Image = VSynth.Properties.Resources.pasteImage;
	this.PasteToolStripMenuItem.Name = "PasteToolStripMenuItem";
	this.PasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
	this.PasteToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.PasteToolStripMenuItem.Text = "Insert";
	// 
	// DeleteToolStripMenuItem
	// 
	this.DeleteToolStripMenuItem.Image = VSynth.Properties.Resources.deleteImage;
	this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
	this.DeleteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
	this.DeleteToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.DeleteToolStripMenuItem.Text = "Delete";
	// 
	// toolStripSeparator5
	// 
	this.toolStripSeparator5.Name = "toolStripSeparator5";
	this.toolStripSeparator5.Size = new System.Drawing.Size(167, 6);
	// 
	// SelectAllToolStripMenuItem
	// 
	this.SelectAllToolStripMenuItem.Name = "SelectAllToolStripMenuItem";
	this.SelectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
	this.SelectAllToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.SelectAllToolStripMenuItem.Text = "Select All";
	// 
	// toolStripSeparator13
	// 
	this.toolStripSeparator13.Name = "toolStripSeparator13";
	this.toolStripSeparator13.Size = new System.Drawing.Size(167, 6);
	// 
	// AlignToolStripMenuItem
	// 
	this.AlignToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.LeftToolStripMenuItemAlign,
		this.RightToolStripMenuItemAlign,
		this.TopToolStripMenuItemAlign,
		this.BottomToolStripMenuItemAlign,
		this.toolStripSeparator8,
		this.BringToTopToolStripMenuItem,
		this.BringToBottomToolStripMenuItem});
	this.AlignToolStripMenuItem.Name = "AlignToolStripMenuItem";
	this.AlignToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
	this.AlignToolStripMenuItem.Text = "Align";
	// 
	// LeftToolStripMenuItemAlign
	// 
	this.LeftToolStripMenuItemAlign.Image = VSynth.Properties.Resources.alignLeftImage;
	this.LeftToolStripMenuItemAlign.Name = "LeftToolStripMenuItemAlign";
	this.LeftToolStripMenuItemAlign.Size = new System.Drawing.Size(159, 22);
	this.LeftToolStripMenuItemAlign.Text = "Left";
	this.LeftToolStripMenuItemAlign.ToolTipText = "Align Left";
	// 
	// RightToolStripMenuItemAlign
	// 
	this.RightToolStripMenuItemAlign.Image = VSynth.Properties.Resources.alignRightImage;
	this.RightToolStripMenuItemAlign.Name = "RightToolStripMenuItemAlign";
	this.RightToolStripMenuItemAlign.Size = new System.Drawing.Size(159, 22);
	this.RightToolStripMenuItemAlign.Text = "Right";
	this.RightToolStripMenuItemAlign.ToolTipText = "Align Right";
	// 
	// TopToolStripMenuItemAlign
	// 
	this.TopToolStripMenuItemAlign.Image = VSynth.Properties.Resources.alignTopImage;
	this.TopToolStripMenuItemAlign.Name = "TopToolStripMenuItemAlign";
	this.TopToolStripMenuItemAlign.Size = new System.Drawing.Size(159, 22);
	this.TopToolStripMenuItemAlign.Text = "Top";
	this.TopToolStripMenuItemAlign.ToolTipText = "Align Top";
	// 
	// BottomToolStripMenuItemAlign
	// 
	this.BottomToolStripMenuItemAlign.Image = VSynth.Properties.Resources.alignBottomImage;
	this.BottomToolStripMenuItemAlign.Name = "BottomToolStripMenuItemAlign";
	this.BottomToolStripMenuItemAlign.Size = new System.Drawing.Size(159, 22);
	this.BottomToolStripMenuItemAlign.Text = "Bottom";
	this.BottomToolStripMenuItemAlign.ToolTipText = "Align Bottom";
	// 
	// toolStripSeparator8
	// 
	this.toolStripSeparator8.Name = "toolStripSeparator8";
	this.toolStripSeparator8.Size = new System.Drawing.Size(156, 6);
	// 
	// BringToTopToolStripMenuItem
	// 
	this.BringToTopToolStripMenuItem.Image = VSynth.Properties.Resources.bringToTopImage;
	this.BringToTopToolStripMenuItem.Name = "BringToTopToolStripMenuItem";
	this.BringToTopToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
	this.BringToTopToolStripMenuItem.Text = "Bring to Top";
	this.BringToTopToolStripMenuItem.ToolTipText = "Bring to Top";
	// 
	// BringToBottomToolStripMenuItem
	// 
	this.BringToBottomToolStripMenuItem.Image = VSynth.Properties.Resources.bringToBottomImage;
	this.BringToBottomToolStripMenuItem.Name = "BringToBottomToolStripMenuItem";
	this.BringToBottomToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
	this.BringToBottomToolStripMenuItem.Text = "Bring to Bottom";
	this.BringToBottomToolStripMenuItem.ToolTipText = "Bring to Bottom";
	// 
	// viewToolStripMenuItem
	// 
	this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.SequencerToolStripMenuItem,
		this.toolStripSeparator9,
		this.ZoomToolStripMenuItem,
		this.fullScreenToolStripMenuItem,
		this.toolStripSeparator18,
		this.programInformationToolStripMenuItem,
		this.toolStripSeparator17,
		this.errorListToolStripMenuItem});
	this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
	this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
	this.viewToolStripMenuItem.Text = "&View";
	// 
	// SequencerToolStripMenuItem
	// 
	this.SequencerToolStripMenuItem.Name = "SequencerToolStripMenuItem";
	this.SequencerToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
	this.SequencerToolStripMenuItem.Text = "&Sequencer";
	this.SequencerToolStripMenuItem.Visible = false;
	this.SequencerToolStripMenuItem.Click += new System.EventHandler(this.SequencerToolStripMenuItem_Click);
	// 
	// toolStripSeparator9
	// 
	this.toolStripSeparator9.Name = "toolStripSeparator9";
	this.toolStripSeparator9.Size = new System.Drawing.Size(183, 6);
	// 
	// ZoomToolStripMenuItem
	// 
	this.ZoomToolStripMenuItem.Image = VSynth.Properties.Resources.magnifyingImage;
	this.ZoomToolStripMenuItem.Name = "ZoomToolStripMenuItem";
	this.ZoomToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
	this.ZoomToolStripMenuItem.Text = "&Zoom";
	// 
	// fullScreenToolStripMenuItem
	// 
	this.fullScreenToolStripMenuItem.Name = "fullScreenToolStripMenuItem";
	this.fullScreenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11;
	this.fullScreenToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
	this.fullScreenToolStripMenuItem.Text = "Full Screen";
	this.fullScreenToolStripMenuItem.Click += new System.EventHandler(this.fullScreenToolStripMenuItem_Click);
	// 
	// toolStripSeparator18
	// 
	this.toolStripSeparator18.Name = "toolStripSeparator18";
	this.toolStripSeparator18.Size = new System.Drawing.Size(183, 6);
	// 
	// programInformationToolStripMenuItem
	// 
	this.programInformationToolStripMenuItem.Name = "programInformationToolStripMenuItem";
	this.programInformationToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
	this.programInformationToolStripMenuItem.Text = "Program Information";
	this.programInformationToolStripMenuItem.Click += new System.EventHandler(this.programInformationToolStripMenuItem_Click);
	// 
	// toolStripSeparator17
	// 
	this.toolStripSeparator17.Name = "toolStripSeparator17";
	this.toolStripSeparator17.Size = new System.Drawing.Size(183, 6);
	// 
	// errorListToolStripMenuItem
	// 
	this.errorListToolStripMenuItem.Image = VSynth.Properties.Resources.errorListImage;
	this.errorListToolStripMenuItem.Name = "errorListToolStripMenuItem";
	this.errorListToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
	this.errorListToolStripMenuItem.Text = "&Error List";
	this.errorListToolStripMenuItem.Click += new System.EventHandler(this.errorListToolStripMenuItem_Click);
	// 
	// utilitiesToolStripMenuItem
	// 
	this.utilitiesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.waveEditToolStripMenuItem});
	this.utilitiesToolStripMenuItem.Name = "utilitiesToolStripMenuItem";
	this.utilitiesToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
	this.utilitiesToolStripMenuItem.Text = "Utilities";
	this.utilitiesToolStripMenuItem.Visible = false;
	// 
	// waveEditToolStripMenuItem
	// 
	this.waveEditToolStripMenuItem.Name = "waveEditToolStripMenuItem";
	this.waveEditToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
	this.waveEditToolStripMenuItem.Text = "Wave Edit";
	this.waveEditToolStripMenuItem.Click += new System.EventHandler(this.waveEditToolStripMenuItem_Click);
	// 
	// optionsToolStripMenuItem
	// 
	this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.OptionsDefaultToolStripMenuItem,
		this.languageTopToolStripSeparator,
		this.LanguagesToolStripMenuItem,
		this.toolStripSeparator1,
		this.OptionsResetToolStripMenuItem});
	this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
	this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
	this.optionsToolStripMenuItem.Text = "&Settings";
	// 
	// OptionsDefaultToolStripMenuItem
	// 
	this.OptionsDefaultToolStripMenuItem.Name = "OptionsDefaultToolStripMenuItem";
	this.OptionsDefaultToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
	this.OptionsDefaultToolStripMenuItem.Text = "&General";
	this.OptionsDefaultToolStripMenuItem.Click += new System.EventHandler(this.OptionsDefaultToolStripMenuItem_Click);
	// 
	// languageTopToolStripSeparator
	// 
	this.languageTopToolStripSeparator.Name = "languageTopToolStripSeparator";
	this.languageTopToolStripSeparator.Size = new System.Drawing.Size(144, 6);
	this.languageTopToolStripSeparator.Visible = false;
	// 
	// LanguagesToolStripMenuItem
	// 
	this.LanguagesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.germanToolStripMenuItem,
		this.englishToolStripMenuItem});
	this.LanguagesToolStripMenuItem.Name = "LanguagesToolStripMenuItem";
	this.LanguagesToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
	this.LanguagesToolStripMenuItem.Text = "&Languages";
	this.LanguagesToolStripMenuItem.Visible = false;
	// 
	// germanToolStripMenuItem
	// 
	this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
	this.germanToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
	this.germanToolStripMenuItem.Tag = "de-DE";
	this.germanToolStripMenuItem.Text = "&German";
	// 
	// englishToolStripMenuItem
	// 
	this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
	this.englishToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
	this.englishToolStripMenuItem.Tag = "en-US";
	this.englishToolStripMenuItem.Text = "&English";
	// 
	// toolStripSeparator1
	// 
	this.toolStripSeparator1.Name = "toolStripSeparator1";
	this.toolStripSeparator1.Size = new System.Drawing.Size(144, 6);
	// 
	// OptionsResetToolStripMenuItem
	// 
	this.OptionsResetToolStripMenuItem.Name = "OptionsResetToolStripMenuItem";
	this.OptionsResetToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
	this.OptionsResetToolStripMenuItem.Text = "Reset Settings";
	this.OptionsResetToolStripMenuItem.Click += new System.EventHandler(this.OptionsResetToolStripMenuItem_Click);
	// 
	// helpToolStripMenuItem
	// 
	this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.toolStripMenuItemHelp,
		this.toolStripSeparator10,
		this.JalnoToOnlineToolStripMenuItem,
		this.UpdateSearchToolStripMenuItem,
		this.toolStripSeparatorProfessional,
		this.BuyToolStripMenuItem,
		this.InputKeyToolStripMenuItem,
		this.toolStripSeparator12,
		this.InfoToolStripMenuItem});
	this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
	this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
	this.helpToolStripMenuItem.Text = "&Help";
	// 
	// toolStripMenuItemHelp
	// 
	this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
	this.toolStripMenuItemHelp.Size = new System.Drawing.Size(182, 22);
	this.toolStripMenuItemHelp.Text = "&Help";
	this.toolStripMenuItemHelp.Click += new System.EventHandler(this.toolStripMenuItemHelp_Click);
	// 
	// toolStripSeparator10
	// 
	this.toolStripSeparator10.Name = "toolStripSeparator10";
	this.toolStripSeparator10.Size = new System.Drawing.Size(179, 6);
	// 
	// JalnoToOnlineToolStripMenuItem
	// 
	this.JalnoToOnlineToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.toolStripMenuItemWebsite,
		this.toolStripMenuItemEMailSupport});
	this.JalnoToOnlineToolStripMenuItem.Name = "JalnoToOnlineToolStripMenuItem";
	this.JalnoToOnlineToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
	this.JalnoToOnlineToolStripMenuItem.Text = "&JalnoTo Online";
	// 
	// toolStripMenuItemWebsite
	// 
	this.toolStripMenuItemWebsite.Name = "toolStripMenuItemWebsite";
	this.toolStripMenuItemWebsite.Size = new System.Drawing.Size(195, 22);
	this.toolStripMenuItemWebsite.Text = "JalnoTo &Webside";
	this.toolStripMenuItemWebsite.Click += new System.EventHandler(this.toolStripMenuItemWebsite_Click);
	// 
	// toolStripMenuItemEMailSupport
	// 
	this.toolStripMenuItemEMailSupport.Name = "toolStripMenuItemEMailSupport";
	this.toolStripMenuItemEMailSupport.Size = new System.Drawing.Size(195, 22);
	this.toolStripMenuItemEMailSupport.Text = "EMail Tecnical &Support";
	this.toolStripMenuItemEMailSupport.Click += new System.EventHandler(this.toolStripMenuItemEMailSupport_Click);
	// 
	// UpdateSearchToolStripMenuItem
	// 
	this.UpdateSearchToolStripMenuItem.Name = "UpdateSearchToolStripMenuItem";
	this.UpdateSearchToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
	this.UpdateSearchToolStripMenuItem.Text = "&Search for Updates...";
	this.UpdateSearchToolStripMenuItem.Click += new System.EventHandler(this.UpdateSearchToolStripMenuItem_Click);
	// 
	// toolStripSeparatorProfessional
	// 
	this.toolStripSeparatorProfessional.Name = "toolStripSeparatorProfessional";
	this.toolStripSeparatorProfessional.Size = new System.Drawing.Size(179, 6);
	// 
	// BuyToolStripMenuItem
	// 
	this.BuyToolStripMenuItem.Image = VSynth.Properties.Resources.shoppingCartImage;
	this.BuyToolStripMenuItem.Name = "BuyToolStripMenuItem";
	this.BuyToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
	this.BuyToolStripMenuItem.Text = "Order VSynth...";
	this.BuyToolStripMenuItem.Click += new System.EventHandler(this.BuyToolStripMenuItem_Click);
	// 
	// InputKeyToolStripMenuItem
	// 
	this.InputKeyToolStripMenuItem.Image = VSynth.Properties.Resources.unlockImage;
	this.InputKeyToolStripMenuItem.Name = "InputKeyToolStripMenuItem";
	this.InputKeyToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
	this.InputKeyToolStripMenuItem.Text = "&Input Software Key";
	this.InputKeyToolStripMenuItem.Click += new System.EventHandler(this.InputKeyToolStripMenuItem_Click);
	// 
	// toolStripSeparator12
	// 
	this.toolStripSeparator12.Name = "toolStripSeparator12";
	this.toolStripSeparator12.Size = new System.Drawing.Size(179, 6);
	// 
	// InfoToolStripMenuItem
	// 
	this.InfoToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
	this.InfoToolStripMenuItem.Name = "InfoToolStripMenuItem";
	this.InfoToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
	this.InfoToolStripMenuItem.Text = "&Info about VSynth";
	this.InfoToolStripMenuItem.Click += new System.EventHandler(this.InfoToolStripMenuItem_Click);
	// 
	// toolStrip
	// 
	this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.OpenStripButton,
		this.SaveStripButton,
		this.toolStripSeparator3,
		this.CutToolStripButton,
		this.CopyToolStripButton,
		this.PasteToolStripButton,
		this.toolStripSeparator11,
		this.UndoToolStripButton,
		this.RedoToolStripButton,
		this.toolStripSeparator15,
		this.AlignStripButton,
		this.toolStripSeparator4,
		this.BringToTopToolStripButton,
		this.BringToBottomToolStripButton,
		this.toolStripSeparator7,
		this.ZoomToolStripButton,
		this.toolStripButtonDebug});
	this.toolStrip.Location = new System.Drawing.Point(0, 24);
	this.toolStrip.Name = "toolStrip";
	this.toolStrip.Size = new System.Drawing.Size(763, 25);
	this.toolStrip.TabIndex = 13;
	this.toolStrip.Text = "toolStrip";
	// 
	// OpenStripButton
	// 
	this.OpenStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.OpenStripButton.Image = VSynth.Properties.Resources.openImage;
	this.OpenStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.OpenStripButton.Name = "OpenStripButton";
	this.OpenStripButton.Size = new System.Drawing.Size(23, 22);
	this.OpenStripButton.Text = "Open";
	this.OpenStripButton.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
	// 
	// SaveStripButton
	// 
	this.SaveStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.SaveStripButton.Image = VSynth.Properties.Resources.saveImage;
	this.SaveStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.SaveStripButton.Name = "SaveStripButton";
	this.SaveStripButton.Size = new System.Drawing.Size(23, 22);
	this.SaveStripButton.Text = "Save";
	// 
	// toolStripSeparator3
	// 
	this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
	this.toolStripSeparator3.Name = "toolStripSeparator3";
	this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
	// 
	// CutToolStripButton
	// 
	this.CutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.CutToolStripButton.Image = VSynth.Properties.Resources.cutImage;
	this.CutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.CutToolStripButton.Name = "CutToolStripButton";
	this.CutToolStripButton.Size = new System.Drawing.Size(23, 22);
	this.CutToolStripButton.Text = "Cut";
	// 
	// CopyToolStripButton
	// 
	this.CopyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.CopyToolStripButton.Image = VSynth.Properties.Resources.copyImage;
	this.CopyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.CopyToolStripButton.Name = "CopyToolStripButton";
	this.CopyToolStripButton.Size = new System.Drawing.Size(23, 22);
	this.CopyToolStripButton.Text = "Copy";
	// 
	// PasteToolStripButton
	// 
	this.PasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.PasteToolStripButton.Image = VSynth.Properties.Resources.pasteImage;
	this.PasteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.PasteToolStripButton.Name = "PasteToolStripButton";
	this.PasteToolStripButton.Size = new System.Drawing.Size(23, 22);
	this.PasteToolStripButton.Text = "Paste";
	// 
	// toolStripSeparator11
	// 
	this.toolStripSeparator11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
	this.toolStripSeparator11.Name = "toolStripSeparator11";
	this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
	// 
	// UndoToolStripButton
	// 
	this.UndoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.UndoToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("UndoToolStripButton.Image")));
	this.UndoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.UndoToolStripButton.Name = "UndoToolStripButton";
	this.UndoToolStripButton.Size = new System.Drawing.Size(23, 22);
	this.UndoToolStripButton.Text = "Undo";
	// 
	// RedoToolStripButton
	// 
	this.RedoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.RedoToolStripButton.Image = VSynth.Properties.Resources.redoImage;
	this.RedoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.RedoToolStripButton.Name = "RedoToolStripButton";
	this.RedoToolStripButton.Size = new System.Drawing.Size(23, 22);
	this.RedoToolStripButton.Text = "Redo";
	// 
	// toolStripSeparator15
	// 
	this.toolStripSeparator15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
	this.toolStripSeparator15.Name = "toolStripSeparator15";
	this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
	// 
	// AlignStripButton
	// 
	this.AlignStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.AlignStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.AlignLeftToolStripButton,
		this.AlignRightToolStripButton,
		this.AlignTopToolStripButton,
		this.AlignBottomToolStripButton});
	this.AlignStripButton.Image = VSynth.Properties.Resources.alignImage;
	this.AlignStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.AlignStripButton.Name = "AlignStripButton";
	this.AlignStripButton.Size = new System.Drawing.Size(29, 22);
	this.AlignStripButton.Text = "Align [Left,Top,Right,Bottom]";
	// 
	// AlignLeftToolStripButton
	// 
	this.AlignLeftToolStripButton.Image = VSynth.Properties.Resources.alignLeftImage;
	this.AlignLeftToolStripButton.Name = "AlignLeftToolStripButton";
	this.AlignLeftToolStripButton.Size = new System.Drawing.Size(114, 22);
	this.AlignLeftToolStripButton.Text = "&Left";
	// 
	// AlignRightToolStripButton
	// 
	this.AlignRightToolStripButton.Image = VSynth.Properties.Resources.alignRightImage;
	this.AlignRightToolStripButton.Name = "AlignRightToolStripButton";
	this.AlignRightToolStripButton.Size = new System.Drawing.Size(114, 22);
	this.AlignRightToolStripButton.Text = "&Right";
	// 
	// AlignTopToolStripButton
	// 
	this.AlignTopToolStripButton.Image = VSynth.Properties.Resources.alignTopImage;
	this.AlignTopToolStripButton.Name = "AlignTopToolStripButton";
	this.AlignTopToolStripButton.Size = new System.Drawing.Size(114, 22);
	this.AlignTopToolStripButton.Text = "&Top";
	// 
	// AlignBottomToolStripButton
	// 
	this.AlignBottomToolStripButton.Image = VSynth.Properties.Resources.alignBottomImage;
	this.AlignBottomToolStripButton.Name = "AlignBottomToolStripButton";
	this.AlignBottomToolStripButton.Size = new System.Drawing.Size(114, 22);
	this.AlignBottomToolStripButton.Text = "&Bottom";
	// 
	// toolStripSeparator4
	// 
	this.toolStripSeparator4.Name = "toolStripSeparator4";
	this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
	// 
	// BringToTopToolStripButton
	// 
	this.BringToTopToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.BringToTopToolStripButton.Image = VSynth.Properties.Resources.bringToTopImage;
	this.BringToTopToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.BringToTopToolStripButton.Name = "BringToTopToolStripButton";
	this.BringToTopToolStripButton.Size = new System.Drawing.Size(23, 22);
	this.BringToTopToolStripButton.Text = "Bring to Top";
	// 
	// BringToBottomToolStripButton
	// 
	this.BringToBottomToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.BringToBottomToolStripButton.Image = VSynth.Properties.Resources.bringToBottomImage;
	this.BringToBottomToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.BringToBottomToolStripButton.Name = "BringToBottomToolStripButton";
	this.BringToBottomToolStripButton.Size = new System.Drawing.Size(23, 22);
	this.BringToBottomToolStripButton.Text = "Bring to Bottom";
	// 
	// toolStripSeparator7
	// 
	this.toolStripSeparator7.Name = "toolStripSeparator7";
	this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
	// 
	// ZoomToolStripButton
	// 
	this.ZoomToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.ZoomToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.ZoomToolStripMenuItem25,
		this.ZoomToolStripMenuItem50,
		this.ZoomToolStripMenuItem75,
		this.ZoomToolStripMenuItem100,
		this.ZoomToolStripMenuItem200});
	this.ZoomToolStripButton.Image = VSynth.Properties.Resources.magnifyingImage;
	this.ZoomToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.ZoomToolStripButton.Name = "ZoomToolStripButton";
	this.ZoomToolStripButton.Size = new System.Drawing.Size(32, 22);
	this.ZoomToolStripButton.Text = "Zoom";
	// 
	// ZoomToolStripMenuItem25
	// 
	this.ZoomToolStripMenuItem25.Name = "ZoomToolStripMenuItem25";
	this.ZoomToolStripMenuItem25.Size = new System.Drawing.Size(102, 22);
	this.ZoomToolStripMenuItem25.Tag = "0.25";
	this.ZoomToolStripMenuItem25.Text = "25%";
	this.ZoomToolStripMenuItem25.Click += new System.EventHandler(this.ZoomToolStripMenuItemPercent_Click);
	// 
	// ZoomToolStripMenuItem50
	// 
	this.ZoomToolStripMenuItem50.Name = "ZoomToolStripMenuItem50";
	this.ZoomToolStripMenuItem50.Size = new System.Drawing.Size(102, 22);
	this.ZoomToolStripMenuItem50.Tag = "0.50";
	this.ZoomToolStripMenuItem50.Text = "50%";
	this.ZoomToolStripMenuItem50.Click += new System.EventHandler(this.ZoomToolStripMenuItemPercent_Click);
	// 
	// ZoomToolStripMenuItem75
	// 
	this.ZoomToolStripMenuItem75.Name = "ZoomToolStripMenuItem75";
	this.ZoomToolStripMenuItem75.Size = new System.Drawing.Size(102, 22);
	this.ZoomToolStripMenuItem75.Tag = "0.75";
	this.ZoomToolStripMenuItem75.Text = "75%";
	this.ZoomToolStripMenuItem75.Click += new System.EventHandler(this.ZoomToolStripMenuItemPercent_Click);
	// 
	// ZoomToolStripMenuItem100
	// 
	this.ZoomToolStripMenuItem100.Name = "ZoomToolStripMenuItem100";
	this.ZoomToolStripMenuItem100.Size = new System.Drawing.Size(102, 22);
	this.ZoomToolStripMenuItem100.Tag = "1";
	this.ZoomToolStripMenuItem100.Text = "100%";
	this.ZoomToolStripMenuItem100.Click += new System.EventHandler(this.ZoomToolStripMenuItemPercent_Click);
	// 
	// ZoomToolStripMenuItem200
	// 
	this.ZoomToolStripMenuItem200.Name = "ZoomToolStripMenuItem200";
	this.ZoomToolStripMenuItem200.Size = new System.Drawing.Size(102, 22);
	this.ZoomToolStripMenuItem200.Tag = "2";
	this.ZoomToolStripMenuItem200.Text = "200%";
	this.ZoomToolStripMenuItem200.Click += new System.EventHandler(this.ZoomToolStripMenuItemPercent_Click);
	// 
	// toolStripButtonDebug
	// 
	this.toolStripButtonDebug.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	this.toolStripButtonDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.designerToolStripMenuItem,
		this.testFormToolStripMenuItem,
		this.testForm2ToolStripMenuItem,
		this.gCCollectToolStripMenuItem,
		this.sequencerFormToolStripMenuItem,
		this.toolStripSeparator14,
		this.createGraphicsAllModulesToolStripMenuItem});
	this.toolStripButtonDebug.Image = VSynth.Properties.Resources.configurationImage;
	this.toolStripButtonDebug.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.toolStripButtonDebug.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
	this.toolStripButtonDebug.Name = "toolStripButtonDebug";
	this.toolStripButtonDebug.Size = new System.Drawing.Size(29, 22);
	this.toolStripButtonDebug.Text = "Debug Function and Createing";
	this.toolStripButtonDebug.Visible = false;
	// 
	// designerToolStripMenuItem
	// 
	this.designerToolStripMenuItem.Name = "designerToolStripMenuItem";
	this.designerToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
	this.designerToolStripMenuItem.Text = "Designer";
	this.designerToolStripMenuItem.Click += new System.EventHandler(this.designerToolStripMenuItem_Click);
	// 
	// testFormToolStripMenuItem
	// 
	this.testFormToolStripMenuItem.Name = "testFormToolStripMenuItem";
	this.testFormToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
	this.testFormToolStripMenuItem.Text = "Test Form";
	this.testFormToolStripMenuItem.Click += new System.EventHandler(this.testFormToolStripMenuItem_Click);
	// 
	// testForm2ToolStripMenuItem
	// 
	this.testForm2ToolStripMenuItem.Name = "testForm2ToolStripMenuItem";
	this.testForm2ToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
	this.testForm2ToolStripMenuItem.Text = "Test Form 2";
	this.testForm2ToolStripMenuItem.Click += new System.EventHandler(this.testForm2ToolStripMenuItem_Click);
	// 
	// gCCollectToolStripMenuItem
	// 
	this.gCCollectToolStripMenuItem.Name = "gCCollectToolStripMenuItem";
	this.gCCollectToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
	this.gCCollectToolStripMenuItem.Text = "GC.Collect";
	this.gCCollectToolStripMenuItem.Click += new System.EventHandler(this.gCCollectToolStripMenuItem_Click);
	// 
	// sequencerFormToolStripMenuItem
	// 
	this.sequencerFormToolStripMenuItem.Name = "sequencerFormToolStripMenuItem";
	this.sequencerFormToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
	this.sequencerFormToolStripMenuItem.Text = "SequencerForm";
	this.sequencerFormToolStripMenuItem.Click += new System.EventHandler(this.sequencerFormToolStripMenuItem_Click);
	// 
	// toolStripSeparator14
	// 
	this.toolStripSeparator14.Name = "toolStripSeparator14";
	this.toolStripSeparator14.Size = new System.Drawing.Size(218, 6);
	// 
	// createGraphicsAllModulesToolStripMenuItem
	// 
	this.createGraphicsAllModulesToolStripMenuItem.Name = "createGraphicsAllModulesToolStripMenuItem";
	this.createGraphicsAllModulesToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
	this.createGraphicsAllModulesToolStripMenuItem.Text = "Create Graphics all Modules";
	this.createGraphicsAllModulesToolStripMenuItem.Click += new System.EventHandler(this.createGraphicsAllModulesToolStripMenuItem_Click);
	// 
	// statusStrip
	// 
	this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.toolStripStatusLabelMidi,
		this.toolStripSplitButtonMidiIn,
		this.toolStripDropDownButtonMidiOut,
		this.toolStripStatusLabelSeperatorMidiAudio,
		this.toolStripStatusLabelAudio,
		this.toolStripSplitButtonAudioIn,
		this.toolStripSplitButtonAudioOut,
		this.AudioOutToolStripProgressBar,
		this.AudioOutToolStripStatusLabel,
		this.toolStripStatusLabelSeperatorAudioCPUusag,
		this.CPUuseToolStripProgressBar,
		this.toolStripStatusLabelSpace,
		this.toolStripStatusLabelDemoTime});
	this.statusStrip.Location = new System.Drawing.Point(0, 373);
	this.statusStrip.Name = "statusStrip";
	this.statusStrip.Size = new System.Drawing.Size(763, 29);
	this.statusStrip.TabIndex = 18;
	// 
	// toolStripStatusLabelMidi
	// 
	this.toolStripStatusLabelMidi.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
	this.toolStripStatusLabelMidi.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
	this.toolStripStatusLabelMidi.Name = "toolStripStatusLabelMidi";
	this.toolStripStatusLabelMidi.Size = new System.Drawing.Size(38, 25);
	this.toolStripStatusLabelMidi.Text = "Midi:";
	// 
	// toolStripSplitButtonMidiIn
	// 
	this.toolStripSplitButtonMidiIn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.midiResetToolStripMenuItem});
	this.toolStripSplitButtonMidiIn.Image = VSynth.Properties.Resources.ledRedImage;
	this.toolStripSplitButtonMidiIn.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.toolStripSplitButtonMidiIn.Margin = new System.Windows.Forms.Padding(2, 2, 4, 2);
	this.toolStripSplitButtonMidiIn.Name = "toolStripSplitButtonMidiIn";
	this.toolStripSplitButtonMidiIn.Size = new System.Drawing.Size(49, 25);
	this.toolStripSplitButtonMidiIn.Text = "In";
	this.toolStripSplitButtonMidiIn.ButtonClick += new System.EventHandler(this.toolStripSplitButtonMidiIn_Click);
	// 
	// midiResetToolStripMenuItem
	// 
	this.midiResetToolStripMenuItem.Name = "midiResetToolStripMenuItem";
	this.midiResetToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
	this.midiResetToolStripMenuItem.Text = "Send Midi Reset";
	this.midiResetToolStripMenuItem.Click += new System.EventHandler(this.midiResetToolStripMenuItem_Click);
	// 
	// toolStripDropDownButtonMidiOut
	// 
	this.toolStripDropDownButtonMidiOut.Image = VSynth.Properties.Resources.ledGreenImage;
	this.toolStripDropDownButtonMidiOut.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.toolStripDropDownButtonMidiOut.Margin = new System.Windows.Forms.Padding(2);
	this.toolStripDropDownButtonMidiOut.Name = "toolStripDropDownButtonMidiOut";
	this.toolStripDropDownButtonMidiOut.ShowDropDownArrow = false;
	this.toolStripDropDownButtonMidiOut.Size = new System.Drawing.Size(47, 25);
	this.toolStripDropDownButtonMidiOut.Text = "Out";
	this.toolStripDropDownButtonMidiOut.Click += new System.EventHandler(this.toolStripDropDownButtonMidiOut_Click);
	// 
	// toolStripStatusLabelSeperatorMidiAudio
	// 
	this.toolStripStatusLabelSeperatorMidiAudio.Margin = new System.Windows.Forms.Padding(6, 3, 6, 2);
	this.toolStripStatusLabelSeperatorMidiAudio.Name = "toolStripStatusLabelSeperatorMidiAudio";
	this.toolStripStatusLabelSeperatorMidiAudio.Size = new System.Drawing.Size(10, 24);
	this.toolStripStatusLabelSeperatorMidiAudio.Text = " ";
	// 
	// toolStripStatusLabelAudio
	// 
	this.toolStripStatusLabelAudio.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
	this.toolStripStatusLabelAudio.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
	this.toolStripStatusLabelAudio.Name = "toolStripStatusLabelAudio";
	this.toolStripStatusLabelAudio.Size = new System.Drawing.Size(46, 25);
	this.toolStripStatusLabelAudio.Text = "Audio:";
	// 
	// toolStripSplitButtonAudioIn
	// 
	this.toolStripSplitButtonAudioIn.Image = VSynth.Properties.Resources.ledRedImage;
	this.toolStripSplitButtonAudioIn.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.toolStripSplitButtonAudioIn.Margin = new System.Windows.Forms.Padding(2, 2, 4, 2);
	this.toolStripSplitButtonAudioIn.Name = "toolStripSplitButtonAudioIn";
	this.toolStripSplitButtonAudioIn.ShowDropDownArrow = false;
	this.toolStripSplitButtonAudioIn.Size = new System.Drawing.Size(37, 25);
	this.toolStripSplitButtonAudioIn.Text = "In";
	this.toolStripSplitButtonAudioIn.Click += new System.EventHandler(this.toolStripSplitButtonAudioIn_ButtonClick);
	// 
	// toolStripSplitButtonAudioOut
	// 
	this.toolStripSplitButtonAudioOut.Image = VSynth.Properties.Resources.ledRedImage;
	this.toolStripSplitButtonAudioOut.ImageTransparentColor = System.Drawing.Color.Magenta;
	this.toolStripSplitButtonAudioOut.Margin = new System.Windows.Forms.Padding(4, 2, 1, 2);
	this.toolStripSplitButtonAudioOut.Name = "toolStripSplitButtonAudioOut";
	this.toolStripSplitButtonAudioOut.ShowDropDownArrow = false;
	this.toolStripSplitButtonAudioOut.Size = new System.Drawing.Size(47, 25);
	this.toolStripSplitButtonAudioOut.Text = "Out";
	this.toolStripSplitButtonAudioOut.ToolTipText = "Out";
	this.toolStripSplitButtonAudioOut.Click += new System.EventHandler(this.toolStripSplitButtonAudioOut_Click);
	// 
	// AudioOutToolStripStatusLabel
	// 
	this.AudioOutToolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
	this.AudioOutToolStripStatusLabel.Enabled = false;
	this.AudioOutToolStripStatusLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
	this.AudioOutToolStripStatusLabel.Name = "AudioOutToolStripStatusLabel";
	this.AudioOutToolStripStatusLabel.Size = new System.Drawing.Size(42, 25);
	this.AudioOutToolStripStatusLabel.Text = "  0%";
	this.AudioOutToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	this.AudioOutToolStripStatusLabel.Click += new System.EventHandler(this.AudioOutToolStripStatusLabel_Click);
	// 
	// toolStripStatusLabelSeperatorAudioCPUusag
	// 
	this.toolStripStatusLabelSeperatorAudioCPUusag.Margin = new System.Windows.Forms.Padding(6, 3, 6, 2);
	this.toolStripStatusLabelSeperatorAudioCPUusag.Name = "toolStripStatusLabelSeperatorAudioCPUusag";
	this.toolStripStatusLabelSeperatorAudioCPUusag.Size = new System.Drawing.Size(10, 24);
	this.toolStripStatusLabelSeperatorAudioCPUusag.Text = " ";
	// 
	// toolStripStatusLabelSpace
	// 
	this.toolStripStatusLabelSpace.Name = "toolStripStatusLabelSpace";
	this.toolStripStatusLabelSpace.Size = new System.Drawing.Size(145, 24);
	this.toolStripStatusLabelSpace.Spring = true;
	// 
	// toolStripStatusLabelDemoTime
	// 
	this.toolStripStatusLabelDemoTime.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
	this.toolStripStatusLabelDemoTime.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
	this.toolStripStatusLabelDemoTime.IsLink = true;
	this.toolStripStatusLabelDemoTime.Name = "toolStripStatusLabelDemoTime";
	this.toolStripStatusLabelDemoTime.Size = new System.Drawing.Size(111, 24);
	this.toolStripStatusLabelDemoTime.Text = "Demo Time [00:00]";
	this.toolStripStatusLabelDemoTime.Visible = false;
	this.toolStripStatusLabelDemoTime.Click += new System.EventHandler(this.BuyToolStripMenuItem_Click);
	// 
	// timerUpdate
	// 
	this.timerUpdate.Enabled = true;
	this.timerUpdate.Interval = 160;
	this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
	// 
	// timerDemo
	// 
	this.timerDemo.Interval = 1000;
	this.timerDemo.Tick += new System.EventHandler(this.timerDemo_Tick);
	// 
	// splitContainerWorkspace
	// 
	this.splitContainerWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
	this.splitContainerWorkspace.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
	this.splitContainerWorkspace.Location = new System.Drawing.Point(0, 49);
	this.splitContainerWorkspace.Name = "splitContainerWorkspace";
	this.splitContainerWorkspace.Panel1.Controls.Add(this.Workspace);
	this.splitContainerWorkspace.Panel2.Controls.Add(this.splitContainerContent);
	this.splitContainerWorkspace.Size = new System.Drawing.Size(763, 324);
	this.splitContainerWorkspace.SplitterDistance = 220;
	this.splitContainerWorkspace.TabIndex = 20;
	// 
	// splitContainerContent
	// 
	this.splitContainerContent.BackColor = System.Drawing.SystemColors.Control;
	this.splitContainerContent.Dock = System.Windows.Forms.DockStyle.Fill;
	this.splitContainerContent.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
	this.splitContainerContent.Location = new System.Drawing.Point(0, 0);
	this.splitContainerContent.Name = "splitContainerContent";
	this.splitContainerContent.Panel1.BackColor = System.Drawing.SystemColors.Control;
	this.splitContainerContent.Panel1.Controls.Add(this.SoundTabControl);
	this.splitContainerContent.Panel2.Controls.Add(this.Property);
	this.splitContainerContent.Size = new System.Drawing.Size(539, 324);
	this.splitContainerContent.SplitterDistance = 300;
	this.splitContainerContent.TabIndex = 21;
	// 
	// SoundTabControl
	// 
	this.SoundTabControl.BackColor = System.Drawing.SystemColors.AppWorkspace;
	this.SoundTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
	this.SoundTabControl.Location = new System.Drawing.Point(0, 0);
	this.SoundTabControl.Name = "SoundTabControl";
	this.SoundTabControl.SelectedControl = null;
	this.SoundTabControl.Size = new System.Drawing.Size(300, 324);
	this.SoundTabControl.TabHeight = 24;
	this.SoundTabControl.TabIndex = 0;
	this.SoundTabControl.ClosePage += this.SoundTabControl_ClosePage;
	this.SoundTabControl.ClosingPage += this.TabControls_ClosingPage;
	// 
	// Workspace
	// 
	this.Workspace.CaptionText = "Workspace";
	this.Workspace.Content = null;
	this.Workspace.Dock = System.Windows.Forms.DockStyle.Fill;
	this.Workspace.Location = new System.Drawing.Point(0, 0);
	this.Workspace.Name = "Workspace";
	this.Workspace.Size = new System.Drawing.Size(220, 324);
	this.Workspace.TabIndex = 0;
	// 
	// Property
	// 
	this.Property.CaptionText = "Properties";
	this.Property.Content = null;
	this.Property.Dock = System.Windows.Forms.DockStyle.Fill;
	this.Property.Location = new System.Drawing.Point(0, 0);
	this.Property.Name = "Property";
	this.Property.Size = new System.Drawing.Size(235, 324);
	this.Property.TabIndex = 1;
	// 
	// AudioOutToolStripProgressBar
	// 
	this.AudioOutToolStripProgressBar.ActiveLinkColor = System.Drawing.Color.Green;
	this.AudioOutToolStripProgressBar.AutoSize = false;
	this.AudioOutToolStripProgressBar.BackColor = System.Drawing.Color.Transparent;
	this.AudioOutToolStripProgressBar.FormatString = "{0:0}%";
	this.AudioOutToolStripProgressBar.LinkColor = System.Drawing.Color.DarkRed;
	this.AudioOutToolStripProgressBar.Margin = new System.Windows.Forms.Padding(1, 3, 0, 3);
	this.AudioOutToolStripProgressBar.Name = "AudioOutToolStripProgressBar";
	this.AudioOutToolStripProgressBar.Size = new System.Drawing.Size(110, 23);
	this.AudioOutToolStripProgressBar.Text = "0%";
	this.AudioOutToolStripProgressBar.Value = 0D;
	// 
	// CPUuseToolStripProgressBar
	// 
	this.CPUuseToolStripProgressBar.ActiveLinkColor = System.Drawing.Color.LightGreen;
	this.CPUuseToolStripProgressBar.AutoSize = false;
	this.CPUuseToolStripProgressBar.BackColor = System.Drawing.Color.Transparent;
	this.CPUuseToolStripProgressBar.Font = new System.Drawing.Font("Segoe UI", 8F);
	this.CPUuseToolStripProgressBar.FormatString = "CPU {0:0}%";
	this.CPUuseToolStripProgressBar.LinkColor = System.Drawing.Color.Red;
	this.CPUuseToolStripProgressBar.Margin = new System.Windows.Forms.Padding(1, 3, 0, 3);
	this.CPUuseToolStripProgressBar.Name = "CPUuseToolStripProgressBar";
	this.CPUuseToolStripProgressBar.Size = new System.Drawing.Size(120, 23);
	this.CPUuseToolStripProgressBar.Text = "CPU 0%";
	this.CPUuseToolStripProgressBar.Value = 0D;
	// 
	// MainForm
	// 
	this.AllowDrop = true;
	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.ClientSize = new System.Drawing.Size(763, 402);
	this.Controls.Add(this.splitContainerWorkspace);
	this.Controls.Add(this.statusStrip);
	this.Controls.Add(this.toolStrip);
	this.Controls.Add(this.menuStrip);
	this.MainMenuStrip = this.menuStrip;
	this.Name = "MainForm";
	this.Text = "VSynth";
	this.Load += new System.EventHandler(this.MainForm_Load);
	this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
	this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
	this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
	this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
	this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
	this.menuStrip.ResumeLayout(false);
	this.menuStrip.PerformLayout();
	this.toolStrip.ResumeLayout(false);
	this.toolStrip.PerformLayout();
	this.statusStrip.ResumeLayout(false);
	this.statusStrip.PerformLayout();
	this.splitContainerWorkspace.Panel1.ResumeLayout(false);
	this.splitContainerWorkspace.Panel2.ResumeLayout(false);
	this.splitContainerWorkspace.ResumeLayout(false);
	this.splitContainerContent.Panel1.ResumeLayout(false);
	this.splitContainerContent.Panel2.ResumeLayout(false);
	this.splitContainerContent.ResumeLayout(false);
	this.ResumeLayout(false);
	this.PerformLayout();
}
#endregion
}
#endregion
}
