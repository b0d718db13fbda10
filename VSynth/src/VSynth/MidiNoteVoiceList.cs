/*
 * Assigns MIDI notes to a fixed number of voice slots and forwards each message to a handler along
 * with the chosen voice index. Each entry keeps its voice after a note-off, with Note set to -1,
 * until that slot is reclaimed. When every voice is taken, a new note first reuses a released
 * entry. If none is released, it cuts off the oldest entry. Messages not tied to a note are
 * forwarded with voice -1.
 */
#define LOG

using System.Collections.Generic;
using BaseLib;
using SymbolLib;
using System.Windows.Forms;

namespace VSynth
{
    public class MidiNoteVoiceList
    {
        /// <summary>
        /// No two entries share a voice index. Note -1 marks a released entry that still holds its
        /// voice.
        /// </summary>
        int _Voices;
        List<MidiNoteVoice> _MidiNoteList = new List<MidiNoteVoice>();

        public MidiNoteVoiceList()
        {
        }

        public MidiNoteVoiceList(int voices)
        {
            Init(voices);
        }

        /// <summary>
        /// Drops every assignment without sending note-offs.
        /// </summary>
        public void Init(int voices)
        {
            _Voices = voices;
            _MidiNoteList.Clear();
        }

        class MidiNoteVoice
        {
            public int Note;
            public int Voice;

            public MidiNoteVoice(int note, int voice)
            {
                Note = note;
                Voice = voice;
            }

            public override string ToString()
            {
                return "Note: " + Note.ToString() + " Voice: " + Voice.ToString();
            }
        }

        public void MidiShortMessageEntry(int status, byte data1, byte data2, ISoundGenerator.MidiShortMessageHandler MidiShortMessage)
        {
            // Reset sends a note-off, with data2 as velocity, for each note still sounding. It
            // then clears the list and forwards the reset with voice -1.
            if (status == MIDI.Messages.MIDISHORTMSG_RESET)
            {
                foreach (MidiNoteVoice nv in _MidiNoteList)
                {
                    if (nv.Note != -1)
                        MidiShortMessage(MIDI.Messages.MIDISHORTMSG_NOTEOFF, (byte)nv.Note, data2, nv.Voice);
                }
                _MidiNoteList.Clear();
                MidiShortMessage(status, data1, data2, -1);
                return;
            }

            int event_type = status & MIDI.Messages.MIDISHORTMSG_EVENTMASK;
            // A note-on with velocity 0 is handled as a note-off, following the usual MIDI
            // convention.
            if ((event_type == MIDI.Messages.MIDISHORTMSG_NOTEON) && (data2 == 0))
                event_type = MIDI.Messages.MIDISHORTMSG_NOTEOFF;

            if (event_type == MIDI.Messages.MIDISHORTMSG_NOTEON)
            {
                data1 &= 127;

                // When the list is full, the first released entry is removed to free its voice. If
                // no entry is released, entry 0 is cut off with a note-off. For example, with 2
                // voices holding notes 60 on voice 0 and 62 on voice 1, note 64 stops 60 and then
                // takes voice 0. Voices must be at least 1 here.
                if (_MidiNoteList.Count == _Voices)
                {
                    int index = _MidiNoteList.FindIndex(nv => nv.Note == -1);
                    if (index == -1)
                    {
                        MidiShortMessage(MIDI.Messages.MIDISHORTMSG_NOTEOFF, (byte)_MidiNoteList[0].Note, data2, _MidiNoteList[0].Voice);
                        _MidiNoteList.RemoveAt(0);
                    }
                    else
                        _MidiNoteList.RemoveAt(index);
                }

                // Takes the lowest voice index that no entry holds. The new entry is added at the
                // end, so index 0 remains the oldest.
                for (int voice = 0; voice < _Voices; voice++)
                {
                    if (!_MidiNoteList.Exists(nv => nv.Voice == voice))
                    {
                        _MidiNoteList.Add(new MidiNoteVoice(data1, voice));
                        // Rebuilds the status from the event type and the original channel bits.
                        MidiShortMessage(event_type | (status & 15), data1, data2, voice);
                        return;
                    }
                }
            }
            else if (event_type == MIDI.Messages.MIDISHORTMSG_NOTEOFF)
            {
                data1 &= 127;

                // The first entry with this note is released. A note-off for a note that is not
                // sounding is dropped.
                MidiNoteVoice nvoice = _MidiNoteList.Find(nv => nv.Note == data1);

                if (nvoice != null)
                {
                    MidiShortMessage(event_type | (status & 15), data1, data2, nvoice.Voice);
                    nvoice.Note = -1;
                }
            }
            else if (event_type == MIDI.Messages.MIDISHORTMSG_NOTEAFTERTOUCH)
            {
                data1 &= 127;

                MidiNoteVoice nvoice = _MidiNoteList.Find(nv => nv.Note == data1);

                // Aftertouch reaches only a sounding note's voice and keeps the original status.
                if (nvoice != null)
                    MidiShortMessage(status, data1, data2, nvoice.Voice);
            }
            else
            {
                // Every other message, such as a controller change, is forwarded unchanged with
                // voice -1.
                MidiShortMessage(status, data1, data2, -1);
            }
        }
    }
}
