/*
 * A toolbox entry: a symbol with a clickable frame button that sets the entry's bounds and keeps
 * the symbol centered. Mouse messages from the button are passed on to this group's own callback.
 * A mouse-up is passed on only while the pointer is still over the button. The constructor calls
 * Create itself, so an entry is usable once constructed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SymbolLib;
using SymbolLib.Resources;

namespace VSynth.ToolBox
{
    public class SSymbolToolBox : SSymbolGroup
    {
        /// <summary>
        /// Frame that shows a translucent gray gradient while hovered and a faint light gray fill
        /// otherwise.
        /// </summary>
        private class SSymbolToolBoxButton : SSymbolRectFrame
        {
            public override void Paint(PaintArgs e)
            {
                ShowGradient = IsMouseOver;
                if (ShowGradient)
                {
                    PropBackColor = Color.FromArgb(64, ControlPaint.Light(Color.Gray));
                    PropFrontColor = Color.FromArgb(64, Color.Gray);
                }
                else
                {
                    PropBackColor = Color.FromArgb(16, Color.LightGray);
                }
                base.Paint(e);
            }

            public override int Msg(int msg, object param)
            {
                int result = 0;
                switch (msg)
                {
                    case SMsg.MOUSE_OVER_ENTER:
                        result = base.Msg(msg, param);
                        // Reports 1 whatever the base returned.
                        result = 1;
                        break;
                    case SMsg.MOUSE_OVER_RELEASE:
                        result = base.Msg(msg, param);
                        // Repaints so the hover gradient is removed.
                        Invalidate();
                        break;
                    case SMsg.CURSOR:
                       // Supplies the hand cursor without calling the base.
                       SMsgCursor msgCursor = (SMsgCursor)param;
                       msgCursor.Cursor = Cursors.Hand;
                       result = 1;
                        break;
                    default:
                        result = base.Msg(msg, param);
                        break;
                }
                return result;
            }
        }

        private SSymbolToolBoxButton Button;
        public SSymbol Symbol;

        public SSymbolToolBox(SSymbol symbol)
        {
            Symbol = symbol;
            Create(false);
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                AddSymbol(Symbol);
                Button = (SSymbolToolBoxButton)AddSymbol(new SSymbolToolBoxButton());
                Button.Create(stream);
                Button.PropTopLeftColor = Color.WhiteSmoke;
                Button.PropBottomRightColor = Color.WhiteSmoke;
                // The button is 6 pixels taller than the symbol, leaving 3 above and 3 below once
                // the symbol is centered.
                Button.Rect.Rectangle.Height = Symbol.GetRect.Height + (2 * 3);
            }

            // Hooked up in both cases, so Button must already exist when stream is true.
            Button.OnMsgCallback += new MsgCallback(ButtonMsgCallback);
        }

        private int ButtonMsgCallback(SSymbol sender, int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.MOUSE_DOWN:
                    result = CallMsgCallback(msg, param);
                    break;
                case SMsg.MOUSE_OVER_ENTER:
                    result = CallMsgCallback(msg, param);
                    break;
                case SMsg.MOUSE_OVER_RELEASE:
                    result = CallMsgCallback(msg, param);
                    break;
                case SMsg.MOUSE_UP:
                    // A release counts only while the pointer is still over the button, so
                    // dragging off before releasing sends nothing.
                    if (SymbolManager.MouseOverSymbol == Button)
                    {
                        result = CallMsgCallback(msg, param);
                    }
                    break;
                case SMsg.RESIZE:
                    Rectangle r = GetRect;
                    // Centers the symbol: a 100×22 button at (0,0) holding a 16×16 symbol places
                    // it at (42,3).
                    Symbol.MoveTo(r.Left + ((r.Width - Symbol.GetRect.Width) >> 1), r.Top + ((r.Height - Symbol.GetRect.Height) >> 1), false);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The group reports the button's rectangle as its bounds.
        /// </summary>
        public override Rectangle GetRect
        {
            get
            {
                return Button.Rect.Rectangle;
            }
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.RESIZE:
                    // A resize goes to the button only, not to the base.
                    Button.Msg(msg, param);
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }
}
