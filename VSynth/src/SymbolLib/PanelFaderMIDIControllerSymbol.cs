/*
 * A panel fader symbol that answers CREATE_OTHER_SYMBOL with a new StructMIDIControllerSymbol,
 * created with stream false and returned through the message parameter. Every other message goes
 * to PanelFaderSymbol.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BaseLib;

namespace SymbolLib {
	public class PanelFaderMIDIControllerSymbol : PanelFaderSymbol {

		public PanelFaderMIDIControllerSymbol() {
			
		}

		public override void Create(bool stream) {
			base.Create(stream);
		}
		
		public override int Msg(int msg, object param) {
			int ret = 0;

			switch (msg) {
				case SMsgVSynth.CREATE_OTHER_SYMBOL: {
					SMsgType<SSymbol> prm = (SMsgType<SSymbol>)param;
					prm.Value = new StructMIDIControllerSymbol();
					prm.Value.Create(false);
					ret = 1;
					break;
				}

				default:
					ret = base.Msg(msg, param);
					break;
			}

			return ret;
		}
	}
}
