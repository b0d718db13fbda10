/*
 * Provides the amplitude output node: it is white and accepts only amplitude inputs, with the
 * final decision left to the owning module.
 */
using System.Drawing;

namespace SymbolLib
{
    public class StructOutputAmplitude : StructOutput
    {
        public StructOutputAmplitude()
        {
            Text = "Amplitude[A]";
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case (int)SMsgVSynth.UPDATE_COLORS:
                    DefaultColor = Color.White;
                    break;
                // manages creation of faders
                // ask structsymbol parent if they are compatible
                case (int)SMsgVSynth.INOUTPUT_ACCEPT_TYPE:
                    StructInputAmplitude tStructInput = param as StructInputAmplitude;
                    // The owning module is asked about the input's module. This mirrors the check
                    // in StructInputAmplitude, so a drag started from either end gets the same
                    // answer.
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
