/*
 * Maps a played note-on velocity to a new one. Sensitivity blends between a fixed level and the
 * played velocity, the result is scaled by Velocity, and then it is clamped to 0–127. A disabled
 * entry gives 0.
 */
using System;

namespace VSynth
{
    public class SoundNoteVelocity
    {
        public bool Enable = true;
		public const bool Default_Enable = true;
        public double Velocity = 127.0;
		public const double Default_Velocity = 127.0;
		public double Sensitivity = 50.0;
		public const double Default_Sensitivity = 50.0;
           
        public void Calculate(ref byte velocity)
        {
			if(!Enable)
			{
				velocity = 0;
				return;
			}

			double nvel = (double)velocity / SoundNoteVelocity.Default_Velocity;	// NoteVelocity
			double sens = Sensitivity / SoundNoteVelocity.Default_Sensitivity;		// Sensitivity

			// A negative Sensitivity flips the curve, so harder playing gives a lower velocity.
			if(sens < 0)
			{
				sens *= -1;
				nvel = 1.0 - nvel;
			}

			// With the defaults (sens 1) the velocity is unchanged. With Sensitivity 100 (sens 2),
			// a played velocity of 64 gives round(127 × (−1 + 2 × 64/127)) = 1, and 32 goes
			// negative and clamps to 0.
			double cvel = 1.0 - sens + nvel * sens;
			double calcd = Math.Round(cvel * Velocity);

			if(calcd < 0.0)
			{
				velocity = 0;
				return;
			}

			if(calcd > SoundNoteVelocity.Default_Velocity)
			{
				velocity = (byte)127;
				return;
			}

			velocity = (byte)calcd;
        }
    }
}
