/*
 * An envelope stepper: each Calculate call adds one precomputed step to output, depending on
 * State. Attack moves to decay once output passes Velocity, decay moves to sustain once output
 * falls below CalcSustain, and release moves to 0 once output falls below zero. The caller must
 * set the steps and levels first; states 0, 1, 4 and 5 leave output unchanged.
 */
using System.Windows.Forms;

namespace VSynth
{
   public class SoundADSR
   {
        public int State; // 0 none // 1 started // 2 Attack
        public double CalcAttackStep;
        public double CalcDecayStep;
        public double CalcSustain;
        public double CalcReleaseStep;
        
		// Calculation
		public double Velocity;

		// Rate
		public int MIDINote;
		public int RateScalingNote;

		public void Calculate(ref double output)
		{
			switch(State)
			{
			case 2 : // Attack
				output += CalcAttackStep;
				if(output > Velocity)
				{
					output = Velocity;
					State = 3; // decay
				}
				break;
                
            case 3 : // Decay
				// Decay and release steps are added to output, so they must be negative for the
				// level to fall.
				output += CalcDecayStep;
				if(output < CalcSustain)
				{
					output = CalcSustain;
					State = 4; // sustain
				}
				break;

            case 4 : // Sustain
            case 5 : // Sustain prepare to release
				break;

            case 6 : // Release
                output += CalcReleaseStep;
                if(output < 0.0)
                {
                    output = 0.0;
                    State = 0; // nothing
                }
                break;
			}
		}
	}
}
