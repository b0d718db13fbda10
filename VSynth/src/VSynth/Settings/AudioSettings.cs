/*
 * Holds the output and input settings, creating either one when missing and checking output before
 * input.
 */
using Devices;

namespace VSynth.Settings
{
	public class AudioSettings
	{
		#region Properties
        public AudioOutSettings AudioOut;
        public AudioInSettings AudioIn;
		#endregion

		#region Check
		public void Check(bool readOk)
		{
            if (AudioOut == null) AudioOut = new AudioOutSettings();
            AudioOut.Check(readOk);

			if (AudioIn == null) AudioIn = new AudioInSettings();
			AudioIn.Check(readOk);
		}
		#endregion
	}
}
