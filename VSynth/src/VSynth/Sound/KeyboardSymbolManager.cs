/*
 * Draws an on-screen piano keyboard and links it to MIDI in two directions. UpdateNotes rebuilds
 * one SSymbolNote per MIDI note of the current range whenever the range, key width or control size
 * changes, laying out white keys side by side with black keys overlapping their boundaries. Mouse
 * presses, slides and releases on the keys send note-on and note-off through MidiInMessage,
 * allowing one held note at a time. Incoming note messages go the other way through the public
 * NoteOnOff, which restyles the matching key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SymbolLib;
using MIDI;

namespace VSynth.Sound
{
	public class KeyboardSymbolManager : SymbolControlManager
	{
		public class SSymbolNote : SSymbolRectFrame
		{
			public int MidiNote;

			/// <summary>
			/// A pressed key gets a gradient with gray tones; a released key goes back to plain
			/// black or white depending on whether it is a halftone.
			/// </summary>
			public void UpdateNote(bool noteOn)
			{
				bool isHalfTone = Note.IsHalftone(MidiNote);

				if (noteOn)
				{
					this.ShowGradient = true;
					this.PropBackColor = isHalfTone ? Color.DarkGray : Color.White;
					this.PropFrontColor = isHalfTone ? Color.DimGray : Color.Silver;
				}
				else
				{
					this.ShowGradient = false;
					this.PropBackColor = isHalfTone ? Color.Black : Color.White;
				}

				Invalidate();
			}

		}

		MIDI.NoteRange _Range;
		public SSymbolNote CurrentMouseNote;
		public IMidiMessage MidiInMessage;

		/// <summary>
		/// Every assignment rebuilds the keys, even when the same range is set again.
		/// </summary>
		public NoteRange Range
		{
			set
			{
				_Range = value;
				UpdateNotes();
			}
		}

		public int KeyWidth
		{
			set
			{
				if (value != _KeyWidth)
				{
					_KeyWidth = value;
					UpdateNotes();
				}
			}
		}

		/// <summary>
		/// Sets all three values before rebuilding, so the keys are laid out once instead of once
		/// per value.
		/// </summary>
		public void UpdateValues(NoteRange range, int keyWidth, bool slide)
		{
			_Range = range;
			_KeyWidth = keyWidth;
            this.Slide = slide;
			UpdateNotes();
		}

        public bool Slide = true;
		int _KeyWidth = 12;

		public KeyboardSymbolManager()
		{
			// Check Resize.
			this.SizeChanged += new EventHandler(OnSizeChanged);
		}

		void OnSizeChanged(object sender, EventArgs e)
		{
			UpdateNotes();
		}

		/// <summary>
		/// Create the notes for the keyboard.
		/// </summary>
		public void UpdateNotes()
		{
			// Nothing is drawn until a range has been given.
			if (_Range != null)
			{
				SSymbolManager symbolManager = SymbolManager;

				symbolManager.RemoveSymbol(null);

				Rectangle rect = ClientRectangle;

				if (rect.Height > 2)
				{
					rect.Height -= 2;

					int bottom = rect.Height;
					// Example with a key width of 12: offsetKeyWidth = 12 >> 3 = 1 and
					// halftoneWidth = round(24 / 5) = 5, so each black key spans left - 4 to left
					// + 4 around the edge between two white keys.
					int offsetKeyWidth = _KeyWidth >> 3;
					int halftoneWidth = (int)Math.Round((_KeyWidth * 2.0) / 5.0);
                    // Black keys reach two thirds of the height, e.g. 40 px of a 60 px tall
                    // keyboard.
                    int halftoneBottom = (int)Math.Round(bottom / 1.5);

					int left = rect.Left;

					for (int note = _Range.Start; note <= _Range.End; note++)
					{
						SSymbolNote symbolNote = new SSymbolNote();
						symbolNote.OnMsgCallback += new SSymbol.MsgCallback(CallbackSymbolNote);
						symbolNote.Create(false);
						symbolNote.MidiNote = note;
                        
                        symbolNote.ToolTipText = Note.MidiNotes[note];

                        bool isHalftone = Note.IsHalftone(note);

                        if (isHalftone)
                        {
                            // Check for first.
                            if(note == _Range.Start)
                                left +=(halftoneWidth - offsetKeyWidth);

							symbolNote.PropBackColor = Color.Black;
							symbolNote.PropTopLeftColor = Color.LightGray;
							symbolNote.PropBottomRightColor = Color.Gray;

							symbolNote.Rect.Rectangle = Rectangle.FromLTRB(left - halftoneWidth + offsetKeyWidth, rect.Top,
								left + halftoneWidth - offsetKeyWidth, rect.Top + halftoneBottom);

							symbolManager.AddSymbol(symbolNote);
                        }
                        else
                        {
							symbolNote.PropBackColor = Color.White;
							symbolNote.PropTopLeftColor = Color.LightGray;
							symbolNote.PropBottomRightColor = Color.Gray;

							symbolNote.Rect.Rectangle = Rectangle.FromLTRB(left, rect.Top,
								left + _KeyWidth, rect.Top + bottom);

							// Only white keys advance left, so a black key is centred on the right
							// edge of the previous white key.
							left += _KeyWidth;
							
							symbolManager.AddSymbol(symbolNote);
							// Changes the white key's position in the symbol list after adding it.
							symbolManager.ChangeIndex(symbolNote, false);

                        }
					}

					Rectangle rectItems = symbolManager.GetRect;
					int offset = rect.Width - rectItems.Width;

					// A keyboard narrower than the control is centred, e.g. 150 px of keys in a
					// 200 px control shift right by 25.
					if (offset > 0)
						symbolManager.Offset(offset/2, 0, false);
				}
				Invalidate();

				// The scroller is updated later through the message queue rather than during the
				// rebuild.
				BeginInvoke( new MethodInvoker(symbolManager.UpdateScroller) );
			}
		}

		void NoteOnOff(SSymbolNote symbolNote, bool on)
		{
			// NoteOn and NoteOff carry no channel bits, so they go out on channel 1; note-on is
			// sent with velocity 127.
			int status = on ? MIDI.Messages.NoteOn : MIDI.Messages.NoteOff;

			// The held key is recorded before the message is sent, and it is set even when no
			// MidiInMessage is attached.
			CurrentMouseNote = on ? symbolNote : null;

			if (MidiInMessage != null)
				MidiInMessage.MidiMessage((byte)status, (byte)symbolNote.MidiNote, 127);
		}

		public void NoteOnOff(int status, byte data1, byte data2, int voice)
		{
			// Looks up the key whose note equals data1; notes outside the current range find
			// nothing and are ignored.
			SSymbolNote symbolNote = SymbolManager.List.Find(
				delegate(SSymbol s)
				{
					return ((SSymbolNote)s).MidiNote == data1;
				}) as SSymbolNote;

			if (symbolNote != null)
				symbolNote.UpdateNote((status & MIDI.Messages.ChannelMessageFilter) == MIDI.Messages.NoteOn);
		}

		int CallbackSymbolNote(SSymbol symbol, int msg, object param)
		{
			int rc = 0;

			switch (msg)
			{
				case (int)SMsg.MOUSE_DOWN:
					{
						SMsgMouse msgMouse = (SMsgMouse)param;

						// A new press is ignored while a note is still held, so only one mouse
						// note sounds at a time.
						if (CurrentMouseNote == null && msgMouse.Button == MouseButtons.Left)
						{
							NoteOnOff(symbol as SSymbolNote, true);
						}
					}
					break;

				case (int)SMsg.MOUSE_MOVE:
                    if (this.Slide)
					{
						SMsgMouse msgMouse = (SMsgMouse)param;
						if (CurrentMouseNote != null && msgMouse.Button == MouseButtons.Left)
						{
							// Hit-testing at the absolute point finds the key under the cursor
							// even after it has left the key that got the press.
							SSymbol hitSymbol = symbol.SymbolManager.HitTest(msgMouse.AbsolutePoint);

							SSymbolNote note = hitSymbol as SSymbolNote;

							if (note != null && note != CurrentMouseNote)
							{
								// Sliding onto another key releases the old note before starting
								// the new one, so a note-off always comes before the next note-on.
								NoteOnOff(CurrentMouseNote, false);
								NoteOnOff(note, true);
							}

						}
					}
					break;

				case (int)SMsg.MOUSE_UP:
					{
						SMsgMouse msgMouse = (SMsgMouse)param;
						if (CurrentMouseNote != null && msgMouse.Button == MouseButtons.Left)
						{
							NoteOnOff(CurrentMouseNote, false);
						}
					}
					break;

				case (int)SMsg.MOUSE_OVER_ENTER:
					{
						SMsgMouse msgMouse = (SMsgMouse)param;
						Rectangle rect = symbol.GetRect;

						// The tooltip appears below the middle of the key's bottom edge.
						SSymbolManager.ShowToolTip(
						symbol,
						(symbol as SSymbolNote).ToolTipText,
						new Point(rect.Left + (rect.Width >> 1), rect.Bottom),
						msgMouse.PaintDevice,
						1000
						);
					}
					break;

				case (int)SMsg.MOUSE_OVER_RELEASE:
					SSymbolManager.HideToolTip();
					break;
			}

			return rc;

		}
	}
}
