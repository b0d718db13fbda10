/*
 * Builds a delay module whose delay time follows the pitch of the latest MIDI note on, by
 * generating script code rather than processing audio itself. Create adds an M MIDI input, an A
 * amplitude input and one amplitude output, and Msg answers MODULE_GET_SCRIPTCLASS by declaring
 * per-voice state and appending init, MIDI and work code to the ClassScript. The MIDI handler only
 * records the note number, and the work code picks it up on the next sample, sizes the ring buffer
 * and then reads and writes it. Length is exposed as a property, and a user edit sends
 * SoundModule.UpdateStartStopAction() to the ActionManager.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using VSynth;

namespace SymbolLib
{
  /// <summary>
  /// Delays audio by Length periods of the last played note, using a per-voice ring buffer sized
  /// from the note's frequency.
  /// </summary>
  public class StructDelayNoteSymbol : StructInOutSymbol
  {
    #region fields
    /// <summary>
    /// Defaults to one period. The value is written into the generated script as a constant, so a
    /// change reaches the sound only when the script is built again.
    /// </summary>
    private double _Length = 1D;
    #endregion

    #region properties
    public double Length
    {
      get { return this._Length; }
      set
      {
        if (value != this._Length)
        {
          // The range is inclusive, 0.001 to 100 periods.
          if (value < .001D || value > 100D)
            throw new System.OverflowException("Length has to be between 0.001 - 100");
          this._Length = value;
        }
      }
    }


    protected StructInputMidi InputMidi
    {
      get { return this.Inputs.GetInput("M") as StructInputMidi; }
    }

    protected StructInputAmplitude InputAmplitude
    {
      get { return this.Inputs.GetInput("A") as StructInputAmplitude; }
    }
    #endregion

    #region methods
    public StructDelayNoteSymbol()
      : base()
    {
    }

    public override void Create(bool stream)
    {
      base.Create(stream);

      if (!stream)
      {
        this.TitleBar.Text = "Delay Note";
        ((StructInputMidi)this.AddInput(new StructInputMidi())).Name = "M";
        ((StructInputAmplitude)this.AddInput(new StructInputAmplitude())).Name = "A";
        this.AddOutput(new StructOutputAmplitude());
      }

      this.SetImageButton(VSynth.Properties.Resources.delayImage, false, false);
      this.Align();
    }

    public override int Msg(int msg, object param)
    {
      int result = 0;
      switch (msg)
      {
        case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
          {
            base.Msg(msg, param);

            VSynth.Script.ClassScript scriptArray = (VSynth.Script.ClassScript)param;

            string defaultInput = this.InputAmplitude.Script_GetValue();
            string defaultOutput = this.DefaultOutput.Script_GetValue();

            scriptArray.AddInOutput("double{V}", defaultOutput);

            scriptArray.AddVar("int{V}", "Index");
            scriptArray.AddVar("int{V}", "DataLength");
            scriptArray.AddVar("double{V}[]", "Data");
            // Written with the invariant culture so a decimal comma never reaches the generated
            // code; 0.5 stays "0.5".
            scriptArray.AddVar("double", "Length = " + this.Length.ToString(CultureInfo.InvariantCulture));
            scriptArray.AddVar("int{V}", "MidiNoteOn");

            // The buffer is sized for the lowest entry in NoteTable, the longest period, so every
            // later note fits; 8 stands in when that entry is zero.
            scriptArray.InitFunction += scriptArray.CreateLoop("this.Data{V}", "new double[(int)Math.Round(((double)SampleRate * this.Length) / (NoteTable[0] != 0 ? NoteTable[0] : 8))]") + Environment.NewLine;
            // Every voice starts at -1, meaning no note is pending.
            scriptArray.InitFunction += scriptArray.CreateLoop("this.MidiNoteOn{V}", "-1") + Environment.NewLine;

            // create midi short function
            scriptArray.MidiShortFunction = new VSynth.Script.MidiShortFunction();
            scriptArray.MidiShortFunction.Name = this.InputMidi.Script_GetValue();

            scriptArray.MidiShortFunction.Code =
              "if ((status & 0xf0) == 0x90 && data2 > 0) {" + Environment.NewLine;
            // The note number is stored per voice and applied on the next work step; -1 means none
            // pending.
            scriptArray.MidiShortFunction.Code +=
              "  this.MidiNoteOn[voice] = data1;" + Environment.NewLine;
            scriptArray.MidiShortFunction.Code +=
              "}" + Environment.NewLine;
            scriptArray.MidiShortFunction.Code = Script_Parse(scriptArray.MidiShortFunction.Code);

            // Assigned rather than appended, so any work code already in scriptArray is replaced
            // by this block.
            scriptArray.WorkFunction = "if(this.MidiNoteOn{V} != -1) {" + Environment.NewLine;
            // The buffer length is recomputed for the new note, e.g. 44100 * 1 / 441 gives 100
            // samples.
            scriptArray.WorkFunction += "  this.Data{V}[0] = 0;" + Environment.NewLine;
            // Only the first slot is cleared. Other slots keep samples from the previous note
            // until they are overwritten.
            scriptArray.WorkFunction += "  this.Index{V} = 0;" + Environment.NewLine;
            // Example: SampleRate 44100, Length 2 and a NoteTable entry of 220 give 400.9, which
            // rounds to 401 samples.
            scriptArray.WorkFunction += "  this.DataLength{V} = (int)Math.Round(((double)SampleRate * this.Length) / NoteTable[this.MidiNoteOn{V}]);" + Environment.NewLine;
            scriptArray.WorkFunction += "  this.MidiNoteOn{V} = -1;" + Environment.NewLine;
            scriptArray.WorkFunction += "}" + Environment.NewLine;


            // Nothing is output until the first note on, because DataLength stays zero until then.
            scriptArray.WorkFunction += "if(this.DataLength{V} != 0) {" + Environment.NewLine;
            // The old sample is read before the new one is written, so the delay is exactly
            // DataLength samples.
            scriptArray.WorkFunction += defaultOutput + " = this.Data{V}[this.Index{V}];" + Environment.NewLine;
            scriptArray.WorkFunction += "this.Data{V}[this.Index{V}] = " + defaultInput + ";" + Environment.NewLine;

            // The index wraps at DataLength, not at the array length, so a higher note uses only
            // the front of the buffer.
            scriptArray.WorkFunction += "if(++this.Index{V} == this.DataLength{V})" + Environment.NewLine;
            scriptArray.WorkFunction += " this.Index{V} = 0;" + Environment.NewLine;
            scriptArray.WorkFunction += "}" + Environment.NewLine;
            // Placeholders are resolved only after all of the work code has been appended.
            scriptArray.WorkFunction = this.Script_ParseInOutput(scriptArray.WorkFunction);
          }
          break;

        case SMsg.GET_PROPERTYBAG:
          {
            base.Msg(msg, param);

            SMsgType<ExpandablePropertyBag> m = (SMsgType<ExpandablePropertyBag>)param;
            // "Length" is the key matched in GET_PROPERTY and SET_PROPERTY below, so all three
            // must change together.
            m.Value.Properties.Add(new PropBag.PropertySpec("Length", typeof(double), SymbolLib.Resources.Strings.Values, "Change Factor of the Delay Time", 1));
          }

          break;

        case SMsg.GET_PROPERTY:
          {
            result = base.Msg(msg, param);

            SMsgProperty m = (SMsgProperty)param;
            if (m.Name == "Length")
              m.Value = this._Length;
          }
          break;

        case SMsg.SET_PROPERTY:
          {
            base.Msg(msg, param);

            SMsgProperty m = (SMsgProperty)param;
            bool refresh = false;
            if (m.Name == "Length")
            {
              // The setter throws OverflowException for values outside 0.001 to 100. That happens
              // before refresh is set, so a rejected value sends no action.
              this.Length = (double)m.Value;
              // Only user edits trigger the action. Values applied while loading leave the running
              // script alone.
              refresh = m.User;
            }

            if (refresh)
              this.SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
          }

          break;

        default:
          {
            result = base.Msg(msg, param);
          }
          break;
      }
      return result;
    }
    #endregion
  }
}
