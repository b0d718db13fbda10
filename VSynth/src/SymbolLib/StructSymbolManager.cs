/*
 * Manages the sound-structure panel, treating its first list entry as the structure group. Select
 * and deselect are applied to that group. A user delete is turned into a single macro action that
 * includes deleting connections attached to selected symbols.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SymbolLib
{
	public class StructSymbolManager : PanelSymbolManager
	{
		/// <summary>
		/// Soundstructure symbol.
		/// </summary>
		[XmlIgnore()]
		public StructSymbolGroup SymbolGroupStruct
		{
			get
			{
				// Uses "as", so this is null if the first entry is not a StructSymbolGroup.
				return List[0] as StructSymbolGroup;
			}
		}

		/// <summary>
		/// Connections.
		/// </summary>
		[XmlIgnore()]
		public SSymbolGroup Connections
		{
			get
			{
				return SymbolGroupStruct.Connections;
			}
		}

		/// <summary>
		/// Allgemeine Methode zum empfang von Nachrichten.
		/// </summary>
		/// <param name="msg">Nachricht die empfangen wurde. <seealso cref="SMsg"/></param>
		/// <param name="param">Parameter die zur Nachricht gehören oder <b>null</b>.</param>
		/// <returns>Ergebnis.</returns>
		public override int Msg( int msg, object param )
		{
			int result = 0;
			switch ( msg )
			{
			case ( int )SMsg.SELECT:
				SymbolGroupStruct.Selected = true;
				break;

			case ( int )SMsg.DESELECT:
				SymbolGroupStruct.Selected = false;
				break;

			case ( int )SMsg.ACTION_USER:
				SMsgActionUser msgUser = ( SMsgActionUser )param;
				switch ( msgUser.Msg )
				{
				case ( int )SMsg.ACTION_USER_DELETE:
					// Collects the base delete actions, then adds a delete for each connection
					// whose input or output symbol is selected.
					List<BaseLib.Action> actions = new List<BaseLib.Action>();
					CreateActionUserDelete( actions );
					foreach ( StructConnection conn in Connections.List )
					{
						if ( conn.StructInputSymbol.Selected || conn.StructOutputSymbol.Selected )
							actions.Add( new SymbolLib.Actions.ActionDeleteSymbol( conn.Parent,
								conn, null ) );
					}
					// The start/stop update is appended only when at least one delete action was
					// collected.
					if ( actions.Count > 0 )
						actions.Add( SymbolGroupStruct.SoundModule.UpdateStartStopAction() );

					msgUser.Action = BaseLib.MacroAction.CreateAction( actions );
					break;

				default:
					result = base.Msg( msg, param );
					break;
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
