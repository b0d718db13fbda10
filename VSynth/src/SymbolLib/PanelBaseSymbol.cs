/*
 * Base panel symbol drawn as a title bar above a client frame, with both child symbols looked up
 * by name on each access. Create builds the two children when not loading from a stream and, in
 * both cases, hooks title-bar clicks into PanelWrapper. Msg handles resize, minimum size, the name
 * property and selection itself, recolouring the title bar, and passes other messages to both the
 * base group and PanelWrapper.
 */
using System.Drawing;

namespace SymbolLib
{
    public class PanelBaseSymbol : SSymbolGroup
    {
        /// <summary>
        /// Resolved by name on every read; the as-cast yields null when no child named "TitleBar"
        /// of type SSymbolText exists, for example before Create has run.
        /// </summary>
        protected SSymbolText TitleBar
        {
            get { return GetNameSymbol("TitleBar") as SSymbolText; }
        }

        protected SSymbolRectFrame ClientFrame
        {
            get { return GetNameSymbol("ClientFrame") as SSymbolRectFrame; }
        }

        public PanelBaseSymbol()
        {
        }

        /// <summary>
        /// Selected panels get a blue title with white text and unselected ones a silver title with
        /// black text; both colours are set together so the text stays readable.
        /// </summary>
        private void Select(bool select)
        {
            if (select)
            {
                TitleBar.PropBackColor = Color.Blue;
                TitleBar.PropFontColor = Color.White;
            }
            else
            {
                TitleBar.PropBackColor = Color.Silver;
                TitleBar.PropFontColor = Color.Black;
            }
        }

        /// <summary>
        /// With stream false the children are built from scratch; with stream true they are
        /// expected to come from the loaded data, so only the event hook is set up.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);

            if (!stream)
            {
                SSymbolText sText = new SSymbolText();
                // AddSymbol gives the child the name that TitleBar later looks up, so the two
                // strings must stay the same.
                AddSymbol(sText, "TitleBar").Create(stream);
                sText.ResizeTo(80, 15, false);
                sText.MoveTo(0, 0, false);
                sText.PropBackColor = Color.Silver;
                sText.PropTopLeftColor = Color.DarkGray;
                sText.PropBottomRightColor = System.Windows.Forms.ControlPaint.Dark(sText.PropTopLeftColor);
                sText.Font.Font = new Font("Arial", 11, GraphicsUnit.Pixel);

                //ClientFrame
                SSymbolRectFrame sr = new SSymbolRectFrame();
                // The same applies to "ClientFrame", which is placed at y 15, directly under the
                // 15-pixel-high title bar, and takes the title's border colours.
                AddSymbol(sr, "ClientFrame").Create(stream);
                sr.PropBackColor = Color.LightGray;
                sr.PropTopLeftColor = sText.PropTopLeftColor;
                sr.PropBottomRightColor = sText.PropBottomRightColor;
                sr.MoveTo(0, 15, false);
                sr.ResizeTo(80, 70, false);
            }

            // Done outside the stream check so that panels loaded from a stream also forward
            // title-bar clicks.
            TitleBar.OnMsgCallback += Msg_TitleBar;
        }

        /// <summary>
        /// Only MOUSE_DOWN is forwarded, which lets a click on the title bar select the panel
        /// through PanelWrapper; the result is always 0.
        /// </summary>
        public int Msg_TitleBar(SSymbol symbol, int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.MOUSE_DOWN:
                    PanelWrapper.Msg(this, msg, param);
                    break;
            }
            return ret;
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.RESIZE:
                    {
                        Size size = (Size)param;
                        TitleBar.Resize(size.Width, 0, false);
                        ClientFrame.Resize(size.Width, size.Height, false);
                        break;
                    }

                case SMsg.MINIMUM_SIZE:
                    {
                        SMsgSize s = (SMsgSize)param;
                        // The minimum width is 20 and the minimum height is the title bar's
                        // height, so the panel can shrink to just its title; 1 reports the message
                        // handled even when TitleBar is null.
                        if (TitleBar != null)
                            s.Size = new Size(20, TitleBar.Size.Height);
                        ret = 1;
                        break;
                    }

                case SMsg.GET_PROPERTY:
                    {
                        SMsgProperty ppg = (SMsgProperty)param;
                        // The generic Name property is read from and written to the title text, so
                        // renaming a panel changes its caption.
                        if (ppg.Name == SymbolLib.Resources.Strings.Name)
                            ppg.Value = TitleBar.Text;
                        break;
                    }
                case SMsg.SET_PROPERTY:
                    {
                        // The base class handles the property first, before the caption is
                        // overwritten.
                        ret = base.Msg(msg, param);
                        SMsgProperty ppg = (SMsgProperty)param;
                        if (ppg.Name == SymbolLib.Resources.Strings.Name)
                            TitleBar.Text = (string)ppg.Value;
                        break;
                    }

                case SMsg.SELECT:
                    // The Selected check keeps repeated SELECT messages from recolouring twice;
                    // PanelWrapper runs before Select(true) and makes its own Selected check
                    // before creating a tracker.
                    if (!Selected)
                    {
                        ret = PanelWrapper.Msg(this, msg, param);
                        Select(true);
                    }
                    break;

                case SMsg.DESELECT:
                    if (Selected)
                    {
                        ret = PanelWrapper.Msg(this, msg, param);
                        Select(false);
                    }
                    break;

                // Lock mode only resets the title colours; it does not go through PanelWrapper, so
                // the tracker and the Selected state are left as they are.
                case SMsgVSynth.LOCKMODUS:
                    Select(false);
                    break;

                case SMsgVSynth.GET_COPY_DATA_TYPE:
                    ret = 1;
                    break;

                // The base result is kept unless PanelWrapper answers with a nonzero value, which
                // then wins.
                default:
                    {
                        ret = base.Msg(msg, param);
                        int res = PanelWrapper.Msg(this, msg, param);
                        if (res != 0)
                            ret = res;
                        break;
                    }
            }
            return ret;
        }
    }
}
