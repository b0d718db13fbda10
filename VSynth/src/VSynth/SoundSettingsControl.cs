/*
 * Builds a settings strip of drawn symbols for a sound: mute, volume fader, voice count, tune,
 * MIDI channel, presets and a few mode buttons. Four public layout methods each place a different
 * set of these symbols from left to right. Every symbol comes from a factory helper that registers
 * it with SymbolManager, and the next x position is taken from the right edge of the symbol or
 * separator placed before it. The tune and MIDI channel buttons open a ContextMenuStrip built from
 * the bracketed value in the button's own text, and a chosen entry is passed to the TuneChange,
 * MidiChannelChange or MidiOutChannelChange callback. The public symbol fields stay null until a
 * layout method creates them, and which of them exist depends on the layout that was called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using SymbolLib;
using Utilities;
using VSynth.Sound;
using System.Drawing.Drawing2D;

using Devices;

namespace VSynth
{
    /// <summary>
    /// An empty designer category stops Visual Studio from opening this class in the form designer.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class SoundSettingsControl : SymbolPanel
    {
        /// <summary>
        /// Top offset of the first row; CreateGlobalMultiSoundSymbols shifts it down by 1 and puts
        /// its second row at y1 + 24.
        /// </summary>
        const int y1 = 2;
        /// <summary>
        /// Left margin where the mute button, the first symbol of every layout, is placed.
        /// </summary>
        const int xStart = 5;

        /// <summary>
        /// Created by all four layout methods, so it is the one symbol every layout has.
        /// </summary>
        public SSymbolButtonImage MuteButton;

        /// <summary>
        /// Only CreateVolume with createButton true sets this, which happens in CreateSoundSymbols
        /// and CreateGlobalMultiSoundSymbols; in the other layouts it stays null.
        /// </summary>
        public SSymbolButton VolumeButton;
        /// <summary>
        /// Its value is shown with a percent sign, and ShowVolumeRangeDialog changes its Maximum.
        /// </summary>
        public SSymbolTextController VolumeFader;

        public SSymbolText VoicesLabel;
        /// <summary>
        /// Filled with 1 to 48 entries, or 1 to 32 in the MIDI layout; CreateMultiSoundSymbols does
        /// not create it.
        /// </summary>
        public SSymbolComboBox VoicesCount;

        /// <summary>
        /// Its Tag doubles as a flag that is non-null while its tune menu is marked open.
        /// </summary>
        public SSymbolButtonImage TuneButton;
        /// <summary>
        /// The minus and plus buttons exist only in CreateGlobalMultiSoundSymbols, which calls
        /// CreateTune with buttons.
        /// </summary>
        public SSymbolButtonEnabled TuneButtonMinus;
        public SSymbolButtonEnabled TuneButtonPlus;
        /// <summary>
        /// Not created in CreateMidiSoundSymbols, which places only the tune button.
        /// </summary>
        public SSymbolTextController TuneFader;
        /// <summary>
        /// Called with a value from -12 to 12 when a tune menu entry is chosen; while it is null,
        /// the choice is dropped.
        /// </summary>
        public Action<int> TuneChange = null;


        /// <summary>
        /// Created in every layout except CreateMultiSoundSymbols; its text must keep the "[n]"
        /// form that the click handler parses.
        /// </summary>
        public SSymbolButtonImage MidiChannelButton;
        /// <summary>
        /// Receives the zero-based channel, 0 to 15, which is one less than the number shown.
        /// </summary>
        public Action<int> MidiChannelChange = null;

        /// <summary>
        /// Only CreateMidiSoundSymbols creates this list, so FillMidiOutSelection needs that
        /// layout.
        /// </summary>
        public SSymbolComboBox MidiOutSelection;
        public SSymbolButtonImage MidiOutChannelButton;
        /// <summary>
        /// Raised for a choice made in any channel menu whose strip is not owned by
        /// MidiChannelButton, which covers MidiOutChannelButton's menu.
        /// </summary>
        public Action<int> MidiOutChannelChange = null;

        /// <summary>
        /// Only CreateSoundSymbols creates the reset button.
        /// </summary>
        public SSymbolButton ResetButton;

        public SSymbolButtonImage PresetButton;
        /// <summary>
        /// Items carry the index of their entry in Presets.PresetList in Tag, which
        /// GetPresetIndexFromPreset relies on.
        /// </summary>
        public SSymbolComboBox PresetSelection;

        /// <summary>
        /// Created by CreateGlobalMultiSoundSymbols and CreateMidiSoundSymbols.
        /// </summary>
        public SSymbolButtonImage KeyboardButton;

        /// <summary>
        /// EditMode and ShowStructureButton exist only after CreateSoundSymbols.
        /// </summary>
        public SSymbolButtonImage EditMode;
        public SSymbolButtonImage ShowStructureButton;

        /// <summary>
        /// The instance colors copy these statics when the control is constructed, so changing a
        /// static later leaves existing controls unchanged.
        /// </summary>
        public static Color DefBackColor = Color.Gray;
        public static Color DefFrontColor = Color.Black;

        /// <summary>
        /// PaintBackground blends from backColor at the top to frontColor at the bottom.
        /// </summary>
        public Color backColor = DefBackColor;
        public Color frontColor = DefFrontColor;




        // --------------------------------------------------------------------

        public SoundSettingsControl()
        {
        }

        // --------------------------------------------------------------------

        // SSymbolButton not enabled deactivate Msg
        public class SSymbolButtonEnabled : SSymbolButton
        {
            /// <summary>
            /// Keeps its own enabled state and answers the enable messages itself, passing every
            /// other message on to SSymbolButton.
            /// </summary>
            public override int Msg(int msg, object param)
            {
                // rVal stays 0 for ENABLE and DISABLE, so those messages always report 0.
                int rVal = 0;
                switch (msg)
                {
                    // result Enabled value
                    case SMsg.ISENABLE:
                        // ISENABLE returns 0 while enabled and 1 while disabled.
                        rVal = _Enabled ? 0 : 1;
                        break;
                    // set Enable value true
                    case SMsg.ENABLE:
                        // ENABLE and DISABLE stop here and are not passed to base.Msg, so only
                        // this local flag changes.
                        _Enabled = true;
                        break;
                    // set Enable value false
                    case SMsg.DISABLE:
                        _Enabled = false;
                        break;
                    default:
                        // Any other message, such as a button press, takes the normal
                        // SSymbolButton path.
                        rVal = base.Msg(msg, param);
                        break;
                }
                return rVal;
            }
            /// <summary>
            /// Buttons start enabled until a DISABLE message arrives.
            /// </summary>
            private bool _Enabled = true;
        }

        /// <summary>
        /// The overlay is painted after the base paint, so it covers all symbols when the panel is
        /// disabled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first so the grey overlay below is drawn on top of it.
            base.OnPaint(e);
            // Draw a semi-transparent overlay when disabled
            if (!Enabled)
            {
                // Alpha 192 of 255 lets about a quarter of the content show through the grey.
                using (Brush b = new SolidBrush(Color.FromArgb(192, 128, 128, 128)))
                {
                    e.Graphics.FillRectangle(b, ClientRectangle);
                }
            }
        }


        // --------------------------------------------------------------------

        protected override void PaintBackground(PaintEventArgs e)
        {
            // The gradient runs top to bottom from backColor to frontColor across the whole client
            // area.
            using (Brush b = new LinearGradientBrush(ClientRectangle, 
                backColor, frontColor, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(b, ClientRectangle);
                }
        }

        // --------------------------------------------------------------------

        SSymbolTextController CreateFader()
        {
            // Each fader shows progress and a vertical gradient in white text; callers only change
            // its range and format.
            SSymbolTextController fader = new SSymbolTextController();
            fader.Create(false);
            fader.ShowProgress = true;
            fader.ShowGradient = true;
            fader.GradientMode = LinearGradientMode.Vertical;
            fader.PropFontColor = Color.White;
            fader.PropProgressColor = Color.DarkGray;
            // The volume fader shows whole numbers with a percent sign; CreateTune replaces this
            // format for the tune fader.
            fader.ValueMinMaxRange.StringFormat = "{0:0}%";
            fader.ValueMinMaxRange.VisibleShow = true;

            // Each factory registers its symbol with SymbolManager before returning, so callers
            // only move, size and label it.
            SymbolManager.AddSymbol(fader);
            return fader;
        }

        // --------------------------------------------------------------------

        SSymbolText CreateText()
        {
            SSymbolText textSymbol = new SSymbolText();
            textSymbol.Create(false);
            textSymbol.PropFontColor = Color.White;
            // An outline of 0 draws the label without a frame.
            textSymbol.ThickOutline = 0;
            textSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            SymbolManager.AddSymbol(textSymbol);
            return textSymbol;
        }

        // --------------------------------------------------------------------

        SSymbolButton CreateButton()
        {
            // Plain text button with a white frame and a dim grey to black vertical gradient.
            SSymbolButton button = new SSymbolButton();
            button.Create(false);
            button.ThickOutline = 1;
            button.PropTopLeftColor = Color.White;
            button.PropBottomRightColor = Color.White;
            button.PropBackColor = Color.DimGray;
            button.PropFrontColor = Color.Black;
            button.GradientMode = LinearGradientMode.Vertical;
            button.ShowGradient = true;
            button.PropFontColor = Color.White;

            SymbolManager.AddSymbol(button);
            return button;
        }

        // --------------------------------------------------------------------

        SSymbolButtonEnabled CreateButtonPlusMinus()
        {
            // Same look as CreateButton, but the SSymbolButtonEnabled type handles ENABLE and
            // DISABLE itself, which the tune plus and minus buttons use.
            SSymbolButtonEnabled pmButton = new SSymbolButtonEnabled();
            pmButton.Create(false);
            pmButton.ThickOutline = 1;
            pmButton.PropTopLeftColor = Color.White;
            pmButton.PropBottomRightColor = Color.White;
            pmButton.PropBackColor = Color.DimGray;
            pmButton.PropFrontColor = Color.Black;
            pmButton.GradientMode = LinearGradientMode.Vertical;
            pmButton.ShowGradient = true;
            pmButton.PropFontColor = Color.White;

            SymbolManager.AddSymbol(pmButton);
            return pmButton;
        }

        // --------------------------------------------------------------------

        SSymbolComboBox CreateComboBox()
        {
            SSymbolComboBox comboBox = new SSymbolComboBox();
            comboBox.Create(false);
            // With AutoSize off, the ResizeTo calls of the layout methods set the final size.
            comboBox.AutoSize = false;

            // configure textbox
            SSymbolText textBox = comboBox.TextBox;
            textBox.PropTopLeftColor = Color.White;
            textBox.PropBottomRightColor = Color.White;
            textBox.PropBackColor = Color.LightGray;
            textBox.ShowGradient = false;
            // A bold copy of the current text box font replaces it.
            textBox.Font.Font = new System.Drawing.Font(textBox.Font.Font, FontStyle.Bold);
            textBox.Padding.Padding.Left = 1;

            // configure button
            SSymbolRectFrame btn = comboBox.Button;
            // The drop-down button of each combo box is given a 16 by 8 size.
            btn.ResizeTo(16, 8, false);
            btn.PropTopLeftColor = Color.White;
            btn.PropBottomRightColor = Color.White;
            btn.PropFrontColor = Color.DimGray;

            SymbolManager.AddSymbol(comboBox);
            return comboBox;
        }

        // --------------------------------------------------------------------

        public void SetStatiComboBox(SSymbolComboBox comboBox, bool active)
        {
            SSymbolText textBox = comboBox.TextBox;
            // Only the frame colors change: white marks an active box and red an inactive one, and
            // text and background stay the same.
            Color color = active ? Color.White : Color.Red;
            textBox.PropTopLeftColor = color;
            textBox.PropBottomRightColor = color;

            SSymbolRectFrame btn = comboBox.Button;
            btn.PropTopLeftColor = color;
            btn.PropBottomRightColor = color;
        }

        // --------------------------------------------------------------------

        SSymbolLine CreateSeparator(int x, int y)
        {
            SSymbolLine line = new SSymbolLine();
            line.Create(false);
            line.PropLineColor = Color.Gray;
            // The line is registered before its end points are set, the reverse of the order other
            // factories use for position.
            SymbolManager.AddSymbol(line);
            // The line is drawn 16 pixels high, from y + 2 to y + 18, inside the 19 to 21 pixel
            // tall controls.
            line.SetStartEnd(x, y+2, x, y + 18);
            return line;
        }

        // --------------------------------------------------------------------

        SSymbolLine CreateSeparator(SSymbol beforeSymbol, int y)
        {
            // Places the separator 7 pixels right of the given symbol; the next control then
            // usually adds another 7, which keeps the spacing even.
            return (CreateSeparator(beforeSymbol.GetRect.Right + 7, y));
        }


        // --------------------------------------------------------------------

        SSymbolButtonImage CreateButtonImage(bool hasBackground)
        {
            SSymbolButtonImage button = new SSymbolButtonImage();
            button.Create(false);
            SymbolManager.AddSymbol(button);
            button.ThickOutline = 1;
            button.PropTopLeftColor = Color.White;
            button.PropBottomRightColor = Color.White;
            // Mute and keyboard buttons pass false and keep the symbol's default background, to
            // which their callers add their own colors.
            if (hasBackground)
            {
                button.PropBackColor = Color.DimGray;
                button.PropFrontColor = Color.Black;
                button.GradientMode = LinearGradientMode.Vertical;
                button.ShowGradient = true;
            }
            button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button.PropFontColor = Color.White;

            return button;
        }

        // --------------------------------------------------------------------

        void CreateMuteButton(int x, int y)
        {
            // A 20 by 19 image button with a dim grey frame, placed 1 pixel below the row top like
            // the other 19 pixel controls.
            MuteButton = CreateButtonImage(false);
            MuteButton.Padding.Padding.All = 2;
            MuteButton.PropTopLeftColor = Color.DimGray;
            MuteButton.PropBottomRightColor = Color.DimGray;
            MuteButton.MoveTo(x, y + 1, false);
            MuteButton.ResizeTo(20, 19, false);
        }

        // --------------------------------------------------------------------

        void CreateVolume(int x, int y, bool createButton)
        {
            // With the button, it starts 7 pixels right of x and is 50 wide, so the fader starts
            // at x + 61; the label variant sizes itself to its text instead.
            if (createButton)
            {
                VolumeButton = CreateButton();
                VolumeButton.Text = "Volume";
                VolumeButton.MoveTo(x + 7, y + 1, false);
                VolumeButton.ResizeTo(50, 19, false);
                x = VolumeButton.GetRect.Right;
            }
            else
            {
                SSymbolText volumeText = CreateText();
                volumeText.Text = "Volume:";
                volumeText.MoveTo(x + 7, y, false);
                // The label gets its default text width plus 2 and the full 21 pixel row height.
                volumeText.ResizeTo(volumeText.DefaultSize.Width + 2, 21, false);
                x = volumeText.GetRect.Right;
            }

            VolumeFader = CreateFader();
            VolumeFader.MoveTo(x + 4, y + 1, false);
            VolumeFader.ResizeTo(90, 19, false);
        }

        // --------------------------------------------------------------------

        void CreateVoice(int x, int y, int voices)
        {
            // The label is fixed at 44 pixels and the combo box follows it with no gap.
            VoicesLabel = CreateText();
            VoicesLabel.Text = "Voices";
            VoicesLabel.MoveTo(x + 7, y, false);
            VoicesLabel.ResizeTo(44, 21, false);
            x = VoicesLabel.GetRect.Right;

            VoicesCount = CreateComboBox();
            // The voice count box has its context menu turned off.
            VoicesCount.ShowContextMenu = false;
            VoicesCount.MoveTo(x, y + 1, false);
            VoicesCount.ResizeTo(40, 19, false);

            // Entries run from 1 up to voices inclusive; a voices value below 1 leaves the list
            // empty.
            for (int i = 1; i <= voices; i++)
            {
                SSymbolListBoxDefaultItem voice = new SSymbolListBoxDefaultItem();
                voice.Text = i.ToString();
                voice.Create(false);
                VoicesCount.AddItem(voice);
            }
        }

        // --------------------------------------------------------------------

        void CreateVoice(int x, int y)
        {
            // The standard voice list offers 1 to 48 voices.
            CreateVoice(x, y, 48);
        }

        // --------------------------------------------------------------------

        SSymbolButtonImage CreateTuneButton(int x, int y)
        {
            TuneButton = CreateButtonImage(true);
            // The drop-down arrow image sits at the right of the button, next to the "Tune [n]"
            // text.
            TuneButton.SetImage(GraphicPaint.CreateDropDownButton(new Size(7, 4), Color.White), false);
            TuneButton.ImageAlign = ContentAlignment.MiddleRight;
            // The button text must be set before the menu is first opened, because the click
            // handler parses the bracketed value from it.
            SetTuneButtonText(0);
            TuneButton.MoveTo(x + 7, y + 1, false);
            TuneButton.ResizeTo(72, 19, false);
            // Clicks reach labelTune_Click through the symbol message callback, not a WinForms
            // event.
            TuneButton.OnMsgCallback += new SSymbol.MsgCallback(labelTune_Click);

            return TuneButton;
        }


        void CreateTune(int x, int y, bool withButtons)
        {
            // tune symbols
            if (withButtons)
            {
                // With buttons the row is minus at x + 7 to x + 22, the label at x + 24 to x + 54
                // and plus at x + 56 to x + 71, so the fader starts at x + 75.
                TuneButtonMinus = CreateButtonPlusMinus();
                TuneButtonMinus.Text = "-";
                TuneButtonMinus.Padding.Padding.Bottom = 1;
                TuneButtonMinus.MoveTo(x + 7, y + 3, false);
                TuneButtonMinus.ResizeTo(15, 15, false);
                SSymbolText tuneText = CreateText();
                tuneText.Text = "Tune";
                tuneText.MoveTo(TuneButtonMinus.GetRect.Right + 2, y, false);
                tuneText.ResizeTo(30, 21, false);
                TuneButtonPlus = CreateButtonPlusMinus();
                TuneButtonPlus.Text = "+";
                TuneButtonPlus.MoveTo(tuneText.GetRect.Right + 2, y + 3, false);
                TuneButtonPlus.ResizeTo(15, 15, false);
                x = TuneButtonPlus.GetRect.Right;
            }
            else
            {
                // Without buttons the drop-down tune button of 72 pixels sits in their place.
                x = CreateTuneButton(x, y).GetRect.Right;
            }

            TuneFader = CreateFader();
            // The tune fader shows plain numbers without the percent sign used by the volume
            // fader.
            TuneFader.ValueMinMaxRange.StringFormat = "{0:0}";
            // The shown scale runs from -100 to 100 and is set apart from the stored Minimum of
            // -1.
            TuneFader.ValueMinMaxRange.Minimum = -1;
            TuneFader.ValueMinMaxRange.VisibleMinimum = -100;
            TuneFader.ValueMinMaxRange.VisibleMaximum = 100;
            TuneFader.MoveTo(x + 4, y + 1, false);
            TuneFader.ResizeTo(90, 19, false);
        }


        // --------------------------------------------------------------------


        void CreatePreset(int x, int y, bool createButton)
        {
            if (createButton)
            {
                // With a button, the caller's x is used as it is, because the callers already pass
                // an aligned position.
                PresetButton = CreateButtonImage(true);
                PresetButton.Text = "Preset";
                PresetButton.ToolTipText = "Edit Preset";
                PresetButton.SetImage(Properties.Resources.pinUnSetImage, false);
                PresetButton.Padding.Padding.All = 1;
                PresetButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                PresetButton.MoveTo(x, y + 1, false);
                // The width follows the text and image, plus 3 pixels.
                PresetButton.ResizeTo(PresetButton.DefaultSize.Width + 3, 19, false);

                x = PresetButton.GetRect.Right;
            }
            else
            {
                SSymbolText presetText = CreateText();
                presetText.Text = "Preset:";
                presetText.MoveTo(x + 7, y, false);
                presetText.ResizeTo(presetText.DefaultSize.Width + 2, 21, false);
                x = presetText.GetRect.Right;
            }

            // The preset list always starts 4 pixels right of its button or label and is 160 wide.
            PresetSelection = CreateComboBox();
            PresetSelection.MoveTo(x + 4, y + 1, false);
            PresetSelection.ResizeTo(160, 19, false);
        }

        // --------------------------------------------------------------------

        void CreateMidiChannel(int x, int y)
        {
            // Built like the tune button: a drop-down arrow on the right and text that holds the
            // current channel in brackets.
            MidiChannelButton = CreateButtonImage(true);
            MidiChannelButton.SetImage(GraphicPaint.CreateDropDownButton(new Size(7, 4), Color.White), false);
            MidiChannelButton.ImageAlign = ContentAlignment.MiddleRight;
            // Sets the "[n]" text the click handler depends on, starting at channel 1.
            SetMidiChannelButtonText(0);
            MidiChannelButton.MoveTo(x + 7, y + 1, false);
            // At 85 pixels wide the channel menu becomes 51 pixels wide.
            MidiChannelButton.ResizeTo(85, 19, false);

            // midiChannelButton_Click is also attached to MidiOutChannelButton in the MIDI layout.
            MidiChannelButton.OnMsgCallback += new SSymbol.MsgCallback(midiChannelButton_Click);
        }

        // --------------------------------------------------------------------

        void CreateKeyboardButton(int x, int y)
        {
            // The keyboard button has no gradient background from the factory and sets its own
            // dark slate colors.
            KeyboardButton = CreateButtonImage(false);
            KeyboardButton.SetImage(Properties.Resources.MIDIImage, false);
            KeyboardButton.Padding.Padding.All = 2;
            KeyboardButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            KeyboardButton.Text = "Keyboard";
            KeyboardButton.PropTopLeftColor = Color.Gray;
            KeyboardButton.PropBottomRightColor = Color.Gray;
            KeyboardButton.PropBackColor = Color.DarkSlateGray;
            KeyboardButton.PropFrontColor = Color.Black;
            KeyboardButton.GradientMode = LinearGradientMode.Vertical;
            // This button is offset 9 pixels, not 7, from x.
            KeyboardButton.MoveTo(x + 9, y + 1, false);
            KeyboardButton.ResizeTo(76, 19, false);
        }

        // --------------------------------------------------------------------

        void CreateMidiOut(int x, int y)
        {
            // The label is 52 pixels wide and the device list follows with no gap, 140 pixels
            // wide.
            SSymbolText midiOutText = CreateText();
            midiOutText.Text = "MIDI Out";
            midiOutText.MoveTo(x + 7, y, false);
            midiOutText.ResizeTo(52, 21, false);
            x = midiOutText.GetRect.Right;

            MidiOutSelection = CreateComboBox();
            
            MidiOutSelection.MoveTo(x, y + 1, false);
            MidiOutSelection.ResizeTo(140, 19, false);
        }

        // --------------------------------------------------------------------

        public bool ShowVolumeRangeDialog(ref double range)
        {
            // The old range is kept so the fader value can be rescaled by the ratio of new to old.
            double lastRange = range;

            // The range is shown to the user as a rounded whole percentage, for example 1.25
            // becomes 125.
            VolumeRangeUserControl volumeControl = new VolumeRangeUserControl((int) Math.Round(lastRange * 100));
            
            // The range control is shown inside a generic form host as a modal dialog.
            FormUserControl form = new FormUserControl(volumeControl);
            form.StartPosition = FormStartPosition.Manual;
            // The dialog opens just below and to the right of the volume button's lower left
            // corner; VolumeButton must exist, so this works only in layouts built with the volume
            // button.
            Utilities.Forms.SetFormPositionFromCursor(form,
                PointToScreen(new Point(VolumeButton.GetRect.Left + 5, VolumeButton.GetRect.Bottom + 10)));

            // The result is true only when the dialog closed with OK; only then are the range and
            // fader updated.
            bool canceled = form.ShowDialog(this) == DialogResult.OK;
            if (canceled)
            {
                // The old value is read before Maximum changes, because the rescale below must
                // start from the value under the old range.
                double value = VolumeFader.ValueMinMaxRange.Value;
                // The dialog works in whole percent, so the range is divided by 100; a dialog
                // value of 150 gives a range of 1.5.
                range = volumeControl.GetIntValue() / 100d;
                VolumeFader.ValueMinMaxRange.Maximum = range;
                // The fader value is rescaled so it keeps the same share of the range; with value
                // 0.5, old range 1.0 and new range 2.0 it becomes 1.0.
                VolumeFader.ValueMinMaxRange.Value = value * (range / lastRange);
            }
            return canceled;
        }

        // --------------------------------------------------------------------

        int midiChannelButton_Click(SSymbol sender, int msg, object param)
        {
            // Only SMsg.BUTTON is handled; all messages return 0.
            if (msg == SMsg.BUTTON)
            {
                // The sender decides which button's text is parsed and is stored on the menu,
                // since this handler serves both channel buttons.
                SSymbolButtonImage button = sender as SSymbolButtonImage;
                // Tag acts as an open flag: a second click while the menu is marked open only
                // clears the flag instead of opening another menu.
                if (button.Tag != null)
                {
                    button.Tag = null;
                }
                else
                {
                    Rectangle rect = button.GetRect;

                    // A new menu is built on each opening; its Tag is set to the clicked button
                    // next, so the item handler can tell input from output.
                    ContextMenuStrip channelItems = new ContextMenuStrip();
                    // for toolstrip
                    channelItems.Tag = sender;

                    // fill context menu channel with entries
                    for (int channel = 0; channel < 16; channel++)
                    {
                        // current index
                        string current = button.Text.Substring(button.Text.IndexOf("[") + 1);
                        // For "Midi Ch. [3]" this yields "3"; without a "]" after the "["
                        // Substring throws, so the button text must keep the bracket form.
                        current = current.Substring(0, current.IndexOf("]"));
                        // new index
                        string newIndex = (channel + 1).ToString();
                        // String comparison against the one-based text, so "3" marks the entry
                        // whose Tag is 2.
                        bool same = newIndex == current;
                        // add
                        ToolStripItem channelEntry = channelItems.Items.Add(newIndex);

                        if (same) 
                            channelEntry.Font = new Font(channelEntry.Font, FontStyle.Underline | FontStyle.Bold);
                        // The entry carries the zero-based channel, while its text shows channel +
                        // 1, so channel 0 appears as "1".
                        channelEntry.Tag = channel;
                        // The current channel is shown bold and underlined but disabled, so
                        // choosing it again raises no change.
                        channelEntry.Enabled = !same;
                        channelEntry.TextAlign = ContentAlignment.MiddleRight;
                        // Every entry, whichever channel it is, goes to
                        // midiChannelButtonItem_Click.
                        channelEntry.Click += new EventHandler(midiChannelButtonItem_Click);
                    }

                    // set width of context menu smaller than button
                    channelItems.AutoSize = false;
                    // AutoSize must be off, or the Width set below would not stay fixed.
                    channelItems.ShowImageMargin = false;
                    // The menu is three fifths of the button width and right aligned to it; for an
                    // 85 pixel button it is 51 pixels wide and starts 51 pixels left of the right
                    // edge.
                    int width = rect.Width * 3 / 5;
                    channelItems.Width = width;
                    // The point is in panel coordinates and is turned into screen coordinates for
                    // Show.
                    channelItems.Show(PointToScreen(new Point(rect.Right - width, rect.Bottom)));

                    // Marks the menu as open; midiChannelButtonItem_Click clears this flag once an
                    // entry is chosen.
                    button.Tag = true;
                }
            }
            return 0;
        }

        // --------------------------------------------------------------------

        void midiChannelButtonItem_Click(object sender, EventArgs e)
        {
            // item.Owner is the ContextMenuStrip built in midiChannelButton_Click, whose Tag holds
            // the button that opened it.
            ToolStripItem item = sender as ToolStripItem;
            ToolStrip itemStrip = item.Owner;
            SSymbol ssymbol = itemStrip.Tag as SSymbol;
            // The Tag was boxed as an int, so this unboxes the zero-based channel.
            int channel = (int) item.Tag;
            // Any strip not owned by MidiChannelButton is treated as the output channel menu.
            if (ssymbol == MidiChannelButton)
            {
                if (MidiChannelChange != null)
                    MidiChannelChange(channel);
            }
            else
                if (MidiOutChannelChange != null)
                    MidiOutChannelChange(channel);
            // set inactive again
            if (ssymbol != null)
                ssymbol.Tag = null;
        }

        // --------------------------------------------------------------------

        public void SetMidiChannelButtonText(int channel)
        {
            // Takes the zero-based channel and shows it one-based, so 0 gives "Midi Ch. [1]"; the
            // brackets are what the click handler parses.
            MidiChannelButton.Text = "Midi Ch. [" + (channel + 1).ToString() + "]";
            // Invalidate redraws the symbol with the new text.
            MidiChannelButton.Invalidate();
        }

        // --------------------------------------------------------------------

        public void SetMidiOutChannelButtonText(int channel)
        {
            // Same bracket format as the input button, so the shared click handler can parse it; 0
            // gives "Ch. [1]".
            MidiOutChannelButton.Text = "Ch. [" + (channel + 1).ToString() + "]";
            MidiOutChannelButton.Invalidate();
        }

        // --------------------------------------------------------------------

        public void FillMidiOutSelection(string select, Dictionary<string, MidiOutDeviceInfo> items)
        {
            // The old entries are dropped and the list is rebuilt in the dictionary's enumeration
            // order, one entry per key.
            MidiOutSelection.Items.Clear();
            SSymbol itemSSymbol = null;
            foreach (KeyValuePair<string, MidiOutDeviceInfo> item in items)
            {
                SSymbolListBoxDefaultItem symbolItem = new SSymbolListBoxDefaultItem();
                symbolItem.Text = item.Key;
                symbolItem.Create(false);
                MidiOutSelection.AddItem(symbolItem);
                // If no key equals select, itemSSymbol stays null and the list ends with no
                // selection.
                if (item.Key == select)
                    itemSSymbol = symbolItem;
            }
            MidiOutSelection.SelectedItem = itemSSymbol;
        }

        // --------------------------------------------------------------------

        int labelTune_Click(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.BUTTON)
            {
                // A click while Tag is set only clears the flag, so every second click opens no
                // menu.
                if (TuneButton.Tag != null)
                {
                    TuneButton.Tag = null;
                }
                else
                {
                    Rectangle rect = TuneButton.GetRect;
                    // The tune menu is three quarters of the button width; for the 72 pixel button
                    // that is 54 pixels, right aligned under it.
                    int width = rect.Width * 3 / 4;

                    ContextMenuStrip tuneItems = new ContextMenuStrip();
                    // Offers 25 entries from -12 to +12; the upper bound 13 is exclusive.
                    for (int tune = -12; tune < 13; tune++)
                    {
                        // current tune
                        string current = TuneButton.Text.Substring(TuneButton.Text.IndexOf("[") + 1);
                        // For "Tune [-3]" this yields "-3"; the text must keep its brackets or
                        // Substring throws.
                        current = current.Substring(0, current.IndexOf("]"));
                        // new tune
                        string newTune = tune.ToString();
                        // The comparison is made before the "+" sign is added, because the button
                        // text holds the plain number, for example "Tune [3]" matches "3" rather
                        // than "+3".
                        bool same = newTune == current;
                        // enhance
                        if (tune > 0) newTune = "+" + newTune;
                        // add
                        ToolStripItem tuneEntry = tuneItems.Items.Add(newTune);

                        if (same) 
                            tuneEntry.Font = new Font(tuneEntry.Font, FontStyle.Underline | FontStyle.Bold);
                        // The Tag carries the int tune, not the "+" prefixed text.
                        tuneEntry.Tag = tune;
                        // The current tune is disabled so choosing it again raises no TuneChange.
                        tuneEntry.Enabled = !same;
                        tuneEntry.TextAlign = ContentAlignment.MiddleRight;
                        tuneEntry.Click += new EventHandler(buttonTuneItem_Click);
                    }

                    // set width of context menu smaller than button
                    tuneItems.AutoSize = false;
                    tuneItems.ShowImageMargin = false;
                    tuneItems.Width = width;
                    // The menu is right aligned under the button and opens at its bottom edge.
                    tuneItems.Show(PointToScreen(new Point(rect.Right - width, rect.Bottom)));

                    // Marks the tune menu as open; buttonTuneItem_Click clears it again.
                    TuneButton.Tag = true;
                }
            }
            // Always 0, whatever the message.
            return 0;
        }

        // --------------------------------------------------------------------

        void buttonTuneItem_Click(object sender, EventArgs e)
        {
            // Without a listener the item's value is not read, but the open flag below is still
            // cleared.
            if (TuneChange != null)
            {
                ToolStripItem item = sender as ToolStripItem;
                int tune = (int) item.Tag;
                TuneChange(tune);
            }
            // set inactive again
            TuneButton.Tag = null;
        }

        // --------------------------------------------------------------------

        public void SetTuneButtonText(int tune)
        {
            // The plain number without "+" is what labelTune_Click compares its entries against.
            TuneButton.Text = "Tune [" + tune.ToString() + "]";
            TuneButton.Invalidate();
        }

        // --------------------------------------------------------------------

        public void FillPreset(Presets presets)
        {
            // Null or empty entries in PresetList are skipped, but each item keeps its array index
            // in Tag; a list {"A", "", "C"} gives items A with Tag 0 and C with Tag 2.
            PresetSelection.Items.Clear();
            // The selection is reset before filling, so no stale index remains from the previous
            // list.
            PresetSelection.CheckSetSelectedIndex(-1, false);
            for (int i = 0; i < presets.PresetList.Length; i++)
            {
                string preset = presets.PresetList[i];
                if (!string.IsNullOrEmpty(preset))
                {
                    SSymbolListBoxDefaultItem item = new SSymbolListBoxDefaultItem();
                    item.Tag = i;
                    item.Text = preset;
                    item.Create(false);
                    PresetSelection.AddItem(item);
                }
            }
            PresetSelection.UpdateCurrentItem();
        }

        // --------------------------------------------------------------------

        public int GetPresetIndexFromPreset(int preset)
        {
            // Maps a preset number back to its list position; with the example above, preset 2
            // gives index 1 and preset 1 gives -1 because that slot was empty.
            for (int i = 0; i < PresetSelection.Items.Count; i++)
            {
                if ((int)PresetSelection.Items[i].Tag == preset)
                    return (i);
            }
            return (-1);
        }

        // --------------------------------------------------------------------

        public void CreateSoundSymbols()
        {
            // Builds the full two-row layout, with the second row at y 26. The order matters: each
            // call reads the right edge of the symbol placed before it, and the preset row needs
            // VolumeButton, so CreateVolume must run with a button first.
            int y2 = 26;
            int x, yPos;

            // start positions
            x = xStart;
            yPos = y1;

            CreateMuteButton(x, yPos);
            // The separator lies 7 pixels right of the mute button, and the volume button adds
            // another 7 pixels after it.
            x = CreateSeparator(MuteButton, yPos).GetRect.Right;

            CreateVolume(x, yPos, true);
            x = CreateSeparator(VolumeFader, yPos).GetRect.Right;

            CreateVoice(x, yPos);
            x = CreateSeparator(VoicesCount, yPos).GetRect.Right;

            // Passing false makes the tune control the drop-down TuneButton followed by the fader.
            CreateTune(x, yPos, false);
            x = CreateSeparator(TuneFader, yPos).GetRect.Right;

            CreateMidiChannel(x, yPos);

            // preset loader
            CreatePreset(VolumeButton.GetRect.Left, y2, true);
            // The second row follows the preset list, which starts under VolumeButton's left edge.
            x = CreateSeparator(PresetSelection, y2).GetRect.Right;

            // Reset button
            ResetButton = new SSymbolButton();
            // The reset button is built inline instead of through CreateButton, with a dark red
            // gradient and grey frame.
            ResetButton.Create(false);
            ResetButton.ThickOutline = 1;
            ResetButton.PropTopLeftColor = Color.Gray;
            ResetButton.PropBottomRightColor = Color.Gray;
            ResetButton.PropBackColor = Color.DarkRed;
            ResetButton.PropFrontColor = Color.Black;
            ResetButton.GradientMode = LinearGradientMode.Vertical;
            ResetButton.ShowGradient = true;
            ResetButton.PropFontColor = Color.White;
            ResetButton.Text = "Reset";
            ResetButton.ToolTipText = "Reset Sound";
            ResetButton.MoveTo(x + 7, y2 + 1, false);
            ResetButton.ResizeTo(50, 19, false);
            SymbolManager.AddSymbol(ResetButton);

            x = CreateSeparator(ResetButton, y2).GetRect.Right;

            EditMode = CreateButtonImage(true);
            EditMode.Padding.Padding.Top = 1;
            EditMode.Padding.Padding.Bottom = 1;
            EditMode.PropTopLeftColor = Color.LightGray;
            EditMode.PropBottomRightColor = Color.LightGray;
            EditMode.Text = "Edit Mode";
            EditMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // The underlined font is derived from the button's current PropFont.
            EditMode.Font.Font = new System.Drawing.Font(EditMode.PropFont, System.Drawing.FontStyle.Underline);
            EditMode.ToolTipText = "Enable/Lock Edit Mode (Ctrl+E)";
            EditMode.SetImage(Properties.Resources.configurationImage, false);
            EditMode.MoveTo(x + 7, y2 + 1, false);
            EditMode.ResizeTo(86, 19, false);

            x = CreateSeparator(EditMode, y2).GetRect.Right;

            // A small 20 by 19 image button ends the second row.
            ShowStructureButton = CreateButtonImage(true);
            ShowStructureButton.Padding.Padding.All = 1;
            ShowStructureButton.PropTopLeftColor = Color.DimGray;
            ShowStructureButton.PropBottomRightColor = Color.DimGray;
            ShowStructureButton.SetImage(Properties.Resources.macroSmallImage, false);
            ShowStructureButton.ToolTipText = "Show/Hide Structure";
            ShowStructureButton.MoveTo(x + 7, y2 + 1, false);
            ShowStructureButton.ResizeTo(20, 19, false);
        }

        // --------------------------------------------------------------------

        public void CreateGlobalMultiSoundSymbols()
        {
            // Like CreateSoundSymbols but shifted 1 pixel down, with plus and minus tune buttons,
            // a keyboard button, and no reset, edit or structure buttons.
            int x, yPos, y2;

            // start positions
            x = xStart;
            yPos = y1 + 1;
            y2 = y1 + 24;

            CreateMuteButton(x, yPos);
            x = CreateSeparator(MuteButton, yPos).GetRect.Right;

            CreateVolume(x, yPos, true);
            x = CreateSeparator(VolumeFader, yPos).GetRect.Right;

            CreateVoice(x, yPos);
            x = CreateSeparator(VoicesCount, yPos).GetRect.Right;

            // True gives the minus, label and plus row instead of the drop-down tune button, so
            // TuneButton stays null in this layout.
            CreateTune(x, yPos, true);
            x = CreateSeparator(TuneFader, yPos).GetRect.Right;

            CreateMidiChannel(x, yPos);

            // preset loader
            CreatePreset(VolumeButton.GetRect.Left, y2, true);
            // The separator sits 10 pixels right of the preset list and the keyboard button starts
            // at that same x, then adds its own 9 pixel offset.
            x = CreateSeparator(PresetSelection.GetRect.Right + 10, y2).GetRect.Right;

            // Uses the same x as the separator, and CreateKeyboardButton adds 9 pixels, so the
            // button starts 19 pixels right of the preset list.
            CreateKeyboardButton(PresetSelection.GetRect.Right + 10, y2);
        }

        // --------------------------------------------------------------------

        public void CreateMultiSoundSymbols()
        {
            // A single row of mute, volume label and fader, tune button and fader, and preset
            // label and list; there are no voices, MIDI channel or VolumeButton.
            int x, yPos;

            // start positions
            x = xStart;
            yPos = y1;

            CreateMuteButton(x, yPos);
            x = CreateSeparator(MuteButton, yPos).GetRect.Right;

            CreateVolume(x, yPos, false);
            x = CreateSeparator(VolumeFader, yPos).GetRect.Right;

            CreateTune(x, yPos, false);
            // The preset label follows the tune fader's separator, and CreatePreset adds its 7
            // pixel gap.
            x = CreateSeparator(TuneFader, yPos).GetRect.Right;

            // preset
            CreatePreset(x, yPos, false);
        }

        // --------------------------------------------------------------------

        public void CreateMidiSoundSymbols()
        {
            // The widest layout: a first row with a 32 voice list, a tune button without fader and
            // the MIDI channel, and a second row with presets, keyboard and MIDI output.
            int x, yPos, y2;

            // start positions
            x = xStart;
            yPos = y1;
            y2 = 26;

            CreateMuteButton(x, yPos);
            x = CreateSeparator(MuteButton, yPos).GetRect.Right;

            CreateVolume(x, yPos, false);
            x = CreateSeparator(VolumeFader, yPos).GetRect.Right;

            // This layout offers 1 to 32 voices instead of 48.
            CreateVoice(x, yPos, 32);
            x = CreateSeparator(VoicesCount, yPos).GetRect.Right;

            // Only the drop-down button is created, so TuneFader stays null here.
            CreateTuneButton(x, yPos);
            x = CreateSeparator(TuneButton, yPos).GetRect.Right;

            CreateMidiChannel(x, yPos);

            // The preset row starts 7 pixels right of the mute button because this layout has only
            // a volume label, not VolumeButton.
            CreatePreset(MuteButton.GetRect.Right + 7, y2, true);
            x = CreateSeparator(PresetSelection.GetRect.Right + 10, y2).GetRect.Right;

            CreateKeyboardButton(PresetSelection.GetRect.Right + 10, y2);
            // The MIDI out block starts after a separator 10 pixels right of the keyboard button.
            x = CreateSeparator(KeyboardButton.GetRect.Right + 10, y2).GetRect.Right;

            CreateMidiOut(x, y2);
            MidiOutChannelButton = CreateButtonImage(true);
            MidiOutChannelButton.SetImage(GraphicPaint.CreateDropDownButton(new Size(7, 4), Color.White), false);
            MidiOutChannelButton.ImageAlign = ContentAlignment.MiddleRight;
            // Sets the "[n]" text before the click handler is attached, since that handler parses
            // it.
            SetMidiOutChannelButtonText(0);
            // The channel button sits 7 pixels right of the device list.
            MidiOutChannelButton.MoveTo(MidiOutSelection.GetRect.Right + 7, y2 + 1, false);
            // At 64 pixels wide, its channel menu is 64 * 3 / 5 = 38 pixels after integer
            // division.
            MidiOutChannelButton.ResizeTo(64, 19, false);

            // Shares the input channel click handler; the item handler uses the strip's Tag to
            // send the choice to MidiOutChannelChange.
            MidiOutChannelButton.OnMsgCallback += new SSymbol.MsgCallback(midiChannelButton_Click);
        }
    }
}
