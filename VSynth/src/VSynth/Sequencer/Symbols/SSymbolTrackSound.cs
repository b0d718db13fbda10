/*
 * Builds one sequencer track row: a dark gray rectangle holding a small image button with a green
 * LED at the left and a text button labeled "Soundname" beside it. Create lays out both children
 * only when the symbol is not being built from a stream, but it always attaches the sound button's
 * callback. A button message from the sound button opens a new floating sound-settings form at the
 * cursor. Msg reports the row's fixed size to the layout and passes every other message to the
 * base.
 */
using System.Drawing;
using System.Windows.Forms;

using SymbolLib;

using VSynth.Sound;

using VSynth.Properties;

namespace VSynth.Sequencer.Symbols
{
    public class SSymbolTrackSound : SSymbolGroupRect
    {

        /// <summary>
        /// Write-only slot for the track's sound; the setter stores a new value only when it
        /// differs, and nothing else in this class reads it.
        /// </summary>
        private ISound _Sound;
        public ISound Sound
        {
            set
            {
                if (_Sound != value)
                {
                    _Sound = value;
                }
            }
        }

        private SSymbolButtonImage MuteButton;
        private SSymbolButton SoundButton;

        public SSymbolTrackSound() : base()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // When stream is true the children are not created here, so SoundButton must already
            // be set before the subscription below runs, or that line throws.
            if (!stream)
            {
                Rect.Rectangle.Size = base.DefaultSize;
                BackColor.Color = Color.DarkGray;

                MuteButton = new SSymbolButtonImage();
                MuteButton.Create(false);
                MuteButton.Padding.Padding.All = 2;
                MuteButton.SetImage(Properties.Resources.ledGreenImage, false);
                MuteButton.PropTopLeftColor = Color.DimGray;
                MuteButton.PropBottomRightColor = Color.DimGray;
                // Mute button spans x 2 to 22 and y 2 to 21; the sound button spans x 24 to 104
                // and y 3 to 21, leaving a 2 px gap between them.
                MuteButton.MoveTo(2, 2, false);
                MuteButton.ResizeTo(20, 19, false);
                AddSymbol(MuteButton);

                SoundButton = new SSymbolButton();
                SoundButton.Create(false);
                SoundButton.TextFormat.Trimming = StringTrimming.EllipsisCharacter;
                SoundButton.ThickOutline = 1;
                SoundButton.PropBackColor = Color.LightGray;
                SoundButton.Text = "Soundname";
                SoundButton.ResizeTo(80, 18, false);
                SoundButton.MoveTo(24, 3, false);
                AddSymbol(SoundButton);
            }
            // This line sits outside the if so that the handler is attached on both the fresh and
            // the streamed path.
            SoundButton.OnMsgCallback += new SSymbol.MsgCallback(MsgSoundButton);
        }

        /// <summary>
        /// The return value is 0 whether or not the message is handled.
        /// </summary>
        private int MsgSoundButton(SSymbol sender, int msg, object param)
        {
            switch (msg)
            {
                // Each SMsg.BUTTON opens another settings form at the mouse position.
                case SMsg.BUTTON:
                    {
                        Form f = new Form();
                        SoundSettingsControl c = new SoundSettingsControl();
                        c.CreateSoundSymbols();
                        f.Controls.Add(c);
                        f.Location = Cursor.Position;
                        f.Show();
                        break;
                    }
            }
            return 0;
        }

        public override int Msg(int msg, object param)
        {
            int iRet = 0;
            switch (msg)
            {
                // MINIMUM_SIZE and DEFAULT_SIZE both report a fixed 108x24 size and return 1;
                // every other message goes to the base. Width: sound button ends at 24 + 80 =
                // 104, plus 4 px margin = 108. Height: both buttons end at 21, leaving 3 px below.
                case SMsg.MINIMUM_SIZE:
                case SMsg.DEFAULT_SIZE:
                    {
                        SMsgSize MsgParam = (SMsgSize)param;
                        MsgParam.Size = new Size(108, 24);
                        iRet = 1;
                        break;
                    }
                default:
                    iRet = base.Msg(msg, param);
                    break;
            }
            return iRet;
        }
    }
}
