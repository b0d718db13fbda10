/*
 * Fader symbol that outputs a single amplitude signal named A. A new fader starts at 1.0, shown
 * with the "{0:0.00}%" format, and every Create fixes its range to -100000..100000 with value
 * checking on. When asked to create its other symbol, it builds a fresh PanelFaderAmplitudeSymbol.
 */
namespace SymbolLib
{
    public class StructFaderAmplitudeSymbol : StructFaderSymbol
    {
        public StructFaderAmplitudeSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);

            if (!stream)
            {
                this.ValueMinMaxRange.Value = 1.0d;
                this.ValueMinMaxRange.VisibleShow = true;
                this.ValueMinMaxRange.StringFormat = "{0:0.00}%";

                TitleBar.Text = "Fader Amplitude";

                StructOutputAmplitude outA = new StructOutputAmplitude();
                outA.Name = "A";
                // The output takes the fader's Mono setting.
                outA.Mono = Mono;
                AddOutput(outA);

                ResizeTo(92, 34, false);
                Align(SMsgAlign.ETyp.LEFT | SMsgAlign.ETyp.TOP);
            }
            // Set on both paths so that symbols loaded from a stream get the same limits.
            this.ValueMinMaxRange.MinRange = -100000;
            this.ValueMinMaxRange.MaxRange = 100000.0d;
            this.ValueMinMaxRange.CheckValidValues = true;
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    SMsgType<SSymbol> msn = (SMsgType<SSymbol>)param;
                    msn.Value = new PanelFaderAmplitudeSymbol();
                    // Create(false) builds the counterpart's children from scratch; 1 reports the
                    // message handled.
                    msn.Value.Create(false);
                    ret = 1;
                    break;

                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
