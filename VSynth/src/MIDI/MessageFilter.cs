/*
 * Turns a raw MIDI short message into a one-line readable text, with a boolean switch for each
 * channel-message kind. The static GetMessage masks the status to its upper nibble to find the
 * kind, checks the matching switch, and builds the text only if that switch is on. The instance
 * overload passes the filter itself as the switch set. System real-time statuses are compared as
 * whole bytes and are never filtered.
 */
using System;
using SymbolLib;

namespace MIDI 
{
	public class MessageFilter
	{
		public bool NoteOn = true;
		public bool NoteOff = true;
		public bool Aftertouch = true;
		public bool ChannelAftertouch = true;
		public bool Control = true;
		public bool ProgramChange = true;
		public bool Pitchbend = true;

		static public string GetMessage(int status, byte data1, byte data2, MessageFilter Filter)
		{
			string str = null;

			int msg = status & MIDI.Messages.ChannelMessageFilter;

			// The channel is the low nibble shown one-based, so status 0x93 gives "Channel = 4".
			string w_channel = "Channel = " + (((status) & 0x0F) + 1);


			if(msg == MIDI.Messages.NoteOn)
			{
				if(Filter.NoteOn)
					str = "Note On | " + w_channel + " | Note = " + data1 + " | Velocity = " + data2;
			}
			else if(msg == MIDI.Messages.NoteOff)
			{
				if(Filter.NoteOff)
					str = "Note Off | " + w_channel + " | Note = " + data1 + " | Velocity = " + data2;
			}
			else if(msg == MIDI.Messages.Aftertouch)
			{
				if(Filter.Aftertouch)
					str = "Aftertouch | " + w_channel + " | Note = " + data1 + " | Pressure = " + data2;
			}
			else if(msg == MIDI.Messages.ChannelAftertouch)
			{
				if(Filter.ChannelAftertouch)
					str = "Aftertouch (Channel) | " + w_channel + " | Pressure = " + data1;
			}
			else if(msg == MIDI.Messages.Control)
			{
				if(Filter.Control)
				{
					// data1 is the controller number; its description is shown, or "Unknown" when
					// the lookup returns null.
					StructMIDIControllerSymbol.EventInfo evt = StructMIDIControllerSymbol.GetControl(data1);
                    string w_Name = evt != null ? evt.Description : "Unknown";

					str = "Control | " + w_channel + " | Type = " + w_Name + " | Value = " + data2;
				}
			}
			else if(msg == MIDI.Messages.ProgramChange)
			{
				if(Filter.ProgramChange)
					str = "ProgramChange | " + w_channel + " | Program = " + data1;
			}
			else if(msg == MIDI.Messages.Pitchbend)
			{
				if(Filter.Pitchbend)
				{
					// Pitch bend joins two 7-bit data bytes with data2 as the high part, and
					// subtracting 8192 centres it: data1 0 and data2 64 give 8192, shown as 0.
					int value = (data2 << 7) | data1;
					str = "Pitch Wheel | " + w_channel + " | Value = " + (value - 8192);
				}
			}
			else if(status == MIDI.Messages.Start)
				str = "Start";
			else if(status == MIDI.Messages.Continue)
				str = "Continue";
			else if(status == MIDI.Messages.Stop)
				str = "Stop";
			else if(status == MIDI.Messages.ActiveSensing)
			{}
			else if(status == MIDI.Messages.Reset)
				str = "Reset";

			// Null means the kind is switched off, the status is active sensing, or the status
			// matched none of the cases, such as system exclusive.
			return str;
		}

		public string GetMessage(int status, byte data1, byte data2)
		{
			return GetMessage(status, data1, data2, this);
		}

		/// <summary>
		/// Two filters are equal when all seven switches match.
		/// </summary>
		public bool Equal(MessageFilter o)
		{
			return NoteOn == o.NoteOn
				&& NoteOff == o.NoteOff
				&& Aftertouch == o.Aftertouch
				&& ChannelAftertouch == o.ChannelAftertouch
				&& Control == o.Control
				&& ProgramChange == o.ProgramChange
				&& Pitchbend == o.Pitchbend
				;
		}
	}
}
