/*
 * Adapts a SoundModule to the default-sounds tab page base. Changed, FileName and Mute read
 * through to the module, and Mute also writes through to it. Each read of ImageSound paints a
 * fresh logo by calling PaintLogo with 15. The module's mute and file-name events are forwarded to
 * the base's handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using SymbolLib;

using VSynth.Sequencer.Symbols;
using Events;
namespace VSynth.Sound
{
    public class SSymbolTabPageSound : SSymbolTabPageDefaultSounds
    {
        private SoundModule _SoundModule;

        protected override bool Changed
        {
            get { return _SoundModule.Changed; }
        }

        protected override bool Mute
        {
            get { return _SoundModule.Mute; }
            set { _SoundModule.Mute = value; }
        }

        protected override string FileName
        {
            get { return _SoundModule.FileName; }
        }

        protected override Image ImageSound
        {
            get { return Utilities.GraphicPaint.PaintLogo(15); }
        }

        public SSymbolTabPageSound(SoundModule soundModule) : base()
        {
            // The overridden properties all dereference _SoundModule, so it is assigned before the
            // event hookups and before Update runs.
            _SoundModule = soundModule;
            soundModule.OnMuteChange += new Events.Action<ISound, bool>(OnMuteChange);
            soundModule.OnFileNameChange += new Events.Action<ISound, string>(OnSoundTextChange);
            Update();
        }
    }
}
