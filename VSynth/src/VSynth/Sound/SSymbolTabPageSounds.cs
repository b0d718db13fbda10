/*
 * Tab pages for sounds. Each page shows the sound's file name, with "*" added while it has unsaved
 * changes, and an icon that toggles mute on a left click. The abstract base reads its state
 * through four abstract properties and redraws in OnMuteChange and OnSoundTextChange. The
 * multi-sound page binds these properties to a MultiSoundModules and hooks both methods to its
 * change events.
 */
using SymbolLib;
using SymbolLib.Resources;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VSynth.Sound
{
    public abstract class SSymbolTabPageDefaultSounds : SSymbolTabPageImageClose
    {
        protected abstract bool Changed { get; }

        protected abstract bool Mute { get; set; }

        protected abstract string FileName { get; }

        protected abstract Image ImageSound { get; }

        public SSymbolTabPageDefaultSounds()
        {
            Create(false);
            Padding.Padding.Top += 1;
            HideUnselectedImage = false;
        }

        /// <summary>
        /// Applies the current mute state and file name directly, without waiting for an event;
        /// subclass constructors call it after subscribing.
        /// </summary>
        protected void Update()
        {
            OnMuteChange(null, Mute);
            OnSoundTextChange(null, FileName);
        }

        public void OnSoundTextChange(ISound sender, string fileName)
        {
            var text = Path.GetFileNameWithoutExtension(fileName);
            if (Changed)
                text += "*";
            SetProperty(Strings.Text, text, false);
        }

        protected void OnMuteChange(ISound sender, bool mute)
        {
            // The using disposes whatever ImageSound returns, so the property has to hand out a
            // new image on each read, as the multi-sound page does.
            using (Image image = ImageSound)
            {
                // The 17x17 bitmap holds the 16-pixel icon drawn at offset 1 inside a one-pixel
                // frame.
                var bitmap   = new Bitmap(16 + 1, 16 + 1);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    var rect = Rectangle.FromLTRB(0, 0, bitmap.Width, bitmap.Height);
                    // A muted sound gets only a silver outline; an active one gets a vertical
                    // gradient from the back colour to lime green under a yellow-green outline.
                    if (mute)
                        GraphicHelper.PaintOutline(graphics, Color.Silver, Color.Silver, rect, 1);

                    else
                    {
                        using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, PropBackColor, Color.LimeGreen, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                            graphics.FillRectangle(brush, rect);
                        GraphicHelper.PaintOutline(graphics, Color.YellowGreen, Color.Yellow, rect, 1);
                    }

                    graphics.DrawImage(image, 1, 1);
                }
                SetImage(bitmap);
            }
            Invalidate();
        }

        public override int Msg(int msg, object param)
        {
            var ret = 0;
            switch (msg)
            {
                // RESIZE reports 1 whatever the base returns.
                case SMsg.RESIZE:
                    base.Msg(msg, param);
                    ret = 1;
                    break;

                // A left click inside the icon area toggles Mute and is consumed; any other
                // mouse-up goes on to the base class.
                case SMsg.MOUSE_UP:
                    bool next = true;
                    var mouse = (SMsgMouse)param;
                    if (Image != null && mouse.Button == MouseButtons.Left)
                    {
                        var rect = GetRect;
                        var left = Padding.Padding.Left;
                        // The hit area spans the icon's width from the left padding and the full
                        // height of the page rectangle from the top padding.
                        var rectImage = Rectangle.FromLTRB(left, Padding.Padding.Top, left + Image.Image.Width, Padding.Padding.Top + rect.Height);
                        if (rectImage.Contains(mouse.RelativePoint))
                        {
                            Mute = !Mute;
                            next = false;
                        }
                    }

                    if (next)
                        ret = base.Msg(msg, param);

                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
    public class SSymbolTabPageMultiSound : SSymbolTabPageDefaultSounds
    {
        MultiSoundModules _MultiSoundModule;
        protected override bool Changed { get { return _MultiSoundModule.Changed;}   }
        protected override bool Mute
                {
                    get
                    { return _MultiSoundModule.Mute; }
                    set
                    { _MultiSoundModule.Mute = value; }
                }
        protected override string FileName { get{ return _MultiSoundModule.FileName;}}
        protected override Image ImageSound { get 
        { 
            // Paints a new 16-pixel image on each read, which OnMuteChange disposes after use.
            return Utilities.GraphicPaint.PaintMultiSound(16);
        }}

        /// <summary>
        /// Subscribes to the module's mute and file-name events before Update, so later changes
        /// redraw the tab.
        /// </summary>
        public SSymbolTabPageMultiSound(MultiSoundModules multiSoundModule)
        {
            _MultiSoundModule = multiSoundModule;
            _MultiSoundModule.OnMuteChange     += OnMuteChange;
            _MultiSoundModule.OnFileNameChange += OnSoundTextChange;
            Update();
        }
    }
}
