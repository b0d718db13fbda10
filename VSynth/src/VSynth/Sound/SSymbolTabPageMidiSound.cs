/*
 * Adapts a MidiSoundModule to the default sound tab page by routing Changed, Mute and FileName to
 * the module and showing the MIDI image. The constructor subscribes to the module's mute and
 * file-name events before calling Update, so later changes refresh the page.
 */
using System;
using System.Drawing;

using VSynth.Properties;

namespace VSynth.Sound
{
	public class SSymbolTabPageMidiSound : SSymbolTabPageDefaultSounds
	{
		private MidiSoundModule _MidiSoundModule;

		protected override bool Changed
		{
			get
			{
				return _MidiSoundModule.Changed;
			}
		}

		protected override bool Mute
		{
			get
			{
				return _MidiSoundModule.Mute;
			}

			set
			{
				_MidiSoundModule.Mute = value;
			}
		}

		protected override string FileName
		{
			get
			{
				return _MidiSoundModule.FileName;
			}
		}

		protected override Image ImageSound
		{
			get
			{
				return Properties.Resources.MIDIImage.Clone() as Image;
			}
		}

		public SSymbolTabPageMidiSound(MidiSoundModule midiSoundModule)
		{
			_MidiSoundModule = midiSoundModule;
			_MidiSoundModule.OnMuteChange += new Events.Action<ISound, bool>(OnMuteChange);
			_MidiSoundModule.OnFileNameChange += new Events.Action<ISound, string>(OnSoundTextChange);

			Update();
		}
	}
}
