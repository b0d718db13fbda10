/*
 * Extends the image button with a Checked state. That state picks between two images and, when
 * TextChecked is non-empty, shows that text in place of Text. The state changes through the CHECK
 * message, which repaints, or through the Checked property. Painting goes through the plain button
 * drawing and then draws the image for the current state here, so the single-image drawing of the
 * image button is bypassed. The checked image and checked text are exposed as extra properties
 * under names that contain spaces.
 */
using System.Drawing;
using System.Windows.Forms;
using XmlClasses;
using System.ComponentModel.Design;

namespace SymbolLib
{
/// <summary>
/// Check box: it swaps image and text depending on Checked; CHECK sets the state and
/// repaints.
/// </summary>
public class SSymbolCheckBox : SSymbolButtonImage
{
    /// <summary>
    /// These two names are defined in this class rather than taken from Strings.
    /// </summary>
    protected const string sPropImageChecked = "Image Checked";
    protected const string sPropTextChecked = "Text Checked";

    public bool Checked;

    public XmlImage ImageChecked;

    public string TextChecked;

    public SSymbolCheckBox()
    {
    }

    /// <summary>
    /// Both images come from GenerateGraphic at the given size and take the current SerializeImage
    /// flag. Set that flag first if the images should be stored.
    /// </summary>
    public void SetDefaultWindowsImages(int size)
    {
        SetImage(GenerateGraphic.DrawCheckBox(size, ButtonState.Normal), SerializeImage);
        SetImageChecked(GenerateGraphic.DrawCheckBox(size, ButtonState.Checked), SerializeImage);
    }

    public void SetImageChecked(Image image, bool serialize)
    {
        if (image == null)
        {
            ImageChecked = null;
            return;
        }
        ImageChecked = new XmlImage(image);
        ImageChecked.Serialize = serialize;
    }

    // set default values in constructor, use only once: Create
    public override void Create(bool stream)
    {
        base.Create(stream);
        if (stream == false)
        {
            Checked = false;
        }
    }

    public override void Paint(PaintArgs e)
    {
        // Text is swapped only while painting: the checked text is put in, the button draws it,
        // and the saved value goes back, so Text keeps its own value afterwards. An empty
        // TextChecked leaves Text shown.
        string text = null;
        if (Checked && !string.IsNullOrEmpty(TextChecked))
        {
            text = Text;
            Text = TextChecked;
        }
        // DrawButton paints only the frame and the text, so the image for the state is drawn here
        // afterwards. A checked box with no ImageChecked shows no image at all, not the unchecked
        // one.
        DrawButton(e);
        if (Checked)
        {
            if (!string.IsNullOrEmpty(TextChecked))
                Text = text;
            if ((ImageChecked != null))
                DrawImage(e, ImageChecked.Image);
        }
        else
        {
            if ((Image != null))
                DrawImage(e, Image.Image);
        }
    }

    public override int Msg(int msg, object param)
    {
        int ret = 0;
        switch (msg)
        {
            // param must be a bool. The message is not forwarded to the base, and it returns 0.
            case SMsg.CHECK:
                {
                    Checked = (bool)param;
                    Invalidate();
                }
                break;
            case SMsg.GET_PROPERTYBAG:
                {
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> bag = (SMsgType<ExpandablePropertyBag>)param;
                    bag.Value.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Checked, typeof(bool), (string)null, "Set Checked / Unchecked", (object)false));
                    bag.Value.Properties.Add(new PropBag.PropertySpec(sPropTextChecked, typeof(string), sPropTextChecked, "Edit Checked Text", (object)null, typeof(MultilineStringEditor), string.Empty));
                    // As with Image, the checked image is listed for editing only when
                    // SerializeImage is set.
                    if (SerializeImage)
                        bag.Value.Properties.Add(new PropBag.PropertySpec(sPropImageChecked, typeof(Image)));
                }
                break;
            case SMsg.GET_PROPERTY:
                {
                    base.Msg(msg, param);
                    SMsgProperty prop = (SMsgProperty)param;
                    if (prop.Name == sPropImageChecked)
                        prop.Value = ImageChecked != null ? ImageChecked.Image : null;
                    else if (prop.Name == Resources.Strings.Checked)
                        prop.Value = Checked;
                    else if (prop.Name == sPropTextChecked)
                        prop.Value = TextChecked;
                }
                break;
            case SMsg.SET_PROPERTY:
                {
                    // Base handling runs first and its return value is kept. A null checked image
                    // clears ImageChecked.
                    ret = base.Msg(msg, param);
                    SMsgProperty prop = (SMsgProperty)param;
                    if (prop.Name == sPropImageChecked)
                        SetImageChecked((Image)prop.Value, SerializeImage);
                    else if (prop.Name == Resources.Strings.Checked)
                        Checked = (bool)prop.Value;
                    else if (prop.Name == sPropTextChecked)
                        TextChecked = (string)prop.Value;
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
