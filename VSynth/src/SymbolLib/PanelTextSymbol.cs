/*
 * Defines a rectangular text symbol for sound panels. A newly created (non-streamed) instance gets
 * centred grey text at 64 by 24. Its message handler answers size, tracker and replacement-symbol
 * queries itself. A mouse-down goes to PanelWrapper first; then, while the owning sound module is
 * locked, a left click opens the symbol's link. Every other message goes to the base symbol and
 * then to PanelWrapper, and a nonzero wrapper answer wins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BaseLib;
using VSynth.Sound;

namespace SymbolLib
{
    public class PanelTextSymbol : SSymbolTextLink
    {
        public PanelTextSymbol()
        {
        }

        public override void Create(bool stream)
        {
            // Base creation runs first so the defaults below overwrite its values; when stream is
            // true the deserialized values are left as they are.
            base.Create(stream);
            if (!stream)
            {
                ShowGradient = true;
                Text = "Text";
                TextFormat.LineAlignment = StringAlignment.Center;
                TextFormat.Alignment = StringAlignment.Center;
                PropBackColor = Color.LightGray;
                PropFrontColor = Color.LightGray;
                ActiveLink = false;
                ResizeTo(64, 24, false);
            }
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.MINIMUM_SIZE:
                    SMsgSize ms = (SMsgSize)param;
                    // Minimum size is one pixel plus padding plus the outline on both sides, e.g.
                    // padding 4 by 4 with ThickOutline 2 gives 1 + 4 + 4 = 9 by 9.
                    ms.Size.Width = 1 + PropPadding.Size.Width + ThickOutline * 2;
                    ms.Size.Height = 1 + PropPadding.Size.Height + ThickOutline * 2;
                    ret = 1;
                    break;
                case SMsg.CREATE_TRACKER:
                    ((SMsgType<SSymbol>)param).Value = new SSymbolTrackerResize(this);
                    break;
                // Supplies a freshly created StructTextSymbol named "Unique" as the other symbol;
                // returning 1 marks the request as handled.
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    SMsgType<SSymbol> mt = (SMsgType<SSymbol>)param;
                    mt.Value = new StructTextSymbol();
                    mt.Value.Create(false);
                    mt.Value.Name = "Unique";
                    ret = 1;
                    break;
                case SMsg.MOUSE_DOWN:
                    {
                        ret = PanelWrapper.Msg(this, msg, param);
                        // A link is launched only while the sound module is locked; otherwise the
                        // click only reaches the wrapper.
                        SoundModule soundModule = PanelWrapper.GetSoundModule(this);
                        if (soundModule.Locked)
                        {
                            SMsgMouse me = (SMsgMouse)param;
                            if (me.Button == System.Windows.Forms.MouseButtons.Left)
                            {
                                if (IsLinkActive())
                                    try
                                    {
                                        // Process.Start hands the link to the shell, so a URL or
                                        // file path opens in its associated program; a failure is
                                        // shown in a message box instead of propagating.
                                        System.Diagnostics.Process.Start(Link);
                                    }
                                    catch (Exception exc)
                                    {
                                        MessageBox.Show("Link: \"" + Link + "\"" + Environment.NewLine + exc.Message, "Execute Link", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    }
                            }
                        }
                        break;
                    }
                default:
                    ret = base.Msg(msg, param);
                    // The wrapper also sees every default message, and its result replaces the
                    // base result only when nonzero.
                    int ret_Wrapper = PanelWrapper.Msg(this, msg, param);
                    if (ret_Wrapper != 0)
                        ret = ret_Wrapper;
                    break;
            }
            return ret;
        }
    }
}
