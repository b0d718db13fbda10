/*
 * Records each note of a note list to its own WAV file, using a small panel with a Start/Record
 * button and an info line. Pressing the button in the Active state creates the target folder,
 * hooks OnCallbackData into the sound module's script callback field, sets the script's IndexNotes
 * to 0 and switches to Started. The sound module then hands over one buffer per note:
 * OnCallbackData copies it and marshals it with BeginInvoke to OnCallbackDataInvoke, which writes
 * the file and updates the info text. After the last listed note arrives, or the button is pressed
 * again, the panel returns to Active; stopping also sets IndexNotes to -1 and clears the callback
 * field. Folder, note list, stereo flag and bit depth are read from the paired struct symbol that
 * PanelWrapper supplies.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SymbolLib;
using PropBag;
using VSynth;
using VSynth.Script;
using VSynth.Sound;
using WaveIO;
using static WaveFormat.Wave;
using MIDI;

namespace SymbolLib
{
	/// <summary>
	/// An Record Notes Panel Symbol Class
	/// </summary>
	public class PanelRecordNotesSymbol : PanelBaseSymbol
	{
		/// <summary>
		/// Inactive draws a gray button, Active a black bold one, and only Started lets incoming
		/// note data through to file writing.
		/// </summary>
		public enum State
		{
			Inactive,
			Active,
			Started
		}

		State _State;

		SSymbolButton Button
		{
			get { return GetNameSymbol("Button") as SSymbolButton; }
		}

		SSymbolText Info
		{
			get { return GetNameSymbol("Info") as SSymbolText; }
		}

		/// <summary>
		/// Looked up through PanelWrapper on every access, so each method reads the struct's
		/// current settings rather than a cached copy.
		/// </summary>
		StructRecordNotesSymbol StructRecordNotesSymbol
		{
			get { return PanelWrapper.GetOtherStructSymbol(this) as StructRecordNotesSymbol; }
		}

		public PanelRecordNotesSymbol()
		{
		}

		bool Started
		{
			// Mirrors the toggle that the MOUSE_DOWN handler keeps in Button.Tag.
			get { return Button.Tag != null; }
		}

        void CallbackSaveWaveFileThread(SaveWaveFileThread saveWaveFileThread, Exception ex)
        {
            if (ex != null)
                Program.AddMessage("Record Note", ex, false);
        }

		/// <summary>
		/// Runs on the sound module's thread via BeginInvoke, so it can touch the Info symbol and
		/// call SetState directly.
		/// </summary>
		void OnCallbackDataInvoke(int note, double[] left, double[] right)
		{
			StructRecordNotesSymbol structRecordNotesSymbol = StructRecordNotesSymbol;

			WAVEFORMATEX waveFormatExOut = new WAVEFORMATEX();
			// Example: stereo at 16 bits and 44100 Hz gives nBlockAlign = 2 * (16 / 8) = 4 and
			// nAvgBytesPerSec = 44100 * 4 = 176400.
			waveFormatExOut.nChannels = (short)(structRecordNotesSymbol.Stereo ? 2 : 1);
			waveFormatExOut.wBitsPerSample = (short)structRecordNotesSymbol.BitsPerSample;
			waveFormatExOut.nSamplesPerSec = PanelWrapper.GetSoundModule(this).SoundGenerator.SampleRate;
			waveFormatExOut.nBlockAlign = (short)(waveFormatExOut.nChannels * (waveFormatExOut.wBitsPerSample / 8));
			waveFormatExOut.nAvgBytesPerSec = (uint)(waveFormatExOut.nSamplesPerSec * waveFormatExOut.nBlockAlign);

			string noteName = Note.MidiNotes[note];
			// Spaces in the note name become underscores, so note 60 is saved as "Note[60]_" plus
			// its name and ".wav" inside the struct's Folder.
			string filename = "Note[" + note.ToString() + "]_" + noteName.Replace(' ', '_');
			string fullFileName = structRecordNotesSymbol.Folder + System.IO.Path.DirectorySeparatorChar + filename + ".wav";

			// Write errors reach CallbackSaveWaveFileThread, which reports them without
			// rethrowing, so one failed file does not stop the remaining notes.
			var save = new SaveWaveFileThread(fullFileName, waveFormatExOut, CallbackSaveWaveFileThread, true);
			save.AddBuffer(left, right);

			SSymbolText info = Info;

			// The last entry of Notes ends the run; the callback field stays set, but
			// OnCallbackData drops any later data because the state is no longer Started.
			if (note == structRecordNotesSymbol.Notes[structRecordNotesSymbol.Notes.Count - 1])
			{
				SetState(State.Active, true);
				info.Text = "Info: Finish";
			}
			else
				info.Text = "Info: " + noteName;

			info.Invalidate();
		}

		void OnCallbackData(int note, double[] left, double[] right)
		{
			// Data that arrives while the panel is Inactive or Active is discarded.
			if (_State == State.Started)
			{
				// The arrays are cloned before queuing, so the queued call works on its own copy
				// whatever the caller does with these arrays afterwards; right may be null for
				// mono data.
				left = (double[])left.Clone();
				if (right != null)
					right = (double[])right.Clone();

				PanelWrapper.GetSoundModule(this).BeginInvoke(new System.Action<int, double[], double[]>(OnCallbackDataInvoke), note, left, right);
			}
		}

		void SetCallbackFunction(bool add)
		{
			StructRecordNotesSymbol structRecordNotesSymbol = StructRecordNotesSymbol;
			// The struct symbol supplies the name of the script field that holds the callback;
			// passing null there detaches this panel.
			string callback = structRecordNotesSymbol.GetCallbackFunctionString(true);

			SoundModule soundModule = PanelWrapper.GetSoundModule(this);
			if (add)
				soundModule.SetField(callback, new System.Action<int, double[], double[]>(OnCallbackData));
			else
				soundModule.SetField(callback, null);
		}

		public void SetState(State state, bool invalidate)
		{
			_State = state;
			SSymbolButton button = Button;

			switch (_State)
			{
				case State.Inactive:

					// Unregister
					PanelWrapper.GetSoundModule(this).PaintSymbolsUnRegister(this);

					button.PropTopLeftColor = button.PropBottomRightColor = Color.Gray;
					button.PropFontColor = Color.Black;
					button.Text = "Start";
					button.Font.Font = new Font(button.Font.Font, FontStyle.Regular);

					break;

				case State.Active:

					button.PropTopLeftColor = button.PropBottomRightColor = Color.Black;
					button.PropFontColor = Color.Black;

					// Unregister
					PanelWrapper.GetSoundModule(this).PaintSymbolsUnRegister(this);

					button.Text = "Start";
					button.Font.Font = new Font(button.Font.Font, FontStyle.Bold);

					break;

				case State.Started:

					// Registers the panel for periodic repaint every 600 ms while recording; both
					// other states unregister it.
					PanelWrapper.GetSoundModule(this).PaintSymbolsRegister(this, 600/*ms*/);
					button.Text = "Record";
					button.Font.Font = new Font(button.Font.Font, FontStyle.Bold);
					break;
			}

			if (invalidate)
				Invalidate();
		}

		int OnButtonMsg(SSymbol sender, int msg, object param)
		{
			switch (msg)
			{
				case SMsg.BUTTON:
                    // Without registration the click only shows the notice, and OK opens the main
                    // form's buy menu handler; nothing is recorded.
                    if (!Program.InfoSettings.Reg)
                    {
                        if (MessageBox.Show(
"Record is not available!\nTo activate the Record functionality, VSynth has to be registered!",
 Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK)
                        {
                            Program.MainForm.BuyToolStripMenuItem_Click(this, EventArgs.Empty);
                        }
                    }
                    else
                        if (this._State == State.Active)
					{
						try
						{
							StructRecordNotesSymbol structRecordNotesSymbol = StructRecordNotesSymbol;

							// An empty note list is rejected here, which also keeps the last-note
							// check in OnCallbackDataInvoke from indexing Count - 1 = -1.
							if (structRecordNotesSymbol.Notes.Count == 0)
							{
								MessageBox.Show("No Notes selected!", Application.ProductName,
									 MessageBoxButtons.OKCancel,
								   MessageBoxIcon.Information);
							}
							else
							{
									// Make sure there is a dir at the start:
								string folder = structRecordNotesSymbol.Folder;
								if (!System.IO.Directory.Exists(folder))
									System.IO.Directory.CreateDirectory(folder);

								// The callback is attached before IndexNotes is set to 0, so the
								// first note the script delivers already finds a handler.
								SetCallbackFunction(true);
								PanelWrapper.GetSoundModule(this).SetField(structRecordNotesSymbol.Script_Parse("this.IndexNotes"), 0);
								SetState(State.Started, true);
							}
						}
						catch (Exception ex)
						{
							Program.AddMessage("Record Note", ex, true);
						}
					}
					else if (_State == State.Started)
					{
						// Stopping reverses the start order: the state leaves Started first, so
						// late buffers are dropped, then IndexNotes goes to -1 and the callback is
						// cleared.
						SetState(State.Active, true);
						PanelWrapper.GetSoundModule(this).SetField(StructRecordNotesSymbol.Script_Parse("this.IndexNotes"), -1);
						SetCallbackFunction(false);
					}
					else
					{
						MessageBox.Show("Module is not active!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					break;
			}

			return 0;
		}

		public override void Create(bool stream)
		{
			base.Create(stream);

            // Children are built only for a fresh panel; a streamed panel already holds its named
            // "Button" and "Info" symbols, but in both cases the click handler must be attached
            // again.
            if (!stream)
            {
                TitleBar.Text = "Rec. Notes";

                SSymbolButton button = new SSymbolButton();
                button.Create(false);
                button.Text = "Start";
                button.PropBackColor = Color.White;
                button.PropFrontColor = Color.LightBlue;
                button.ShowGradient = true;

                AddSymbol(button, "Button");

                SSymbolText info = new SSymbolText();
                info.Create(false);
                info.Text = "Info: ---";
                info.Font.Font = new Font("Arial", 9F, GraphicsUnit.Pixel);
                info.PropTopLeftColor = Color.Gray;
                info.PropBottomRightColor = Color.Gray;
                AddSymbol(info, "Info");

                this.ResizeTo(72, 53, false);

                Align();
            }

			Button.OnMsgCallback += new SSymbol.MsgCallback(OnButtonMsg);
		}

		public override int Msg(int msg, object param)
		{
			int rc = 0;

			switch (msg)
			{

				case SMsg.REMOVE_SYMBOL:
					// The panel is leaving, so it stops its periodic repaint and detaches its
					// callback from the sound module.
					PanelWrapper.GetSoundModule(this).PaintSymbolsUnRegister(this);
					SetCallbackFunction(false);
					break;

				case SMsg.MOUSE_DOWN:
					{
						SSymbolButton button = Button;
						// The button style toggles on every mouse down, and Tag records the toggle
						// that the Started property reads.
						if (button.Tag != null)
						{
							button.Tag = null;
							button.PropTopLeftColor = button.PropBottomRightColor = Color.Black;
							button.PropFontColor = Color.Black;
							button.Font.Font = new Font(button.Font.Font, FontStyle.Bold);
						}
						else
						{
							button.Tag = 1;
							button.PropTopLeftColor = button.PropBottomRightColor = Color.Blue;
							button.PropFontColor = Color.Blue;
							button.Font.Font = new Font(button.Font.Font, FontStyle.Regular);
						}

						Invalidate();
					}
					break;

                case SMsg.MOUSE_DBL_CLICK:
            
                    SetState(State.Active, true);

					break;

				case SMsg.CREATE_TRACKER:

					SMsgType<SSymbol> msgTracker = (SMsgType<SSymbol>)param;

					msgTracker.Value = new SSymbolTrackerMove(this);

					break;

				case SMsg.ALIGN:
					{
						_ = (SMsgAlign)param;

						Rectangle rect = ClientFrame.GetRect;
						// The button sits 2 px inside the client frame and the info text 2 px
						// below the button.
						Button.MoveTo(rect.Left + 2, rect.Top + 2, false);
						Info.MoveTo(rect.Left + 2, Button.GetRect.Bottom + 2, false);
					}
					break;

				case SMsg.RESIZE:
					{
						// The base handles the resize first so ClientFrame already reflects the
						// new size; the info text takes the height left after the 20 px button and
						// three 2 px gaps.
						base.Msg(msg, param);

						Rectangle rect = ClientFrame.GetRect;
						Button.ResizeTo(rect.Width - 4, 20, false);
						Info.ResizeTo(rect.Width - 4, rect.Height - Button.Size.Height - 6, false);
					}
					break;

				case SMsg.GET_PROPERTYBAG:
					SMsgType<ExpandablePropertyBag> msgPropBag = (SMsgType<ExpandablePropertyBag>)param;
					// The property grid edits the paired struct symbol, not this panel.
					msgPropBag.Value = PanelWrapper.GetOtherStructSymbol(this).GetPropertyBag();
					break;

				case SMsg.GET_PROPERTY:
					{
						rc = base.Msg(msg, param);
						SMsgProperty msgPropInfo = (SMsgProperty)param;
					}
					break;

				case SMsg.SET_PROPERTY:
					{
						base.Msg(msg, param);
						SMsgProperty msgPropInfo = (SMsgProperty)param;
					}
					break;

				default:
					rc = base.Msg(msg, param);
					break;
			}

			return rc;
		}

	}
}
