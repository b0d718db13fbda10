/*
 * Defines a wavetable oscillator symbol. It plays one stored cycle (Samples) at the rate given by
 * the frequency input F, optionally scaled by an amplitude input A. It can optionally be restarted
 * by MIDI note-on messages arriving at a synch input S. Samples are drawn into the symbol's button
 * image, edited through a paint dialog or the "Wave" property, and written as a literal array into
 * the generated script. The script keeps a phase index per voice that advances by F each sample
 * and wraps after SampleRate. SynchType and SynchPhase choose where that index starts: at zero, at
 * a fixed angle, or at a random position. The property handlers add or remove the optional inputs
 * and, for changes made by the user, trigger a start/stop update.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.Globalization;

using VSynth;

using BaseLib;
using Attributes;
using PropBag;
using static VSynth.Forms.ScriptFunctionUserControl;


namespace SymbolLib
{
  public class StructWaveGeneratorSymbol : StructInOutSymbol
  {
    #region constants
    /// <summary>
    /// Message codes compared against param in Msg: SYMBOL_MSG is a case of the switch, and
    /// EDIT_WAVE_MSG is checked inside it to open the wave editor.
    /// </summary>
    private const int SYMBOL_MSG = 112;
    private const int EDIT_WAVE_MSG = 848;
    #endregion

    #region fields
    /// <summary>
    /// Created on the first property-bag request and reused after that, so the wave editor shares
    /// one settings object. It is excluded from XML serialisation.
    /// </summary>
    [XmlIgnore]
    private BaseLib.Settings.FormSettings DialogSettings;

    /// <summary>
    /// One cycle of the waveform. Values in -1..1 fill the preview image from top to bottom.
    /// </summary>
    public double[] Samples;

    private StructGeneratorSymbol.SynchTypes _SynchType = StructGeneratorSymbol.SynchTypes.None;
    private double _SynchPhase = 0D;
    #endregion

    #region properties
    public StructGeneratorSymbol.SynchTypes SynchType
    {
      get { return this._SynchType; }
      set
      {
        if (this._SynchType != value)
        {
          this._SynchType = value;
        }
      }
    }

    public double SynchPhase
    {
      get { return this._SynchPhase; }
      set
      {
        if (this._SynchPhase != value)
        {
          // Allows 0..360 inclusive and throws outside that range. An unchanged value skips the
          // check.
          if (value < 0 || value > 360)
            throw new OverflowException("Value has to be between 0 - 360");

          this._SynchPhase = value;
        }
      }
    }


    protected StructInputAmplitude InputAmplitude
    {
      // Returns null when the optional amplitude input "A" has not been added. Msg checks for null
      // before using it.
      get { return this.Inputs.GetInput("A") as StructInputAmplitude; }
    }

    protected StructInputMidi InputSynch
    {
      // Returns null unless the optional MIDI synch input "S" exists.
      get { return this.Inputs.GetInput("S") as StructInputMidi; }
    }
    #endregion

    [XmlIgnore]
    public ScriptFunctionParameter FunctionParameter = new ScriptFunctionParameter();

    public StructWaveGeneratorSymbol()
      : base()
    {
    }

    #region methods
    private void SetImage(bool invalidate)
    {
      // Renders a 96x96 preview and then shrinks it to a 32x32 button image.
      Size size = new Size(96, 96);
      using (Image image = new Bitmap(size.Width, size.Height))
      {
        using (Graphics g = Graphics.FromImage(image))
        {
          using (Pen pen1 = new Pen(Color.DarkBlue, 2))
          using (Pen pen2 = new Pen(Color.LightBlue, 3))
          {
            Rectangle rect = new Rectangle(Point.Empty, size);

            Utilities.GraphicHelper.PaintHorizontalGrid(g, Color.Gray, rect, 4, System.Drawing.Drawing2D.DashStyle.Dash);
            Utilities.GraphicHelper.PaintVerticalGrid(g, Color.Gray, rect, 4, System.Drawing.Drawing2D.DashStyle.Dash);

            // The loop reads size.Width entries from converted, one per pixel column.
            double[] converted = ISoundGenerator.ConvertTo(this.Samples, size.Width);

            int x = 0;
            // The centre line is (96 - 1) >> 1 = 47. A sample of 1.0 maps to y = 0, 0 to y = 47,
            // and -1.0 to y = 94.
            int offset = (size.Height - 1) >> 1;
            int lasty = offset - (int)Math.Round(converted[0] * (double)offset);
            for (int i = 0; i < size.Width; i++)
            {
              int y = offset - (int)Math.Round(converted[i] * (double)offset);
              // Each segment is drawn twice: the wider light-blue pen forms a halo under the
              // narrow dark-blue line. At i = 0 the segment has zero length, because x and lasty
              // start at the first point.
              g.DrawLine(pen2, x, lasty, i, y);
              g.DrawLine(pen1, x, lasty, i, y);
              x = i;
              lasty = y;
            }
          }
        }

        this.SetImageButton(Utilities.GraphicHelper.GetThumbnailImage(image, new Size(32, 32)), true, false);
      }

      // The invalidate flag is false during Create and true after a wave edit, so only an edit
      // forces a repaint.
      if (invalidate)
        this.Invalidate();
    }

    public override void Create(bool stream)
    {
      // When stream is false, the default inputs and output are built here. When stream is true
      // they come from the saved data. SetImage always runs, so Samples must be set by then.
      base.Create(stream);

      if (!stream)
      {
        this.TitleBar.Text = "Wave";
        ((StructInputFrequency)this.AddInput(new StructInputFrequency())).Name = "F";
        ((StructInputAmplitude)this.AddInput(new StructInputAmplitude())).Name = "A";
        ((StructOutputAmplitude)this.AddOutput(new StructOutputAmplitude())).Name = "A";

        // The default wave is the generator's Sinus table, built with an argument of 16.
        Utilities.WaveGenerator g = new Utilities.WaveGenerator(16);
        this.Samples = g.Sinus;
      }

      SetImage(false);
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
            scriptArray.AddVar("double{V}", "Index");
            scriptArray.AddVar("double[]", "Data");

            string defaultOutput = this.DefaultOutput.Script_GetValue();
            scriptArray.AddInOutput("double{V}", defaultOutput);

            // The Phase variable is only declared when the fixed-phase synch mode needs it.
            if (this._SynchType == StructGeneratorSymbol.SynchTypes.Value)
            {
              scriptArray.AddVar("double", "Phase");
            }

            StructInputMidi is2 = this.InputSynch;
            if (is2 != null)
            {
              // MidiNoteOn is a flag that the MIDI handler sets and WorkFunction consumes.
              scriptArray.AddVar("bool{V}", "MidiNoteOn");

              scriptArray.MidiShortFunction = new VSynth.Script.MidiShortFunction();
              scriptArray.MidiShortFunction.Name = is2.Script_GetValue();
              // A MIDI note-on (0x90) with non-zero velocity marks a restart. A note-on with
              // velocity 0 is ignored.
              scriptArray.MidiShortFunction.Code = "if ((status & 0xf0) == 0x90 && data2 > 0) this.MidiNoteOn{V} = true;" + Environment.NewLine;
              scriptArray.MidiShortFunction.Code = Script_Parse(scriptArray.MidiShortFunction.Code);
            }

            StringBuilder builder1 = new StringBuilder();
            // Samples are emitted as a C# array literal in invariant culture. The trailing comma
            // after the last element is legal in C#.
            builder1.Append("this.Data = new double[] {");
            foreach (double num in this.Samples)
            {
              builder1.Append(num.ToString(CultureInfo.InvariantCulture) + ",");
            }
            builder1.Append("};" + Environment.NewLine);

            scriptArray.InitFunction = builder1.ToString();
            // The literal table is passed through ConvertTo with SampleRate before it is used, and
            // the index that reads it wraps at SampleRate.
            scriptArray.InitFunction += "this.Data = ConvertTo(this.Data, SampleRate);";

            string defaultIndex = "0";

            if (this._SynchType == StructGeneratorSymbol.SynchTypes.Value)
            {
              // Converts degrees to a start index. For example, 90° at a SampleRate of 44100 gives
              // 44100 * 0.25 = 11025.
              scriptArray.InitFunction += "this.Phase = (double)SampleRate * " + (this._SynchPhase / 360D).ToString(CultureInfo.InvariantCulture) + ";";

              defaultIndex = "this.Phase";
            }
            else if (this._SynchType == StructGeneratorSymbol.SynchTypes.Random)
            {
              // Random mode starts each index at a value in 0..SampleRate-1, evaluated in the
              // script wherever defaultIndex is inserted.
              defaultIndex = "Random.Next(SampleRate)";
            }

            // In mono a single assignment sets the index. Otherwise CreateLoop generates the
            // per-voice initialisation.
            if (Mono)
              scriptArray.InitFunction += "this.Index = " + defaultIndex + ";";
            else
              scriptArray.InitFunction += scriptArray.CreateLoop("this.Index{V}", defaultIndex) + Environment.NewLine;

            if (is2 != null)
            {
              // The restart code only exists when a synch input is present. It resets the index
              // and clears the flag, so each note-on restarts the phase once.
              scriptArray.WorkFunction = "if(this.MidiNoteOn{V}) {" + Environment.NewLine;
              scriptArray.WorkFunction += "  this.Index{V} = " + defaultIndex + ";" + Environment.NewLine;
              scriptArray.WorkFunction += "  this.MidiNoteOn{V} = false;" + Environment.NewLine;
              // A restarted voice still passes through the wrap check below, so a start index of a
              // full cycle wraps to zero.
              scriptArray.WorkFunction += "}" + Environment.NewLine;
            }

            // The wrap keeps the index in 0..SampleRate-1. For example, 44100.5 at 44100 becomes
            // 0.5.
            scriptArray.WorkFunction += "if(this.Index{V} > SampleRateLessOne)" + Environment.NewLine;
            scriptArray.WorkFunction += " this.Index{V} -= SampleRate;" + Environment.NewLine;

            // With an amplitude input the table value is multiplied by A. Without one the raw
            // table value is output.
            if (this.InputAmplitude != null)
              scriptArray.WorkFunction += "{O:A} = {I:A} * this.Data[(int)this.Index{V}];" + Environment.NewLine;
            else
              scriptArray.WorkFunction += "{O:A} = this.Data[(int)this.Index{V}];" + Environment.NewLine;

            // The index advances by F per sample after the read, so F full table passes take
            // SampleRate samples. For example, F = 441 at 44100 steps 441 entries per sample.
            scriptArray.WorkFunction += "this.Index{V} += {I:F};";
            scriptArray.WorkFunction = Script_ParseInOutput(scriptArray.WorkFunction);
          }
          break;

        case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
        case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
          {
            result = 1;
          }
          break;

        case SYMBOL_MSG:
          {
            SMsgSymbol msgSymbol = (SMsgSymbol)param;

            if (msgSymbol.Msg == EDIT_WAVE_MSG)
            {
              // The dialog edits a working copy. Nothing changes unless the user confirms with OK.
              GeneratorPaintUserControl userControl = new GeneratorPaintUserControl(this.Samples, this.FunctionParameter);
              FormUserControl formControl = new FormUserControl(userControl);
              if (formControl.ShowDialog() == DialogResult.OK)
              {
                // The old and new wave go into a property-change action, grouped in a macro with
                // the start/stop update, and the action manager runs it with Do.
                this.SymbolManager.ActionManager.Add(MacroAction.CreateAction(new Actions.ActionChangePropertySymbol(this, "Wave", new PropToStringHelper<double[]>(this.Samples, this, string.Empty), new PropToStringHelper<double[]>(userControl.SampleData, this, string.Empty), null), SoundModule.UpdateStartStopAction())).Do();
              }
            }

            break;
          }

        case SMsg.GET_PROPERTYBAG:
          {
            base.Msg(msg, param);

            SMsgType<ExpandablePropertyBag> m = (SMsgType<ExpandablePropertyBag>)param;

            // add property for amplitude
            PropertySpec prop = new PropertySpec("Amplitude Input", typeof(bool), "", "Show Volume Input", false);
            // The checkbox becomes read-only while the amplitude input has connections, so a
            // connected input cannot be removed from here.
            if (this.InputAmplitude != null && this.InputAmplitude.GetConnections() != null)
            {
              prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            }
            m.Value.Properties.Add(prop);

            // add property for synch
            prop = new PropertySpec("Synch Input", typeof(bool), "", "Show Synch Input", false);
            // Synch is locked in mono mode, and also while the synch input is connected.
            if (this.Mono ||
              this.InputSynch != null && this.InputSynch.GetConnections() != null)
            {
              prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            }
            m.Value.Properties.Add(prop);

            // add property for wave
            m.Value.Properties.Add(new PropertySpec("Wave", typeof(PropToStringHelper<double[]>), "", "Edit the wave", null, typeof(VSynth.UIGeneratorPaintEditor), string.Empty));
            // The wave editor receives the persistent dialog settings through a GenericAttribute
            // on the last-added property spec.
            if (this.DialogSettings == null)
              this.DialogSettings = new BaseLib.Settings.FormSettings();
            m.Value.Properties[m.Value.Properties.Count - 1].Attributes = new Attribute[] { new GenericAttribute(this.DialogSettings) };

            m.Value.Properties.Add(new PropertySpec("Synch Type", typeof(StructGeneratorSymbol.SynchTypes), "", "Show Synch Types", this._SynchType));

            prop = new PropertySpec("Synch Value", typeof(double), "", "Show Synch Value from 0 - 360 degree", this._SynchPhase);
            // The phase value can only be edited when SynchType is Value, the only mode that reads
            // it.
            if (this._SynchType != StructGeneratorSymbol.SynchTypes.Value)
            {
              prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            }
            m.Value.Properties.Add(prop);
          }

          break;

        case SMsg.GET_PROPERTY:
          {
            result = base.Msg(msg, param);
            SMsgProperty m = (SMsgProperty)param;

            if (m.Name == "Amplitude Input")
            {
              m.Value = this.InputAmplitude != null;
            }
            else if (m.Name == "Synch Input")
            {
              m.Value = this.InputSynch != null;
            }
            else if (m.Name == "Wave")
            {
              // The current Samples are wrapped in the same helper type that the property spec
              // declares.
              m.Value = new PropToStringHelper<double[]>(this.Samples, this, null);
            }
            else if (m.Name == "Synch Type")
            {
              m.Value = this._SynchType;
            }
            else if (m.Name == "Synch Value")
            {
              m.Value = this._SynchPhase;
            }

          }

          break;

        case SMsg.SET_PROPERTY:
          {
            base.Msg(msg, param);

            bool refresh = false;

            SMsgProperty m = (SMsgProperty)param;

            if (m.Name == "Amplitude Input")
            {
              if ((bool)m.Value)
              {
                StructInputAmplitude inputAmplitude = new StructInputAmplitude();
                inputAmplitude.Name = "A";
                inputAmplitude.Text = "Amplitude";
                this.AddInput(inputAmplitude);

                // ChangeIndex is applied to the existing synch input after the amplitude input has
                // been added.
                if (this.InputSynch != null)
                  this.Inputs.ChangeIndex(this.InputSynch, true);

                this.Align();
              }
              else
              {
                this.RemoveInput(this.InputAmplitude);
                this.Align();
              }

              // For every property here, only changes made by the user set refresh.
              refresh = m.User;
            }
            else if (m.Name == "Synch Input")
            {
              if ((bool)m.Value)
              {
                StructInputMidi inputMidi = new StructInputMidi();
                inputMidi.Name = "S";
                inputMidi.Text = "Synch";
                this.AddInput(inputMidi);
                this.Align();
              }
              else
              {
                this.RemoveInput(this.InputSynch);
                this.Align();
              }

              refresh = m.User;
            }
            else if (m.Name == "Wave")
            {
              PropToStringHelper<double[]> propSample = (PropToStringHelper<double[]>)m.Value;
              // The new samples are taken from the helper, and the preview is redrawn with a
              // repaint.
              this.Samples = propSample.Object;

              SetImage(true);

              // A wave change only asks for a start/stop update while the symbol is active.
              if (this.ActiveState == States.ACTIVE)
                refresh = m.User;
            }
            else if (m.Name == "Synch Type")
            {
              // The setter stores the new type. Whether SynchPhase is editable follows the next
              // time the bag is built.
              this.SynchType = (StructGeneratorSymbol.SynchTypes)m.Value;
              refresh = m.User;
            }
            else if (m.Name == "Synch Value")
            {
              // The setter throws for values outside 0..360.
              this.SynchPhase = (double)m.Value;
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
