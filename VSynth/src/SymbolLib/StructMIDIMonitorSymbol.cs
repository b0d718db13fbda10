/*
 * A struct symbol that opens a window listing the MIDI messages that arrive on its "M" input. When
 * the script class is built, it emits code that calls a callback variable named from SoundId, but
 * only when that variable is set. After the sound generator is created, the symbol stores
 * CallbackMIDIMessage in that variable. The window is created when the button is pressed; its
 * position is saved to MonitorFormSettings, and when it closes its filter is copied back into
 * Filter.
 */
using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using BaseLib.Settings;
using MIDI;
using VSynth;
using VSynth.Forms;
using VSynth.Sound;

namespace SymbolLib
{
	//
	// void MIDI Monitor
	//
	public class StructMIDIMonitorSymbol : StructInOutSymbol
	{
		/// <summary>
		/// Null while no monitor window is open.
		/// </summary>
		MIDIMonitorForm MonitorForm;

		public BaseLib.Settings.FormSettings MonitorFormSettings;

		/// <summary>
		/// Created only for fresh symbols; a loaded symbol gets its filter from the stored data.
		/// </summary>
		public MIDI.MessageFilter Filter;

		public StructMIDIMonitorSymbol() 
		{
		}

		private void CallbackMIDIMessage(int status, byte data1, byte data2, int voice)
		{
			// A local copy, so a window that closes after the null check cannot be set to null
			// mid-call.
			MIDIMonitorForm form = MonitorForm;
			if(form != null)
			{
				try
				{
					// BeginInvoke queues the message onto the form's UI thread without waiting. If
					// the form is disposed or has no window handle, the exception is caught and
					// the message is dropped.
					form.BeginInvoke(
						new VSynth.ISoundGenerator.MidiShortMessageHandler(form.MIDIMessage), 
						new object[] {status, data1, data2, voice}
						);
				}
				catch(ObjectDisposedException)
				{
				}
				catch(InvalidOperationException)
				{
				}
			}
		}

		private void SetCallbackFunction(bool add)
		{
			StructInput structInput = DefaultInput;
			// The callback is installed only when the input has a connection. Its name comes from
			// SoundId in the same way as in the generated script, so the two match.
			if(structInput.GetConnection() != null)
			{
				SoundModule sound = SoundModule;
				string name = VSynth.Script.ClassScript.CreateMIDICallbackFunction(SoundId);

				if(add)
					sound.SetFieldMidiShortMessage(name, new VSynth.ISoundGenerator.MidiShortMessageHandler(CallbackMIDIMessage));
				else 
					sound.SetField(name, null);
			}
		}


		public override void Create(bool stream) 
		{
			base.Create(stream);

			if(stream == false)
			{
				TitleBar.Text =  "MIDI Monitor";
				
				AddInput(new StructInputMidi()).Name = "M";

				Filter = new MIDI.MessageFilter();
			}

			SetImageButton(VSynth.Properties.Resources.generalmidiImage, true);
			Align();
		}

		public override int Msg(int msg, object param)
		{
			int ret = 0;
			switch (msg)
			{
			// Closing or removing the symbol also closes any open window.
			case SMsg.USER_CLOSE:	
			case SMsg.REMOVE_SYMBOL:
				{
					if(MonitorForm != null)
					{
						MonitorForm.Close();
						MonitorForm = null;
					}
				}
				break;

 			case SMsgVSynth.SOUNDGENERATOR_CREATED :
				{
					SetCallbackFunction(true);
				}
				break;

            case SMsgVSynth.MODULE_GET_SCRIPTCLASS :
                {
					base.Msg(msg, param);

                    VSynth.Script.ClassScript script = (VSynth.Script.ClassScript)param;

                    // Declares the callback variable; the generated handler below calls it only
                    // when it is not null.
                    script.AddVar("MidiShortMessageHandler", "MidiDataCallback");

                    script.MidiShortFunction = new VSynth.Script.MidiShortFunction();
                    script.MidiShortFunction.Name = Script_Input("M"); 

                    string name = VSynth.Script.ClassScript.CreateMIDICallbackFunction(SoundId);
                    script.MidiShortFunction.Code += "if(" + name + " != null) " + name +
                        "(status, data1, data2, voice);" + System.Environment.NewLine;
                }
                break;

			case SMsgVSynth.MODULES_GET_ACTIVE_LIST :
				{
					CheckActive((SMsgTypeList<StructInOutSymbol>)param);
				}
				break;
			case SMsg.MSG_SYMBOL :
				{
					SMsgSymbol symbol_msg = (SMsgSymbol)param;
					if(symbol_msg.Msg == SMsg.BUTTON)
					{
						if(MonitorForm == null)
						{
							// The window gets the current Filter and keeps its own filter until it
							// closes.
							MonitorForm = new MIDIMonitorForm(Filter);
							MonitorForm.FormClosed += new System.Windows.Forms.FormClosedEventHandler(MonitorForm_FormClosedEventHandler);

							MonitorForm.Text = TitleBar.Text;
							MonitorForm.Show();

							// On first opening, the window starts topmost and its settings are
							// recorded; after that, the saved settings are checked and applied.
							if(MonitorFormSettings == null)
							{
								MonitorFormSettings = new FormSettings();
								MonitorForm.TopMost = true;
								MonitorFormSettings.Set(MonitorForm);
							}
							else
							{
								MonitorFormSettings.Check(true);
								MonitorFormSettings.SetToForm(MonitorForm);
							}

							MonitorForm.SettingsOnTopToolStripMenuItem.Checked = MonitorFormSettings.TopMost;

							// Move and Resize are hooked after the settings are applied, and each
							// event saves the position again.
							MonitorForm.Move += new EventHandler(MonitorForm_FormMoveResizeEventHandler);
							MonitorForm.Resize += new EventHandler(MonitorForm_FormMoveResizeEventHandler);
						}
						else
						{
							// An already open window is shown and brought to the front; a second
							// window is not created.
							MonitorForm.Show();
							MonitorForm.BringToFront();
						}

						ret = 1;
					}
				}
				break;

			case SMsg.GET_PROPERTYBAG:
				{
					base.Msg(msg, param);
					SMsgType<ExpandablePropertyBag> p = (SMsgType<ExpandablePropertyBag>)param;
					p.Value.Properties.Add(new PropBag.PropertySpec("Filter", typeof(PropToStringHelper<MIDI.MessageFilter>), "", "Filter MIDI Messages", null, typeof(MIDIMonitorFilterEditor), ""));
				}
				break;

			case SMsg.GET_PROPERTY :
				{
					ret = base.Msg(msg, param);

					SMsgProperty p = (SMsgProperty)param;
					if(p.Name == "Filter")
						p.Value = new PropToStringHelper<MIDI.MessageFilter>(Filter, null);
				}
				break;

			case SMsg.SET_PROPERTY :
				{
					base.Msg(msg, param);

					SMsgProperty p = (SMsgProperty)param;
					if(p.Name == "Filter")
					{
						// The new filter is also handed to an open window so that it takes effect
						// immediately.
						Filter = ((PropToStringHelper<MIDI.MessageFilter>)p.Value).Object;
						if(MonitorForm != null)
							MonitorForm.Filter = Filter;
					}
				}
				break;

			default:
				ret = base.Msg(msg, param);
				break;
			}

			return ret;
		}

		void MonitorForm_FormMoveResizeEventHandler(object sender, EventArgs e)
		{
			MonitorFormSettings.Set(MonitorForm);
		}

		void MonitorForm_FormClosedEventHandler(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			MonitorFormSettings.Set(MonitorForm); 

			// The filter is read back from the window so that changes made there are kept.
			Filter = MonitorForm.Filter;

			// Unhooks the handlers and drops the reference so the next button press creates a new
			// window.
			MonitorForm.Resize -= new EventHandler(MonitorForm_FormMoveResizeEventHandler);
			MonitorForm.Move -= new EventHandler(MonitorForm_FormMoveResizeEventHandler);
			MonitorForm.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(MonitorForm_FormClosedEventHandler);
			MonitorForm = null; 
		}
	}
}
