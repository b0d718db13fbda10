/*
 * An on/off button symbol built on the checkbox symbol, with "Off"/"On" captions and a selectable
 * indicator image. The image can be the default checkbox images, a red/lime lamp, or nothing. The
 * choice is exposed as an editable "Image Type" property through Msg, which lets the base handle
 * each property message first and then adds, reads or writes that one extra entry. Changing the
 * type rebuilds both images and repaints. Create applies default looks only for a new symbol, and
 * rebuilds images whenever they are not serialized.
 */
using BaseLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Utilities;

namespace SymbolLib
{
    public class SSymbolButtonOnOff : SSymbolCheckBox
    {
        /// <summary>
        /// Message codes that Msg treats specially; every other code goes straight to the base.
        /// </summary>
        private const int SMsgPropGetComplete = 256;
        private const int SMsgPropGetValue = 257;
        private const int SMsgPropSetValue = 258;

        public enum ButtonOnOffTypes
        {
            None = 0,
            CheckBox = 1,
            Lamp = 2
        }

        private ButtonOnOffTypes _ButtonOnOffType = ButtonOnOffTypes.CheckBox;
        public ButtonOnOffTypes ButtonOnOffType
        {
            get
            {
                return _ButtonOnOffType;
            }
            set
            {
                // Images are rebuilt only on a real change, so assigning the current type again
                // causes no repaint.
                if (value != _ButtonOnOffType)
                {
                    _ButtonOnOffType = value;
                    SetImagesFromType(true);
                }
            }
        }

        public SSymbolButtonOnOff()
            : base()
        {

        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // Defaults apply only to a freshly made symbol, so text and colours restored from a
            // stream are not overwritten.
            if (!stream)
            {
                this.Text = "Off";
                this.TextChecked = "On";
                ShowGradient = true;
                GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                this.PropBackColor = System.Drawing.Color.WhiteSmoke;
                this.PropFrontColor = System.Drawing.Color.DarkGray;
                ResizeTo(42, 21, false);
            }

            // Images that are not serialized are not restored, so they must be rebuilt from the
            // type for both new and streamed symbols.
            if (!SerializeImage)
            {
                SetImagesFromType(false);
            }
        }

        private void SetImagesFromType(bool invalidate)
        {
            if (_ButtonOnOffType == ButtonOnOffTypes.CheckBox)
            {
                SetDefaultWindowsImages(14);
            }
            else if (_ButtonOnOffType == ButtonOnOffTypes.Lamp)
            {
                // The lamp is red while unchecked and lime while checked.
                SetImage(GraphicPaint.CreatePaintLamp(8, Brushes.Red, Pens.Black), SerializeImage);
                SetImageChecked(GraphicPaint.CreatePaintLamp(8, Brushes.Lime, Pens.Black), SerializeImage);
            }
            else
            {
                // Any other type, including None, clears both images.
                SetImage(null, SerializeImage);
                SetImageChecked(null, SerializeImage);
            }
            Invalidate();
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsgPropGetComplete:
                    {
                        // The base fills the bag first, so Checked is removed only after it was
                        // added, and Image Type is appended with CheckBox as its default.
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> tPropBag = (SMsgType<ExpandablePropertyBag>)param;
                        tPropBag.Value.Remove(SymbolLib.Resources.Strings.Checked);
                        tPropBag.Value.Properties.Add(new PropBag.PropertySpec("Image Type", typeof(SSymbolButtonOnOff.ButtonOnOffTypes), "", "Show Type", SSymbolButtonOnOff.ButtonOnOffTypes.CheckBox));
                    }
                    break;

                case SMsgPropGetValue:
                    {
                        base.Msg(msg, param);
                        SMsgProperty tPropValue = (SMsgProperty)param;
                        // Only Image Type is read here; all other names are answered by the base,
                        // while this case still returns 0.
                        if (tPropValue.Name == "Image Type")
                        {
                            tPropValue.Value = ButtonOnOffType;
                        }
                    }
                    break;

                case SMsgPropSetValue:
                    {
                        ret = base.Msg(msg, param);
                        SMsgProperty tPropValue = (SMsgProperty)param;
                        if (tPropValue.Name == "Image Type")
                        {
                            // Assigning through the property means images are rebuilt only when
                            // the type really changes.
                            ButtonOnOffType = (SSymbolButtonOnOff.ButtonOnOffTypes)tPropValue.Value;
                        }
                    }
                    break;

                default:
                    {
                        ret = base.Msg(msg, param);
                    }
                    break;
            }
            return ret;
        }
    }
}
