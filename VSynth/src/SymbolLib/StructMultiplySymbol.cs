/*
 * Implements the Multiply module symbol, whose generated script sets its output to the product of
 * all valid inputs. A new symbol starts with two amplitude inputs and one amplitude output. Its
 * message handler also reports monophony/polyphony support and exposes an "Inputs [2-100]"
 * property. Setting that property clamps the requested count, stores it through the base handler,
 * then adds or removes inputs to match and realigns the symbol.
 */
using SymbolLib;
using VSynth;
using System.Collections.Generic;
using VSynth.Script;
using VSynth.Resources;

namespace SymbolLib
{
	public class StructMultiplySymbol : StructInOutSymbol
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public StructMultiplySymbol()
		{
		}

		/// <summary>
		/// Daten erzeugen
		/// </summary>
		/// <param name="stream"><b>true</b> wenn Datei vorhanden ist.</param>
		public override void Create( bool stream )
		{
			base.Create( stream );

			// When stream is true the inputs and output come from the loaded data, so only a
			// freshly created symbol gets the default two inputs and one output.
			if ( !stream )
			{
				TitleBar.Text = "Multiply";
				AddInput( new StructInputAmplitude() );
				AddInput( new StructInputAmplitude() );
				AddOutput( new StructOutputAmplitude() );
			}
			SetImageButton( VSynth.Properties.Resources.multiplyImage, false, false );

			Align();
		}

		/// <summary>
		/// Verfahren, das die Nachrichten abarbeitet.
		/// </summary>
		/// <param name="msg">Nachricht.</param>
		/// <param name="param">Parameter.</param>
		/// <returns>int Wert.</returns>
		public override int Msg( int msg, object param )
		{
			int result = 0;

			switch ( msg )
			{
			case ( int )SMsgVSynth.MODULE_GET_SCRIPTCLASS:
				base.Msg( msg, param );

				ClassScript scriptData = ( ClassScript )param;
				string scriptAdd = DefaultOutput.Script_GetValue();
				// The output's script value is declared as a double in/out variable before the
				// work line that assigns it.
				scriptData.AddInOutput( "double{V}", scriptAdd );
				List<string> scriptAll = Script_GetAllValidInputs();
				string scriptTmp = string.Empty;
				// Joins the valid inputs with " * ", so inputs a, b and c give "out = a * b * c;".
				foreach ( string scr in scriptAll )
				{
					if ( !string.IsNullOrEmpty( scriptTmp ) )
						scriptTmp += " * ";
					scriptTmp += scr;
				}
				scriptData.WorkFunction += scriptAdd + " = " + scriptTmp + ";" + System.Environment.NewLine;
				scriptData.WorkFunction += Script_Infinity( scriptAdd );
				break;

			// The module offers the monophony/polyphony voice property.
			case ( int )SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
			case ( int )SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
				result = 1;
				break;

			case ( int )SMsgVSynth.MODULE_CHECK_ACTIVE:
				SMsgVSynth.SMsgCheckActive scriptActive = ( SMsgVSynth.SMsgCheckActive )param;
				result = CheckActiveForOneValidInput( scriptActive );
				break;

			case ( int )SMsg.GET_PROPERTYBAG:
				base.Msg( msg, param );
				SMsgType<ExpandablePropertyBag> prop = ( SMsgType<ExpandablePropertyBag> )param;
				prop.Value.Properties.Add( new PropBag.PropertySpec( "Inputs [2-100]", typeof( int ), "", "add remove input(s)", 0 ) );
				break;

			case ( int )SMsg.GET_PROPERTY:
				result = base.Msg( msg, param );
				SMsgProperty msgProp_00 = ( SMsgProperty )param;
				if ( msgProp_00.Name == "Inputs [2-100]" )
					msgProp_00.Value = ( ( StructInputs )Inputs ).List.Count;
				break;

			case ( int )SMsg.SET_PROPERTY:
				base.Msg( msg, param );
				SMsgProperty msgProp_01 = ( SMsgProperty )param;
				if ( msgProp_01.Name == "Inputs [2-100]" )
				{
					List<StructInOutput> free = Inputs.Free;
					List<StructInOutput> connected = Inputs.Connected;

					// Clamps the request. 150 becomes 100, and 1 or 0 becomes 2. The result is
					// then raised to the number of connected inputs, so a request of 2 with 3
					// connected becomes 3.
					int value = ( int )msgProp_01.Value;
					if ( value > 100 )
						value = 100;
					else if ( value < 3 )
						value = 2;
					if ( value < connected.Count )
						value = connected.Count;
					// The clamped value is written back before the second base call so the base
					// handler stores the corrected count.
					msgProp_01.Value = value;
					base.Msg( msg, param );

					// For example, a request of 5 with 2 inputs gives deltaIn 3 and adds three
					// inputs. With 6 inputs it gives -1 and removes free[0], taken from the free
					// list read before the loop.
					int deltaIn = value - ( ( StructInputs )Inputs ).List.Count;
					for ( int c = 0; c < System.Math.Abs( deltaIn ); c++ )
					{
						if ( deltaIn > 0 )
							AddInput( new StructInputAmplitude() ).Mono = Mono;
						else
							RemoveInput( free[c] as StructInput );
					}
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
