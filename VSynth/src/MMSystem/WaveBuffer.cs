/*
 * Keeps a wave header and its sample data in unmanaged memory, with a managed WaveHdr copy that
 * holds the data pointer and length. StructToPtr and PtrToStruct move the header between that copy
 * and its unmanaged block, and Dispose or the finalizer frees both blocks.
 */
using System;
using static WaveFormat.Wave;
using WaveMidiLib.MMSystem;

namespace MMSystem
{
	public class WaveBuffer : IDisposable
	{
		public WAVEHDR WaveHdr;

		public IntPtr IntPtrWaveHdr;

		public WaveBuffer(int size, uint dwUser)
		{
			IntPtrWaveHdr = System.Runtime.InteropServices.Marshal.AllocHGlobal(WAVEHDR.Size());
			WaveHdr.dwFlags = WAVEHDR_FLAGS.WHDR_NONE;
			WaveHdr.dwUser = dwUser;

			ResizeBuffer(size);
		}

		~WaveBuffer()
		{
			Dispose(false);
		}

		public void StructToPtr()
		{
			System.Runtime.InteropServices.Marshal.StructureToPtr(WaveHdr, IntPtrWaveHdr, true);
		}

		public WAVEHDR PtrToStruct()
		{
			return (WAVEHDR)System.Runtime.InteropServices.Marshal.PtrToStructure(IntPtrWaveHdr, typeof(WAVEHDR));
		}

		unsafe public void SetBufferToZero()
		{
			byte* pw = (byte*)WaveHdr.lpData.ToPointer();
			for (int i = 0; i < WaveHdr.dwBufferLength; i++)
			{
				pw[i] = 0;
			}
		}

		/// <summary>
		/// Freeing first does no harm on the first call, since lpData still holds IntPtr.Zero and
		/// FreeHGlobal ignores that; the old contents are lost, not copied into the new buffer.
		/// </summary>
		public void ResizeBuffer(int size)
		{
			// Free existing buffer
			System.Runtime.InteropServices.Marshal.FreeHGlobal(WaveHdr.lpData);

			// Allocated a new buffer of size "size"
			WaveHdr.lpData = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
			WaveHdr.dwBufferLength = size;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			try
			{
				System.Runtime.InteropServices.Marshal.FreeHGlobal(WaveHdr.lpData);
				// Zeroing both pointers means a second Dispose, or the finalizer after it, frees
				// nothing.
				WaveHdr.lpData = IntPtr.Zero;
				System.Runtime.InteropServices.Marshal.FreeHGlobal(IntPtrWaveHdr);
				IntPtrWaveHdr = IntPtr.Zero;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}

		#endregion
		public override string ToString()
		{
			return base.ToString() + " [" + WaveHdr.dwUser.ToString() + "]";
		}

	}
}
