/*
 * Defines a bit-crusher symbol that quantises its first amplitude input to multiples of the
 * second, "Step". A step of 0 passes the signal through unchanged. Otherwise the output is
 * Math.Round(input / step) * step. The script uses {I:n} placeholders that Script_ParseInOutput
 * resolves at the end.
 */
using System;
using System.Windows.Forms;

using VSynth;

namespace SymbolLib
{
  public class StructBitCrusherSymbol : StructInOutSymbol
  {
    public StructBitCrusherSymbol()
      : base()
    {
    }

    public override void Create(bool stream)
    {
      base.Create(stream);

      if (!stream)
      {
        this.TitleBar.Text = "Bit Crusher";
        this.AddInput(new StructInputAmplitude());
        // The second input is labelled "Step[St]", and its value is the quantisation step.
        this.AddInput(new StructInputAmplitude()).Text = "Step[St]";
        this.AddOutput(new StructOutputAmplitude());
      }

      this.SetImageButton(VSynth.Properties.Resources.bitcrusherImage, false, false);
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

            scriptArray.AddInOutput("double{V}", defaultOutput);

            // Uses plain assignment, not +=, so the text replaces whatever WorkFunction held
            // before. Example: input 0.37 with step 0.25 gives 1.48, which rounds to 1, so the
            // output is 0.25. The zero test avoids a division by zero.
            scriptArray.WorkFunction = "if({I:2} == 0) " + defaultOutput + " = {I:1};" + Environment.NewLine;
            scriptArray.WorkFunction += " else " + defaultOutput + " = Math.Round({I:1} / {I:2}) * {I:2};" + Environment.NewLine;
            // The {I:1} and {I:2} placeholders are resolved only here, after the whole function
            // text is built.
            scriptArray.WorkFunction = this.Script_ParseInOutput(scriptArray.WorkFunction);
          }
          break;

        case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
        case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
          {
            // Both mono/poly messages return 1, as in the other symbols here.
            result = 1;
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
  }
}
