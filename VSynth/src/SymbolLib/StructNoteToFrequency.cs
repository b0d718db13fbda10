/*
 * Adds a note-to-frequency symbol to a patch, with a MIDI input named "M", a frequency output
 * named "F" and an optional "A" input that shifts the pitch. The property messages show that
 * optional input as a boolean "Adjust Input" property; setting it adds the input if it is missing
 * and removes it if it is present. When the script is built, the symbol emits a MIDI handler that
 * turns each note-on into a frequency, and adds the adjust factor only if the "A" input exists at
 * that moment.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PropBag;
using VSynth.Script;

namespace SymbolLib
{
  public class StructNoteToFrequency : StructInOutSymbol
  {
    private const string TextAdjust = "A";

    public StructNoteToFrequency()
    {
    }

    /// <summary>
    /// Whether an adjust input exists depends only on an input named "A" being present, not on
    /// whether it is connected.
    /// </summary>
    public bool HasAdjustInput()
    {
      return Inputs.GetInput(TextAdjust) != null;
    }

    public override void Create(bool stream)
    {
      base.Create(stream);
      // Both inputs and the output are created only for a new symbol; for a streamed symbol they
      // are expected to be restored with the rest of its state, and only the image and alignment
      // are set again.
      if (stream == false)
      {
        TitleBar.Text = "Note-Freq.";
        StructInputMidi structInputMidi = (StructInputMidi)AddInput(new StructInputMidi());
        structInputMidi.Name = "M";
        StructOutputFrequency structOutput = (StructOutputFrequency)AddOutput(new StructOutputFrequency());
        structOutput.Name = "F";
      }

      SetImageButton(VSynth.Properties.Resources.noteImage, false, false);

      Align();
    }

    public override int Msg(int msg, object param)
    {
      int retValue = 0;
      switch (msg)
      {
        case SMsg.GET_PROPERTYBAG:
          {
            base.Msg(msg, param);
            SMsgType<ExpandablePropertyBag> prop = (SMsgType<ExpandablePropertyBag>)param;
            PropertySpec spec = new PropertySpec("Adjust Input", typeof(bool), "", "show Adjust Input", false);
            StructInput input = Inputs.GetInput(TextAdjust);
            // The property is made read-only while the adjust input is wired, so the user cannot
            // remove an input that a connection still uses.
            if (input != null && input.GetConnection() != null)
            {
              spec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            }
            prop.Value.Properties.Add(spec);
            break;
          }
        case SMsg.GET_PROPERTY:
          retValue = base.Msg(msg, param);
          SMsgProperty propGetValue = (SMsgProperty)param;
          if (propGetValue.Name == "Adjust Input")
          {
            propGetValue.Value = HasAdjustInput();
          }
          break;
        case SMsg.SET_PROPERTY:
          base.Msg(msg, param);
          SMsgProperty propSetValue = (SMsgProperty)param;
          // This toggles the input and ignores the value that was passed, so it relies on the
          // property grid sending a change only when the boolean flips.
          if (propSetValue.Name == "Adjust Input")
          {
            StructInput adjustInput = Inputs.GetInput(TextAdjust);
            if (adjustInput != null)
            {
              RemoveInput(adjustInput);
            }
            else
            {
              StructInputAmplitude structInput = new StructInputAmplitude();
              structInput.Name = TextAdjust;
              structInput.Text = "Adjust";
              structInput.Mono = true;
              AddInput(structInput);
            }
            // Align runs after adding or removing the input so the symbol's layout matches its new
            // input count.
            Align();
            // Only a change made by the user is recorded as an action, so changes made by code do
            // not become user actions.
            if (propSetValue.User)
            {
              SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
            }
          }
          break;
        case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
          base.Msg(msg, param);
          ClassScript classScript = (ClassScript)param;
          string output = Script_Output("F");
          classScript.AddInOutput("double{V}", output);
          
          string midiInput = Script_Input("M");
          classScript.MidiShortFunction = new MidiShortFunction();
          classScript.MidiShortFunction.Name = midiInput;
          // Masking with 0xf0 keeps only the MIDI status type, so a note-on on any channel
          // matches: 0x93 becomes 0x90.
          classScript.MidiShortFunction.Code = "if ((status & 0xf0) == 0x90) {" + Environment.NewLine;
          if (HasAdjustInput())
          {
            // The base note frequency is scaled by 2 to the power of adjust times MidiOctaveMul:
            // an exponent of 1 doubles the frequency and an exponent of 0 leaves it unchanged.
            classScript.MidiShortFunction.Code += "  " + output + " = NoteTable[data1] * Math.Pow(2,{I:" + TextAdjust + "} * MidiOctaveMul);" + Environment.NewLine;
          }
          else
          {
            classScript.MidiShortFunction.Code += "  " + output + " = NoteTable[data1];" + Environment.NewLine;
          }

          classScript.MidiShortFunction.Code += " " + Script_Infinity(output) + Environment.NewLine;
          // Frequencies above SampleRateLessOne are wrapped modulo SampleRate.
          classScript.MidiShortFunction.Code += " else if(" + output + " > SampleRateLessOne) " + output + " %= SampleRate;";
          classScript.MidiShortFunction.Code += "}";

          // The placeholders such as {V} and {I:A} are resolved only after the whole handler text
          // is built.
          classScript.MidiShortFunction.Code = Script_ParseInOutput(classScript.MidiShortFunction.Code);
          break;
        default:
          retValue = base.Msg(msg, param);
          break;
      }
      return retValue;
    }
  }
}
