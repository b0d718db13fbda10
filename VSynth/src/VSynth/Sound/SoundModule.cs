/*
 * Models one editable sound: its panel and structure symbol groups, presets, tuning, volume, MIDI
 * channel and mute state, with events that tell the UI about changes. CreateSound prepares a
 * MonoPolyModules on the calling thread, then builds the sound generator on a low-priority
 * background thread. The result is passed back through SoundControl.BeginInvoke and registered
 * with RegisterSoundGenerator under this module's SoundId. A request made while a build is running
 * is parked in _NewThreadParameter and replaces any earlier parked one, so only the newest runs
 * next. Incoming MIDI goes straight to the generator, and program-change messages select a preset
 * on the main form's thread.
 */
#region using
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SymbolLib;
using System.Xml.Serialization;
using System.Drawing;
using Utilities;
using MIDI;
using static MIDI.Note;
using System.IO;
using VSynth.Forms;
using Events;
using System.Threading;
using VSynth.Sound.Generate;
#endregion

namespace VSynth.Sound
{
  public class SoundModule : ISound, IMidiMessage, IMessage
  {
    /// <summary>
    /// A small button drawn at a symbol's bottom-right corner. It adds itself to the module's
    /// panel, removes itself three seconds after being shown unless clicked, and opens the symbol
    /// options dialog on a mouse click.
    /// </summary>
    private class PropertySymbol : SSymbolRectFrame
    {
      private System.Windows.Forms.Timer _Timer;
      private SSymbol _Symbol;
      private SoundModule SoundModule;

      public PropertySymbol()
      {
        // Runs once for the single static instance that every module shares.
        Create(false);
      }

      public override void Create(bool stream)
      {
        base.Create(stream);

        ThickOutline = 1;
        PropBackColor = Color.FromArgb(192, Color.WhiteSmoke);
        PropFrontColor = Color.FromArgb(192, Color.Gray);
        ShowGradient = true;
        ResizeTo(10, 8, false);
      }

      public override void Paint(PaintArgs e)
      {
        base.Paint(e);

        // Shifting by 1 halves the width and height to give the centre point. The two lines meet
        // one pixel below it and form a small downward chevron.
        int top = Rect.Rectangle.Top + (Rect.Rectangle.Height >> 1);
        int left = Rect.Rectangle.Left + (Rect.Rectangle.Width >> 1);

        e.Graphics.DrawLine(Pens.Black, left, top + 1, left - 3, top - 1);
        e.Graphics.DrawLine(Pens.Black, left, top + 1, left + 3, top - 1);
      }

      private void StopTimer()
      {
        if (_Timer != null)
        {
          _Timer.Dispose();
          _Timer = null;
        }
      }

      private void StartTimer()
      {
        // Stops any running timer first, so a restart never leaves an older timer ticking.
        StopTimer();

        _Timer = new System.Windows.Forms.Timer();
        // The button disappears three seconds after it is shown, or three seconds after its dialog
        // closes.
        _Timer.Interval = 3000;
        _Timer.Enabled = true;
        _Timer.Tick += new EventHandler(Timer_EventHandler);
      }

      public void Start(SSymbol symbol, SoundModule soundModule)
      {
        // Detaches the button from any previous symbol and panel, because the one shared instance
        // can sit on only one panel at a time.
        Stop(true);

        _Symbol = symbol;
        this.SoundModule = soundModule;
        this.SoundModule.PanelSymbols.AddSymbol(this);

        Rectangle gr = _Symbol.GetRect;

        // Places the button at the symbol's bottom-right corner.
        MoveTo(gr.Right, gr.Bottom, false);
        Invalidate();

        StartTimer();

      }

      public void Stop(bool directly)
      {
        // With directly false, nothing happens.
        if (directly)
        {
          _Symbol = null;
          StopTimer();

          if (SoundModule != null)
          {
            // Invalidates the panel before removing the button, so the area it covered is
            // repainted.
            SoundModule.PanelSymbols.Invalidate();
            SoundModule.PanelSymbols.RemoveSymbol(this);
            SoundModule = null;
          }
        }
      }

      private void Timer_EventHandler(Object sender, EventArgs e)
      {
        Stop(true);
      }

      public override int Msg(int msg, object param)
      {
        int result = 0;

        switch (msg)
        {
          case SMsg.MOUSE_DOWN:
            {
              SMsgMouse mp = (SMsgMouse)param;

              // Pauses the auto-hide timer while the modal dialog is open, so the button is not
              // removed mid-interaction; it is restarted once the dialog closes.
              StopTimer();

              _Symbol.Selected = true;

              SymbolPropertyOptionsForm form = new SymbolPropertyOptionsForm();
              form.SetSymbol(_Symbol);

              // The dialog size is restored from AppSettings and written back after the dialog
              // closes, so it persists between uses.
              form.Size = Program.MainForm.AppSettings.SymbolOptionsDialog;
              Rectangle rectangle = GetRect;
              Point p = new Point(rectangle.Right, rectangle.Top);
              // Converts the button's top-right corner from document to view coordinates, then to
              // screen coordinates, so the dialog opens next to the button.
              mp.PaintDevice.DocToView(ref p);
              Utilities.Forms.SetFormPositionFromCursor(form, mp.PaintDevice.Control.PointToScreen(p));

              form.ShowDialog(Program.MainForm);
              Program.MainForm.AppSettings.SymbolOptionsDialog = form.Size;

              StartTimer();

              result = 1;
              break;
            }
          case SMsg.MOUSE_OVER_ENTER:
            {
              SMsgMouse mp = (SMsgMouse)param;

              // Turns the outline green while hovered; release turns it back to gray.
              PropFrontColor = Color.FromArgb(192, Color.Green);

              result = 1;
              break;
            }
          case SMsg.MOUSE_OVER_RELEASE:
            {
              PropFrontColor = Color.FromArgb(192, Color.Gray);

              result = 1;
              break;
            }
          default:
            // Returning 1 marks the message as handled; every other message goes to the base frame
            // symbol.
            result = base.Msg(msg, param);
            break;
        }

        return result;
      }
    }

    /// <summary>
    /// Throttles TIMER messages to one symbol. CanSend becomes true once more than TimeSpan has
    /// passed since LastDateTime, and PaintSymbols resets LastDateTime after each send. With a 100
    /// ms span, a send at t=0 allows the next one at the first call after t=100 ms.
    /// </summary>
    private class SymbolPaintTimer
    {
      public TimeSpan TimeSpan;
      public DateTime LastDateTime;

      public SymbolPaintTimer(TimeSpan timeSpan)
      {
        TimeSpan = timeSpan;
        LastDateTime = DateTime.Now;
      }

      public bool CanSend()
      {
        return DateTime.Now > LastDateTime + TimeSpan;
      }
    }

    /// <summary>
    /// Carries one build request to the background generator thread.
    /// </summary>
    private class ThreadParameter
    {
      public bool CreateAlways;
      public MonoPolyModules MonoPolyModules;
    }

    #region fields

    /// <summary>
    /// Bounds that the TuneMidiNoteTable setter enforces; values outside them throw.
    /// </summary>
    public const int TuneMidiNoteTableMax = 12;
    public const int TuneMidiNoteTableMin = -12;

    [XmlIgnore]
    public VSynth.SoundUserControl SoundControl;

    /// <summary>
    /// Modules start locked. Unlocking removes the property button.
    /// </summary>
    private bool _Locked = true;

    private int _SoundId;
    /// <summary>
    /// A counter shared by all instances; each constructor increments it, so ids start at 1 and
    /// differ within one process.
    /// </summary>
    private static int _gUniqueSoundId = 0;

    /// <summary>
    /// One button for all modules, so at most one property button is visible at a time.
    /// </summary>
    private static PropertySymbol _PropertySymbol = new PropertySymbol();

    private bool _Changed;

    [XmlIgnore]
    public BaseLib.ActionManager ActionManager = new BaseLib.ActionManager();

    [XmlIgnore]
    public EventHandler OnEditLockChange;
    [XmlIgnore]
    public Events.Action<ISound, String> OnFileNameChange;

    [XmlIgnore]
    public Events.Action<ISound, bool> OnMuteChange;

    [XmlIgnore]
    public Events.Action<SoundModule, double, double> OnVolumeRangeChange;
    [XmlIgnore]
    public Events.Action<SoundModule, double> OnVolumeChange;

    private string _FileName = "Sound";

    [XmlIgnore]
    public EventHandler OnVoicesChange;

    private double _VolumeRange = 1;
    private double _Volume = 0.5;
    private int _Voices;

    [XmlIgnore]
    public Events.Action<SoundModule, double> OnTuneFineChange;
    private double _TuneFineMidiNoteTable;

    [XmlIgnore]
    public EventHandler OnTuneChange;
    private int _TuneMidiNoteTable;

    private bool _Mute;

    private MidiNoteTable _MidiNoteTable;

    // preset
    public bool PresetDock;
    private Presets _Presets;

    [XmlIgnore]
    public EventHandler OnMidiChannelChange;
    private int _MidiChannel;

    public SoundGroupPanel PanelSymbols;
    public StructSymbolGroup StructSymbols;

    [XmlIgnore]
    public IRegisterSoundGenerator RegisterSoundGenerator;
    [XmlIgnore]
    public ISoundGenerator SoundGenerator;
    private Thread _ThreadSoundGenerate = null;
    private ThreadParameter _NewThreadParameter = null;


    private bool _MIDIProgramChangeEnable = true;

    /// <summary>
    /// Symbols that receive periodic TIMER messages, each with its own interval.
    /// </summary>
    private Dictionary<SSymbol, SymbolPaintTimer> _PaintSymbols = new Dictionary<SSymbol, SymbolPaintTimer>();
    // preset
    public int PresetWidth = -1;

    public int SplitterDistance = -1;

    #endregion

    #region Constructor & Initialization & Dispose

    public SoundModule()
    {
      // Pre-increment means the first module gets id 1; this id is the key used with
      // RegisterSoundGenerator.
      _SoundId = ++_gUniqueSoundId;

      // Every action except Init marks the sound as changed.
      ActionManager.OnMsgChange += new BaseLib.ActionManager.MsgChange(MsgChange);
    }

    /// <summary>
    /// With stream false, the module is new and builds its default voices, note table, symbol
    /// groups and presets. With stream true, those fields already come from deserialization, and
    /// only VolumeRange is clamped.
    /// </summary>
    public void Create(bool stream)
    {
      if (!stream)
      {
        _Voices = 8;
        MidiNoteTable = new MidiNoteTable();
        PanelSymbols = new SoundGroupPanel();
        StructSymbols = new StructSymbolGroup();
        _Presets = new Presets();
      }
      else
      {
        // A loaded VolumeRange below 0.001, for example 0, becomes 0.001.
        if (_VolumeRange < 0.001)
          _VolumeRange = 0.001;

      }

      // The panel gets its back-reference before its own Create runs.
      PanelSymbols._SoundModule = this;
      PanelSymbols.Create(stream);
      StructSymbols.Create(stream);
      _Presets.Create(stream);

      // Preset handlers are attached after the presets exist; Close detaches them.
      _Presets.OnPresetSave += new System.Action<int>(PresetSave);
      _Presets.OnPresetIndex += new Events.Action<int, int>(PresetIndex);

      SMsgVSynth.ConnectPanelStructSymbols(PanelSymbols, StructSymbols);

      // Runs after the panel and structure groups are connected, and broadcasts the current
      // presets to the structure modules.
      StructSymbols.MsgBroadcast(SMsgVSynth.PRESET_MERGE, Presets);
    }

    public void Close()
    {
      // Removing a newly created delegate works because delegate equality compares target and
      // method.
      _Presets.OnPresetSave -= new System.Action<int>(PresetSave);
      _Presets.OnPresetIndex -= new Events.Action<int, int>(PresetIndex);

      // Passing null unregisters any generator held under this SoundId.
      if (RegisterSoundGenerator != null)
        RegisterSoundGenerator.SoundGeneratorUpdate(_SoundId, null);
    }

    #endregion

    #region Public Properties

    #region View

    public bool HasView
    {
      get { return SoundControl != null; }
    }

    /// <summary>
    /// Calls are dropped silently when there is no view.
    /// </summary>
    public void BeginInvoke(Delegate method)
    {
      if (SoundControl != null)
        SoundControl.BeginInvoke(method);
    }

    public void BeginInvoke(Delegate method, params object[] args)
    {
      if (SoundControl != null)
        SoundControl.BeginInvoke(method, args);
    }


    #endregion

    #region SoundId

    public int SoundId
    {
      get { return _SoundId; }
    }

    #endregion

    #region Changed: bool

    [XmlIgnore]
    public bool Changed
    {
      get { return _Changed; }
      // Raises OnFileNameChange only when the flag actually flips, even though the name itself is
      // unchanged.
      set
      {
        if (_Changed != value)
        {
          _Changed = value;

          // Refresh Caption
          if (OnFileNameChange != null)
            OnFileNameChange(this, _FileName);
        }
      }
    }

    private void MsgChange(BaseLib.ActionManager actionManager, Object sender, BaseLib.ActionManager.ActionType action)
    {
      if (action != BaseLib.ActionManager.ActionType.Init)
        Changed = true;
    }

    #endregion

    #region Locked: bool / OnEditLockChange 

    [XmlIgnore]
    public bool Locked
    {
      get { return _Locked; }
      // Unlocking removes the shared property button before the panel is told the new lock state;
      // the event is raised last.
      set
      {
        if (value != _Locked)
        {
          _Locked = value;

          if (!_Locked)
            RemovePropertySymbol(true);

          //For symbol stop
          PanelSymbols.Msg(SMsgVSynth.LOCKMODUS, _Locked);

          if (OnEditLockChange != null)
            OnEditLockChange(this, new EventArgsValue<bool>(_Locked));
        }
      }
    }

    #endregion

    #region FileName: string / OnFileNameChange

    [XmlIgnore]
    public string FileName
    {
      get { return _FileName; }
      set
      {
        if (_FileName != value)
        {
          _FileName = value;

          if (OnFileNameChange != null)
            OnFileNameChange(this, _FileName);
        }
      }
    }

    #endregion

    #region Mute: bool / OnMuteChange

    [XmlIgnore]
    public bool Mute
    {
      get { return _Mute; }
      set
      {
        if (_Mute != value)
        {
          _Mute = value;

          if (OnMuteChange != null)
            OnMuteChange(this, _Mute);
        }
      }
    }

    #endregion

    #region Volume

    public double VolumeRange
    {
      get { return _VolumeRange; }
      // The event receives both the old and the new range.
      set
      {
        if (_VolumeRange != value)
        {
          double old = _VolumeRange;
          _VolumeRange = value;

          if (OnVolumeRangeChange != null)
            OnVolumeRangeChange(this, old, _VolumeRange);
        }
      }
    }

    public double Volume
    {
      get { return _Volume; }
      // A running generator gets the new volume before listeners are notified.
      set
      {
        if (_Volume != value)
        {
          _Volume = value;

          if (SoundGenerator != null)
            SoundGenerator.Volume = _Volume;

          if (OnVolumeChange != null)
            OnVolumeChange(this, _Volume);
        }
      }
    }

    #endregion

    #region Voices & OnVoicesChange

    public int Voices
    {
      get { return _Voices; }
      set
      {
        if (_Voices != value)
        {
          _Voices = value;

          if (OnVoicesChange != null)
            OnVoicesChange(this, new EventArgsValue<int>(_Voices));
        }
      }
    }

    #endregion

    #region Tune & Note table

    public MidiNoteTable MidiNoteTable
    {
      get { return _MidiNoteTable; }
      set { _MidiNoteTable = value; }
    }

    #region Fine

    public double TuneFineMidiNoteTable
    {
      get { return _TuneFineMidiNoteTable; }
      // A running generator gets a whole new note table rebuilt from both the coarse and the fine
      // value.
      set
      {
        if (value != _TuneFineMidiNoteTable)
        {
          _TuneFineMidiNoteTable = value;

          if (SoundGenerator != null)
            SoundGenerator.NoteTable = CreateMidiNoteTable_Tuned();

          if (OnTuneFineChange != null)
            OnTuneFineChange(this, _TuneFineMidiNoteTable);
        }
      }
    }

    #endregion

    #region Tune

    public int TuneMidiNoteTable
    {
      get { return _TuneMidiNoteTable; }
      set
      {
        if (value != _TuneMidiNoteTable)
        {
          // The range check runs only when the value differs; for example, 13 throws
          // OverflowException and leaves the state unchanged.
          if ((value < TuneMidiNoteTableMin) || (value > TuneMidiNoteTableMax))
            throw new OverflowException("Value has to be between " + TuneMidiNoteTableMin.ToString() + " to " + TuneMidiNoteTableMax.ToString());

          _TuneMidiNoteTable = value;

          if (SoundGenerator != null)
            SoundGenerator.NoteTable = CreateMidiNoteTable_Tuned();

          if (OnTuneChange != null)
            OnTuneChange(this, new EventArgsValue<double>(_TuneMidiNoteTable));
        }
      }
    }

    #endregion

    #region NoteTabel Calc.

    /// <summary>
    /// Combines the coarse and fine tuning values; the tuning setters call this whenever a
    /// generator exists.
    /// </summary>
    public double[] CreateMidiNoteTable_Tuned()
    {
      return MidiNoteTable.Create(_TuneMidiNoteTable, _TuneFineMidiNoteTable);
    }

    #endregion

    #endregion

    #endregion

    #region MIDI section

    public bool MIDIProgramChangeEnable
    {
      get { return _MIDIProgramChangeEnable; }
      set
      {
        if (_MIDIProgramChangeEnable != value)
        {
          _MIDIProgramChangeEnable = value;
        }
      }
    }

    #endregion

    #region Preset

    public Presets Presets
    {
      get { return _Presets; }
      set { _Presets = value; }
    }

    /// <summary>
    /// Sets the specified preset on all modules.
    /// </summary>
    /// <param name="preset">The preset.</param>
    /// <returns></returns>
    public bool SetPresetModules(int preset)
    {
      // -1 means no preset: it returns false without a broadcast. Otherwise it returns whether the
      // broadcast result is nonzero.
      if (preset == -1)
        return false;

      return StructSymbols.MsgBroadcast(SMsgVSynth.PRESET_SELECT, preset) != 0;
    }

    /// <summary>
    /// Sets the changed flag to true.
    /// Sends all modules a message, so they can save their parameters for a later recall.
    /// </summary>
    /// <param name="preset">The preset.</param>
    private void PresetSave(int preset)
    {
      Changed = true;
      StructSymbols.MsgBroadcast(SMsgVSynth.PRESET_SAVE, preset);
    }

    /// <summary>
    /// Changes the preset index on all modules.
    /// </summary>
    /// <param name="oldIndex">Index of the old.</param>
    /// <param name="newIndex">Index of the new.</param>
    private void PresetIndex(int oldIndex, int newIndex)
    {
      StructSymbols.MsgBroadcast(SMsgVSynth.PRESET_INDEX, new SMsgTypeEx<int, int>(oldIndex, newIndex));
    }

    #endregion

    #region MIDI

    public int MidiChannel
    {
      get { return _MidiChannel; }
      set
      {
        if (value != _MidiChannel)
        {
          // The channel is stored zero-based, 0 to 15, while the message counts 1 to 16.
          if ((value < 0) || (value > 15))
            throw new OverflowException("Value has to be between 1 to 16");

          _MidiChannel = value;

          if (SoundGenerator != null)
            SoundGenerator.MidiChannel = _MidiChannel;

          if (OnMidiChannelChange != null)
            OnMidiChannelChange(this, new EventArgsValue<int>(_MidiChannel));
        }
      }
    }

    private void MIDIPresetSelect_Invoke(int preset)
    {
      Presets.SelectedIndex = preset;
    }

    public void MidiMessage(byte status, byte data1, byte data2)
    {
      // Copies the field into a local once, so the null check, the IsWorking check and the call
      // all use the same generator even if SoundGenerator is replaced in between.
      ISoundGenerator soundGenerator = SoundGenerator;

      if ((soundGenerator != null) && (soundGenerator.IsWorking))
        soundGenerator.MidiInMessage(status, data1, data2);

      // Detects a program change: high nibble 0xC0 and low nibble equal to MidiChannel. For
      // example, status 0xC3 with MidiChannel 3 and data1 5 selects preset 5. The selection is
      // posted to the main form's thread.
      if (_MIDIProgramChangeEnable && ((status & 0xF0) == 0xC0) && ((status & 0x0F) == MidiChannel))
      {
        Program.MainForm.BeginInvoke(new System.Action<int>(MIDIPresetSelect_Invoke), data1);
      }
    }
    #endregion

    [XmlIgnore]
    public SoundSettings SoundSettings
    {
      get { return null; }
      set
      {
      }
    }

    /// <summary>
    /// Moves the shared button onto this module's panel, next to the given symbol.
    /// </summary>
    public void SetPropertySymbol(SSymbol symbol)
    {
      _PropertySymbol.Start(symbol, this);
    }

    /// <summary>
    /// Static, because it acts on whichever module currently holds the shared button.
    /// </summary>
    public static void RemovePropertySymbol(bool directly)
    {
      _PropertySymbol.Stop(directly);
    }

    /// <summary>
    /// Repaints the symbols which registered for.
    /// 
    ///  SymbolPaint section
    ///  to paint symbol in time intervals.
    /// </summary>
    public void PaintSymbols()
    {
      // Does nothing while muted or without a generator. Otherwise each call sends TIMER to every
      // registered symbol whose interval has passed.
      if (!_Mute && (SoundGenerator != null))
      {
        foreach (KeyValuePair<SSymbol, SymbolPaintTimer> item in _PaintSymbols)
        {
          if (item.Value.CanSend())
          {
            item.Key.Msg(SMsg.TIMER, null);
            // The interval restarts from the time of the send, not from the previous due time.
            item.Value.LastDateTime = DateTime.Now;
          }
        }
      }
    }

    /// <summary>
    /// Registers a symbol to be repaint after the specified time.
    /// </summary>
    /// <param name="symbol">The symbol.</param>
    /// <param name="milliseconds">The milliseconds.</param>
    public void PaintSymbolsRegister(SSymbol symbol, long milliseconds)
    {
      // Registering a symbol again keeps its original interval. Milliseconds become ticks, so 50
      // ms is 500000 ticks.
      if (!_PaintSymbols.ContainsKey(symbol))
        _PaintSymbols[symbol] = new SymbolPaintTimer(new TimeSpan(milliseconds * TimeSpan.TicksPerMillisecond));
    }

    /// <summary>
    /// Unregisters the symbol from the repaint stream.
    /// </summary>
    /// <param name="symbol">The symbol.</param>
    public void PaintSymbolsUnRegister(SSymbol symbol)
    {
      if (_PaintSymbols.ContainsKey(symbol))
        _PaintSymbols.Remove(symbol);
    }

    #region GetField & SetField

    public object GetField(String name)
    {
      // Returns null when there is no generator or the generator has no field of that name.
      if ((SoundGenerator == null) || (!SoundGenerator.ExistField(name)))
        return null;

      return SoundGenerator.GetField(name);
    }

    public double GetFieldDouble(String name)
    {
      object val = GetField(name);
      if (val == null)
        return 0.0;

      // A missing field gives 0.0; an existing field must hold a boxed double, or the unboxing
      // cast throws InvalidCastException.
      return (double)val;
    }

    public void SetField(String name, object val)
    {
      if ((SoundGenerator != null) && (SoundGenerator.ExistField(name)))
        SoundGenerator.SetField(name, val);
    }

    /// <summary>
    /// Sets the field of the ISoundGenerator.
    /// Monophone: either all module in mono mode sent the message
    ///     or Polyphone: on all voices field will be set individuelly
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="val">The val.</param>
    /// <param name="monophone">if set to <c>true</c> [monophone].</param>
    public void SetField(String name, object val, bool monophone)
    {
      if ((SoundGenerator != null) && (SoundGenerator.ExistField(name)))
      {
        // Monophonic mode sets the field once; otherwise SetFieldVoices sets it on the voices.
        if (monophone)
          SoundGenerator.SetField(name, val);
        else
          SoundGenerator.SetFieldVoices(name, val);
      }
    }

    public void SetFieldMidiShortMessage(String name, ISoundGenerator.MidiShortMessageHandler val)
    {
      if ((SoundGenerator != null) && (SoundGenerator.ExistField(name)))
        SoundGenerator.SetField(name, val);
    }

    /// <summary>
    /// Sets the MIDI short message of the specified method if it exists.
    /// </summary>
    /// <param name="funcName">Name of the func.</param>
    /// <param name="status">The status.</param>
    /// <param name="data1">The data1.</param>
    /// <param name="data2">The data2.</param>
    /// <param name="voice">The voice.</param>
    public void SetMidiShortMessage(String funcName, int status, byte data1, byte data2, int voice)
    {
      // Forwards the message only when the generator exposes a method with that name.
      if ((SoundGenerator != null) && (SoundGenerator.ExistMethod(funcName)))
        SoundGenerator.SetMidiShortMessage(funcName, status, data1, data2, voice);
    }

    #endregion

    #region CreateSoundGenerator

    public bool ExistStructSymbol(Type type)
    {
      // The type is passed by reference into the broadcast, and the result counts as found when it
      // is nonzero.
      return StructSymbols.MsgBroadcast(SMsgVSynth.EXIST_SOUND_SYMBOL, ref type) != 0;
    }

    private void ThreadGenerateStart(ThreadParameter threadParameters)
    {
      _ThreadSoundGenerate = new Thread(new ParameterizedThreadStart(ThreadGenerateFunction));
      // The build thread runs at Lowest priority, so compiling competes less with the UI and audio
      // work.
      _ThreadSoundGenerate.Priority = ThreadPriority.Lowest;
      _ThreadSoundGenerate.Start(threadParameters);

      // This request is now being handled, so any parked request is dropped at this point.
      _NewThreadParameter = null;
    }

    private delegate void DelegateThreadGenerateFinish(ISoundGenerator soundGenerator, bool same, Exception ex, ThreadParameter parameter);

    /// <summary>
    /// Runs on the background thread. Build exceptions are captured and handed on, not left to end
    /// the thread. With a view, the finish step is posted to the UI thread; without one, it runs
    /// here on the worker thread.
    /// </summary>
    private void ThreadGenerateFunction(object obj)
    {
      ThreadParameter parameter = (ThreadParameter)obj;

      bool same = false;
      Exception exception = null;
      ISoundGenerator soundGenerator = null;
      try
      {
        soundGenerator = parameter.MonoPolyModules.CreateSoundGeneratorFromScript(this, out same);
      }
      catch (Exception ex)
      {
        exception = ex;
      }

      if (SoundControl != null)
        SoundControl.BeginInvoke(new DelegateThreadGenerateFinish(InvokeThreadSoundGeneratorFinish), soundGenerator, same, exception, parameter);
      else
        InvokeThreadSoundGeneratorFinish(soundGenerator, same, exception, parameter);
    }

    private void InvokeThreadSoundGeneratorFinish(ISoundGenerator soundGenerator, bool same, Exception ex, ThreadParameter parameter)
    {
      // Clearing the thread reference first lets the next CreateSound start a build directly
      // instead of parking it.
      _ThreadSoundGenerate = null;

      if (ex != null)
      {
        // On failure, the modules are marked inactive and the error is reported; a parked request
        // still starts.
        StructSymbols.Msg(SMsgVSynth.MODULES_SET_INACTIVE, null);

        Program.AddMessage("Generate SoundGenerator", ex, true);

        if (_NewThreadParameter != null)
          ThreadGenerateStart(_NewThreadParameter);
      }
      else
      {
        // A parked request makes this result stale: it is discarded, and the newer build starts.
        if (_NewThreadParameter != null)
        {
          ThreadGenerateStart(_NewThreadParameter);
          return;
        }

        if (soundGenerator != null)
        {
          if (!_Mute)
          {
            // When the script produced the same generator, createAlways is false and one is
            // already registered, the new generator is dropped and the existing one stays.
            if (parameter.CreateAlways || !same || !RegisterSoundGenerator.SoundGeneratorExist(_SoundId))
            {
              SoundGenerator = soundGenerator;
              // Initializes the generator and modules before registering, so the registered
              // generator is already set up.
              parameter.MonoPolyModules.InitializeGeneratorAndModules(this, SoundGenerator);

              RegisterSoundGenerator.SoundGeneratorUpdate(_SoundId, SoundGenerator);
            }
          }
        }
        else
        {
          // No generator and no error unregisters whatever this module had.
          SoundGenerator = null;
          RegisterSoundGenerator.SoundGeneratorUpdate(_SoundId, null);
        }
      }
    }

    public void CreateSound(bool createAlways)
    {
      // A muted sound builds nothing.
      if (Mute)
        return;

      MonoPolyModules monoPolyModules = new MonoPolyModules();
      // Module preparation runs on the calling thread; if it fails, any registered generator is
      // removed.
      if (monoPolyModules.SetScriptClassesModulesAndSetState(this))
      {
        ThreadParameter parameter = new ThreadParameter();
        parameter.CreateAlways = createAlways;
        parameter.MonoPolyModules = monoPolyModules;

        // Only one build runs at a time. Three quick calls during one build lead to just one more
        // build, using the third call's parameters.
        if (_ThreadSoundGenerate == null)
          ThreadGenerateStart(parameter);
        else
          // takes last request
          _NewThreadParameter = parameter;
      }
      else
      {
        if (RegisterSoundGenerator != null)
          RegisterSoundGenerator.SoundGeneratorUpdate(_SoundId, null);
      }
    }

    #endregion

    public void Message(int msg, object param)
    {
    }

    /// <summary>
    /// Saves the specified save as.
    /// </summary>
    /// <param name="saveAs">if set to <c>true</c> [save as].</param>
    /// <returns></returns>
    public DialogResult Save(bool saveAs)
    {
      // Without registration, nothing is written, yet the method still returns OK.
      if (!Program.InfoSettings.Reg)
      {
        // to open the buying dialog
        if (MessageBox.Show("Save is not available!\nTo activate the Save functionality, VSynth has to be registered!", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Stop) == DialogResult.OK)
          Program.MainForm.BuyToolStripMenuItem_Click(this, EventArgs.Empty);

        return DialogResult.OK;
      }

      String name = FileName;
      String path = Path.GetDirectoryName(name);
      // A name with no directory part, such as the default "Sound", forces the Save As dialog.
      if (String.IsNullOrEmpty(path))
        saveAs = true;

      DialogResult result = DialogResult.OK;

      if (saveAs)
      {
        SaveFileDialog saveFileDialog = new SaveFileDialog();
        if (Program.MainForm.AppSettings.OpenSaveDialogSettings != null)
          Program.MainForm.AppSettings.OpenSaveDialogSettings.SetToForm(saveFileDialog);
        saveFileDialog.FileName = Path.GetFileName(name);
        saveFileDialog.Filter = ConstantsFile.AddDialogFilter(saveFileDialog.Filter, ConstantsFile.GetFilterExtensionSound());

        result = saveFileDialog.ShowDialog(Program.MainForm);
        if (result == DialogResult.OK)
        {
          Program.MainForm.AppSettings.OpenSaveDialogSettings = new BaseLib.Settings.FileDialogSettings(saveFileDialog);

          name = saveFileDialog.FileName;
        }
        else
        {
          // A cancelled dialog leaves the name empty, so nothing is written and the dialog's
          // result is returned.
          name = "";
        }
      }

      if ((!String.IsNullOrEmpty(name)))
      {
        // FileName is set before writing, so its change event fires and the new name stays even if
        // the write fails.
        FileName = name;

        try
        {
          Program.MainForm.Cursor = Cursors.WaitCursor;

          // Takes the shared property button off the panel before the module is serialized.
          RemovePropertySymbol(true);
          FileData fileData = new FileData();
          fileData.Type = "Sound";
          fileData.WriteCompressToFile(FileName, Global.gXmlSerializerSymbols, this);

          // Only Save As adds the file to the recent-files list.
          if (saveAs)
            Program.MainForm.WorkspaceControl.FileUserControl.FileSettings.RecentFiles.AddFile(FileName);

          Changed = false;
        }
        catch (Exception e)
        {
          Program.MainForm.Cursor = Cursors.Default;

          Program.AddMessage("Save Sound file: " + FileName, e, true);
          // On failure, the error is reported, Cancel is returned and Changed stays true.
          result = DialogResult.Cancel;
        }
        finally
        {
          Program.MainForm.Cursor = Cursors.Default;
        }
      }

      return result;
    }

    public void MsgToPanelStruct(int msg)
    {
      // The panel group receives the message before the structure group.
      PanelSymbols.Msg(msg, null);
      StructSymbols.Msg(msg, null);
    }

    #region Action

    public BaseLib.Action UpdateStartStopAction()
    {
      // Each call creates a new action bound to the current SoundControl.
      return new ActionSoundStartStop(this, SoundControl);
    }

    /// <summary>
    /// An action whose effect depends on Mute at the moment it runs, not when it was created: muted
    /// stops the modules, unmuted builds the sound. Undo returns the same instance.
    /// </summary>
    class ActionSoundStartStop : BaseLib.Action
    {
      private SoundModule _SoundModule;
      private Control _Control;

      public ActionSoundStartStop(SoundModule soundModule, Control control)
      {
        _SoundModule = soundModule;
        _Control = control;
      }

      private void InvokeDo()
      {
        if (_SoundModule.Mute)
        {
          // stop
          MonoPolyModules.GetActiveModulesAndSetState(_SoundModule);
        }
        else
        {
          // start
          _SoundModule.CreateSound(false);
        }
      }

      public override void Do()
      {
        // need to send a message to the main thread
        // because of the script compile step
        _Control.BeginInvoke(new MethodInvoker(InvokeDo));
      }

      public override BaseLib.Action Undo()
      {
        return this;
      }
    }
    #endregion
  }
}
