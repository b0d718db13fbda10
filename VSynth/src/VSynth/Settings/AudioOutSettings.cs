/*
 * Keeps the render device settings list, its selected index and the output volume in step with the
 * active render endpoints reported by Core Audio. Check calls CheckOut on stored entries.
 * ReadMergeDeviceInfos adds new endpoints, removes vanished ones, checks the rest and brings the
 * selection back into range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devices;
using System.Xml.Serialization;
using CoreAudioApi;

namespace VSynth.Settings
{
	public class AudioOutSettings
	{
		public List<WaveSettingsOutCoreAudioApi> WaveDeviceInfos;

		private double _Volume = 0.75;
		/// <summary>
		/// Values outside 0 to 1 are replaced by 0.25, not clamped; e.g. 1.5 becomes 0.25. The
		/// default is 0.75.
		/// </summary>
		public double Volume
		{
			get
			{
				return _Volume;
			}
			set
			{
				if (value != _Volume)
				{
					_Volume = (value < 0 || value > 1) ? 0.25 : value;
				}
			}
		}

		/// <summary>
		/// -1 means nothing is selected; CurrentWaveDeviceInfo then returns null, as it does for an
		/// index past the end.
		/// </summary>
		public int SelectedDeviceIndex = -1;

		public WaveSettingsOutCoreAudioApi CurrentWaveDeviceInfo
		{
			get
			{
				if(WaveDeviceInfos==null||SelectedDeviceIndex==-1||SelectedDeviceIndex>=WaveDeviceInfos.Count) return null;
				return WaveDeviceInfos[SelectedDeviceIndex];
			}
		}

		#region Check
		public void Check(bool readOk)
		{
			if (WaveDeviceInfos != null)
			{
				foreach (WaveSettingsOutCoreAudioApi ndicon in WaveDeviceInfos)
				{
					ndicon.CheckOut();
				}
				if (SelectedDeviceIndex == -1 && WaveDeviceInfos.Count > 0) SelectedDeviceIndex = 0;
			}
			ReadMergeDeviceInfos();
		}

		void ReadMergeDeviceInfos()
		{
			List<string> deviceIds = new List<string>();

			MMDeviceEnumerator direnum = new MMDeviceEnumerator();
			MMDeviceCollection mmColl = direnum.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active);
			foreach (MMDevice mmDevice in mmColl)
			{
				deviceIds.Add(mmDevice.ID);
				// The list is created only when at least one render endpoint exists, so it can
				// stay null.
				if (WaveDeviceInfos == null) WaveDeviceInfos = new List<WaveSettingsOutCoreAudioApi>();

				int found = WaveDeviceInfos.FindIndex(di => di.DeviceId == mmDevice.ID);
				if (found == -1)
				{
					WaveDeviceInfos.Add(new WaveSettingsOutCoreAudioApi(mmDevice.ID));
				}
			}
			if (WaveDeviceInfos != null)
			{
				for (int i = 0; i < WaveDeviceInfos.Count; i++)
				{
					WaveSettingsOutCoreAudioApi di = WaveDeviceInfos[i];
					if (deviceIds.IndexOf(di.DeviceId) == -1)
					{
						WaveDeviceInfos.RemoveAt(i);
						// Stepping back after RemoveAt keeps the entry that shifted into slot i
						// from being skipped.
						i--;
					}
				}
				foreach (WaveSettingsOutCoreAudioApi di in WaveDeviceInfos)
				{
					di.CheckOut();
				}
				// An empty list gives -1; an index out of range or -1 falls back to 0. Example: 2
				// entries with index 1 selected, one removed, gives 0.
				if (WaveDeviceInfos == null || WaveDeviceInfos.Count == 0)
				{
					SelectedDeviceIndex = -1;
				}
				else if (SelectedDeviceIndex > WaveDeviceInfos.Count - 1 || SelectedDeviceIndex == -1)
				{
					SelectedDeviceIndex = 0;
				}
			}
		}
		#endregion
	}
}
