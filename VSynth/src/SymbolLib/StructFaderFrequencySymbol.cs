/*
 * Specializes the fader for frequencies. A new symbol gets a range from 0.1 to 4000 that starts at
 * 440 and is shown in Hz, a frequency output named F, and a fixed size. New and loaded symbols
 * both get range limits and value checking. When asked for its counterpart, it supplies a panel
 * frequency fader.
 */
using BaseLib;

namespace SymbolLib
{
    public class StructFaderFrequencySymbol : StructFaderSymbol
    {
        public StructFaderFrequencySymbol()
        {
        }

        public override void Create(bool stream)
        {
            // The base call must come first, because for a new symbol it creates ValueMinMaxRange
            // and the child symbols that the lines below configure.
            base.Create(stream);

            // Create new symbol
            if (!stream)
            {
                // Default
                ValueMinMaxRange.Minimum = 0.1;
                ValueMinMaxRange.Maximum = 4000;
                ValueMinMaxRange.Value = 440;
                ValueMinMaxRange.StringFormat = "{0:0.00} Hz";
                TitleBar.Text = "Fader Frequency";
                // Frequency
                StructOutputFrequency structOutputFrequency = new StructOutputFrequency();
                structOutputFrequency.Name = "F";
                structOutputFrequency.Mono = Mono;
                AddOutput(structOutputFrequency);
                ResizeTo(92, 34);
                Align(SMsgAlign.ETyp.BOTTOM);
            }
            // These lines sit outside the new-symbol branch, so a symbol loaded from a stream also
            // gets these limits and value checking.
            ValueMinMaxRange.MinRange = 0.00001;
            ValueMinMaxRange.MaxRange = 22000;
            ValueMinMaxRange.CheckValidValues = true;
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
            case SMsgVSynth.CREATE_OTHER_SYMBOL:
				{
					SMsgType<SSymbol> msgSlider = (SMsgType<SSymbol>)param;
					// The counterpart is built as a new symbol, and result 1 reports the message
					// as handled.
					msgSlider.Value = new PanelFaderFrequencySymbol();
                    msgSlider.Value.Create(false);
					result = 1;
				}
                break;

            default:
                result = base.Msg(msg, param);
                break;
            }
            return result;
        }
    }
}
