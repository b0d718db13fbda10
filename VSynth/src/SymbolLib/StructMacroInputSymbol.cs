using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BaseLib;
using System.Drawing;
using PropBag;
using SymbolLib.Resources;
using VSynth;

namespace SymbolLib
{
    /// <summary>
    /// Port symbol inside a macro that feeds the matching StructInput of the enclosing macro symbol
    /// into the inner circuit.
    /// </summary>
    public class StructMacroInputSymbol : StructMacroInOutSymbol
    {
        public StructMacroInputSymbol()
        {
        }

        #region Script_GetValue
        [XmlIgnore]
        protected StructInput MacroInput
        {
            // Looks the input up by this symbol's Name, so Name must match the macro input's name.
            // It requires MacroSymbol to be non-null.
            get { return MacroSymbol.Inputs.GetInput(Name); }
        }

        public override string Script_GetValue(StructInOutput InOutput)
        {
            return MacroInput.Script_GetValue();
        }
        #endregion

		public override void Create(bool stream)
		{
			base.Create(stream);

 			SetImageButton(StructMacroInOutSymbol.PaintImage(true, Pens.Black), false, false);
			Align();
		}

		public override int Msg(int msg, object param)
		{
            int result = 0;
			switch (msg)
			{
			case SMsg.MOVETO:
                // The base handler runs first. The macro inputs are then reordered to follow the
                // vertical order of these symbols inside the macro.
                result = base.Msg(msg, param);
				// Order inputs as result of sort
				{
					StructMacroSymbol MacroSymbol = this.MacroSymbol;
					if (MacroSymbol != null)
					{
						StructInputs inputs = MacroSymbol.Inputs;
						// Find all connected input symbols
						SSymbolGroup symbols = MacroSymbol.ClientSymbolGroup.Symbols;
						List<SSymbol> symbolList = symbols.FindSymbols(typeof(StructMacroInputSymbol), true);
						// Sorting: by Top
						Comparison<SSymbol> comparison = (SSymbol l, SSymbol r) => { return l.GetRect.Top.CompareTo(r.GetRect.Top); };
						// List.Sort is not stable, so symbols with equal Top may come out in any
						// order.
						symbolList.Sort(comparison);
						// Reorder StructInput
						foreach (StructMacroInputSymbol symbol in symbolList)
						{
							// Inputs are passed one by one in top-to-bottom order of their
							// symbols.
							inputs.ChangeIndex(symbol.MacroInput, true);
						}
						// Do the realign
						inputs.Align();
						inputs.Invalidate();
					}
				}
				break;

			case SMsgVSynth.GET_STRUCTINOUTSYMBOL:
				{
					SMsgTypeEx<StructInOutput, StructInOutSymbol> msgConnectedInput = (SMsgTypeEx<StructInOutput, StructInOutSymbol>)param;
                    StructConnection connection = MacroInput.GetConnection();
                    // Reports the outer symbol whose output drives this macro input, or null when
                    // the input is unconnected.
                    msgConnectedInput.Value2 = (connection != null) ? connection.StructOutputSymbol.GetStructInOutSymbol(connection.StructOutput) : null;
				}
				break;

            case SMsgVSynth.MODULE_CHECK_ACTIVE:
				{
					SMsgVSynth.SMsgCheckActive msgCheckActive = (SMsgVSynth.SMsgCheckActive)param;
					// Prevent circular connections
					msgCheckActive.List.Add(this);
					// Input to connection, get connected output
					StructInput structInput = MacroInput;
					StructConnection structConnection = structInput.GetConnection();
					if (structConnection != null)
					{
						if (structInput.GetSetConnectionState())
						{
							StructInOutSymbol structInOutSymbol = structConnection.StructOutputSymbol;
							// not active and not already visited (circular connection)
                            if (structInOutSymbol.ActiveState != States.ACTIVE &&
								msgCheckActive.List.IndexOf(structInOutSymbol) == -1)
							{
								msgCheckActive.InOutput = structConnection.StructOutput;
                                // The check continues on the outer output symbol that drives this
                                // macro input.
                                result = structInOutSymbol.Msg(msg, param);
							}
							else
							{
								// Quit check active now or we proceed checking connections and reset symbol state to active.
								// Goal yellow macrosymbol -> more informative.
                                result = 1;
							}
						}
					}
					else
					{
                        // An unconnected macro input marks both this symbol and the macro input as
                        // errors.
                        this.ActiveState = States.ERROR;
                        structInput.SetState(States.ERROR);
					}
				}
				break;

			case SMsg.ACTION_USER:
				{
					SMsgActionUser msgAction = (SMsgActionUser)param;

					switch (msgAction.Msg)
					{
					case SMsg.ACTION_USER_DELETE:
						{
							/* When a macro input is connected to a macro output the connection gets deleted with the input automatically.
							 * Automatically as a result of one action, the delete action of that connection is not registred.
							 * That connection delete action will not been used for redo operation for example.
							 * 
							 * Here we make sure that the connection delete action used here will be the redo operation later on.
							 */
							StructMacroSymbol MacroSymbol = this.MacroSymbol;
							BaseLib.Action actionDeleteConnectedSymbol = null;
                            StructInput macroInput = MacroSymbol.Inputs.GetInput(this.Name);
                            StructConnection structConnection = macroInput.GetConnection();
							if (structConnection != null)
							{
                                actionDeleteConnectedSymbol = new SymbolLib.Actions.ActionDeleteSymbol(structConnection.Parent, structConnection);
							}
							BaseLib.Action actionInOutput = new ActionRemoveInOutputSymbol(MacroSymbol, macroInput);
							// The input removal and the deletion of its outer connection are
							// bundled into one action, so undo and redo treat them together.
							msgAction.Action = MacroAction.CreateAction(actionInOutput, actionDeleteConnectedSymbol);
						}
						break;
					}
				}
				break;

			case SMsg.SET_PROPERTY:
				{
					// The base handler applies the property first, so Mono and the new name are
					// already set when they are copied here.
					result = base.Msg(msg, param);
					SMsgProperty properties = (SMsgProperty)param;
					if (properties.Name == "Voice")
					{
						StructInput macroInput = this.MacroInput;
						macroInput.Mono = Mono;
						macroInput.Invalidate();
					}
					else if (properties.Name == Strings.Name)
					{
						StructInput macroInput = this.MacroInput;
						macroInput.Text = (string)properties.Value;
						// The default output shows the same text as the macro input.
						DefaultOutput.Text = macroInput.Text;
						macroInput.Invalidate();
					}
				}
				break;

			default:
				result = base.Msg(msg, param);
				break;
			}
			return result;
        }
    }
}
