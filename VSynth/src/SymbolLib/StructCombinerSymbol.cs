/*
 * Sums the per-voice amplitude of its single input into one mono output. Create marks both the
 * symbol and its output as mono. When the script class is requested, Msg declares the output as a
 * plain double and emits either a direct copy or a sum over voices, depending on whether the input
 * value carries the {V} voice marker.
 */
using System;
using System.Windows.Forms;

namespace SymbolLib
{
	/// <summary>
	///	Summierer
	/// </summary>
	public class StructCombinerSymbol : StructInOutSymbol
	{
		/// <summary>
		/// Erstellt eine Instanz des Symbols.
		/// </summary>
		public StructCombinerSymbol()
		{
			
		}

		#region Create
		public override void Create(bool stream)
		{
			base.Create(stream);

			if(!stream)
			{
        Mono = true;
				TitleBar.Text = "Combiner";

				AddInput(new StructInputAmplitude()).Name = "A";
		
				StructOutputAmplitude output;
                output = new StructOutputAmplitude();
                output.Name = "A";
                output.Mono = true;
				AddOutput(output);
				
			}
			
			SetImageButton(VSynth.Properties.Resources.combinerImage, false, false);
			Align();
		}
		#endregion


		#region Msg/Script
	    public override int Msg(int msg, object param)
		{
			int result = 0;

			switch(msg)
			{	
				case SMsgVSynth.MODULE_GET_SCRIPTCLASS://Soundscript-------
					base.Msg(msg, param);

					VSynth.Script.ClassScript script = (VSynth.Script.ClassScript)param;

					script.Vars.Add(new VSynth.Script.Var("double", DefaultOutput.Script_GetValue(), string.Empty));

					StructInput input =Inputs.GetInput("A");

					string inAmplitude = input.Script_GetValue();
				    string inOutput = DefaultOutput.Script_GetValue();
					
				    // An input without {V} is already a single value and is copied as is;
				    // otherwise voice 0 initialises the sum and the rest are added, e.g. with 4
				    // voices: in[0] + in[1] + in[2] + in[3].
				    if(inAmplitude.IndexOf("{V}") == -1)
                    {
                        script.WorkFunction = inOutput + " = " + inAmplitude +";";
                    }
                    else
                    {
                        script.WorkFunction = inOutput + " = " + inAmplitude.Replace("{V}", "[0]") + ";" + Environment.NewLine;
                        script.WorkFunction += "for(int z=1;z<Voices;++z) " + inOutput + " += " + inAmplitude.Replace("{V}", "[z]") + ";";
                    }
					
					break; 
					
				default:
					result = base.Msg(msg, param);
					break;
			}
			return result;
		}
		#endregion
			
	}
}
