/*
 * Defines a symbol that turns MIDI pitch-bend messages into a mono amplitude output scaled into a
 * Minimum..Maximum range. The range is held in two validated properties and exposed through the
 * property bag. It is baked into the generated script as the variables Minimum and Maximum. The
 * script's MIDI short-message handler recomputes the output on each pitch-bend message. The output
 * starts at the midpoint of the range.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using VSynth;

namespace SymbolLib
{
  public class StructMIDIPitchbendSymbol : StructInOutSymbol
  {
    #region fields
    /// <summary>
    /// Default range of -0.5..0.5, which puts the centred bend at 0.
    /// </summary>
    private double _Minimum = -0.5;
    private double _Maximum = 0.5;
    #endregion

    #region properties
    public double Minimum
    {
      get { return this._Minimum; }
      set
      {
        // An unchanged value skips the check. A Minimum above Maximum throws, and a Minimum equal
        // to Maximum is accepted here.
        if (value != this._Minimum)
        {
          if (value > this._Maximum)
            throw new System.OverflowException("Minimum >= Maximum");
          this._Minimum = value;
        }
      }
    }

    public double Maximum
    {
      get { return this._Maximum; }
      set
      {
        if (value != this._Maximum)
        {
          // Maximum must stay strictly above Minimum, otherwise it throws.
          if (value <= this._Minimum)
            throw new System.OverflowException("Maximum <= Minimum");
          this._Maximum = value;
        }
      }
    }
    #endregion

    #region methods
    public override void Create(bool stream)
    {
      base.Create(stream);

      if (!stream)
      {
        this.TitleBar.Text = "Pitchbend";
        this.AddInput(new StructInputMidi());
        // The output is forced to mono, so there is one value shared by all voices.
        this.AddOutput(new StructOutputAmplitude()).Mono = true;
      }

      this.SetImageButton(VSynth.Properties.Resources.pitchbendImage, false, false);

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

            string defaultOutput = this.DefaultOutput.Script_GetValue();

            // Invariant culture keeps "." as the decimal separator in the generated code whatever
            // the UI locale is.
            scriptArray.AddVar("double", "Minimum =" + this.Minimum.ToString(CultureInfo.InvariantCulture));
            scriptArray.AddVar("double", "Maximum =" + this.Maximum.ToString(CultureInfo.InvariantCulture));

            // create the output
            scriptArray.AddInOutput("double", defaultOutput + "=" + (this.Minimum + ((this.Maximum - this.Minimum) / 2D)).ToString(CultureInfo.InvariantCulture));

            // create midi short function
            scriptArray.MidiShortFunction = new VSynth.Script.MidiShortFunction();
            scriptArray.MidiShortFunction.Name = this.DefaultInput.Script_GetValue();

            scriptArray.MidiShortFunction.Code =
              "if ((status & 0xf0) == 0xE0) {" + Environment.NewLine;
            scriptArray.MidiShortFunction.Code +=
              "  double val = (((int)data2 << 7) | data1) - 0x2000;" + Environment.NewLine;
            scriptArray.MidiShortFunction.Code +=
              "  val /= 16384;" + Environment.NewLine;
            scriptArray.MidiShortFunction.Code +=
              "  double range = this.Maximum - this.Minimum;" + Environment.NewLine;
            scriptArray.MidiShortFunction.Code +=
              "  " + defaultOutput + " = ";
            scriptArray.MidiShortFunction.Code +=
              "this.Minimum + (range / 2) + (val * range);" + Environment.NewLine;
            scriptArray.MidiShortFunction.Code += "}";
            // Script_Parse processes the finished handler text as a whole.
            scriptArray.MidiShortFunction.Code = Script_Parse(scriptArray.MidiShortFunction.Code);
          }
          break;

        case SMsg.GET_PROPERTYBAG:
          {
            base.Msg(msg, param);

            SMsgType<ExpandablePropertyBag> m = (SMsgType<ExpandablePropertyBag>)param;
            // Property defaults match the field defaults of -0.5 and 0.5.
            m.Value.Properties.Add(new PropBag.PropertySpec(SymbolLib.Resources.Strings.Minimum, typeof(double), SymbolLib.Resources.Strings.Values, "Change Minimum", -0.5));
            m.Value.Properties.Add(new PropBag.PropertySpec(SymbolLib.Resources.Strings.Maximum, typeof(double), SymbolLib.Resources.Strings.Values, "Change Maximum", 0.5));
          }

          break;

        case SMsg.GET_PROPERTY:
          {
            result = base.Msg(msg, param);

            SMsgProperty m = (SMsgProperty)param;
            if (m.Name == SymbolLib.Resources.Strings.Minimum)
              m.Value = this.Minimum;
            else if (m.Name == SymbolLib.Resources.Strings.Maximum)
              m.Value = this.Maximum;
          }
          break;

        case SMsg.SET_PROPERTY:
          {
            base.Msg(msg, param);

            SMsgProperty m = (SMsgProperty)param;

            bool refresh = false;

            if (m.Name == SymbolLib.Resources.Strings.Minimum)
            {
              // The setter throws if the new value would break the Minimum < Maximum order.
              this.Minimum = (double)m.Value;
              // Only changes made by the user trigger the start/stop update. Programmatic sets
              // only store the value.
              refresh = m.User;
            }
            else if (m.Name == SymbolLib.Resources.Strings.Maximum)
            {
              this.Maximum = (double)m.Value;
              refresh = m.User;
            }

            if (refresh)
            {
              // Running the start/stop update through the action manager lets the new range reach
              // the generated script.
              this.SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
            }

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
