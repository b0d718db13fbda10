using System;
using PropBag;
using VSynth;

namespace SymbolLib
{
    /// <summary>
    /// Macro input for MIDI signals. It exposes one MIDI output named "M" inside the macro.
    /// </summary>
    public class StructMacroInputMidiSymbol : StructMacroInputSymbol
    {
        public StructMacroInputMidiSymbol()
        {
        }

        #region Script_GetValue
        public override string Script_GetValue(StructInOutput InOutput)
        {
            // The value comes from its own default output rather than from the outer macro input
            // used by the base class.
            return DefaultOutput.Script_GetValue();
        }
        #endregion

        public override void Create(bool stream)
        {
            base.Create(stream);

            // Default output
            if (!stream)
            {
                TitleBar.Text = "Midi[M]";
                // Output Midi
                ((SSymbol)AddOutput(new StructOutputMidi())).Name = "M";
                Align();
            }
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
            case SMsg.ACTION_USER:
                result = base.Msg(msg, param);
                {
                    SMsgActionUser msgAction = (SMsgActionUser)param;
                    switch (msgAction.Msg)
                    {
                    case SMsg.ACTION_USER_INSERT:
                        {
                            // Builds the matching MIDI input on the outer macro. Mono is copied
                            // before Create, and Name and Text after it.
                            StructInputMidi structMacroInputMidi = new StructInputMidi();
                            structMacroInputMidi.Mono = Mono;
                            structMacroInputMidi.Create(false);
                            structMacroInputMidi.Name = Name;
                            structMacroInputMidi.Text = TitleBar.Text;
                            msgAction.Action = new ActionAddInOutputSymbol(MacroSymbol, structMacroInputMidi);
                        }
                        break;
                    }
                }
                break;

            /* The next two will never happen because of the following.
             * A macro input symbol won't have any inputs itself (is input not output).
             * It has to ignore msgs for string and note connections. Or it could output
             * that type if symbol type wasn't set to Midi.
             */
			case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
			// These cases return 0 and skip the base handler.
			case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
				break;

            default:
                result = base.Msg(msg, param);
                break;
            }
            return result;
        }
    }
}
