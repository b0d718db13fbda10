/*
 * Panel-side amplitude fader symbol. Its only behaviour beyond PanelFaderSymbol is answering
 * CREATE_OTHER_SYMBOL with a new StructFaderAmplitudeSymbol, created with stream false, and
 * returning 1; all other messages go to the base.
 */
using System.Windows.Forms;

using VSynth;

namespace SymbolLib
{
    public class PanelFaderAmplitudeSymbol : PanelFaderSymbol
    {
        #region Constructor

        public PanelFaderAmplitudeSymbol()
        {
        }

        #endregion // Constructor

        #region Methods

        public override void Create(bool stream)
        {
            base.Create(stream);
        }

        public override int Msg(int msg, object param)
        {
            int rc = 0;

            switch (msg)
            {
                case (int)SMsgVSynth.CREATE_OTHER_SYMBOL:
                    SMsgType<SSymbol> msgType = (SMsgType<SSymbol>)param;

                    // The caller receives the new symbol through msgType.Value.
                    msgType.Value = new StructFaderAmplitudeSymbol();

                    msgType.Value.Create(false);

                    rc = 1;
                    break;

                default:
                    rc = base.Msg(msg, param);
                    break;
            }

            return rc;
        }

        #endregion // Methods
    }
}
