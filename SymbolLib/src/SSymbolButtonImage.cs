/*
 * Adds one optional image to the push button, placed inside the text area by ImageAlign and cut
 * off at the area's right and bottom edges. Painting draws the button first and the image over it.
 * Sizing adds the image width to the size the text gives. The property messages expose the image
 * and its alignment, the image only when SerializeImage is set. SetImage wraps an image for XML
 * storage, or clears it when given null.
 */
using System.Drawing;
using XmlClasses;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace SymbolLib
{
public class SSymbolButtonImage : SSymbolButton
{
    /// <summary>
    /// XmlIgnore keeps this flag out of XML streaming. It decides whether the image is listed as an
    /// editable property, and it is passed to each newly wrapped image as its Serialize flag.
    /// </summary>
    [XmlIgnore()]
    public bool SerializeImage;
    public XmlImage Image;

    public ContentAlignment ImageAlign = ContentAlignment.TopLeft;

    public SSymbolButtonImage()
    {
    }

    public void SetImage(Image image, bool serialize)
    {
        if (image == null)
        {
            Image = null;
            return;
        }
        Image = new XmlImage(image);
        Image.Serialize = serialize;
    }

    // set default values in constructor, use only once: Create
    public override void Create(bool stream)
    {
        base.Create(stream);
        if (stream == false)
        {
            TextAlign = ContentAlignment.MiddleRight;
            Padding.Padding.All = 3;
        }
    }

    protected void DrawImage(PaintArgs e, Image image)
    {
        Rectangle paintRect = PaintRectangleText;
        // Only overhang past the right and bottom edges is trimmed. For example, a paint area
        // ending at x=100 and a 40-wide image placed at x=80 gives a right edge of 120, so the
        // width drops by 20 to 20. Overhang to the left or top is left as is.
        Rectangle rect = new Rectangle(GetPoint(ImageAlign, paintRect, image.Size), image.Size);
        if (rect.Right > paintRect.Right)
            rect.Width -= rect.Right - paintRect.Right;
        if (rect.Bottom > paintRect.Bottom)
            rect.Height -= rect.Bottom - paintRect.Bottom;
        e.Graphics.DrawImageUnscaledAndClipped(image, rect);
    }

    protected void DrawButtonImage(PaintArgs e)
    {
        base.Paint(e);

        if ((Image != null))
            DrawImage(e, Image.Image);
    }

    public override void Paint(PaintArgs e)
    {
        DrawButtonImage(e);
    }

    public override int Msg(int msg, object param)
    {
        int ret = 0;
        switch (msg)
        {
            case SMsg.MINIMUM_SIZE:
            case SMsg.DEFAULT_SIZE:
                {
                    base.Msg(msg, param);
                    // The base fills in the text size first. A present image then adds its full
                    // width, while the height stays as the text gave it.
                    SMsgSize size = (SMsgSize)param;
                    // grow and shrink
                    if ((Image != null))
                        size.Size.Width += Image.Image.Width;
                    ret = 1;
                }
                break;
            case SMsg.GET_PROPERTYBAG:
                {
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> bag = (SMsgType<ExpandablePropertyBag>)param;
                    if (SerializeImage)
                        bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Image, typeof(Image)));
                    // ImageAlign is listed in every case, whether or not the image itself is.
                    bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.ImageAlign, typeof(ContentAlignment), (string)null));
                }
                break;
            case SMsg.GET_PROPERTY:
                {
                    base.Msg(msg, param);
                    SMsgProperty prop = (SMsgProperty)param;
                    if (prop.Name == Resources.Strings.Image)
                        prop.Value = Image != null ? Image.Image : null;
                    else if (prop.Name == Resources.Strings.ImageAlign)
                        prop.Value = ImageAlign;
                }
                break;
            case SMsg.SET_PROPERTY:
                {
                    // Only SET_PROPERTY keeps the base's return value here; the size messages
                    // return 1 and the other property messages return 0.
                    ret = base.Msg(msg, param);
                    // A new image takes the current SerializeImage as its Serialize flag, and a
                    // null value clears the image.
                    SMsgProperty prop = (SMsgProperty)param;
                    if (prop.Name == Resources.Strings.Image)
                        SetImage((Image)prop.Value, SerializeImage);
                    else if (prop.Name == Resources.Strings.ImageAlign)
                        ImageAlign = (ContentAlignment)prop.Value;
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
