// Stand-in for the Windows Core Audio device API (MMDeviceEnumerator, MMDevice): one render and one capture endpoint.
using System;
using System.Collections;
using System.Collections.Generic;

namespace CoreAudioApi
{
    public enum DataFlow
    {
        Render,
        Capture,
        All
    }

    [Flags]
    public enum DeviceState
    {
        Active = 1,
        Disabled = 2,
        NotPresent = 4,
        Unplugged = 8,
        All = 15
    }

    /// <summary>
    /// One audio endpoint of this machine. The two endpoints live as long as the process, so every
    /// MMDevice of an endpoint shares its volume.
    /// </summary>
    internal class Endpoint
    {
        public static readonly Endpoint Render = new Endpoint(DataFlow.Render, "{0.0.0.00000000}.{vsynth-render}", "Speakers (VSynth audio out)");
        public static readonly Endpoint Capture = new Endpoint(DataFlow.Capture, "{0.0.1.00000000}.{vsynth-capture}", "Microphone (VSynth audio in)");

        public readonly DataFlow Flow;
        public readonly string Id;
        public readonly string Name;
        public readonly AudioEndpointVolume Volume = new AudioEndpointVolume();

        private Endpoint(DataFlow flow, string id, string name)
        {
            Flow = flow;
            Id = id;
            Name = name;
        }
    }

    public class MMDeviceEnumerator
    {
        /// <summary>
        /// Both endpoints are always active.
        /// </summary>
        public MMDeviceCollection EnumerateAudioEndPoints(DataFlow dataFlow, DeviceState stateMask)
        {
            List<MMDevice> devices = new List<MMDevice>();
            if ((stateMask & DeviceState.Active) != 0)
            {
                if (dataFlow != DataFlow.Capture)
                    devices.Add(new MMDevice(Endpoint.Render));
                if (dataFlow != DataFlow.Render)
                    devices.Add(new MMDevice(Endpoint.Capture));
            }
            return new MMDeviceCollection(devices);
        }
    }

    public class MMDeviceCollection : IEnumerable<MMDevice>
    {
        private readonly List<MMDevice> _Devices;

        internal MMDeviceCollection(List<MMDevice> devices)
        {
            _Devices = devices;
        }

        public IEnumerator<MMDevice> GetEnumerator()
        {
            return _Devices.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class MMDevice
    {
        private readonly Endpoint _Endpoint;

        internal MMDevice(Endpoint endpoint)
        {
            _Endpoint = endpoint;
        }

        public string ID
        {
            get { return _Endpoint.Id; }
        }

        public string FriendlyName
        {
            get { return _Endpoint.Name; }
        }

        public AudioEndpointVolume AudioEndpointVolume
        {
            get { return _Endpoint.Volume; }
        }

        /// <summary>
        /// A new, uninitialised client on each access; the caller disposes it.
        /// </summary>
        public AudioClient AudioClient
        {
            get { return new AudioClient(_Endpoint.Flow); }
        }

        public override string ToString()
        {
            return FriendlyName;
        }
    }
}
