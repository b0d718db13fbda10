using System;
using MidiBase;

namespace Devices
{
  /// <summary>
  /// A MIDI device as stored in the settings: its winmm device id and its name.
  /// </summary>
  public class MidiDeviceInfo
  {
    public UInt32 DeviceId;
    public string Name;

    public MidiDeviceInfo() { }
    public MidiDeviceInfo(UInt32 deviceId, string name)
    {
      DeviceId = deviceId;
      Name = name;
    }

    /// <summary>
    /// Same device: the same id and the same name.
    /// </summary>
    public bool Equal(MidiDeviceInfo o)
    {
      return o != null && DeviceId == o.DeviceId && Name == o.Name;
    }

    public override string ToString()
    {
      return Name;
    }
  }

  /// <summary>
  /// The device of a MIDI out route. Nothing is opened for a route that is not Enabled.
  /// </summary>
  public class MidiOutDeviceInfo : MidiDeviceInfo
  {
    public bool Enabled;

    public MidiOutDeviceInfo() : base() { }
    public MidiOutDeviceInfo(UInt32 deviceId, string name)
      : base(deviceId, name)
    {
    }
    public MidiOutDeviceInfo(UInt32 deviceId, MidiOut.MIDIOUTCAPS midiOutCaps)
      : base(deviceId, midiOutCaps.szPname)
    {
    }
  }
}
