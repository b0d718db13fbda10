/*
 * Provides the frequency output node: it is blue and accepts only frequency inputs, with the
 * owning module deciding whether the pairing is allowed.
 */
using System.Windows.Forms;
using System.Drawing;

namespace SymbolLib
{
    public class StructOutputFrequency : StructOutput
    {
        public StructOutputFrequency()
        {
            Text = "Frequency[F]";
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case (int)SMsgVSynth.UPDATE_COLORS:
                    DefaultColor = Color.Blue;
                    break;
                // manages creation of faders
                // ask structsymbol parent if they are compatible
                case (int)SMsgVSynth.INOUTPUT_ACCEPT_TYPE:
                    StructInputFrequency tStructInput = param as StructInputFrequency;
                    // Mirrors StructInputFrequency: any other node type leaves ret at 0, which
                    // AcceptInOutput treats as a refusal.
                    if (tStructInput != null) { ret = StructInOutSymbol.Msg((int)SMsgVSynth.MODULE_ACCEPT_CONNECTION, tStructInput.StructInOutSymbol); }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
