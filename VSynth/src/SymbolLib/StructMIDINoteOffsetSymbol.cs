/*
 * A MIDI module with one MIDI input and one MIDI output, both named "M", that shifts the note
 * number of note-on and note-off messages by NoteOffset, which lies between -12 and +12. It emits
 * script code for a MIDI short-message function. When the property changes, the new value is also
 * written to the running sound module's field.
 */
using System;

using VSynth.Script;
using VSynth.Properties;
using BaseLib;
using VSynth;
using PropBag;

namespace SymbolLib
{
	[Serializable]
	public class StructMIDINoteOffsetSymbol : StructInOutSymbol
	{
		private int _NoteOffset;
		public int NoteOffset
			{
			get
				{
				return _NoteOffset;
				}
			set
				{
				// Setting the current value again does nothing; a value outside -12 to +12 throws
				// and leaves the field unchanged.
				if (value != _NoteOffset)
					{
					if (value < -12 || value > 12)
						throw new System.OverflowException("Value out of Range ( -12  to  +12 )");
					else
						_NoteOffset = value;
					}
				}
			}

		public StructMIDINoteOffsetSymbol()
			{
			}

		public override void Create(bool stream)
			{
			base.Create(stream);
			// A new symbol gets its title and its two "M" sockets. The image is set on every
			// Create, including after loading, because it is stored with serialize false and shown
			// as a plain image, not a button.
			if (!stream)
				{
				TitleBar.Text = "Note Offset";
				AddInput(new StructInputMidi()).Name = "M";
				AddOutput(new StructOutputMidi()).Name = "M";
				}

			SetImageButton(VSynth.Properties.Resources.noteOffsetImage, false, false);
			Align();
			}

		public override int Msg(int msg, object param)
			{
			int success = 0;
			switch (msg)
				{
				#region create xml
				case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
					base.Msg(msg, param);
					ClassScript script = (ClassScript)param;

					script.AddVar("int", "NoteOffset");
					// The generated init code sets the script's copy of the offset from the
					// current property value.
					script.InitFunction = "this.NoteOffset = " + NoteOffset.ToString() + ";";

					string varIn = Script_Input("M");

					script.MidiShortFunction = new MidiShortFunction();
					script.MidiShortFunction.Name = varIn;

					string outMidiFunc = ClassScript.CreateMIDIFunctions(Script_Output("M"));

					// Note Offset
					script.MidiShortFunction.Code = "int msg = status & 0xf0;" + Environment.NewLine;
					script.MidiShortFunction.Code += "if (msg == 0x80 || msg == 0x90) {"+ Environment.NewLine;
					script.MidiShortFunction.Code += "int note = data1 + this.NoteOffset;" + Environment.NewLine;
					script.MidiShortFunction.Code += "if (note > -1 && note < 128) {" + Environment.NewLine;
						script.MidiShortFunction.Code += "data1 = (byte)note;" + Environment.NewLine;
						script.MidiShortFunction.Code += outMidiFunc + Environment.NewLine;
					script.MidiShortFunction.Code += "}";
					script.MidiShortFunction.Code += "} else {" + Environment.NewLine;
						script.MidiShortFunction.Code += outMidiFunc + Environment.NewLine;
					script.MidiShortFunction.Code += "}";
					// Turns "this.NoteOffset" into SoundId + "NoteOffset", the same field name
					// that SET_PROPERTY updates.
					script.MidiShortFunction.Code = Script_Parse(script.MidiShortFunction.Code);
					break;
				#endregion

				#region PropertyBag
				case SMsg.GET_PROPERTYBAG:
					base.Msg(msg, param);
					SMsgType<ExpandablePropertyBag> propertyBagMsg = (SMsgType<ExpandablePropertyBag>)param;
					propertyBagMsg.Value.Properties.Add(new PropBag.PropertySpec("Note Offset", typeof(int), "", "Note Offset +-12", null));
					break;
				case SMsg.GET_PROPERTY:
					success = base.Msg(msg, param);
					SMsgProperty propertyMsg = (SMsgProperty)param;

					if (propertyMsg.Name == "Note Offset")
						propertyMsg.Value = NoteOffset;
					break;

				case SMsg.SET_PROPERTY:
					base.Msg(msg, param);
					propertyMsg = (SMsgProperty)param;
					if (propertyMsg.Name == "Note Offset")
						{
						NoteOffset = (int)(propertyMsg.Value);
						// Pushes the new offset into the already running script field, so the
						// change applies without rebuilding.
						SoundModule.SetField(SoundId + "NoteOffset", NoteOffset);
						}
					break;
				#endregion

				default:
					success = base.Msg(msg, param);
					break;
				}
			return success;
			}
		}
}
