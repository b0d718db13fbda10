/*
 * Provides the MIDI input node: it is black, pairs only with MIDI outputs that the owning module
 * accepts, ignores mono/stereo changes and builds its script value from its own identifiers rather
 * than from the connection.
 */
using System.Windows.Forms;
using System.Drawing;

namespace SymbolLib
{
    public class StructInputMidi : StructInput
    {
        public StructInputMidi()
        {
            Text = "Midi[M]";
        }

        public override string Script_GetValue()
        {
            // Built from the module's SoundId, the letter "I" and this node's name; the connected
            // output is not consulted.
            return StructInOutSymbol.SoundId + "I" + Name;
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                // manages creation of faders
                case (int)SMsgVSynth.UPDATE_COLORS: DefaultColor = Color.Black; break;
                // ask structsymbol parent if they are compatible
                case (int)SMsgVSynth.INOUTPUT_ACCEPT_TYPE:
                    StructOutputMidi tStructOutput = param as StructOutputMidi;
                    if (tStructOutput != null) { ret = StructInOutSymbol.Msg((int)SMsgVSynth.MODULE_ACCEPT_CONNECTION, tStructOutput.StructInOutSymbol); }
                    break;
                // midi has no mono or stereo setting
                case (int)SMsgVSynth.MONO_STEREO: break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
