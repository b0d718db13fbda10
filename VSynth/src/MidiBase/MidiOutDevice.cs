using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WaveMidiLib.MMSystem;

namespace MidiBase
{
	/// <summary>
	/// An open winmm MIDI output device that sends the short messages it is given.
	/// </summary>
	public class MidiOutDevice : MIDI.IMidiMessage, IDisposable
	{
		/// <param name="midiOutDevice">The device that opened or closed</param>
		/// <param name="open">True when opened, false when closed</param>
		public delegate void EventOpenClose(MidiOutDevice midiOutDevice, bool open);

		public EventOpenClose OnOpenClose;

		protected Devices.MidiOutDeviceInfo _DeviceInfo;
		public Devices.MidiOutDeviceInfo DeviceInfo { get { return this._DeviceInfo; } }

		private IntPtr _Handle = IntPtr.Zero;

		[UnmanagedFunctionPointer(CallingConvention.StdCall), System.Security.SuppressUnmanagedCodeSecurity]
		private delegate void EventDriverCallback(IntPtr hdrvr, uint uMsg, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2);
		/// <summary>
		/// Kept in a field so the delegate lives as long as the driver holds its function pointer.
		/// </summary>
		private EventDriverCallback DriverCallback;

		/// <summary>
		/// Opens the device; throws an MMException when that fails.
		/// </summary>
		public MidiOutDevice(Devices.MidiOutDeviceInfo deviceInfo, EventOpenClose onOpenClose)
		{
			this._DeviceInfo = deviceInfo;
			// Set before midiOutOpen, so the MOM_OPEN callback already reaches it.
			this.OnOpenClose = onOpenClose;
			this.DriverCallback = new EventDriverCallback(this.midiOutProc);

			// 0x30000 = CALLBACK_FUNCTION
			MMException.Try(MidiOut.midiOutOpen(ref this._Handle, this._DeviceInfo.DeviceId, Marshal.GetFunctionPointerForDelegate(this.DriverCallback), IntPtr.Zero, 0x30000u));
		}
		~MidiOutDevice()
		{
			this.Dispose(false);
		}

		public Boolean IsOpen {
			get { return (this._Handle != IntPtr.Zero); }
		}

		/// <summary>
		/// Sends status, data1 and data2 packed into the low three bytes of one short message. A
		/// closed device drops the message; it is called from the sound threads.
		/// </summary>
		public void MidiMessage(byte status, byte data1, byte data2)
		{
			IntPtr handle = this._Handle;
			if (handle != IntPtr.Zero)
				MidiOut.midiOutShortMsg(handle, (uint)(status | (data1 << 8) | (data2 << 16)));
		}

		private void midiOutProc(IntPtr hmo, uint uMsg, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2)
		{
			switch ((MidiOut.CALLBACKMSG)uMsg) {
				case MidiOut.CALLBACKMSG.MOM_OPEN:
					if (this.OnOpenClose != null) this.OnOpenClose(this, true); break;
				case MidiOut.CALLBACKMSG.MOM_CLOSE:
					// Cleared first, so a message sent from the callback is dropped.
					this._Handle = IntPtr.Zero;
					if (this.OnOpenClose != null) this.OnOpenClose(this, false);
					break;
			}
		}

		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Closes the device, which raises OnOpenClose with false through MOM_CLOSE. Failures are
		/// swallowed, so the finalizer path never throws.
		/// </summary>
		protected virtual void Dispose(Boolean disposing)
		{
			try {
				IntPtr handle = this._Handle;
				if (handle != IntPtr.Zero) {
					MMException.Try(MidiOut.midiOutClose(handle));
					this._Handle = IntPtr.Zero;
				}
			} catch (Exception) {
			}
		}
		#endregion

		/// <summary>
		/// This returns null, not an empty dictionary, when no MIDI output is installed. Keys are
		/// device ids counted from 0.
		/// </summary>
		public static Dictionary<uint, MidiOut.MIDIOUTCAPS> GetDeviceCapabilities()
		{
			Dictionary<uint, MidiOut.MIDIOUTCAPS> midiOutCapsDic = null;
			uint midiOutDevices = MidiOut.midiOutGetNumDevs();
			for (uint i = 0; i < midiOutDevices; i++) {
				MidiOut.MIDIOUTCAPS midiOutCaps = new MidiOut.MIDIOUTCAPS();
				MMException.Try(MidiOut.midiOutGetDevCaps(i, ref midiOutCaps, MidiOut.MIDIOUTCAPS.Size()));
				if (midiOutCapsDic == null) midiOutCapsDic = new Dictionary<uint, MidiOut.MIDIOUTCAPS>();
				midiOutCapsDic[i] = midiOutCaps;
			}
			return midiOutCapsDic;
		}
	}
}
