/*
 * Defines a meter module with one mono amplitude input, A, and a paired PanelMeterSymbol that
 * displays the level. Create builds the module, and Msg answers the synth's messages. It creates
 * the panel symbol, adds script state and code that average the absolute input, and registers the
 * panel for repainting while the module is active. It also adds the meter's editable properties.
 */
using System;
using System.Xml.Serialization;
using SymbolLib.Resources;
using VSynth.Properties;
using VSynth.Script;
using VSynth.Sound;
using VSynthUtilities;
using Forms=VSynthUtilities.Forms;

namespace SymbolLib
{
	public class StructMeterSymbol : StructInOutSymbol
	{
		[XmlIgnore]
		public PanelMeterSymbol PanelMeterSymbol 
		{
			get 
			{
				return OtherPanelSymbol as PanelMeterSymbol;
			}
		}

		public StructMeterSymbol() : base() 
		{
		}

		public override void Create(bool stream) 
		{
            base.Create(stream);
			// Only a fresh, non-streamed symbol gets its title, mono flag and input set up here;
			// the image and Align below run either way.
			if(!stream) 
			{
				TitleBar.Text = "Meter";
				Mono = true;
				StructInputAmplitude input = new StructInputAmplitude();
				input.Mono = true;
				AddInput(input).Name = "A";
			}
			SetImageButton(VSynth.Properties.Resources.progressImage,false,false);
			Align();
		}

		public override int Msg(int msg, object param) 
		{
			int res = 0;

            switch(msg)
            {
                // Supplies the panel-side meter that the PanelMeterSymbol property casts from
                // OtherPanelSymbol; res = 1 marks the message as handled.
                case SMsgVSynth.CREATE_OTHER_SYMBOL:                    
                    {
                        SMsgType<SSymbol> mparam = (SMsgType<SSymbol>) param;
                        mparam.Value = new PanelMeterSymbol();
                	    mparam.Value.Create(false);
                        res = 1;
                    }
                    break;
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    // Base variables come first, then four doubles that the generated code uses as
                    // meter state.
                    base.Msg(msg,param);
                    ClassScript script = (ClassScript) param;
                    script.AddVar("double","Counter");
                    script.AddVar("double","MaxCounter");
                    script.AddVar("double","TempValue");
                    script.AddVar("double","Value");
                    // Without a view, no init or work code is generated for the meter.
                    if(SoundModule.HasView) 
                    {
                        // Example: a SampleRate of 44100 with 1 voice gives a MaxCounter of 2205
                        // work calls per reading.
                        script.InitFunction = "this.MaxCounter = (SampleRate * Voices) / 20;";
                        string iVal = DefaultInput.Script_GetValue();
                        script.WorkFunction = "if(++this.Counter > this.MaxCounter) {" + Environment.NewLine;
                        script.WorkFunction+= " this.Counter = 0;" + Environment.NewLine;
                        script.WorkFunction+= " this.Value = this.TempValue / this.MaxCounter;" + Environment.NewLine;
                        script.WorkFunction+= " this.TempValue = 0;" + Environment.NewLine;
                        script.WorkFunction+= "}" + Environment.NewLine;
                        // Each call adds the absolute input; whenever Counter passes MaxCounter,
                        // Value becomes the sum divided by MaxCounter, which is roughly the mean
                        // level, and the sum restarts.
                        script.WorkFunction+= "this.TempValue += Math.Abs("+iVal+");";
                    }
                    break;
                case SMsgVSynth.MODULES_GET_ACTIVE_LIST:
                    CheckActive((SMsgTypeList<StructInOutSymbol>)param);
                    break;
                case SMsgVSynth.MODULE_CHECK_ACTIVE:
                    // Whether the meter is active depends on its valid inputs; an active meter
                    // with a view is registered for repainting with 75, an inactive one is
                    // unregistered, and the panel is invalidated in every case.
                    res = CheckActiveForAllValidInputs((SMsgVSynth.SMsgCheckActive) param, true);
                    SoundModule sm = SoundModule;
                    PanelMeterSymbol pms = PanelMeterSymbol;
                    if(res != 0) 
                    {
                        if(sm.HasView) 
                        {
                            sm.PaintSymbolsRegister(pms,75);
                        }
                    }
                    else 	
                    {
                        sm.PaintSymbolsUnRegister(pms);
                    }
                    pms.Invalidate();
                    break;
                case SMsg.GET_PROPERTYBAG:
                    base.Msg(msg,param);
                    SMsgType<ExpandablePropertyBag> sm2 = (SMsgType<ExpandablePropertyBag>) param;
                    // Adds Orientation and Maximum to the base properties in the property bag.
                    sm2.Value.Properties.Add(new PropBag.PropertySpec("Orientation",typeof(System.Windows.Forms.Orientation)));					
                    sm2.Value.Properties.Add(new PropBag.PropertySpec(Strings.Maximum,typeof(double)));
                    break;
                default:
                    // Other messages go to the base class, whose result is returned.
                    res = base.Msg (msg, param);
                    break;
            }
            return res;
		}
	}
}
