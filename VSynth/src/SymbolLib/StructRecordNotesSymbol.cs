/*
 * Defines a synth module that plays a list of MIDI notes one after another on its "M" output,
 * using the script it generates. While each note plays, it records its one or two amplitude inputs
 * into sample buffers and hands each full buffer to a callback together with its note. Settings
 * live in public fields and validated properties, which Msg exposes through the property bag and
 * GET_PROPERTY/SET_PROPERTY. Create sets defaults only when not loading from a stream.
 * MODULE_GET_SCRIPTCLASS turns the current settings into script variables, an init function and a
 * work function. Changes the user makes are recorded as undoable actions through
 * SymbolManager.ActionManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using Attributes;
using BaseLib;
using MIDI;
using PropBag;
using SymbolLib.Actions;
using SymbolLib.Resources;
using VSynth;
using VSynth.Script;
using VSynth.Resources;

namespace SymbolLib {
    public class StructRecordNotesSymbol : StructInOutSymbol {
        public const string gTitleBarText = "Rec. Notes";
        /// <summary>
        /// MIDI note numbers, played in list order; GET_PROPERTY uses each one as an index into
        /// Note.MidiNotes, and the generated script casts each one to a byte.
        /// </summary>
        public List<int> Notes;

        /// <summary>
        /// Create writes this field directly, which skips the 0..127 check in the Velocity setter.
        /// </summary>
        public int _Velocity;
        public int Channel;
        public string Folder;
        public int BitsPerSample;

        /// <summary>
        /// Length of each recorded buffer in milliseconds, one buffer per note.
        /// </summary>
        double _Length = 2000;
        /// <summary>
        /// Milliseconds from the start of a buffer until the note-off is sent; the setters keep it
        /// within 0..Length.
        /// </summary>
        double _NoteOnLength = 1000;

        public int Velocity {
            set {
                // Setting the current value again skips the range check and changes nothing.
                if( value != _Velocity ) {
                    if( value < 0 || value > 127 ) { throw new OverflowException( "Velocity has to be between 0 - 127" ); }
                    _Velocity = value;
                }
            }
            get { return _Velocity; }
        }
        public double Length { 
            set {
                if( value != _Length ) {
                    if( value < 1 ) { throw new OverflowException( "Length must be higher than 0" ); }
                    _Length = value;
                    // Shrinking Length pulls NoteOnLength down with it so that 0..Length still
                    // holds: with Length 2000 and NoteOnLength 1000, setting Length to 500 makes
                    // NoteOnLength 500. Assigning through the property passes its check because
                    // the value equals _Length.
                    if( _NoteOnLength > _Length ) { NoteOnLength = _Length; }
                }
            }
            get { return _Length; }
        }
        public double NoteOnLength {
            set {
                if( value != _NoteOnLength ) {
                    if( value < 0 ) { throw new OverflowException( "Note On Length must be 0 or higher" ); }
                    // Because of this check, raising both values means setting Length first: with
                    // Length 2000, setting NoteOnLength to 3000 throws.
                    if( value > _Length ) { throw new OverflowException( "Note On Length has to be smaller or equal from Lenght" ); }
                    _NoteOnLength = value;
                }
            }
            get { return _NoteOnLength; }
        }

        /// <summary>
        /// Derived from connections rather than stored: true only when exactly two inputs are
        /// connected. The script generator uses it to decide whether a right-channel buffer exists.
        /// </summary>
        [XmlIgnore]
        public bool Stereo { get { return Inputs.Connected.Count == 2; } }

        /// <summary>
        /// Null when the counterpart panel symbol is absent or is of another type.
        /// </summary>
        PanelRecordNotesSymbol PanelRecordNotesSymbol { get { return OtherPanelSymbol as PanelRecordNotesSymbol; } }
        public StructRecordNotesSymbol() { }


        /// <summary>
        /// With withSoundId false this gives the bare name used to declare the callback variable.
        /// With true it gives the SoundId-prefixed name that the work function tests and calls.
        /// </summary>
        public string GetCallbackFunctionString( bool withSoundId ) {
            return (withSoundId ? SoundId : string.Empty) + "Callback";
        }

        public override void Create( bool stream ) {
            base.Create( stream );
            // These defaults are skipped when stream is true, so field values that are already
            // present are kept.
            if( !stream ) {
                TitleBar.Text = StructRecordNotesSymbol.gTitleBarText;
                Mono = true;

                StructInputAmplitude input = new StructInputAmplitude();
                input.Name = "Left";
                input.Text = "Mono Channel";
                input.Mono = true;
                AddInput( input );

                AddOutput( new StructOutputMidi() ).Name = "M";

                // -1 means "use the module's MidiChannel" in the generated script. It also maps to
                // ChannelStrings[0] through the +1 offset in GET_PROPERTY.
                Channel = -1;
                _Velocity = 127;

                Notes = new List<int>();
                // Default note list is every fourth note from 36 while below 86, i.e. 36, 40, ...,
                // 84, thirteen notes.
                for( int n = 36; n < 36 + 50; n += 4){
                    Notes.Add(n);
                }

                BitsPerSample = 16;
                Folder = Environment.GetFolderPath( Environment.SpecialFolder.MyMusic ) + Path.DirectorySeparatorChar + "\\Record";
            }
            // Runs for both fresh and streamed creation, as does Align below.
            SetImageButton( VSynth.Properties.Resources.saveImage, true, false );

            Align();
        }

        public override int Msg( int msg, object param ) {
            int res = 0;
            switch( msg ) {
                // Supplies the panel counterpart of this symbol, already created, and returns 1.
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    SMsgType<SSymbol> msg_panel_symbol = (SMsgType<SSymbol>)param;
                    msg_panel_symbol.Value = new PanelRecordNotesSymbol();
                    msg_panel_symbol.Value.Create( false );
                    res = 1;
                    break;

                case SMsg.MOUSE_DBL_CLICK:
                    res = base.Msg( msg, param );
                    // After base handling, puts the panel counterpart back into its Inactive
                    // state.
                    PanelRecordNotesSymbol.SetState( PanelRecordNotesSymbol.State.Inactive, true );
                    break;

                case SMsgVSynth.MODULE_GET_SCRIPTCLASS: {
                        base.Msg( msg, param );
                        ClassScript class_script = (ClassScript)param;

                        // Read once so that the variables, the init function and the work function
                        // all agree on mono or stereo.
                        bool stereo = Stereo;
                        string midi_function = Script_Output( "M" );

                        // One call for each MIDI input connected to "M" ("_2_IM,_3_IM" calls both),
                        // taking the note from status, data1, data2 and voice.
                        string midi_calls = ClassScript.CreateMIDIFunctions( midi_function );

                        // Declared without the SoundId prefix, while the work function refers to
                        // the name from GetCallbackFunctionString(true).
                        class_script.AddVar( "System.Action<int, double[], double[]>", GetCallbackFunctionString( false ) );

                        class_script.AddVar( "int[]", "Notes" );
                        // -1 means no note is being recorded; the work function does nothing until
                        // IndexNotes holds an index into Notes.
                        class_script.AddVar( "int", "IndexNotes = -1" );
                        class_script.AddVar( "double[]", "DataLeft" );
                        // NoteOnLength and IndexData are counted in samples, not milliseconds.
                        class_script.AddVar( "int", "NoteOnLength" );
                        if( stereo ) {
                            class_script.AddVar( "double[]", "DataRight" );
                        }
                        class_script.AddVar( "int", "IndexData" );
                        // Velocity and Channel are written into the script as literals, so later
                        // changes reach the script only when the script class is built again.
                        class_script.AddVar( "byte", "Velocity = " + _Velocity );
                        class_script.AddVar( "int", "Channel = " + Channel );
                        
                        StringBuilder notes_builder = new StringBuilder();
                        // Emits an array initializer such as "this.Notes = new int[] {36,40,};",
                        // where the trailing comma is valid C#. An empty Notes list gives an empty
                        // array.
                        notes_builder.Append( "this.Notes = new int[] {" );
                        foreach( int note in Notes ) {
                            notes_builder.Append( note + "," );
                        }
                        notes_builder.Append( "};" + Environment.NewLine );

                        class_script.InitFunction = notes_builder.ToString();

                        // Converts milliseconds to samples: with SampleRate 44100 and Length 2000
                        // the buffer gets round(44100 * 2000 / 1000) = 88200 samples.
                        // InvariantCulture keeps a decimal point in the literal, e.g. 1.5 rather
                        // than 1,5, which would not compile in the script.
                        class_script.InitFunction = class_script.InitFunction + "int length = (int)Math.Round(((double)SampleRate * " + Length.ToString( CultureInfo.InvariantCulture ) + ") / 1000.0);" + Environment.NewLine;
                        class_script.InitFunction = class_script.InitFunction + "this.DataLeft = new double[length];" + Environment.NewLine;
                        if( stereo ) { class_script.InitFunction = class_script.InitFunction + "this.DataRight = new double[length];" + Environment.NewLine; }

                        // Same conversion for the note-off point: NoteOnLength 1000 at 44100 gives
                        // 44100 samples.
                        class_script.InitFunction = class_script.InitFunction + "this.NoteOnLength = (int)Math.Round(((double)SampleRate * " + NoteOnLength.ToString( CultureInfo.InvariantCulture ) + ") / 1000.0);" + Environment.NewLine;
                        class_script.InitFunction = Script_ParseInOutput( class_script.InitFunction );


                        // data[0] feeds DataLeft and, in stereo, data[1] feeds DataRight, so the
                        // list must hold that many entries.
                        List<string> data = Script_GetAllValidInputs();
                        string callback_func = GetCallbackFunctionString( true );
                        // On each call with a note active, the work function does three things. It
                        // sends note-on at the first sample and note-off when IndexData reaches
                        // NoteOnLength. Otherwise it stores one input sample per call until the
                        // buffer is full.
                        class_script.WorkFunction = "if(this.IndexNotes != -1) {" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "  if(this.IndexData == 0) {" + Environment.NewLine;
                        // status combines 0x90 (note-on) with the configured channel, or with
                        // MidiChannel when Channel is -1. midi_calls uses the status, data1, data2
                        // and voice declared here.
                        class_script.WorkFunction = class_script.WorkFunction + "    { int status = 0x90 | (this.Channel == -1 ? MidiChannel : this.Channel); byte data1 = (byte)this.Notes[this.IndexNotes]; byte data2 = this.Velocity; int voice = 0;" + Environment.NewLine + midi_calls + " }" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "  }" + Environment.NewLine;

                        class_script.WorkFunction = class_script.WorkFunction + "  if(this.NoteOnLength == this.IndexData) {" + Environment.NewLine;
                        // Note-off is 0x80 with velocity 0. With NoteOnLength 0, both messages go
                        // out in the same call, on before off. With NoteOnLength equal to the
                        // buffer length, the note-off goes out in the call that hands over the
                        // full buffer.
                        class_script.WorkFunction = class_script.WorkFunction + "    { int status = 0x80 | (this.Channel == -1 ? MidiChannel : this.Channel); byte data1 = (byte)this.Notes[this.IndexNotes]; byte data2 = 0; int voice = 0;" + Environment.NewLine + midi_calls + " }" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "  }" + Environment.NewLine;

                        class_script.WorkFunction = class_script.WorkFunction + "  if(this.IndexData < this.DataLeft.Length) {" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "    this.DataLeft[this.IndexData] = " + data[0] + ";" + Environment.NewLine;
                        if( stereo ) {
                            class_script.WorkFunction = class_script.WorkFunction + "    this.DataRight[this.IndexData] = " + data[1] + ";" + Environment.NewLine;
                        }
                        class_script.WorkFunction = class_script.WorkFunction + "    ++this.IndexData;" + Environment.NewLine;
                        // When the buffer is full, the callback gets the note, DataLeft, and
                        // DataRight or null in mono. The same arrays are overwritten for the next
                        // note, so a callback that keeps the data has to copy it.
                        class_script.WorkFunction = class_script.WorkFunction + "  } else {" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "    if(" + callback_func + " != null)" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "    " + callback_func + "(this.Notes[this.IndexNotes], this.DataLeft, " + (stereo ? "this.DataRight" : "null") + ");" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "    this.IndexData = 0;" + Environment.NewLine;
                        // Steps to the next note, or after the last one returns to -1, which ends
                        // the sequence.
                        class_script.WorkFunction = class_script.WorkFunction + "    if(this.IndexNotes < (this.Notes.Length - 1)) {" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "      ++this.IndexNotes;" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "    } else {" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "      this.IndexNotes = -1;" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "    }" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "  }" + Environment.NewLine;
                        class_script.WorkFunction = class_script.WorkFunction + "}" + Environment.NewLine;
                        class_script.WorkFunction = Script_ParseInOutput( class_script.WorkFunction );

                    } break;

                case SMsg.MSG_SYMBOL: {
                        SMsgSymbol msg_symbol = (SMsgSymbol)param;
                        if( msg_symbol.Msg == SMsg.BUTTON ) {
                            // The dialog edits the note list. On OK, the change is applied by Do()
                            // as an ActionChangePropertySymbol inside one macro with the
                            // start/stop update, so it can be undone as a unit.
                            RecordNoteUserControl rnuc = new RecordNoteUserControl( Notes );
                            FormUserControl fuc = new FormUserControl( rnuc );
                            if( fuc.ShowDialog() == DialogResult.OK ) {
                                SymbolManager.ActionManager.Add( MacroAction.CreateAction( new ActionChangePropertySymbol( this, "Notes", new PropToStringHelper<List<int>>( Notes, "" ), new PropToStringHelper<List<int>>( rnuc.Notes, "" ) ), SoundModule.UpdateStartStopAction() ) ).Do();
                            }
                        }
                    } break;

                case SMsg.GET_PROPERTYBAG:
                    base.Msg( msg, param );
                    SMsgType<ExpandablePropertyBag> msg_init_prop_bag = (SMsgType<ExpandablePropertyBag>)param;

                    // Spec names here must match the strings that GET_PROPERTY and SET_PROPERTY
                    // compare against, e.g. "NoteOn Length".
                    PropertySpec spec_notes = new PropertySpec( "Notes", typeof(PropToStringHelper<List<int>>), "", "Select Note Range", null, typeof( UIMIDINotesEditor ), string.Empty );
                    msg_init_prop_bag.Value.Properties.Add( spec_notes );
                    msg_init_prop_bag.Value.Properties.Add( new PropertySpec( "Length", typeof(double), "", "Change Lenght in Milliseconds", 2000 ) );
                    msg_init_prop_bag.Value.Properties.Add( new PropertySpec( "NoteOn Length", typeof( double ), "", "Change NoteOn Lenght in Milliseconds", 1000 ) );
                    PropertySpec spec_folder = new PropertySpec( "Folder", typeof( UIFolderEditor.Property ), "", "Select Folder", null, typeof(UIFolderEditor), string.Empty );
                    msg_init_prop_bag.Value.Properties.Add( spec_folder );

                    string[] channelsMidiStrings = PropertyHelperFunctions.ChannelStrings;
                    // Channel choices come from ChannelStrings; the default, index 0, corresponds
                    // to Channel -1.
                    PropertySpec channelSpec = new PropertySpec( VSynth.Resources.Strings.MidiChannel, typeof(string), "", "Select Channel", channelsMidiStrings[ 0 ], string.Empty, typeof( ComboBoxStringListConverter ) );
                    channelSpec.Attributes = new Attribute[] { new GenericAttribute( channelsMidiStrings ) };
                    msg_init_prop_bag.Value.Properties.Add( channelSpec );

                    string[] bitsStrings = PropertyHelperFunctions.BitsPerSample;
                    PropertySpec spec_bits = new PropertySpec( "Bits per sample", typeof(string), "", "Select Bits per sample", bitsStrings[ 1 ], string.Empty, typeof( ComboBoxStringListConverter ) );
                    spec_bits.Attributes = new Attribute[] { new GenericAttribute( bitsStrings ) };
                    msg_init_prop_bag.Value.Properties.Add( spec_bits );

                    msg_init_prop_bag.Value.Properties.Add( new PropertySpec( VSynth.Resources.Strings.Velocity, typeof(int), "", "Set Note(s) Velocity", 127 ) );

                    PropertySpec specStereo = new PropertySpec( VSynth.Resources.Strings.Stereo, typeof(bool), string.Empty, "Stereo/Mono", false );
                    // With two inputs connected, Stereo becomes read-only, so the mono branch of
                    // SET_PROPERTY, which removes a free input, is not offered from that state.
                    if( Inputs.Connected.Count == 2 ) {
                        specStereo.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                    }
                    msg_init_prop_bag.Value.Properties.Add( specStereo );
                    break;

                case SMsg.GET_PROPERTY: {
                        res = base.Msg( msg, param );
                        SMsgProperty msg_prop = (SMsgProperty)param;
                        if( msg_prop.Name == "Notes" ) {
                            PropToStringHelper<List<int>> prop = new PropToStringHelper<List<int>>();
                            prop.Object = Notes;
                            for( int i = 0; i < Notes.Count; i++ ) {
                                // Joins the note names with "; ", so notes 36 and 40 give
                                // Note.MidiNotes[36] + "; " + Note.MidiNotes[40].
                                prop.Name += Note.MidiNotes[ Notes[i] ];
                                if( i < (Notes.Count - 1) ) {
                                    prop.Name += "; ";
                                }
                            }
                            msg_prop.Value = prop;

                        } else if( msg_prop.Name == "Length" ) {
                            msg_prop.Value = Length;

                        } else if( msg_prop.Name == "NoteOn Length" ) {
                            msg_prop.Value = NoteOnLength;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.MidiChannel ) {
                            // Channel -1..15 maps to ChannelStrings index 0..16. The SET_PROPERTY
                            // branch applies the inverse, IndexOf - 1.
                            msg_prop.Value = PropertyHelperFunctions.ChannelStrings[ Channel + 1 ];

                        }  else if( msg_prop.Name == "Bits per sample" ) {
                            msg_prop.Value =  BitsPerSample.ToString();
                        
                        } else if( msg_prop.Name == "Folder" ) {
                            UIFolderEditor.Property folderProp = new UIFolderEditor.Property();
                            folderProp.Folder = Folder;
                            msg_prop.Value = folderProp;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.Velocity ) {
                            msg_prop.Value = Velocity;
                                
                        } else if( msg_prop.Name == VSynth.Resources.Strings.Stereo ) {
                            // Reports stereo from the number of inputs present, whereas the Stereo
                            // property counts connected inputs.
                            msg_prop.Value = Inputs.List.Count > 1;
                        }
                    } break;

                case SMsg.SET_PROPERTY: {
                        base.Msg( msg, param );
                        SMsgProperty msg_prop = (SMsgProperty)param;

                        bool update = false;
                        if( msg_prop.Name == "Notes" ) {
                            Notes = (msg_prop.Value as PropToStringHelper<List<int>>).Object;
                            // Each branch sets update from msg_prop.User, so only user-made
                            // changes queue the start/stop action below.
                            update = msg_prop.User;

                        } else if( msg_prop.Name == "Length" ) {
                            // The Length, NoteOnLength and Velocity setters can throw
                            // OverflowException for out-of-range values; in that case update is
                            // never set.
                            Length = (double)msg_prop.Value;
                            update = msg_prop.User;

                        } else if( msg_prop.Name == "NoteOn Length" ) {
                            NoteOnLength = (double)msg_prop.Value;
                            update = msg_prop.User;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.MidiChannel ) {
                            // Inverse of the GET_PROPERTY mapping: index 0 gives Channel -1 and
                            // index 16 gives 15.
                            Channel = Array.IndexOf<string>( PropertyHelperFunctions.ChannelStrings, (string)msg_prop.Value ) - 1;
                            update = msg_prop.User;

                        }  else if( msg_prop.Name == "Bits per sample" ) {
                            BitsPerSample = int.Parse( (string)msg_prop.Value );
                            update = msg_prop.User;
                        
                        } else if( msg_prop.Name == "Folder" ) {
                            Folder = ((UIFolderEditor.Property)msg_prop.Value).Folder;
                            update = msg_prop.User;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.Velocity ) {
                            Velocity = (int)msg_prop.Value;
                            update = msg_prop.User;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.Stereo ) {

                            bool stereo = (bool)msg_prop.Value;
                            // Adding a second input relabels the existing one and gives the new
                            // one the opposite side, so a first input named "Right" gets a new
                            // "Left" partner.
                            if( stereo ) {
                                StructInput first_input = (Inputs.List[ 0 ] as StructInput);
                                bool left = first_input.Name == "Left";
                                first_input.Text = left ? "Left Channel" : "Right Channel";

                                StructInputAmplitude input = new StructInputAmplitude();
                                input.Mono = Mono;
                                input.Name = left ? "Right" : "Left";
                                input.Text = left ? "Right Channel" : "Left Channel";
                                AddInput( input );

                                if( !left ) {
                                    // The existing input's place in the list changes only when it
                                    // is the right-hand one.
                                    Inputs.ChangeIndex( first_input, true );
                                }
                            } else {
                                // Going mono removes the first free input and relabels the
                                // remaining first input, so Inputs.Free must not be empty here.
                                RemoveInput( Inputs.Free[ 0 ] as StructInput );

                                StructInput input = (Inputs.List[ 0 ] as StructInput);
                                input.Text = "Mono Channel";
                            }

                            update = msg_prop.User;
                            // The inputs changed, so the symbol is laid out again and the scroller
                            // refreshed.
                            Align();
                            SymbolManager.UpdateScroller();
                        }

                        if( update ) {
                            // Records one start/stop update action for any user-made change.
                            SymbolManager.ActionManager.MsgPropertyChange( SoundModule.UpdateStartStopAction(), 1 );
                        }

                    } break;

                default:
                    res = base.Msg( msg, param );
                    break;
            }
            return res;
        }
    }
}
