/*
 * Defines the MIDI input module. Create gives it the title "MIDI In" and one MIDI output named
 * "M", but only when stream is false; the image and alignment are set in both cases. Msg marks the
 * module as unique, and for MODULE_GET_SCRIPTCLASS it builds the MIDI script functions from output
 * "M".
 */
using BaseLib;
using VSynth.Properties;
using VSynth.Script;

namespace SymbolLib
{
    /// <summary>
    /// Structure of MIDI input
    /// </summary>
    public class StructMIDIInSymbol : StructInOutSymbol
    {
        public StructMIDIInSymbol()
            : base()
        {
        }

        /// <summary>
        /// Create structure
        /// </summary>
        /// <param name="stream"></param>
        public override void Create(bool stream)
        {
            base.Create(stream);
            
            // When stream is true, neither the title nor output "M" is created here.
            if (!stream)
            {
                // Own Name
                TitleBar.Text = "MIDI In";

                // Define the MIDI output
                StructOutputMidi outputA = new StructOutputMidi();
                // Msg looks this name up through Script_Output("M"), so the two must stay equal.
                outputA.Name = "M";
                AddOutput(outputA);
            }

            SetImageButton(VSynth.Properties.Resources.midiinImage, false, false);

            Align();
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                // Answering 1 marks the module as a unique sound symbol.
                case (int)SMsgVSynth.IS_UNIQUE_SOUND_SYMBOL:
                    ret = 1;
                    break;
                case (int)SMsg.GET_PROPERTY:
                    ret = base.Msg(msg, param);
                    break;
                case (int)SMsg.SET_PROPERTY:
                    ret = base.Msg(msg, param);
                    break;
                case (int)SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    base.Msg(msg, param);
                    ClassScript sparam = (ClassScript)param;

                    sparam.MidiShortFunction = new MidiShortFunction();
                    // The generated MIDI functions write to whatever script value output "M"
                    // resolves to.
                    sparam.MidiShortFunction.Code = ClassScript.CreateMIDIFunctions(Script_Output("M"));

                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }

    }
}
