/*
 * Provides the frequency input node: it is blue, pairs only with frequency outputs that the owning
 * module accepts, and offers to create a frequency fader when it has no connection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SymbolLib
{
    public class StructInputFrequency : StructInput
    {
        public StructInputFrequency()
        {
            Text = "Frequency[F]";
        }

        private void OnAddFader(object sender, EventArgs e)
        {
            StructFaderFrequencySymbol tFader = new StructFaderFrequencySymbol();
            tFader.Create(false);
            ActionAddFader(tFader);
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                // manages creation of faders
                // ask structsymbol parent if they are compatible
                case (int)SMsgVSynth.UPDATE_COLORS: DefaultColor = Color.Blue; break;
                case (int)SMsg.MOUSE_DBL_CLICK:
                    // With no connection a double-click adds a fader; with one, base handles it
                    // and removes the connection.
                    if (GetConnections() == null) { OnAddFader(null, EventArgs.Empty); }
                    else { ret = base.Msg(msg, param); }
                    break;
                case (int)SMsgVSynth.INOUTPUT_ACCEPT_TYPE:
                    StructOutputFrequency tStructOutput = param as StructOutputFrequency;
                    // Any node that is not a frequency output leaves ret at 0, and AcceptInOutput
                    // reads that as a refusal.
                    if (tStructOutput != null) { ret = StructInOutSymbol.Msg((int)SMsgVSynth.MODULE_ACCEPT_CONNECTION, tStructOutput.StructInOutSymbol); }
                    break;
                // voeg ook een add fader toe aan het contextmenu
                case (int)SMsg.GET_MENUITEMS:
                    ret = base.Msg(msg, param);
                    SMsgTypeList<ToolStripItem> tMenuItems = (SMsgTypeList<ToolStripItem>)param;
                    // This check is the inverse of the one in base, so the menu offers either "Add
                    // Fader" or "Remove Connection(s)", never both.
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
