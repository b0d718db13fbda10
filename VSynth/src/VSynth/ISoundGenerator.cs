/*
 * Base class for a synthesizer voice engine that a subclass implements through Work. Its
 * parameters are public fields, which callers read and write by name through reflection. Callers
 * can also invoke MIDI handler methods by name. Incoming MIDI bytes are kept only for MidiChannel
 * and are then passed to MidiNoteVoiceList, which picks a voice and calls the MidiShortMessage
 * override. Init sizes that voice list from Voices, so Voices must be set before Init runs.
 */
using System;
using System.Reflection;

namespace VSynth
{
    public abstract class ISoundGenerator
    {
        public const double MidiOctaveMul = 1.0 / 12.0;

        /// <summary>
        /// One entry for each MIDI note number, 0 to 127.
        /// </summary>
        public double[] NoteTable = new double[128];

        public string Info;

        public bool IsWorking;

        public int Voices;
        public double Volume;
        public int SampleRate;
        public int SampleRateLessOne;

        public double[] SinusBuffer;
        public double[] RectBuffer;
        public double[] SawBuffer;
        public double[] TriangleBuffer;
        public double[] RandomBuffer;

        public int WorkIndex;

        public double[] WaveInRight;
        public double[] WaveInLeft;
        public double[] WaveOutRight;
        public double[] WaveOutLeft;

        public int MidiChannel;

        public abstract string Version
        {
            get;
        }

        public abstract string HashCode
        {
            get;
        }

        public abstract void Work();

        /// <summary>
        /// Two generators are the same when their HashCode strings are equal. A null argument gives
        /// false.
        /// </summary>
        public bool IsSame(ISoundGenerator other)
        {
            return ((other != null) && (HashCode == other.HashCode));
        }

        /// <summary>
        /// The base version returns null. Only overrides produce a copy.
        /// </summary>
        public virtual ISoundGenerator Clone()
        {
            return null;
        }

        /// <summary>
        /// Looks up a public instance field by name. An unknown name makes Type.GetField return
        /// null, and the call then throws.
        /// </summary>
        public object GetField(string name)
        {
            return GetType().GetField(name).GetValue(this);
        }

        public void SetField(string name, object obj)
        {
            GetType().GetField(name).SetValue(this, obj);
        }

        /// <summary>
        /// The named field must be an array with at least Voices elements. The same value goes into
        /// each of the first Voices slots.
        /// </summary>
        public void SetFieldVoices(string name, object obj)
        {
            Array array = GetField(name) as Array;
            for (int voice = 0; voice < Voices; voice++)
                array.SetValue(obj, voice);
        }

        public bool ExistField(string name)
        {
            return (GetType().GetField(name) != null);
        }

        /// <summary>
        /// The named public instance method must take (int, byte, byte, int). The status value is
        /// boxed as an int.
        /// </summary>
        public void SetMidiShortMessage(string funcName, int status, byte data1, byte data2, int voice)
        {
            MethodInfo info = GetType().GetMethod(funcName, BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.Public);
            info.Invoke(this, new object[] { status, data1, data2, voice });
        }

        public bool ExistMethod(string funcName)
        {
            return GetType().GetMethod(funcName, BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.Public) != null;
        }

        public delegate void MidiShortMessageHandler(int status, byte data1, byte data2, int voice);

        public virtual void MidiShortMessage(int status, byte data1, byte data2, int voice)
        {
        }

        MidiNoteVoiceList _MidiNoteVoiceList = new MidiNoteVoiceList();
        /// <summary>
        /// Drops messages for other channels. Matching ones go to the voice list, which calls
        /// MidiShortMessage with the chosen voice.
        /// </summary>
        public void MidiInMessage(byte status, byte data1, byte data2)
        {
            if (MIDI.Messages.IsMidiChannelMessage(status, MidiChannel))
                _MidiNoteVoiceList.MidiShortMessageEntry(status, data1, data2, MidiShortMessage);
        }

        public virtual void MidiExlusiveMessage()
        {
        }

        protected Random Random = new Random((int)DateTime.Now.Ticks);

        protected ISoundGenerator()
        {
        }

        /// <summary>
        /// Resizes by picking the nearest lower source index. For example, 4 values resized to
        /// length 8 read source indexes 0,0,1,1,2,2,3,3. An empty source with newLength above zero
        /// throws.
        /// </summary>
        public static double[] ConvertTo(double[] values, int newLength)
        {
            double[] buf = new double[newLength];

            for (int i = 0; i < newLength; i++)
            {
                int index = (int)(((double)values.Length * (double)i) / ((double)newLength));
                double value = values[index];
                buf[i] = value;
            }
            return buf;
        }

        /// <summary>
        /// Clears every note-to-voice assignment and records the current Voices count.
        /// </summary>
        public virtual void Init()
        {
            _MidiNoteVoiceList.Init(Voices);
        }
    }
}
