/*
 * A struct symbol that passes MIDI from input "M" to output "M" and reshapes note-on velocities
 * separately for each note number. It holds 128 SoundNoteVelocity entries, edited through a dialog
 * or the property grid. When the script class is built, it emits C# that rebuilds the table,
 * setting only the fields that differ from the defaults, plus a handler that adjusts data2 of
 * note-on messages before forwarding them.
 */
using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using BaseLib;
using VSynth;

namespace SymbolLib
{
	//
	// void Note Velocity
	//
	public class StructMIDINoteVelocitySymbol : StructInOutSymbol
	{
        /// <summary>
        /// One entry per MIDI note 0–127; the generated script indexes it with data1.
        /// </summary>
        public VSynth.SoundNoteVelocity[] NoteVelocities;

		public StructMIDINoteVelocitySymbol() 
		{
		}

		public override void Create(bool stream) 
		{
			base.Create(stream);

			if(stream == false)
			{
				TitleBar.Text = "Note Velocity";

				AddInput(new StructInputMidi()).Name = "M";
				AddOutput(new StructOutputMidi()).Name = "M";

                // The table is built only for fresh symbols; a loaded symbol gets its table from
                // the stored data.
                NoteVelocities = new VSynth.SoundNoteVelocity[128];
                for (int i = 0; i < NoteVelocities.Length; ++i)
                {
                    NoteVelocities[i] = new SoundNoteVelocity();
                }
			}

			SetImageButton(VSynth.Properties.Resources.midiVelocityImage, true);
			Align();
		}

        public override int Msg(int msg, object param)
        {
            int ret = 0;
			switch (msg)
			{
			case SMsg.MSG_SYMBOL:
				{
					SMsgSymbol symbol_msg = (SMsgSymbol)param;
					if(symbol_msg.Msg == SMsg.BUTTON)
					{
						// The dialog edits its own table; on OK the change is recorded as an
						// action in the action manager together with a sound start/stop update.
						MIDIVelocityUserControl uc = new MIDIVelocityUserControl(NoteVelocities);
                        VSynth.FormUserControl f = new VSynth.FormUserControl(uc);
                        if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
							// The action swaps the NoteVelocities field from the old table to the
							// dialog's table and is run at once by Do.
							SymbolManager.ActionManager.Add(
                                    BaseLib.MacroAction.CreateAction(
									new BaseLib.ActionChangePropertyField(this, "NoteVelocities", NoteVelocities, uc.NoteVelocities),
									SoundModule.UpdateStartStopAction())
							).Do();
                        }
					}
				}
				break;

			case SMsg.GET_PROPERTYBAG:
				{
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> p = (SMsgType<ExpandablePropertyBag>)param;
					PropBag.PropertySpec spec = new PropBag.PropertySpec
						("Velocity"
						, typeof(VSynth.PropToStringHelper<VSynth.SoundNoteVelocity[]>)
						, ""
						, "Select velocity for each Note"
						, null
						, typeof(VSynth.UIMIDIVelocityEditor)
						, "");
					p.Value.Properties.Add(spec);
				}
				break;

			case SMsg.GET_PROPERTY :
				{
					ret = base.Msg(msg, param);

					SMsgProperty p = (SMsgProperty)param;

                    if (p.Name == "Velocity")
					{
						// The property grid gets the live array in a wrapper, not a copy.
						VSynth.PropToStringHelper<VSynth.SoundNoteVelocity[]> pChoice = new PropToStringHelper<SoundNoteVelocity[]>();
						pChoice.Object = NoteVelocities;
						p.Value = pChoice;
					}
				}
				break;

			case SMsg.SET_PROPERTY :
				{
					base.Msg(msg, param);

					SMsgProperty p = (SMsgProperty)param;
					if(p.Name == "Velocity")
					{
						NoteVelocities = (p.Value as PropToStringHelper<SoundNoteVelocity[]>).Object;
						// Reports the change to the action manager along with a sound start/stop
						// update.
						SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
					}
				}
				break;
                
             case SMsgVSynth.MODULE_GET_SCRIPTCLASS :
                {
                    base.Msg(msg, param);
                
                    VSynth.Script.ClassScript script = (VSynth.Script.ClassScript)param;
                    script.AddVar("SoundNoteVelocity[]", "NoteVelocity");
                    // The generated init first builds default entries. The loop then writes only
                    // the fields that differ, so a table of all defaults adds no per-note lines.
                    // Example: note 60 with Velocity 100 adds "this.NoteVelocity[60].Velocity =
                    // 100;".
                    script.InitFunction = "this.NoteVelocity = new SoundNoteVelocity[128];" + System.Environment.NewLine;
                    script.InitFunction += "for(int z = 0; z < 128; ++z) {" + System.Environment.NewLine;
                    script.InitFunction += "  this.NoteVelocity[z] = new SoundNoteVelocity();" + System.Environment.NewLine;
                    script.InitFunction += "}" + System.Environment.NewLine;
				
                    for(int i = 0; i < NoteVelocities.Length; ++i)
                    {
                        // This line is written only when Enable is false, so it always emits
                        // "false".
                        if(NoteVelocities[i].Enable == false)
                            script.InitFunction += "this.NoteVelocity[" + i.ToString() + "].Enable = " + (NoteVelocities[i].Enable ? "true" : "false") + ";" + System.Environment.NewLine;	
                        if(NoteVelocities[i].Velocity != SoundNoteVelocity.Default_Velocity)
                            script.InitFunction += "this.NoteVelocity[" + i.ToString() + "].Velocity = " + NoteVelocities[i].Velocity + ";" + System.Environment.NewLine;
                        if(NoteVelocities[i].Sensitivity != SoundNoteVelocity.Default_Sensitivity)
                            script.InitFunction += "this.NoteVelocity[" + i.ToString() + "].Sensitivity = " + NoteVelocities[i].Sensitivity + ";" + System.Environment.NewLine;
                    }

                    script.MidiShortFunction = new VSynth.Script.MidiShortFunction();
                    // The handler is named after the input; the output call is appended after the
                    // adjustment, so the forwarded message carries the changed velocity.
                    script.MidiShortFunction.Name = DefaultInput.Script_GetValue(); 
                    
                    string funcOutput = VSynth.Script.ClassScript.CreateMIDIFunctions(DefaultOutput.Script_GetValue());
                    
                    script.MidiShortFunction.Code = "int msg = status & 0xf0;" + System.Environment.NewLine;
                    // Only note-on has its velocity reshaped; every other message passes straight
                    // through.
                    script.MidiShortFunction.Code += "  if (msg == 0x90) {" + System.Environment.NewLine;
                    script.MidiShortFunction.Code += "    this.NoteVelocity[data1].Calculate(ref data2);" 
												  + System.Environment.NewLine;
                    script.MidiShortFunction.Code += "  }" + System.Environment.NewLine;

					script.MidiShortFunction.Code += funcOutput + System.Environment.NewLine;
                    script.MidiShortFunction.Code = Script_Parse(script.MidiShortFunction.Code);
                }
                break;
                
			default:
				ret = base.Msg(msg, param);
				break;
			}

			return ret;
		}
	}
}
