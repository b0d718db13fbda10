using System.Collections.Generic;

namespace VSynth.Sound
{
    /// <summary>
    /// The MIDI out routes as a sound uses them: it registers under a route name and sends to the
    /// device it gets back.
    /// </summary>
    public interface IMidiOutSoundSettings
    {
        Dictionary<string, Devices.MidiOutDeviceInfo> GetRouteNames();

        /// <summary>
        /// Null when the route has no enabled device that could be opened.
        /// </summary>
        MIDI.IMidiMessage Register(string routeName, ISound sound);

        void UnRegister(ISound sound);
    }
}
