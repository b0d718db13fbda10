/*
 * An on-screen MIDI keyboard node answers structure-view messages through Msg, each handled by its
 * own switch branch. Create sets defaults and the "M" output only when the symbol is not being
 * streamed. When the module script is built, it declares a MidiNoteVoiceList. If the optional "M"
 * input exists, it also adds a short-message function that can pass MIDI through and call a
 * live-watch callback. Property messages map the fields to grid entries, and Channel is shifted by
 * one into the channel string list. Switching the input on or off adds or removes it, realigns the
 * symbol and queues a start/stop update.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using PropBag;
using Attributes;
using MIDI;
using VSynth.Resources;
using SymbolLib.Resources;
using BaseLib;
using SymbolLib.Actions;
using VSynth;
using VSynth.Script;


namespace SymbolLib {
    /// <summary>
    /// An on-screen MIDI keyboard. It can optionally take MIDI input through an "M" input and
    /// forward it to its "M" output.
    /// </summary>
    public class StructMIDIKeyboardSymbol : StructInOutSymbol {
        /// <summary>
        /// Create sets it to -1. GET_PROPERTY reads ChannelStrings[Channel + 1], so -1 shows as the
        /// first entry.
        /// </summary>
        public int Channel;
        /// <summary>
        /// Read only while the script class is built, so a change affects playback only once the
        /// script is regenerated.
        /// </summary>
        public bool Through;
        /// <summary>
        /// Create writes 127 here directly, bypassing the 1..127 check in the setter.
        /// </summary>
        private int _Velocity;
        /// <summary>
        /// Assigned only in the non-streamed branch of Create.
        /// </summary>
        public NoteRange Range;

        public int Velocity {
            set {
                // Setting the current value returns at once without the range check.
                if( value != _Velocity ) {
                    // Unlike the recorder, this keyboard rejects 0, since a note-on with velocity
                    // 0 would act as note-off.
                    if( value > 127 || value < 1 ) {
                        throw new OverflowException( "Velocity out of Range. Allowed Values: 1 - 127" );
                    }
                    _Velocity = value;
                }
            }
            get { return _Velocity; }
        }
        public StructInputMidi InputMidi {
            get {
                // Null Inputs gives null, which makes MidiFunctionEntry use its sound-id name.
                if( Inputs == null ) { return null; }
                // The "as" cast yields null when the "M" input is missing or is not a
                // StructInputMidi.
                return Inputs.GetInput( "M" ) as StructInputMidi;
            }
        }
        public string MidiFunctionEntry
        {
            get
            {
                // With no MIDI input, the keyboard uses its own sound-id-based entry name.
                if(InputMidi == null)
                    return SoundId + "MidiKeyBoard";
                else
                    return InputMidi.Script_GetValue();
            }
        }


        public StructMIDIKeyboardSymbol() { }

        /// <summary>
        /// With stream true, the defaults and the "M" output are skipped. The image button and
        /// Align run in both cases.
        /// </summary>
        public override void Create( bool stream ) {
            base.Create( stream );
            if( !stream ) {
                TitleBar.Text = "Keyboard";
                Through = true;
                _Velocity = 127;
                Channel = -1;
                Range = new NoteRange();

                AddOutput( new StructOutputMidi() ).Name = "M";
            }
            SetImageButton( VSynth.Properties.Resources.keyboardMidiImage, false, false );

            // Runs after the output is added so the new connector is laid out.
            Align();
        }
        public override int Msg( int msg, object param ) {
            int res = 0;
            switch( msg ) {
                case SMsg.MOUSE_DOWN:
                case SMsg.MOUSE_MOVE:
                    // The base handles the mouse event here first, then the panel counterpart gets
                    // the same message.
                    res = base.Msg( msg, param );
                    // Mouse input is forwarded to the panel counterpart so that clicking the keys
                    // plays notes there.
                    SSymbol panelSymbol = OtherPanelSymbol;
                    if( panelSymbol != null ) {
                        panelSymbol.Msg( msg, param );
                    }
                    break;

                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    SMsgType<SSymbol> msg_panel_symbol = (SMsgType<SSymbol>)param;
                    msg_panel_symbol.Value = new PanelMIDIKeyboardSymbol();
                    // Create(false) gives the panel symbol its own non-streamed defaults.
                    msg_panel_symbol.Value.Create( false );
                    res = 1;
                    break;

                case SMsgVSynth.MODULE_GET_SCRIPTCLASS: {
                        // The base fills the class script first. The plain assignment to
                        // InitFunction below then replaces any init code it left there.
                        base.Msg( msg, param );
                        ClassScript class_script = (ClassScript)param;

                        class_script.AddVar( "MidiNoteVoiceList", "MidiNoteVoiceList" );

                        class_script.InitFunction = "this.MidiNoteVoiceList = new MidiNoteVoiceList();";
                        // Appended after the constructor line because Init is called on the object
                        // that line creates.
                        class_script.InitFunction += "this.MidiNoteVoiceList.Init(Voices);";

                        StructInputMidi inputMidi = InputMidi as StructInputMidi;
                        if( inputMidi != null ) {
                            // The input's script value becomes the name of the generated
                            // short-message function.
                            string midi_func = inputMidi.Script_GetValue();

                            // Builds one call for each MIDI input connected to the "M" output.
                            string midiOut = ClassScript.CreateMIDIFunctions( Script_Output( "M" ) );

                            class_script.MidiShortFunction = new MidiShortFunction();
                            class_script.MidiShortFunction.Name = midi_func;
                            // Declares a MidiShortMessageHandler member named MidiDataCallback.
                            class_script.AddVar( "MidiShortMessageHandler", "MidiDataCallback" );

                            // With Through set, incoming MIDI is passed straight to the output.
                            if( Through ) {
                                // Code is built by appending, so with Through off and no view the
                                // function body stays as it was created.
                                class_script.MidiShortFunction.Code += midiOut + System.Environment.NewLine;
                            }

                            //add Midi live watch
                            if(SoundModule.HasView)
                            {
                                string callbackFunc = ClassScript.CreateMIDICallbackFunction(SoundId);
                                // The generated code checks the callback for null at run time,
                                // then passes it the handler's status, data1, data2 and voice.
                                class_script.MidiShortFunction.Code += "if(" + callbackFunc + " != null) " + callbackFunc + "(status, data1, data2, voice);" + System.Environment.NewLine;
                            }
                        }
                    } break;

                case SMsgVSynth.MODULE_CHECK_ACTIVE: {
                        res = base.Msg( msg, param );
                        // Registers itself as a MIDI worker only if the base did not already
                        // handle the message.
                        if( res == 0 ) {
                            SMsgVSynth.SMsgCheckActive msg_check = (SMsgVSynth.SMsgCheckActive)param;
                            // Adding itself to WorkerList is what marks the keyboard active for
                            // the module.
                            msg_check.WorkerList.Add( this );
                            res = 1;
                        }
                        break;
                    }

                case SMsg.GET_PROPERTYBAG:
                    base.Msg( msg, param );
                    SMsgType<ExpandablePropertyBag> msg_init_prop_bag = (SMsgType<ExpandablePropertyBag>)param;

                    // The Range entry is edited with MIDIKeyboardEditor rather than a plain text
                    // field.
                    msg_init_prop_bag.Value.Properties.Add( new PropertySpec( SymbolLib.Resources.Strings.Range, typeof(NoteRange), "MIDI", "Keyboard Range", null, typeof(MIDIKeyboardEditor), string.Empty ) );

                    string[] channelsMidiStrings = VSynth.PropertyHelperFunctions.ChannelStrings;
                    // The default is the first channel string, which matches Channel -1 from
                    // Create.
                    PropertySpec channelSpec = new PropertySpec( VSynth.Resources.Strings.MidiChannel, typeof( string ), "", "Select Channel", channelsMidiStrings[ 0 ], string.Empty, typeof( ComboBoxStringListConverter ) );
                    channelSpec.Attributes = new Attribute[] { new GenericAttribute( channelsMidiStrings ) };
                    msg_init_prop_bag.Value.Properties.Add( channelSpec );

                    // The default 127 matches the value Create assigns.
                    msg_init_prop_bag.Value.Properties.Add( new PropertySpec( VSynth.Resources.Strings.Velocity, typeof( int ), "MIDI", "Velocity(s)", 127 ) );
                    msg_init_prop_bag.Value.Properties.Add( new PropertySpec( VSynth.Resources.Strings.Through, typeof( bool ), "MIDI", "Connection between Input and Output", Through ) );

                    PropertySpec specInput = new PropertySpec( "Midi Input", typeof( bool ), string.Empty, "Show Midi Input", false );
                    // The input toggle is locked while the MIDI input has connections, so a
                    // connected input cannot be removed.
                    if( InputMidi != null && InputMidi.GetConnections() != null ) {
                        specInput.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                    }
                    msg_init_prop_bag.Value.Properties.Add( specInput );

                    break;

                case SMsg.GET_PROPERTY: {
                        res = base.Msg( msg, param );
                        SMsgProperty msg_prop = (SMsgProperty)param;

                        if( msg_prop.Name == SymbolLib.Resources.Strings.Range ) {
                            msg_prop.Value = Range;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.MidiChannel ) {
                            msg_prop.Value = VSynth.PropertyHelperFunctions.ChannelStrings[ Channel + 1 ];

                        } else if( msg_prop.Name == VSynth.Resources.Strings.Velocity ) {
                            msg_prop.Value = Velocity;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.Through ) {
                            msg_prop.Value = Through;

                        } else if( msg_prop.Name == "Midi Input" ) {
                            // Reports whether the "M" input currently exists, not whether it is
                            // connected.
                            msg_prop.Value = InputMidi != null;
                        }
                    } break;

                case SMsg.SET_PROPERTY: {
                        base.Msg( msg, param );
                        SMsgProperty msg_prop = (SMsgProperty)param;

                        if( msg_prop.Name == SymbolLib.Resources.Strings.Range ) {
                            Range = (NoteRange)msg_prop.Value;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.MidiChannel ) {
                            // Inverse of the +1 mapping in GET_PROPERTY, so "-1 = module channel"
                            // sits at index 0.
                            Channel = Array.IndexOf<string>( VSynth.PropertyHelperFunctions.ChannelStrings, (string)msg_prop.Value ) - 1;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.Velocity ) {
                            // Goes through the setter, so 0 or anything above 127 throws
                            // OverflowException out of Msg.
                            Velocity = (int)msg_prop.Value;

                        } else if( msg_prop.Name == VSynth.Resources.Strings.Through ) {
                            Through = (bool)msg_prop.Value;
                            if( msg_prop.User ) {
                                // Only user edits push the start/stop update. Loading a value
                                // leaves the action history alone.
                                SymbolManager.ActionManager.MsgPropertyChange( SoundModule.UpdateStartStopAction(), 1 );
                            }
                        } else if( msg_prop.Name == "Midi Input" ) {
                            if( (bool)msg_prop.Value ) {
                                // Named "M" so that InputMidi can find it by name.
                                AddInput( new StructInputMidi() ).Name = "M";
                                Align();
                            } else {
                                // Removes whatever InputMidi currently finds under "M".
                                RemoveInput( InputMidi );
                                Align();
                            }
                            // Unlike the other branches, this runs whether or not the change came
                            // from the user, because adding or removing the input changes the
                            // script's shape.
                            SymbolManager.ActionManager.MsgPropertyChange( SoundModule.UpdateStartStopAction(), 1 );
                        }
                    } break;
                case SMsgVSynth.HELP:
                    SMsgHelp helpMsg = (SMsgHelp)param;
                    // The help page is named after the panel class, so the structure and panel
                    // views open the same page.
                    helpMsg.page = typeof( PanelMIDIKeyboardSymbol ).Name;
                    res = 1;
                    break;
                default:
                    // Unhandled messages return the base result unchanged.
                    res = base.Msg( msg, param );
                    break;
            }
            return res;
        }
    }
}
