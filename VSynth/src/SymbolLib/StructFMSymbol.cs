/*
 * Scales an input frequency by a power of two set by a modulation input, and emits that
 * calculation as a script work function. Create adds inputs F and M and output F only when stream
 * is false, then always sets the button image and aligns the symbol. Msg builds the script class
 * text, answers 1 to both monophony and polyphony property messages, and hands every other message
 * to the base class.
 */
using System;

namespace SymbolLib
{
  /// <summary>
  /// Frequency modulation: output = F * 2^(M * MidiOctaveMul).
  /// </summary>
  public class StructFMSymbol : StructInOutSymbol
  {
    #region -- public: construction & destruction
    public StructFMSymbol()
    {
    }
    #endregion
    #region -- public: Create, Msg, ScriptStart
    public override void Create(bool stream)
    {
      base.Create(stream);

      // When stream is true, no inputs or outputs are added here.
      if (!stream)
      {
        TitleBar.Text = "FM Modulation";

        AddInput(new StructInputFrequency()).Name = "F";
        StructInputAmplitude i = new StructInputAmplitude();
        i.Name = "M";
        i.Text = "Modulation";
        AddInput(i);
        AddOutput(new StructOutputFrequency()).Name = "F";
      }

      SetImageButton(VSynth.Properties.Resources.noteFineOffsetImage, false, false);

      Align();
    }

    public override int Msg(int msg, object param)
    {
      int result = 0;
      switch (msg)
      {
        case (int)SMsgVSynth.MODULE_GET_SCRIPTCLASS:
          {
            base.Msg(msg, param);
            VSynth.Script.ClassScript cs = (VSynth.Script.ClassScript)param;
            // Only M is registered here; the name of output F is kept in s, because s is used in
            // every line of the work function.
            Script_Input("M");
            string s = Script_Output("F");
            cs.AddInOutput("double{V}", s);
            // Example: with M * MidiOctaveMul = 1, F = 440 gives 880; with 0, F passes unchanged.
            cs.WorkFunction = s + " = {I:F} * Math.Pow(2,{I:M} * MidiOctaveMul);" + Environment.NewLine;
            // The NaN and infinity check opens an if chain, which the following line continues
            // with else if.
            cs.WorkFunction += " " + Script_Infinity_NaN(s) + Environment.NewLine;
            // Frequencies above SampleRateLessOne wrap modulo SampleRate.
            cs.WorkFunction += " else if(" + s +  " > SampleRateLessOne) " + s +  " %= SampleRate;";
            // Placeholders such as {I:F} are replaced only after the whole work function is built.
            cs.WorkFunction = Script_ParseInOutput(cs.WorkFunction);

            break;
          }
        case (int)SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
        case (int)SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
          {
            // Both property messages return 1 without calling the base handler.
            result = 1;
            break;
          }
        default:
          result = base.Msg(msg, param);
          break;
      }
      return result;
    }
    #endregion
  }
}
