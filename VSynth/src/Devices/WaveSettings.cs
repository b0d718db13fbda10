/*
 * Describes audio output formats (sample rate, bit depth, channel count) and keeps a list of them
 * in which the first entry counts as the current one. Check fills a missing list with copies of
 * the shared defaults, drops rates outside 22050..192000 and resets unsupported bit depths or
 * channel counts to 0. Assigning CurrentWaveSetting moves a matching entry to the front.
 * AddSampleRate and RemoveSampleRate match entries by sample rate alone. CurrentWaveSetting is
 * excluded from XML because it follows from the list order.
 */
using System;
using System.Collections.Generic;

namespace Devices
{
	public class WaveSetting
	{
		public int SampleRate;
        public short BitsPerSample;
        public short Channels;

		#region constructors
		public WaveSetting()
		{ }

		public WaveSetting(int sampleRate)
		{
			SampleRate = sampleRate;
		}

        public WaveSetting(int sampleRate, short bitsPerSample, short channels)
		{
			SampleRate = sampleRate;
            BitsPerSample = bitsPerSample;
            Channels = channels;
		}
		#endregion

        public void Check()
        {
            // Any depth other than 8, 16, 24 or 32 becomes 0 (for example 12 becomes 0), and a
            // channel count outside 0..2 becomes 0.
            if ((BitsPerSample != 8) && (BitsPerSample != 16) && (BitsPerSample != 24) && (BitsPerSample != 32))
            {
                BitsPerSample = 0;
            }
            if ((Channels < 0 ) || (Channels > 2))
            {
                Channels = 0;
            }
        }

        #region miscellaneous
        public override bool Equals(object obj)
        {
            WaveSetting rhs = (WaveSetting)obj;
            return rhs.SampleRate == SampleRate && rhs.BitsPerSample == BitsPerSample && rhs.Channels == Channels;
        }

        public override int  GetHashCode()
        {
            // The result is derived from the same three fields that Equals compares, so equal
            // settings hash alike; for example 44100 Hz, 16 bit and 2 channels gives 44100 +
            // 16000000 + 20000000 = 36044100.
            return SampleRate + BitsPerSample * 1000000 + Channels * 10000000;
        }

        public override string ToString()
        {
            return base.ToString() + " | SampleRate:" + SampleRate.ToString() + " | BitsPerSample: " + BitsPerSample.ToString() + " | Channels: " + Channels.ToString();
        }
        #endregion
    }

	public class WaveSettings
	{
		#region properties
		public const int MinSampleRate = 22050;
		public const int MaxSampleRate = 192000;

		// public so that it can be serialized
		public List<WaveSetting> WaveSettingList;

        static List<WaveSetting> _ListDefaultWaveSettings;

		[System.Xml.Serialization.XmlIgnore]
		public WaveSetting CurrentWaveSetting
		{
			get
			{
			    // An empty list has no current setting, so the getter returns null.
			    if (WaveSettingList.Count > 0)
			    {
			        return WaveSettingList[0];
			    }
                else
                {
                    return null;
                }
			}
			set
			{
				// The != test compares references, while IndexOf matches by Equals, so an instance
				// that only equals an entry replaces that entry at index 0. A value not in the
				// list, or one already at index 0, leaves the list unchanged.
				if (value != CurrentWaveSetting)
				{
					int i = WaveSettingList.IndexOf(value);
					if (i != -1)
					{
						if (i > 0)
						{
							WaveSettingList.RemoveAt(i);
							WaveSettingList.Insert(0, value);
						}
					}
				}
			}
		}

		#endregion

		#region auxiliary
		/// <summary>
		/// The copy is sorted, so WaveSettingList and therefore the current setting keep their
		/// order.
		/// </summary>
		public List<WaveSetting> SortBySampleRate()
		{
			List<WaveSetting> newList = new List<WaveSetting>();
			newList.AddRange(WaveSettingList);
			newList.Sort(delegate(WaveSetting l, WaveSetting r)
			{
				return l.SampleRate.CompareTo(r.SampleRate);
			});
			return newList;
		}

		static public bool IsValidSampleRate(int sr)
		{
			return sr >= MinSampleRate && sr <= MaxSampleRate;
		}

		/// <summary>
		/// Built once and shared; Check takes a copy, so these entries stay unchanged.
		/// </summary>
		static public List<WaveSetting> DefaultWaveSettings
		{
			get
			{
				if (_ListDefaultWaveSettings == null)
				{
					_ListDefaultWaveSettings = new List<WaveSetting>();
					// The one-argument constructor leaves BitsPerSample and Channels at 0 in every
					// default entry.
					_ListDefaultWaveSettings.Add(new WaveSetting(MinSampleRate));
					_ListDefaultWaveSettings.Add(new WaveSetting(44100));
					_ListDefaultWaveSettings.Add(new WaveSetting(48000));
					_ListDefaultWaveSettings.Add(new WaveSetting(96000));
					_ListDefaultWaveSettings.Add(new WaveSetting(MaxSampleRate));
				}
				return _ListDefaultWaveSettings;
			}
		}

		public WaveSetting AddSampleRate(int sampleRate, short bitsPerSample)
		{
			// When an entry with this rate already exists, that entry is returned as it is and
			// bitsPerSample is ignored. An invalid rate with no match returns null. A new entry
			// always gets 2 channels, and its bit depth is not checked until Check runs.
			WaveSetting waveSetting = WaveSettingList.Find(
				delegate(WaveSetting ws)
				{
					return sampleRate == ws.SampleRate;
				});
			if (waveSetting == null && IsValidSampleRate(sampleRate))
			{
				waveSetting = new WaveSetting(sampleRate, bitsPerSample, 2);
                WaveSettingList.Add(waveSetting);
			}
			return waveSetting;
		}

		public void RemoveSampleRate(int sampleRate)
		{
			// for the time being don't check in devices, because devices can be removed separately and
			// become connected devices
			WaveSettingList.RemoveAll(delegate(WaveSetting ws)
			{
				return ws.SampleRate == sampleRate;
			});
		}
		#endregion

		#region constructors
		public WaveSettings()
		{ }
		#endregion

        /// <summary>
        /// A missing list falls back to a copy of the shared defaults, then invalid rates are
        /// removed and each entry is normalized.
        /// </summary>
        public void Check()
        {
            bool b = WaveSettingList == null;
            if (b)
            {
                WaveSettingList = DefaultWaveSettings.ConvertAll(ws => new WaveSetting(ws.SampleRate, ws.BitsPerSample, ws.Channels));
            }

            WaveSettingList.RemoveAll(delegate(WaveSetting ws)
            {
                return !IsValidSampleRate(ws.SampleRate);
            });
            // Normalization runs after the removal, so only entries with a valid rate are touched.
            foreach (WaveSetting ws in WaveSettingList)
            {
                ws.Check();
            }
        }
	}
}
