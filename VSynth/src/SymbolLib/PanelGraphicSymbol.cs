/*
 * Defines a panel symbol that shows a picture. A newly created symbol starts with a default image
 * centred in its box. If the base image painting throws, an error image is drawn instead. Messages
 * go both to the base symbol and to PanelWrapper.
 */
using System;
using System.Windows.Forms;

using VSynth;

using XmlClasses;

using Utilities;

namespace SymbolLib
{
    public class PanelGraphicSymbol : SSymbolImage
    {
        public PanelGraphicSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // When stream is true, the image and size mode come from the streamed data, so only a
            // freshly created symbol gets the default picture.
            if (!stream)
            {
                Image = new XmlImage(VSynth.Properties.Resources.pictureImage);
                SizeMode = PictureBoxSizeMode.CenterImage;
            }
        }

        public override void Paint(PaintArgs e)
        {
            try
            {
                base.Paint(e);
            }
            catch (Exception)
            {
                // The error image is drawn at the symbol's top-left corner, offset by ThickOutline
                // on both axes.
                e.Graphics.DrawImage(VSynth.Properties.Resources.errorImage, Rect.Rectangle.X + ThickOutline, Rect.Rectangle.Y + ThickOutline);
            }
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.CREATE_TRACKER:
                    // An auto-sized, untiled image takes its size from the picture, so it only
                    // gets a move tracker; every other combination gets a resize tracker.
                    if (SizeMode == PictureBoxSizeMode.AutoSize && !Tile)
                    {
                        ((SMsgType<SSymbol>)param).Value = new SSymbolTrackerMove(this);
                    }
                    else
                    {
                        ((SMsgType<SSymbol>)param).Value = new SSymbolTrackerResize(this);
                    }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    // A non-zero reply from PanelWrapper replaces the base result, while zero
                    // leaves the base result in place.
                    int r = PanelWrapper.Msg(this, msg, param);
                    if (r != 0) { ret = r; }
                    break;
            }
            return ret;
        }
    }
}
