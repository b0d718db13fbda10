/*
 * Builds a zoom control as a group of four named child symbols laid out left to right: a text
 * button showing a percentage, a minus button, a horizontal track-bar slider and a plus button.
 * Create adds and places them only for a new symbol. The accessor properties look each child up by
 * name on every call, so they yield null if no child of that name and type exists. Msg lays the
 * children out again on RESIZE and reports a fixed width for the size messages.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Drawing.Drawing2D;
using System.IO;

namespace SymbolLib
{
    /// <summary>
    /// A Slider Symbol with Buttons to Decrease and Increase Values with Text Diplay
    /// </summary>
    public class SSymbolZoom : SSymbolGroup
    {
        /// <summary>
        /// Create a SSymbolZoom with Buttons to Decrease and Increase Values with Text Diplay
        /// </summary>
        public SSymbolZoom()
        { }
        /// <summary>
        /// Each access runs GetNameSymbol anew; these names must match the ones given to AddSymbol
        /// in Create.
        /// </summary>
        protected SSymbolButton Text { get { return GetNameSymbol("Text") as SSymbolButton; } }
        protected SSymbolButton Minus { get { return GetNameSymbol("Minus") as SSymbolButton; } }
        /// <summary>
        /// SSymbolController of Slider (Middle)
        /// </summary>
        public SSymbolTrackBarController Slider { get { return GetNameSymbol("Slider") as SSymbolTrackBarController; } }
        protected SSymbolButton Plus { get { return GetNameSymbol("Plus") as SSymbolButton; } }

        /// <summary>
        /// Create a SSymbolZoom with Buttons to Decrease and Increase Values with Text Diplay
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                // Children sit in one row at the origin, each 15 px high: Text spans 0–40, Minus
                // 40–55, then a 1 px gap, Slider 56–136, another gap, and Plus 137–152.
                SSymbolButton text = new SSymbolButton();
                AddSymbol(text, "Text").Create(stream);
                text.Text = "100%";
                text.ResizeTo(40, 15, false);
                text.MoveTo(0, 0, false);
                //
                SSymbolButton minusButton = new SSymbolButton();
                AddSymbol(minusButton, "Minus").Create(stream);
                minusButton.Text = "-";
                minusButton.ResizeTo(15, 15, false);
                minusButton.MoveTo(text.GetRect.Right, 0, false);
                //
                SSymbolTrackBarController hSlider = new SSymbolTrackBarController();
                hSlider.Orientation = Orientation.Horizontal;
                hSlider.ValueMinMaxRange = new ValueMinMaxRange();
                AddSymbol(hSlider, "Slider").Create(stream);
                hSlider.ResizeTo(80, 15, false);
                hSlider.MoveTo(minusButton.GetRect.Right + 1, 0, false);
                // Narrows the slider's thumb by 8 px once the slider has its 80×15 size.
                hSlider.Slider.Resize(-8, 0, false);
                //
                SSymbolButton plusButton = new SSymbolButton();
                AddSymbol(plusButton, "Plus").Create(stream);
                plusButton.Text = "+";
                plusButton.ResizeTo(15, 15, false);
                plusButton.MoveTo(hSlider.GetRect.Right + 1, 0, false);
            }
        }
        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.RESIZE:
                    {
                        // param is the size change. newWidth and newHeight are the current Size
                        // plus that change.
                        Size diff = (Size)param;
                        Size oldSize = Size;
                        int newHeight = oldSize.Height + diff.Height;
                        int newWidth = Size.Width + diff.Width;
                        // Text keeps its 40 px width and only grows in height, so Minus, whose X
                        // is not touched, still starts where Text ends.
                        Text.Resize(0, diff.Height, false);
                        Minus.Resize(diff.Height, diff.Height, false);//maintain a quadratic size
                        // Plus is placed so its right edge lands on the new right edge once it is
                        // newHeight wide. Example: 152×15 grown by (48, 5) gives 200×20. Minus
                        // becomes 20×20 ending at 60, Plus moves to X 180 at 20×20, and Slider
                        // goes to X 61 with width 180 − 60 − 2 = 118.
                        Plus.MoveTo(Text.Location.X + newWidth - newHeight, Plus.Location.Y, false);
                        Plus.Resize(diff.Height, diff.Height, false);//maintain a quadratic size
                        // Slider is fitted last, after Minus and Plus have their final geometry,
                        // leaving a 1 px gap on each side.
                        Slider.MoveTo(Minus.GetRect.Right + 1, Slider.Location.Y, false);
                        Slider.ResizeTo(Plus.Location.X - Minus.GetRect.Right - 2, newHeight, false);
                        // RESIZE returns 0 and never reaches base.Msg.
                        break;
                    }
                case SMsg.MINIMUM_SIZE:
                case SMsg.DEFAULT_SIZE:
                    // Both size messages share this branch: width is forced to 100 and 12 is added
                    // to whatever height was passed in. Assigning Size.Width in place compiles
                    // only because SMsgSize.Size is a field, not a property.
                    SMsgSize msgSize = (SMsgSize)param;
                    msgSize.Size.Width = 100;
                    msgSize.Size.Height += 12;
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
