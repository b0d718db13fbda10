/*
 * Holds the MIDI input and output settings. MidiSettings.Check creates any missing In or Out part
 * and calls its Check, which fills defaults from the devices the system reports. Input settings
 * keep a device list in step with the system list, plus a selected index. Output settings map each
 * registered sound to an opened output device through named routes in RoutingList. Register and
 * UnRegister attach and detach sounds, Merge swaps in a new routing list and messages affected
 * sounds to close or reopen, and a periodic check asks waiting sounds to open once their device
 * appears; this output bookkeeping runs under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using MIDI;
using MidiBase;
using VSynth;
using XmlClasses;

namespace Devices
{
  public class MidiInDeviceInfo : MidiDeviceInfo
  {
    public MidiInDeviceInfo() : base() { }
    /// <summary>
    /// Passes the device id and the capabilities' szPname to the base as the device name.
    /// </summary>
    public MidiInDeviceInfo(UInt32 deviceId, MidiIn.MIDIINCAPS midiInCaps)
      : base(deviceId, midiInCaps.szPname)
    {
    }
  }

  public class MidiInSettings
  {
    public bool DeviceAutoDetect = true;
    /// <summary>
    /// -1 means no selection; any other value is used directly as an index into Devices.
    /// </summary>
    public int SelectedDevice = -1;
    public List<MidiInDeviceInfo> Devices = new List<MidiInDeviceInfo>();
    public MessageFilter Filter;

    /// <summary>
    /// Has no bounds check of its own, so SelectedDevice must stay within Devices; MergeFromSystem
    /// resets it to 0 when it is past the end.
    /// </summary>
    public MidiDeviceInfo CurrentDeviceInfo { get { return SelectedDevice == -1 ? null : Devices[SelectedDevice]; } }

    public MidiInSettings()
    {
    }

    /// <summary>
    /// Refreshes the device list first, then makes sure Filter exists, because Equal and
    /// EqualFilter call Filter.Equal without a null check.
    /// </summary>
    public void Check(bool readOk)
    {
      MergeFromSystem();

      if (Filter == null) Filter = new MessageFilter();
    }

    /// <summary>
    /// Compares position by position, so the same devices in a different order count as unequal.
    /// </summary>
    public bool EqualDevices(MidiInSettings o)
    {
      if (Devices.Count == o.Devices.Count)
      {
        for (int i = 0; i < Devices.Count; i++)
          if (!Devices[i].Equal(o.Devices[i])) return false;
        return true;
      }
      return false;
    }

    public bool EqualFilter(MidiInSettings o)
    {
      return Filter.Equal(o.Filter);
    }

    public bool Equal(MidiInSettings o)
    {
      return Filter.Equal(o.Filter) && EqualDevices(o);
    }

    /// <summary>Akutalisiert die Liste</summary>
    public void MergeFromSystem()
    {
      //Von Windows herauslesen
      Dictionary<uint, MidiIn.MIDIINCAPS> devices = MidiInDevice.GetDeviceCapabilities();

      // A null result from the system clears the whole list. Afterwards the selection becomes -1
      // on an empty list and 0 when it was -1 or past the end, e.g. SelectedDevice 3 with two
      // devices becomes 0.
      if (devices != null)
      {
        //Neue Einträge merken
        foreach (var entry in devices)
          if (!Devices.Exists(mi => mi.DeviceId == entry.Key))
            Devices.Add(new MidiInDeviceInfo(entry.Key, entry.Value));

        //Alte Einträge löschen
        for (int i = 0; i < Devices.Count; i++)
        {
          MidiInDeviceInfo mi = Devices[i];
          if (!devices.ContainsKey(mi.DeviceId))
          {
            Devices.RemoveAt(i);
            // Setting i to -1 restarts the scan at index 0 after the loop increment, so entries
            // shifted by RemoveAt are not skipped.
            i = -1;
          }
        }
      }
      else
        //kein Key vorhanden, dann alle löschen
        Devices.Clear();

      //Eine Verbindung holen, wenn möglich
      if (Devices.Count == 0) SelectedDevice = -1;
      else if (SelectedDevice > Devices.Count - 1 || SelectedDevice == -1) SelectedDevice = 0;
    }
  }

  public class MidiOutSettings : VSynth.Sound.IMidiOutSoundSettings
  {
    public const string DefaultRouteName = "Default";

    /// <summary>
    /// One entry per registered sound: the route it asked for and its open device, or null while
    /// none is open.
    /// </summary>
    private class MidiOutDevice_Sound_Mapper
    {
      public string RouteName;
      public VSynth.Sound.ISound Sound;
      public MidiOutDevice Device;
    }

    public bool DeviceAutoDetect = true;
    //Jedes Device kann in beliebigen Sounds verwendet werden, aber es wird immer auf die RoutingListe Rücksicht genommen.
    private List<MidiOutDevice> _Devices = new List<MidiOutDevice>();
    private List<MidiOutDevice_Sound_Mapper> _SoundDeviceMapper = new List<MidiOutDevice_Sound_Mapper>();
    /// <summary>
    /// Route name to device info; Check guarantees it holds at least the Default route.
    /// </summary>
    public XmlDictionary<string, MidiOutDeviceInfo> RoutingList;

    public MidiOutSettings()
    {
    }

    public void Check(bool readOk)
    {
      if (RoutingList == null) RoutingList = new XmlDictionary<string, MidiOutDeviceInfo>();
      // With an empty list, Default points at the first device enumerated. If the system reports
      // none, defaultDevice stays the default pair, so id 0 and an empty capabilities value are
      // used.
      if (RoutingList.Count == 0)
      {
        //Standardgerät finden
        System.Collections.Generic.KeyValuePair<uint, MidiOut.MIDIOUTCAPS> defaultDevice = new System.Collections.Generic.KeyValuePair<uint, MidiOut.MIDIOUTCAPS>();
        Dictionary<uint, MidiOut.MIDIOUTCAPS> devices = MidiOutDevice.GetDeviceCapabilities();
        if (devices != null) foreach (var p in devices) { defaultDevice = p; break; }
        //Default erstellen
        RoutingList.Add(DefaultRouteName, new MidiOutDeviceInfo(defaultDevice.Key, defaultDevice.Value));
      }
    }

    /// <summary>
    /// Replaces RoutingList by direct assignment. removed becomes true when the key sets differ;
    /// e.g. old {Default, Out 1} and new {Default, Out 2} have the same count, but Out 2 is missing
    /// from the old list.
    /// </summary>
    public void Merge(XmlDictionary<string, MidiOutDeviceInfo> routingList)
    {
      lock (this)
      {
        //RoutingList ist unabhängig
        bool removed = routingList.Count != RoutingList.Count;
        if (!removed) foreach (string s in routingList.Keys) if (!RoutingList.ContainsKey(s)) { removed = true; break; }
        RoutingList = routingList;

        //Devices, welche von den Sounds benutzt werden, müssen jetzt neu bestimmt werden.
        foreach (MidiOutDevice_Sound_Mapper mapper in _SoundDeviceMapper)
        {
          MidiOutDeviceInfo mo = GetSelectedDeviceInfo(mapper.RouteName, routingList);
          // Sounds without a device are told to open if their route is now enabled. Connected
          // sounds are told to close if the route is gone or disabled, or to close and reopen if
          // it now names another device id.
          if (mapper.Device == null)
          {
            if (mo != null && mo.Enabled) mapper.Sound.Message((int)VSynth.Msg.Midi_OpenMidiOut, true);
          }
          else if (mo == null || (mo != null && !mo.Enabled))
            mapper.Sound.Message((int)VSynth.Msg.Midi_OpenMidiOut, false);
          else if (mapper.Device.DeviceInfo.DeviceId != mo.DeviceId)
          {
            // Close is sent before open, so the sound leaves its old device before opening the new
            // one.
            mapper.Sound.Message((int)VSynth.Msg.Midi_OpenMidiOut, false);
            mapper.Sound.Message((int)VSynth.Msg.Midi_OpenMidiOut, true);
          }
        }

        if (removed)
          //Alle Sounds informieren
          _SoundDeviceMapper.ForEach(m => m.Sound.Message((int)VSynth.Msg.Midi_RefreshRouteName, null));
      }
    }

    /// <summary>
    /// For each device now present, every sound still without a device whose enabled route names
    /// that device id gets an open message. A route has one DeviceId, so each waiting sound gets at
    /// most one message per call.
    /// </summary>
    public void MIDIOutToDoCheckDevice(ToDoIntervalItem item, ToDoThread toDoThread)
    {
      Dictionary<uint, MidiOut.MIDIOUTCAPS> devices = MidiOutDevice.GetDeviceCapabilities();
      if (devices != null)
        lock (this)
        {
          foreach (var kp in devices)
            foreach (MidiOutDevice_Sound_Mapper m in _SoundDeviceMapper)
              if (m.Device == null)
              {
                MidiOutDeviceInfo moi = GetSelectedDeviceInfo(m.RouteName);
                if (moi != null && moi.Enabled && moi.DeviceId == kp.Key) m.Sound.Message((int)VSynth.Msg.Midi_OpenMidiOut, true);
              }
        }
    }

    /// <summary>Gibt eine Liste mit allen Routing Namen zurück.</summary>
    public Dictionary<string, MidiOutDeviceInfo> GetRouteNames()
    {
      // Returns the live RoutingList instance itself; the lock only covers reading the reference.
      lock (this)
        return RoutingList;
    }

    /// <summary>
    /// Passed to each MidiOutDevice it creates; only a close is acted on. Every sound on that
    /// device id gets a close message and loses its device, and the device is dropped from
    /// _Devices.
    /// </summary>
    private void MidiOutEventOpenClose(MidiOutDevice midiDevice, bool open)
    {
      if (!open)
      {
        lock (this)
        {
          foreach (MidiOutDevice_Sound_Mapper m in _SoundDeviceMapper)
            if (m.Device != null && m.Device.DeviceInfo.DeviceId == midiDevice.DeviceInfo.DeviceId)
            {
              m.Sound.Message((int)VSynth.Msg.Midi_OpenMidiOut, false);
              m.Device = null;
            }

          _Devices.Remove(midiDevice);
        }
      }
    }

    /// <summary>Registriert einen Sound bei der Midi Verwaltung</summary>
    public IMidiMessage Register(string routeName, VSynth.Sound.ISound sound)
    {
      MidiOutDevice n = null;
      // Finds or adds the sound's mapper. An open device whose name matches the route's device is
      // reused. Otherwise the old device is disposed if no other sound holds a device of that
      // name. Then an already opened device with the route's name is looked up in _Devices, or a
      // new one is created; null is returned when none opens.
      lock (this)
      {
        MidiOutDeviceInfo moi = GetSelectedDeviceInfo(routeName);

        //Nachschauen, ob der MidiOut bereits existiert
        MidiOutDevice_Sound_Mapper mapper = _SoundDeviceMapper.Find(m => m.Sound == sound);
        if (mapper == null)
          //neuer eintrag
          _SoundDeviceMapper.Add(mapper = new MidiOutDevice_Sound_Mapper() { Sound = sound });
        else if (mapper.Device != null)
        {
          //Entfernen nur wenn der Name sich ändert
          if (moi != null && moi.Name == mapper.Device.DeviceInfo.Name)
            n = mapper.Device;
          else
          {
            //Alte Devices entfernen
            List<MidiOutDevice_Sound_Mapper> same = _SoundDeviceMapper.FindAll(m => m.Device != null && m.Device.DeviceInfo.Name == mapper.Device.DeviceInfo.Name);
            // same includes this mapper, so a count of 1 means no other sound uses a device with
            // that name.
            if (same.Count == 1) mapper.Device.Dispose();
          }
        }

        mapper.RouteName = routeName;

        if (n == null && moi != null && moi.Enabled)
        {
          //Versuchen, das Device zu finden
          n = _Devices.Find(d => d.DeviceInfo.Name == moi.Name);
          if (n == null)
            //Wieder neu aufmachen
            try
            {
              n = new MidiOutDevice(moi, MidiOutEventOpenClose);
              _Devices.Add(n);
            }
            catch (Exception ex)
            {
              // The failure is only reported, so n stays null and the sound is left without a
              // device until a later open attempt.
              Program.AddMessage("MidiOutRegister", ex, false);
            }
          mapper.Device = n;
        }
      }
      return n;
    }

    /// <summary>Entfernt einen Sound bei der Midi Verwaltung</summary>
    public void UnRegister(VSynth.Sound.ISound sound)
    {
      lock (this)
      {
        MidiOutDevice_Sound_Mapper mapper = _SoundDeviceMapper.Find(m => m.Sound == sound);
        if (mapper != null)
        {
          if (mapper.Device != null)
          {
            // Unlike Register, sharing is tested by device reference, not by name; the device is
            // disposed only when this sound alone holds it.
            List<MidiOutDevice_Sound_Mapper> same = _SoundDeviceMapper.FindAll(m => m.Device == mapper.Device);
            if (same.Count == 1) mapper.Device.Dispose();
          }

          _SoundDeviceMapper.Remove(mapper);
        }
      }
    }

    private MidiOutDeviceInfo GetSelectedDeviceInfo(string routeName)
    {
      return GetSelectedDeviceInfo(routeName, RoutingList);
    }

    private static MidiOutDeviceInfo GetSelectedDeviceInfo(string routeName, Dictionary<string, MidiOutDeviceInfo> routingList)
    {
      // An unknown route yields null, which callers treat as no device.
      if (!routingList.ContainsKey(routeName)) return null;

      return routingList[routeName];
    }

    /// <summary>
    /// Returns the first free name in the sequence Out 1, Out 2, …; e.g. with Out 1 and Out 3
    /// present it returns Out 2.
    /// </summary>
    public static string CreateUniqueName(XmlDictionary<string, MidiOutDeviceInfo> list)
    {
      int i = 1;
      while (true)
      {
        string n = "Out " + i.ToString();
        if (!list.ContainsKey(n)) return n;
        i++;
      }
    }
  }

  public class MidiSettings
  {
    public MidiInSettings MidiIn;
    public MidiOutSettings MidiOut;

    public MidiSettings()
    {
    }

    /// <summary>
    /// Input is checked before output, and each part is created first so its Check always runs.
    /// </summary>
    public void Check(bool readOk)
    {
      if (MidiIn == null) MidiIn = new MidiInSettings();
      MidiIn.Check(readOk);

      if (MidiOut == null) MidiOut = new MidiOutSettings();
      MidiOut.Check(readOk);
    }
  }
}
