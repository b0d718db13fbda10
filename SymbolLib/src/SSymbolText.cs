/*
 * Draws a text string inside a framed rectangle, on top of the frame the base draws, using the
 * font, colour, StringFormat and padding held here. The text area is the symbol rectangle shrunk
 * on each side by the outline thickness and the padding. The same insets are added back to the
 * measured text when answering MINIMUM_SIZE and DEFAULT_SIZE. The text settings are listed, read
 * and written through the property messages. TextAlign turns the StringFormat's two alignments
 * into one ContentAlignment and back again.
 */
using System.ComponentModel.Design;
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;

namespace SymbolLib
{
    public class SSymbolText : SSymbolRectFrame
    {
    public string Text;

    /// <summary>
    /// XmlIgnore keeps the raw Color out of XML. FontColor carries the same value in a serializable
    /// wrapper, so the two always agree.
    /// </summary>
    [XmlIgnore]
    public Color PropFontColor;

    public XmlClasses.XmlFont Font;

    public StringFormat TextFormat;

    public XmlClasses.XmlPadding Padding;

    /// <summary>
    /// Reading builds a new wrapper from a copy of the colour, so changes made to the returned
    /// object do not reach PropFontColor.
    /// </summary>
    public XmlClasses.XmlColor FontColor
    {
        get
        {
            return new XmlClasses.XmlColor(PropFontColor);
        }
        set
        {
            PropFontColor = value.Color;
        }
    }

    [XmlIgnore]
    public Font PropFont
    {
        get
        {
            // Font and TextFormat are only assigned in Create(false); before that, or after
            // streaming that does not fill them, these accessors throw on null.
            return Font.Font;
        }
        set
        {
            Font.Font = value;
        }
    }
    [XmlIgnore]
    public Padding PropPadding
    {
        get
        {
            return Padding.Padding;
        }
        set
        {
            Padding.Padding = value;
        }
    }

    [XmlIgnore]
    public ContentAlignment TextAlign
    {
        get
        {
            // Horizontal Near, Center and Far map to TopLeft, TopCenter and TopRight (1, 2 and 4).
            // The vertical alignment then shifts that bit 4 places for Center or 8 for Far. For
            // example, Far across with Center vertical gives 4<<4 = 64, which is MiddleRight.
            int align = (int)(TextFormat.Alignment == StringAlignment.Near ? ContentAlignment.TopLeft :
                        (TextFormat.Alignment == StringAlignment.Center ? ContentAlignment.TopCenter : ContentAlignment.TopRight));
            align = (int)(TextFormat.LineAlignment == StringAlignment.Near ? align :
                        (TextFormat.LineAlignment == StringAlignment.Center ? align << 4 : align << 8));
            return (ContentAlignment)align;
        }
        set
        {
            // The reverse uses the bit position. MiddleRight is 64 and log2 gives 6, so 6/4 = 1
            // sets the line alignment to Center and 6%4 = 2 sets the alignment across to Far. This
            // depends on each ContentAlignment value being a single bit at position 0-2, 4-6 or
            // 8-10.
            int align = (int)Math.Log((int)value, 2);
            TextFormat.LineAlignment = (StringAlignment)(align / 4);
            TextFormat.Alignment = (StringAlignment)(align % 4);
        }
    }

    public SSymbolText()
    {
    }

    public Size TextSize(Graphics g)
    {
        // Without a Graphics, the GDI TextRenderer measures the text. With one, GDI+ MeasureString
        // is used and the result rounded, so the two paths can give slightly different sizes for
        // the same text.
        if (g == null)
            return TextRenderer.MeasureText(Text, Font.Font);
        else
        {
            SizeF size = g.MeasureString(Text, Font.Font);
            return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
        }
    }

    [XmlIgnore]
    public Rectangle PaintRectangleText
    {
        get
        {
            // Each edge moves inward by the outline thickness plus that side's padding. For
            // example, a 0,0,100,40 rectangle with outline 1 and padding 3 gives 4,4 to 96,36.
            Rectangle paintRect = Rectangle.FromLTRB(Rect.Rectangle.Left + ThickOutline + Padding.Padding.Left, Rect.Rectangle.Top + ThickOutline + Padding.Padding.Top, Rect.Rectangle.Right - (ThickOutline + Padding.Padding.Right), Rect.Rectangle.Bottom - (ThickOutline + Padding.Padding.Bottom));
            return paintRect;
        }
    }

    protected void DrawTextString(PaintArgs e)
    {
        // Null or empty text draws nothing. The brush is created and disposed on each draw.
        if (!string.IsNullOrEmpty(Text))
        {
            using (Brush brush = new SolidBrush(PropFontColor))
            {
                e.Graphics.DrawString(Text, Font.Font, brush, PaintRectangleText, TextFormat);
            }
        }
    }

    protected void DrawText(PaintArgs e)
    {
        // The frame is drawn first and the text second, so the text lies over the frame.
        base.Paint(e);
        DrawTextString(e);
    }

    // set default values in constructor, use only once: Create
    public override void Create(bool stream)
    {
        base.Create(stream);
        if (stream == false)
        {
            PropFontColor = Color.Black;
            // New symbols start with black 11-pixel Arial and a default StringFormat, which is
            // near/near and so reads back as TopLeft.
            Font = new XmlClasses.XmlFont(new Font("Arial", 11, GraphicsUnit.Pixel));
            TextFormat = new StringFormat();
        }
    }

    public override void Paint(PaintArgs e)
    {
        DrawText(e);
    }

    // private
    private Size GetAutoSize()
    {
        Size size = TextSize(null);
        size.Width += PropPadding.Size.Width + (ThickOutline * 2);
        size.Height += PropPadding.Size.Height + (ThickOutline * 2);
        return size;
    }

    public override int Msg(int msg, object param)
    {
        int ret = 0;
        switch (msg)
        {
            case SMsg.MINIMUM_SIZE:
            case SMsg.DEFAULT_SIZE:
                {
                    // The size is replaced rather than handed to the base: measured text plus both
                    // paddings and twice the outline. For example, 50x13 text with padding 3 all
                    // round and outline 1 gives 58x21.
                    SMsgSize size = (SMsgSize)param;
                    // grow and shrink
                    size.Size = TextSize(null);
                    size.Size.Width += PropPadding.Size.Width + (ThickOutline * 2);
                    size.Size.Height += PropPadding.Size.Height + (ThickOutline * 2);
                    ret = 1;
                }
                break;
            case SMsg.GET_PROPERTYBAG:
                {
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> bag = (SMsgType<ExpandablePropertyBag>)param;
                    bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Text, typeof(string), Resources.Strings.Text, "Edit Text", (object)null, typeof(MultilineStringEditor), string.Empty));
                    bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Font, typeof(Font), Resources.Strings.Text));
                    bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.TextColor, typeof(Color), Resources.Strings.Text));
                    bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.TextAlign, typeof(ContentAlignment), Resources.Strings.Text));
                    bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Padding, typeof(Padding)));
                }
                break;
            case SMsg.GET_PROPERTY:
                {
                    base.Msg(msg, param);
                    SMsgProperty prop = (SMsgProperty)param;
                    if (prop.Name == Resources.Strings.Text)
                        prop.Value = Text;
                    else if (prop.Name == Resources.Strings.Font)
                        prop.Value = Font.Font;
                    else if (prop.Name == Resources.Strings.TextColor)
                        prop.Value = PropFontColor;
                    else if (prop.Name == Resources.Strings.TextAlign)
                        prop.Value = TextAlign;
                    else if (prop.Name == Resources.Strings.Padding)
                        prop.Value = Padding.Padding;
                }
                break;
            case SMsg.SET_PROPERTY:
                {
                    // Base handling runs first and its return value is kept. Only a Text change
                    // repaints here.
                    ret = base.Msg(msg, param);
                    SMsgProperty prop = (SMsgProperty)param;
                    if (prop.Name == Resources.Strings.Text)
                    {
                        Text = (string)prop.Value;
                        Invalidate();
                    }
                    else if (prop.Name == Resources.Strings.Font)
                        Font.Font = (Font)prop.Value;
                    else if (prop.Name == Resources.Strings.TextColor)
                        PropFontColor = (Color)prop.Value;
                    else if (prop.Name == Resources.Strings.TextAlign)
                        TextAlign = (ContentAlignment)prop.Value;
                    else if (prop.Name == Resources.Strings.Padding)
                        Padding.Padding = (Padding)prop.Value;
                }
                break;
            default:
                ret = base.Msg(msg, param);

                break;
        }
        return ret;
    }

    public override string ToString()
    {
        // Puts the text in front of the base description.
        return "Text: " + Text + " " + base.ToString();
    }
}
}
