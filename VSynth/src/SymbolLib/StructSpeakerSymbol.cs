/*
 * Implements the Speaker symbol, which sends the sound to the left and right wave outputs scaled
 * by Volume. A new speaker is mono with one input named "Left". Setting its Stereo property adds
 * or removes a second input and relabels both channels. In mono the generated script writes the
 * single input to both sides. It also marks itself as a unique sound symbol, hands the
 * active-module list to CheckActive, and locks the Stereo property while two inputs are connected.
 */
using System;
using System.Collections.Generic;
using SymbolLib;
using VSynth.Resources;
using VSynth;
using VSynth.Script;
using System.IO;

namespace SymbolLib
{
	public class StructSpeakerSymbol : StructInOutSymbol
	{
		/// <summary>
		/// Stereo depends only on there being exactly two inputs.
		/// </summary>
		private bool Stereo
		{
			get
			{
				// NOTE: no dim checking, if input(s) has valid dim value.
				return ( ( StructInputs )Inputs ).List.Count == 2;
			}
		}

		/// <summary>
		/// Standardkonstruktor.
		/// </summary>
		public StructSpeakerSymbol()
		{
		}

		/// <summary>
		/// Daten erzeugen
		/// </summary>
		/// <param name="stream"><b>true</b> wenn Datei vorhanden ist.</param>
		public override void Create( bool stream )
		{
			base.Create( stream );

			if ( !stream )
			{
				TitleBar.Text = "Speaker";
				Mono = true;
				StructInputAmplitude input = new StructInputAmplitude();
				input.Name = "Left";
				input.Text = "Mono Channel[M]";
				input.Mono = true;
				AddInput( input );
			}
			SetImageButton( VSynth.Properties.Resources.speakerImage, false, false );

			Align();
		}

		/// <summary>
		/// Allgemeine Methode zum empfang von Nachrichten.
		/// </summary>
		/// <param name="msg">Nachricht die empfangen wurde. <see cref="SMsg"/></param>
		/// <param name="param">Parameter die zur Nachricht gehören oder <b>null</b>.</param>
		/// <returns>Ergebnis.</returns>
		public override int Msg( int msg, object param )
		{
			int result = 0;

			switch ( msg )
			{
			case ( int )SMsgVSynth.MODULE_GET_SCRIPTCLASS:
				base.Msg( msg, param );

				ClassScript script = ( ClassScript )param;
				// Index 0 is read unconditionally and index 1 when Stereo, so this expects one
				// valid input in mono and two in stereo.
				List<string> scr_1 = Script_GetAllValidInputs();

				script.WorkFunction += "WaveOutLeft[WorkIndex] = " + scr_1[0] + " * Volume;" + Environment.NewLine;
				script.WorkFunction += "WaveOutRight[WorkIndex] = " + ( Stereo ? scr_1[1] : scr_1[0] ) + " * Volume;";
				break;

			case ( int )SMsgVSynth.IS_UNIQUE_SOUND_SYMBOL:
				// A speaker reports 1: a sound may hold only one speaker.
				result = 1;
				break;

			case ( int )SMsgVSynth.MODULES_GET_ACTIVE_LIST:
				CheckActive( ( SMsgTypeList<StructInOutSymbol> )param );
				break;

			case ( int )SMsg.GET_PROPERTYBAG:
				base.Msg( msg, param );

				SMsgType<ExpandablePropertyBag> prop = ( SMsgType<ExpandablePropertyBag> )param;
				PropBag.PropertySpec resProperty = new PropBag.PropertySpec( Strings.Stereo, typeof( bool ), "", "Stereo/Mono", false );
				StructInputs inputs = ( StructInputs )Inputs;
				// With both channels connected the Stereo property becomes read-only, so a
				// connected input cannot be dropped by switching back to mono.
				if ( inputs.Connected.Count == 2 )
					resProperty.Attributes = new Attribute[] { System.ComponentModel.ReadOnlyAttribute.Yes };

				prop.Value.Properties.Add( resProperty );
				break;

			case ( int )SMsg.GET_PROPERTY:
				result = base.Msg( msg, param );

				SMsgProperty msgProp_00 = ( SMsgProperty )param;
				if ( msgProp_00.Name == Strings.Stereo )
					msgProp_00.Value = ( ( StructInputs )Inputs ).List.Count > 1;
				break;

			case ( int )SMsg.SET_PROPERTY:
				result = base.Msg( msg, param );

				SMsgProperty msgProp_01 = ( SMsgProperty )param;
				if ( msgProp_01.Name == Strings.Stereo )
				{
					bool stereo = ( bool )msgProp_01.Value;
					if ( stereo )
					{
						StructInput input_00 = ( ( StructInputs )Inputs ).List[0] as StructInput;
						// The existing input keeps its name. If it is "Left", the new input
						// becomes "Right". Otherwise the new one is "Left" and ChangeIndex is
						// called on the existing input.
						bool left = input_00.Name == "Left";
						input_00.Text = left ? "Left Channel[L]" : "Right Channel[R]";

						StructInputAmplitude input = new StructInputAmplitude();
						input.Mono = Mono;
						input.Name = left ? "Right" : "Left";
						input.Text = left ? "Right Channel[R]" : "Left Channel[L]";
						AddInput( input );
						if ( !left )
							( ( StructInputs )Inputs ).ChangeIndex( input_00, true );
					}
					else
					{
						// Switching to mono removes the first unconnected input and relabels the
						// remaining first input as the mono channel.
						RemoveInput( Inputs.Free[0] as StructInput );
						StructInput input = ( ( StructInputs )Inputs ).List[0] as StructInput;
						input.Text = "Mono Channel[M]";
					}

					// Only user-initiated changes record a start/stop update action with the
					// action manager.
					if ( msgProp_01.User )
						SymbolManager.ActionManager.MsgPropertyChange( SoundModule.UpdateStartStopAction(), 1 );
					
					Align();
					SymbolManager.UpdateScroller();
				}
				break;

			default:
				result = base.Msg( msg, param );
				break;
			}
			return result;
		}
	}
}
