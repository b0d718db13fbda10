/*
 * Fader panel symbol that acts like its base fader, except that when it is asked for its matching
 * structure symbol it supplies a frequency structure symbol. Creation and every other message are
 * passed to the base class.
 */
using System.Windows.Forms;

namespace SymbolLib
{
    public class PanelFaderFrequencySymbol : PanelFaderSymbol
    {
        public PanelFaderFrequencySymbol()
            : base()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
        }

        /// <summary>
        /// Answers CREATE_OTHER_SYMBOL with a new, created frequency structure symbol and returns 1
        /// to mark the message as handled.
        /// </summary>
        public override int Msg(int msg, object param)
        {
            int retValue = 0;
            switch (msg)
            {
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    {
                        SMsgType<SSymbol> structMsg = (SMsgType<SSymbol>)param;
                        structMsg.Value = new StructFaderFrequencySymbol();
                        // The structure symbol is created with stream false, as a new symbol
                        // rather than one being streamed in.
                        structMsg.Value.Create(false);
                        retValue = 1;
                    }
                    break;
                default:
                    // Any other message returns the base fader's result.
                    retValue = base.Msg(msg, param);
                    break;
            }
            return retValue;
        }

    }
}
