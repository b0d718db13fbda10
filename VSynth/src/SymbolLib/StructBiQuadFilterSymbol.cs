/*
 * Builds a biquad filter block and generates per-sample script code for it. The filter type, the
 * order (1 to 30) and AutoReset are set through the property bag. Create adds amplitude, cutoff
 * and quality inputs and one amplitude output. When the script class is requested, Msg declares
 * one input-history array and one output-history array for each stage, plus a shared ring index
 * and the cached coefficients. It then emits a work function that recomputes the coefficients only
 * when frequency or quality change, and runs the sample through the stages in sequence.
 */
using System;
using System.Windows.Forms;
using PropBag;

namespace SymbolLib
{
	public class StructBiQuadFilterSymbol : StructInOutSymbol
	{
		/// <summary>
		/// Only lowpass and highpass have coefficient code in the script generator, so this list
		/// also feeds the property bag's choice list.
		/// </summary>
		private FilterTypes[] SupportedTypes()
		{
			return new FilterTypes[]{FilterTypes.Lowpass, FilterTypes.Highpass};
		}
		public FilterTypes FilterType
		{
			get 
			{
				return _FilterType;
			}
			set
			{
				// Setting the current value again skips the check entirely; any other value goes
				// through FilterHelper.CheckType with the supported list, with Lowpass passed as
				// the third argument.
				if(value != _FilterType)
				{
					_FilterType = FilterHelper.CheckType(SupportedTypes(), value, FilterTypes.Lowpass);
				}
			}
		}

		/// <summary>
		/// When true, the generated work function zeroes the output and every stage's output
		/// history whenever the output becomes NaN or infinite.
		/// </summary>
		public bool AutoReset = true;
		protected FilterTypes _FilterType = FilterTypes.Lowpass;

		/// <summary>
		/// Number of cascaded biquad stages; each stage gets its own pair of three-element history
		/// arrays in the generated script.
		/// </summary>
		public int Order
		{
			get
			{
				return _Order;
			}
			set
			{
				if(value != _Order)
				{
					// Values outside 1 to 30 raise OverflowException and leave _Order unchanged;
					// re-assigning the current value never reaches the check.
					if((value < 1) || (value > 30))
					{
						throw new OverflowException("Invalid Order!"+Environment.NewLine+"Range between 1 - 30");
					}
					
					_Order = value;
				}
			}
		}

		
		public int _Order = 1;


		/// <summary>
		/// Erstellt eine Instanz des Symbols.
		/// </summary>
		public StructBiQuadFilterSymbol()
		{
			
		}

		#region Create
		public override void Create(bool stream)
		{
			base.Create(stream);

			// The inputs and output are added only on a fresh create; the stream path skips them.
			// The image and alignment below are refreshed either way, so the icon follows the
			// current FilterType.
			if(!stream)
			{
				TitleBar.Text = "BiQuad Filter";

				AddInput(new StructInputAmplitude()).Name = "A";
		
				StructInputFrequency inputFilter;
				inputFilter = new StructInputFrequency();
				inputFilter.Name = "CF";
				AddInput(inputFilter).Text = "Cuttoff Frequency[CF]";

				StructInputAmplitude inputQuality;
				inputQuality = new StructInputAmplitude();
				inputQuality.Name = "Q";
				AddInput(inputQuality).Text = "Quality[Q]";

				AddOutput(new StructOutputAmplitude());
			}
			
			SetImageButton(FilterHelper.GetImage(FilterType), false, false); 
			Align();
		}

		/// <summary>
		/// Inputs are found by the Name values given in Create, so renaming "A", "CF" or "Q" there
		/// breaks these lookups.
		/// </summary>
		protected StructInputAmplitude InputAmplitude
		{
			get
			{
				return Inputs.GetInput("A") as StructInputAmplitude;
			}
		}

		protected StructInputFrequency InputFrequency
		{
			get
			{
				return Inputs.GetInput("CF") as StructInputFrequency;
			}
		}

		protected StructInputAmplitude InputQuality
		{
			get
			{
				return Inputs.GetInput("Q") as StructInputAmplitude;
			}
		}
	#endregion
		
		/// <summary>
		/// Field names produced here must match the "In_"/"Out_" names declared in the script
		/// class, for example GenIn(2) gives "this.In_2".
		/// </summary>
		static string GenIn(int order)
		{
			return "this.In_" + order.ToString();
		}

		static string GenOut(int order)
		{
			return "this.Out_" + order.ToString();
		}
		

		#region Msg/Script
	    public override int Msg(int msg, object param)
		{
			int result = 0;

			switch(msg)
			{	
				// Both queries are answered with 1 without consulting the base class.
				case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
				case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
					result = 1;
					break;

					#region Panel MSGs
				case SMsg.GET_PROPERTYBAG:
					base.Msg(msg, param);

					SMsgType<ExpandablePropertyBag> sMsgCreatePropBag = (SMsgType<ExpandablePropertyBag>)param;

					// Filter type is exposed as a string and is parsed back with
					// FilterHelper.TypeName in SET_PROPERTY.
					PropertySpec pSpec = new PropertySpec("Filter Type", typeof(string), "", "Select the Filter Type", FilterType.ToString(), string.Empty, typeof(VSynth.ComboBoxStringListConverter));
					pSpec.Attributes = new Attribute[]{new Attributes.GenericAttribute(FilterHelper.TypeNames(SupportedTypes()))};
					sMsgCreatePropBag.Value.Properties.Add(pSpec);

					sMsgCreatePropBag.Value.Properties.Add(new PropertySpec("Order [1-30]", typeof(int), "", "Select Size of Order", Order));
					sMsgCreatePropBag.Value.Properties.Add(new PropertySpec("AutoReset", typeof(bool), "", "Resets the Filter, if internal Values are out of Range", true));
					break;

				case SMsg.GET_PROPERTY :
					result = base.Msg(msg, param);

					SMsgProperty sMsgGPdummy = (SMsgProperty)param;

					if(sMsgGPdummy.Name == "Filter Type")
					{
						sMsgGPdummy.Value = FilterType.ToString();
					}
					else if(sMsgGPdummy.Name == "Order [1-30]")
					{
						sMsgGPdummy.Value = Order;
					}
					else if(sMsgGPdummy.Name == "AutoReset")
					{
						sMsgGPdummy.Value = AutoReset;
					}
					break;

				case SMsg.SET_PROPERTY :
					base.Msg(msg, param);

					SMsgProperty sMsgSPdummy = (SMsgProperty)param;

					// A property change is pushed to the action manager only when the message
					// carries the User flag.
					bool BeginUpdate = false;

					if(sMsgSPdummy.Name == "Filter Type")
					{
						FilterType = FilterHelper.TypeName((string)sMsgSPdummy.Value);
						// The image is swapped right after the type is assigned, so it reflects
						// the type that CheckType finally stored.
						ImageButton.Image.Image = FilterHelper.GetImage(FilterType);
						this.Invalidate();
						BeginUpdate = sMsgSPdummy.User;
					}
					else if(sMsgSPdummy.Name == "Order [1-30]")
					{
						Order = (int)sMsgSPdummy.Value;
						BeginUpdate = sMsgSPdummy.User;
					}
					else if(sMsgSPdummy.Name == "AutoReset")
					{
						AutoReset = (bool)sMsgSPdummy.Value;
						BeginUpdate = sMsgSPdummy.User;
					}

					if(BeginUpdate)
					{
						SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
					}
					break;
					#endregion

					#region Soundscript Generation
				case SMsgVSynth.MODULE_GET_SCRIPTCLASS://Soundscript-------
					base.Msg(msg, param);

					VSynth.Script.ClassScript script = (VSynth.Script.ClassScript)param;

					// inOutput is the script name of the default output; each stage writes into
					// it, and the next stage reads it.
					string inOutput = this.DefaultOutput.Script_GetValue();

					// Stage declarations are emitted per order, e.g. Order 2 declares In_0, Out_0,
					// In_1 and Out_1.
					for(int i = 0; i < _Order;++i)
					{
						script.AddVar("double{V}[]", "In_" + i.ToString());
						script.AddVar("double{V}[]", "Out_" + i.ToString());
					}
					script.AddVar("int{V}", "Index");
					script.AddInOutput("double{V}", inOutput);
					script.AddVar("double{V}", "OldFrequency");
					script.AddVar("double{V}", "OldQuality");
					script.AddVar("double{V}", "a1_a0");
					script.AddVar("double{V}", "a2_a0");
					script.AddVar("double{V}", "b0_a0");
					script.AddVar("double{V}", "b1_a0");
					script.AddVar("double{V}", "b2_a0");
					
					// In mono mode the history arrays are allocated directly; otherwise CreateLoop
					// builds one three-element array per voice through the {V} suffix.
					if(Mono)
					{
						for(int i = 0; i < _Order;++i)
						{
							script.InitFunction = script.InitFunction + GenIn(i)+ " = new double[3];" +Environment.NewLine;
							script.InitFunction = script.InitFunction + GenOut(i)+ " = new double[3];" +Environment.NewLine;
						}
						script.InitFunction += "this.Index = 0;";
					}
					else
					{
						for(int i = 0; i < _Order;++i)
						{
							script.InitFunction = script.InitFunction + script.CreateLoop(GenIn(i) +"{V}", "new double[3]") +Environment.NewLine;
							script.InitFunction = script.InitFunction + script.CreateLoop(GenOut(i) + "{V}", "new double[3]")  +Environment.NewLine;
						}
					}

					string inAmplitude = InputAmplitude.Script_GetValue();
					string inFrequency = InputFrequency.Script_GetValue();
					string inQuality = InputQuality.Script_GetValue();

					// Coefficients are rebuilt only when cutoff or quality differ from the cached
					// OldFrequency/OldQuality, so a constant control signal costs no trigonometry
					// per sample.
					script.WorkFunction = "if(this.OldFrequency{V} != " +inFrequency + "|| this.OldQuality{V} != " +inQuality +") {" + Environment.NewLine;
					script.WorkFunction += "  this.OldFrequency{V} = " +inFrequency +";" + Environment.NewLine;
					script.WorkFunction += "  this.OldQuality{V} = " +inQuality +";" + Environment.NewLine;

					#region Tmp Filter Calc
						//Low Pass Filter:
					if(_FilterType == FilterTypes.Lowpass)
					{
						// w0 is the cutoff as an angle per sample; e.g. 1000 Hz at a 44100 Hz
						// SampleRate gives about 0.1425 rad. alpha narrows as Q grows.
						script.WorkFunction += "  double w0 = 2 * Math.PI * " +inFrequency +" / SampleRate;" + Environment.NewLine;
						script.WorkFunction += "  double cosw0 = Math.Cos(w0);" + Environment.NewLine;
						script.WorkFunction += "  double alpha = Math.Sin(w0) / (2 * " +inQuality +");" + Environment.NewLine;
						script.WorkFunction += "  double a0 = 1 + alpha;" + Environment.NewLine;

						// All five coefficients are divided by a0, so the difference equation
						// below needs no further division.
						script.WorkFunction += "  this.a1_a0{V} = (-2 * cosw0) / a0;" + Environment.NewLine;
						script.WorkFunction += "  this.a2_a0{V} = (1 - alpha) / a0;" + Environment.NewLine;
						script.WorkFunction += "  this.b0_a0{V} = ((1 - cosw0) / 2) / a0;" + Environment.NewLine;
						script.WorkFunction += "  this.b1_a0{V} = (1 - cosw0) / a0;" + Environment.NewLine;
						script.WorkFunction += "  this.b2_a0{V} = ((1 - cosw0) / 2) / a0;" + Environment.NewLine;
					}
						//High Pass Filter:
					else if(_FilterType == FilterTypes.Highpass)
					{
						// Highpass shares w0, alpha and the feedback coefficients with lowpass;
						// only the b terms use (1 + cosw0) and a negated b1.
						script.WorkFunction += "  double w0 = 2 * Math.PI * " +inFrequency +" / SampleRate;" + Environment.NewLine;
						script.WorkFunction += "  double cosw0 = Math.Cos(w0);" + Environment.NewLine;
						script.WorkFunction += "  double alpha = Math.Sin(w0) / (2 * " +inQuality +");" + Environment.NewLine;
						script.WorkFunction += "  double a0 = 1 + alpha;" + Environment.NewLine;

						script.WorkFunction += "  this.a1_a0{V} = (-2 * cosw0) / a0;" + Environment.NewLine;
						script.WorkFunction += "  this.a2_a0{V} = (1 - alpha) / a0;" + Environment.NewLine;
						script.WorkFunction += "  this.b0_a0{V} = ((1 + cosw0) / 2) / a0;" + Environment.NewLine;
						script.WorkFunction += "  this.b1_a0{V} = -((1 + cosw0) / a0);" + Environment.NewLine;
						script.WorkFunction += "  this.b2_a0{V} = ((1 + cosw0) / 2) / a0;" + Environment.NewLine;
					}
					#endregion					

					script.WorkFunction += "}" + Environment.NewLine;

					// The three-slot arrays act as a ring buffer: Index 0 gives previous slots 2
					// and 1, Index 1 gives 0 and 2, Index 2 gives 1 and 0.
					script.WorkFunction += "int i_minus_1 = this.Index{V} == 0 ? this.Index{V} + 2 : this.Index{V} - 1;" + Environment.NewLine;
					script.WorkFunction += "int i_minus_2 = this.Index{V} == 2 ? this.Index{V} - 2 : this.Index{V} + 1;" + Environment.NewLine;

					for(int i = 0; i < _Order;++i)
					{
						// Stage 0 reads the amplitude input; each later stage reads inOutput,
						// which still holds the previous stage's result, forming the cascade.
						if(i == 0)
						{
							script.WorkFunction +=  GenIn(i)+ "{V}[this.Index{V}] = " + inAmplitude + ";" + Environment.NewLine;
						}
						else
						{
							script.WorkFunction +=  GenIn(i)+ "{V}[this.Index{V}] = " + inOutput + ";" + Environment.NewLine;
						}
						// Direct form I: y = b0*x[n] + b1*x[n-1] + b2*x[n-2] - a1*y[n-1] -
						// a2*y[n-2], with the result stored back into the stage's output history.
						script.WorkFunction +=  inOutput+ " = this.b0_a0{V} * " + GenIn(i) +"{V}[this.Index{V}];" + Environment.NewLine;
						script.WorkFunction += inOutput+ " += this.b1_a0{V} * " + GenIn(i) +"{V}[i_minus_1];" + Environment.NewLine;
						script.WorkFunction += inOutput+ " += this.b2_a0{V} * " + GenIn(i) +"{V}[i_minus_2];" + Environment.NewLine;
						script.WorkFunction += inOutput+ " -= this.a1_a0{V} * " + GenOut(i) + "{V}[i_minus_1];" + Environment.NewLine;
						script.WorkFunction += inOutput+ " -= this.a2_a0{V} * " + GenOut(i) + "{V}[i_minus_2];" + Environment.NewLine;
						script.WorkFunction +=  GenOut(i) + "{V}[this.Index{V}] = " + inOutput + ";" + Environment.NewLine;
					}

					// Only the output histories are cleared, not the input histories; e.g. Order 2
					// emits zeroing for Out_0 and Out_1 inside the z loop over the three slots.
					if(AutoReset)
					{
						//erst mal den allerersten Wert - falls Einer! - weil diese Formels A+B = C die plötzlich explodieren 
						//-> Wert auch wieder auf 0 = ohne Effekt
						script.WorkFunction += "if(double.IsInfinity(" + inOutput + ") || double.IsNaN(" + inOutput + ")) {" + Environment.NewLine;
						script.WorkFunction += "  " + inOutput + " = 0;" + Environment.NewLine;
						script.WorkFunction += "  for(int z = 0; z < 3;++z) {" + Environment.NewLine;

						for(int i = 0; i < _Order;++i)
						{
							script.WorkFunction +=  "    " + GenOut(i)+ "{V}[z] = 0;" + Environment.NewLine;
						}

						script.WorkFunction += "  }" + Environment.NewLine;
						script.WorkFunction += "}" + Environment.NewLine;
					}

					// Advancing the ring index must come last, after every stage has written this
					// sample's slot.
					script.WorkFunction += "if(++this.Index{V} == 3) this.Index{V} = 0;";

					// Script_ParseInOutput processes the finished work function, and its result
					// replaces it.
					script.WorkFunction = Script_ParseInOutput(script.WorkFunction);

					break;
					#endregion
					
				default:
					result = base.Msg(msg, param);
					break;
			}
			return result;
		}
		#endregion

	}
}
