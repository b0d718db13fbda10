using System;
using MIDI;

namespace MIDI 
{
	/// <summary>
	/// Holds the status byte values for MIDI message types. A channel message keeps its type in the
	/// high nibble and its channel (0-15) in the low nibble, so the type is found by masking with
	/// ChannelMessageFilter.
	/// </summary>
	public static class Messages 
	{
	    // Message type filters
	    public const int ChannelMessageFilter = 0xF0;
	    //0x80	PI Event	Indicates that a note pitch has been released.	Note pitch and note-off velocity
	    public const int NoteOff = 0x80;	//0x80 - 0x8F
	    //0x90	Note Event	Indicates that a note pitch has been pressed or played.	Note pitch and note-on velocity
	    public const int NoteOn = 0x90;	//0x90 - 0x9F
	    //0xA0	MPK Event 1	Sent when the transmitter changes its polyphonic key pressure (aftertouch).	Note pitch and amount of key pressure
	    public const int Aftertouch = 0xA0;
	    //0xB0	Control Event	Occurs when a controller alters its data.	Controller type and new controller value
	    public const int Control = 0xB0;	//0xB0 - 0xBF
	    //0xC0	Program Change	Occurs when the program number on a MIDI device is changed,
		//		which typically changes its timbre or instrument type.	New program number
        public const int ProgramChange = 0xC0;	//0xC0 - 0xCF
	    //0xD0	MPK Event 2	Indicates that an instrument has changed its mono pressure.	Amount of key pressure
	    //channel aftertouch
	    //D0-DF	2	ccccnnnn 0vvvvvvv
	    public const int ChannelAftertouch = 0xD0;	
	    //0xE0	Pitch Bend	Represents a change in the pitch bend wheel position.	New pitch bend value
	    public const int Pitchbend = 0xE0;	//0xE0 - 0xEF
	    //
	    //0xB0	Mode change	Reset All Controllers	0xB0	0x79	---
	    //0xB0	Mode change	Local Control	0xB0	0x7A	--- 0xB0 0x7B 0x00 Turn Notes Off
	    public const int ChannelMode_AllNotesOff = 0x7B;

		// System Real Time Message
	    //0xFA Start song Start playing from the beginning of the song. Start by MIDI clock
	    public const int Start = 0xFA;
	    //0xFB Continue song  Continue playing from current location in the song. First MIDI clock after the Continue is sent instead of first MIDI clock from Start.
	    public const int Continue = 0xFB;
	    //0xFC Stop song  Stop
	    public const int Stop = 0xFC;
	    //0xFE	Active Sensing	Indicates that the transmitter is still active...This message is optional and simply indicates that the transmitter has not been turned off without System Reset.
	    public const int ActiveSensing = 0xFE;
	    //0xFF	System Reset	Indicates that a reset is being transmitted. This message can cause the receiver to be reset to their power up or default status. This command should not be used unless specifically required as it can cause erratic behavior in many receivers. THIS IS A COMMAND MESSAGE, YOU SHOULD NEVER SEND THIS MESSAGE ON THE LINE.
	    public const int Reset = 0xFF;

		// The same values under the names of the short message interface.
		public const int MIDISHORTMSG_EVENTMASK = ChannelMessageFilter;
		public const int MIDISHORTMSG_NOTEOFF = NoteOff;
		public const int MIDISHORTMSG_NOTEON = NoteOn;
		public const int MIDISHORTMSG_NOTEAFTERTOUCH = Aftertouch;
		public const int MIDISHORTMSG_RESET = Reset;
			


		//0x80	PI Event	Indicates that a note pitch has been released.	Note pitch and note-off velocity
		//0x90	Note Event	Indicates that a note pitch has been pressed or played.	Note pitch and note-on velocity
		//0xA0	MPK Event 1	Sent when the transmitter changes its polyphonic key pressure (aftertouch).	Note pitch and amount of key pressure
		//0xB0	Control Event	Occurs when a controller alters its data.	Controller type and new controller value
		//0xC0	Voice Event	Occurs when the program number on a MIDI device is changed, which typically changes its timbre or instrument type.	New program number
		 
		//0xD0	MPK Event 2	Indicates that an instrument has changed its mono pressure.	Amount of key pressure
		//0xE0	Pitch Bend	Represents a change in the pitch bend wheel position.	New pitch bend value
		//0xF0	System Exclusive	Indicates the start of a systems exclusive message.
		//0xF7	End Of Exclusive	Indicates the of a systems exclusive message.	/ Data


		/// <summary>
		/// Returns false if the byte is a midi channel message that occurs on another channel.
		/// </summary>
		public static bool IsMidiChannelMessage(byte status, int midiChannel) 
	    {
	        // True for any status that is not a channel message, such as the system real-time
	        // bytes, and for a channel message whose low nibble equals midiChannel. For example,
	        // with midiChannel 2, status 0x92 gives true and status 0x93 gives false.
	        return (!(
	            (((status & ChannelMessageFilter) == NoteOn)
	            || ((status & ChannelMessageFilter) == NoteOff)
	            || ((status & ChannelMessageFilter) == Aftertouch)
	            || ((status & ChannelMessageFilter) == Control)
	            || ((status & ChannelMessageFilter) == ProgramChange)
	            || ((status & ChannelMessageFilter) == ChannelAftertouch)
	            || ((status & ChannelMessageFilter) == Pitchbend)
	            ))
	            || ((status & 0x0f) == midiChannel)
	            );
	    }

		/// <summary>
		/// Modifies the midi Byte depended on the Channel.
		/// </summary>
		public static byte TransformMidiChannelMessage(byte status, int channel)
	    {
	        // Only the high nibble picks the case, so the incoming channel bits are thrown away
	        // before the new channel is added.
	        switch(status & ChannelMessageFilter)
	        {
	            case NoteOff:		// 0x80
	            case NoteOn:		// 0x90
	            case Aftertouch:	// 0xA0
	            case Control:		// 0xB0
	            case ProgramChange:	// 0xC0
	            case ChannelAftertouch:	// 0xD0
	            case Pitchbend:	// 0xE0
	                // The channel is added rather than ORed, so it has to be 0-15. A larger value
	                // would spill into the type nibble: 0x90 plus 16 becomes 0xA0, which reads as
	                // Aftertouch.
	                return (byte)((status & ChannelMessageFilter) + channel);
	            default:
	                // System messages have no channel and pass through unchanged.
	                return status;
	        }
	    }
    }
}
