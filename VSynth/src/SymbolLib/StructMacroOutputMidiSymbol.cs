using System;
using PropBag;
using VSynth;

namespace SymbolLib
{
    /// <summary>
    /// Macro output for MIDI signals. It takes one MIDI input named "M" inside the macro.
    /// </summary>
    public class StructMacroOutputMidiSymbol : StructMacroOutputSymbol
    {
        public StructMacroOutputMidiSymbol()
        {
        }

        #region Script_GetValue
        public override string Script_GetValue(StructInOutput InOutput)
        {
            // The value comes from the matching outer macro output rather than from the first
            // inner input.
            return MacroOutput.Script_GetValue();
        }
        #endregion

        public override void Create(bool stream)
        {
            base.Create(stream);

            // Default output
            if (!stream)
            {
                TitleBar.Text = "Midi[M]";
                // Input Midi
                ((SSymbol)AddInput(new StructInputMidi())).Name = "M";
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
                            // Builds the matching MIDI output on the outer macro. It is named like
                            // this symbol so MacroOutput can find it.
                            StructOutputMidi structMacroOutputMidi = new StructOutputMidi();
                            structMacroOutputMidi.Mono = Mono;
                            structMacroOutputMidi.Create(false);
                            structMacroOutputMidi.Name = Name;
                            structMacroOutputMidi.Text = TitleBar.Text;
                            msgAction.Action = new ActionAddInOutputSymbol(MacroSymbol, structMacroOutputMidi);
                        }
                        break;
                    }
                }
                break;

			/* The next two will never happen because of the following.
			 * A macro output symbol won't have output midi (except macro users, child macro output symbol)
			 * The StructOutput in a StructMacroOutputSymbol will never be a midi type because it's parent
			 * is of type macro output. It's input symbol will return SMsgVSynth.Type.Input.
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
