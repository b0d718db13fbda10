/*
 * Wraps one MIDI input device opened through the multimedia API: the constructor opens it with a
 * callback, Start and Stop control input, and the driver's messages arrive at midiInProc, which
 * raises OnOpenClose and OnData. The handle is the shared state: IsOpen reads it, a close message
 * zeroes it, and Dispose stops and closes the device only while it is set. GetDeviceCapabilities
 * separately lists the capabilities of every input device by index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WaveMidiLib.MMSystem;

namespace MidiBase
{
	public class MidiInDevice : IDisposable
	{
		public delegate void EventData(byte status, byte data1, byte data2);
		/// <param name="midiInDevice">Устройство, которое сработало</param>
		/// <param name="open">Было ли устройство открыто (иначе закрыто)</param>
		public delegate void EventOpenClose(MidiInDevice midiInDevice, bool open);

		public EventData OnData;
		public EventOpenClose OnOpenClose;

		protected Devices.MidiDeviceInfo _MidiDeviceInfo;
		public Devices.MidiDeviceInfo MidiDeviceInfo { get { return this._MidiDeviceInfo; } }

		private IntPtr _Handle = IntPtr.Zero;

		[UnmanagedFunctionPointer(CallingConvention.StdCall), System.Security.SuppressUnmanagedCodeSecurity]
		private delegate void EventDriverCallback(IntPtr hdrvr, uint uMsg, IntPtr dwInstance, uint dwParam1, uint dwParam2);
		/// <summary>
		/// Held in a field so the delegate behind the function pointer given to midiInOpen stays
		/// reachable for as long as this object lives.
		/// </summary>
		private EventDriverCallback DriverCallback;

		public MidiInDevice(Devices.MidiDeviceInfo midiDeviceInfo, EventOpenClose onOpenClose)
		{
			this._MidiDeviceInfo = midiDeviceInfo;
			this.OnOpenClose = onOpenClose;
			this.DriverCallback = new EventDriverCallback(this.midiInProc);

			// 0x30000 = CALLBACK_FUNCTION
			MMException.Try(MidiIn.midiInOpen(ref this._Handle, this._MidiDeviceInfo.DeviceId, Marshal.GetFunctionPointerForDelegate(this.DriverCallback), IntPtr.Zero, 0x30000u));
		}
		~MidiInDevice()
		{
			this.Dispose(false);
		}

		public Boolean IsOpen {
			get { return (this._Handle != IntPtr.Zero); }
		}

		public void Start()
		{
			if (this.IsOpen) MMException.Try(MidiIn.midiInStart(this._Handle));
		}

		public void Stop()
		{
			if (this.IsOpen) MMException.Try(MidiIn.midiInStop(this._Handle));
		}

		private void midiInProc(IntPtr hmi, uint uMsg, IntPtr dwInstance, uint dwParam1, uint dwParam2)
		{
			switch ((MidiIn.CALLBACKMSG)uMsg) {
				case MidiIn.CALLBACKMSG.MIM_OPEN:
					if (this.OnOpenClose != null) this.OnOpenClose(this, true); break;
				case MidiIn.CALLBACKMSG.MIM_CLOSE:
					if (this.OnOpenClose != null) this.OnOpenClose(this, false);
					// Clearing the handle makes IsOpen false, so Stop, Start and Dispose no longer
					// touch the closed device.
					this._Handle = IntPtr.Zero;
					break;
				case MidiIn.CALLBACKMSG.MIM_ERROR:
				case MidiIn.CALLBACKMSG.MIM_LONGDATA:
				case MidiIn.CALLBACKMSG.MIM_LONGERROR:
				case MidiIn.CALLBACKMSG.MIM_MOREDATA:
					break;
				case MidiIn.CALLBACKMSG.MIM_DATA:
					// A short message packs the status in the low byte and the two data bytes
					// above it; for example 0x00403C90 gives status 0x90, data1 0x3C and data2
					// 0x40.
					if (this.OnData != null) this.OnData((byte)((dwParam1 >> 0) & 0xFF), (byte)((dwParam1 >> 8) & 0xFF), (byte)((dwParam1 >> 16) & 0xFF));
					break;
			}
		}

		#region IDisposable Members
		/// <summary>
		/// Метод выполняющий перекрытые действия освобождения объекта класса.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Если параметр disposing=true, вызывается из метода Dispose, т.е. 
		/// оба - освобождаемый и нижележащие управляемые объекты - еще валидны.
		/// Если параметр disposing=false, вызывается из финализатора и можно 
		/// обращаться only к неуправляемым объектам текущего объекта.
		/// </summary>
		/// <param name="disposing">Флаг выполняемого действия типа и назначения
		/// освобождения/обновления объекта.</param>
		protected virtual void Dispose(Boolean disposing)
		{
			// Any exception from stopping or closing is swallowed, so disposal never throws.
			try {
				if (this.IsOpen) {
					this.Stop();
					MMException.Try(MidiIn.midiInClose(this._Handle));
				}
			} catch (Exception) {
			}
		}
		#endregion
		public static Dictionary<uint, MidiIn.MIDIINCAPS> GetDeviceCapabilities()
		{
			// Stays null when there are no input devices, so callers get null rather than an empty
			// dictionary; keys are device indices counted from zero.
			Dictionary<uint, MidiIn.MIDIINCAPS> midiInCapsDic = null;
			uint midiInDevices = MidiIn.midiInGetNumDevs();
			for (uint i = 0; i < midiInDevices; i++) {
				MidiIn.MIDIINCAPS midiInCaps = new MidiIn.MIDIINCAPS();
				MMException.Try(MidiIn.midiInGetDevCaps(i, ref midiInCaps, MidiIn.MIDIINCAPS.Size()));
				if (midiInCapsDic == null) midiInCapsDic = new Dictionary<uint, MidiIn.MIDIINCAPS>();
				midiInCapsDic[i] = midiInCaps;
			}
			return midiInCapsDic;
		}
	}
}
