/*
 * Provides the amplitude input node: it is white, pairs only with amplitude outputs that the
 * owning module also accepts, and offers to create an amplitude fader when it has no connection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SymbolLib
{
    public class StructInputAmplitude : StructInput
    {
        public StructInputAmplitude()
        {
            Text = "Amplitude[A]";
        }

        private void OnAddFader(object sender, EventArgs e)
        {
            StructFaderAmplitudeSymbol tFader = new StructFaderAmplitudeSymbol();
            tFader.Create(false);
            ActionAddFader(tFader);
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case (int)SMsgVSynth.UPDATE_COLORS: DefaultColor = Color.White; break;
                // manages creation of faders
                // ask structsymbol parent if they are compatible
                case (int)SMsgVSynth.INOUTPUT_ACCEPT_TYPE:
                    StructOutputAmplitude tStructOutput = param as StructOutputAmplitude;
                    // ret stays 0 for any other node type, so AcceptInOutput refuses it without
                    // asking the module.
                    if (tStructOutput != null) { ret = StructInOutSymbol.Msg((int)SMsgVSynth.MODULE_ACCEPT_CONNECTION, tStructOutput.StructInOutSymbol); }
                    break;
                // als de user dubbel klinkt maak dan automatisch een fader aan (als er geen connectie nog is)
                case (int)SMsg.MOUSE_DBL_CLICK:
                    // With no connection a double-click adds a fader. Otherwise base handles it,
                    // which removes the existing connection.
                    if (GetConnections() == null) { OnAddFader(null, EventArgs.Empty); }
                    else { ret = base.Msg(msg, param); }
                    break;
                // voeg ook een add fader toe aan het contextmenu
                case (int)SMsg.GET_MENUITEMS:
                    // Base items come first, and base adds "Remove Connection(s)" only when
                    // connected, so exactly one of the two entries appears.
                    ret = base.Msg(msg, param);
                    SMsgTypeList<ToolStripItem> tMenuItems = (SMsgTypeList<ToolStripItem>)param;
                    if (GetConnections() == null)
                    {
                        ToolStripMenuItem tAddFaderMenu = new ToolStripMenuItem();
                        tAddFaderMenu.Click += new EventHandler(OnAddFader);
                        tAddFaderMenu.Text = "Add Fader";
                        tAddFaderMenu.Image = VSynth.Properties.Resources.faderImage;
                        tMenuItems.Add(tAddFaderMenu);
                    }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
