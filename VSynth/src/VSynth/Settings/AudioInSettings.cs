/*
 * Keeps the capture device settings list and its selected index in step with the active capture
 * endpoints reported by Core Audio. Check first checks each stored entry. ReadMergeDeviceInfos
 * then adds entries for new endpoints, drops entries whose endpoint is gone, checks what remains
 * and brings the selection back into range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devices;
using CoreAudioApi;

namespace VSynth.Settings
{
	public class AudioInSettings
	{
		public List<WaveSettingsInCoreAudioApi> WaveDeviceInfos;

        public bool Enable = true;

		/// <summary>
		/// -1 means nothing is selected; CurrentWaveDeviceInfo then returns null, as it does for an
		/// index past the end.
		/// </summary>
		public int SelectedDeviceIndex = -1;

		public WaveSettingsInCoreAudioApi CurrentWaveDeviceInfo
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
				foreach (WaveSettingsInCoreAudioApi ndicon in WaveDeviceInfos)
				{
					ndicon.Check();
				}
				if (SelectedDeviceIndex == -1 && WaveDeviceInfos.Count > 0) SelectedDeviceIndex = 0;
			}
			ReadMergeDeviceInfos();
		}

		public void ReadMergeDeviceInfos()
		{
			List<string> deviceIds = new List<string>();

			MMDeviceEnumerator direnum = new MMDeviceEnumerator();
			MMDeviceCollection mmColl = direnum.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
			foreach (MMDevice mmDevice in mmColl)
			{
				deviceIds.Add(mmDevice.ID);
				// The list is created only when at least one endpoint exists, so it can stay null.
				if (WaveDeviceInfos == null) WaveDeviceInfos = new List<WaveSettingsInCoreAudioApi>();

				int found = WaveDeviceInfos.FindIndex(di => di.DeviceId == mmDevice.ID);
				if (found == -1)
				{
					WaveDeviceInfos.Add(new WaveSettingsInCoreAudioApi(mmDevice.ID));
				}
			}
			if (WaveDeviceInfos != null)
			{
				for (int i = 0; i < WaveDeviceInfos.Count; i++)
				{
					WaveSettingsInCoreAudioApi di = WaveDeviceInfos[i];
					if (deviceIds.IndexOf(di.DeviceId) == -1)
					{
						WaveDeviceInfos.RemoveAt(i);
						// Stepping back after RemoveAt keeps the entry that shifted into slot i
						// from being skipped.
						i--;
					}
				}
				foreach (WaveSettingsInCoreAudioApi di in WaveDeviceInfos)
				{
					di.Check();
				}
				// An empty list gives -1; an index out of range or -1 falls back to 0. Example: 3
				// entries with index 2 selected, one removed, gives 0.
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
