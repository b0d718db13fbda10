/*
 * Base for a symbol inside a macro that forwards the signal on its first input to one of the
 * macro's outer outputs, found by matching Name. Moving such a symbol reorders the macro's outer
 * outputs to follow the vertical layout. Deleting one removes the outer output together with its
 * connections. Renaming or switching voice is mirrored onto the outer output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BaseLib;
using System.Drawing;
using PropBag;
using SymbolLib.Resources;

namespace SymbolLib
{
    public class StructMacroOutputSymbol : StructMacroInOutSymbol
    {
        public StructMacroOutputSymbol()
        {
        }

        #region Script_GetValue
        [XmlIgnore]
        protected StructOutput MacroOutput
        {
            // The lookup is by this symbol's Name and needs MacroSymbol to be non-null.
            get { return MacroSymbol.Outputs.GetOutput(Name); }
        }

        public override string Script_GetValue(StructInOutput InOutput)
        {
            // Ignores the InOutput argument and returns the script value of the first input, so at
            // least one input must exist.
            return (Inputs.List[0] as StructInOutput).Script_GetValue();
        }
        #endregion

		public override void Create(bool stream)
		{
			base.Create(stream);

			SetImageButton(StructMacroInOutSymbol.PaintImage(false, Pens.Black), false, false);
			Align();
		}

		public override int Msg(int msg, object param)
		{
            int result = 0;
			switch (msg)
			{
			case SMsg.MOVETO:
                // The base moves the symbol first, so the sort below sees the new Top value.
                result = base.Msg(msg, param);
				// Order outputs as result of sort
				{
					StructMacroSymbol MacroSymbol = this.MacroSymbol;
					if (MacroSymbol != null)
					{
						StructOutputs outputs = MacroSymbol.Outputs;
						// Find all connected Output
						SSymbolGroup symbols = MacroSymbol.ClientSymbolGroup.Symbols;
						List<SSymbol> symbolList = symbols.FindSymbols(typeof(StructMacroOutputSymbol), true);
						// Sorting: by Top
						Comparison<SSymbol> comparison = (SSymbol l, SSymbol r) => { return l.GetRect.Top.CompareTo(r.GetRect.Top); };
						// Sorted top to bottom, so symbols at tops 40, 10 and 25 are handled in
						// the order 10, 25, 40. Each outer output goes to ChangeIndex in that
						// order.
						symbolList.Sort(comparison);
						// Reorder StructOutputs
						foreach (StructMacroOutputSymbol symbol in symbolList)
						{
							outputs.ChangeIndex(symbol.MacroOutput, true);
						}
						// Do the realign
						outputs.Align();
						outputs.Invalidate();
					}
				}
				break;

			case SMsgVSynth.MODULE_CHECK_ACTIVE:
                // Activity is checked through this symbol's inputs by the inherited helper.
                result = CheckActiveForAllValidInputs((SMsgVSynth.SMsgCheckActive)param, false);
				break;

			case SMsg.ACTION_USER:
				{
					SMsgActionUser msgAction = (SMsgActionUser)param;

					switch (msgAction.Msg)
					{
					case SMsg.ACTION_USER_DELETE:
						{
							List<BaseLib.Action> actions = new List<BaseLib.Action>();
							StructOutput macroOutput = MacroOutput;
							// A null list is skipped, leaving only the removal of the output.
							List<StructConnection> structConnections = macroOutput.GetConnections();
							if (structConnections != null)
							{
								foreach (StructConnection structConnection in structConnections)
								{
									actions.Add(new SymbolLib.Actions.ActionDeleteSymbol(structConnection.Parent, structConnection));
								}
							}
							// Connection deletions come first, and the removal of the outer output
							// is added last.
							actions.Add(new ActionRemoveInOutputSymbol(this.MacroSymbol, macroOutput));
							// Everything is combined into one action. The base is not called for
							// ACTION_USER, and result stays 0.
							msgAction.Action = MacroAction.CreateAction(actions);
						}
						break;
					}
				}
				break;

			case SMsg.SET_PROPERTY:
				{
					result = base.Msg(msg, param);
					SMsgProperty value = (SMsgProperty)param;
					if (value.Name == "Voice")
					{
						StructOutput macroOutput = MacroOutput;
						// The symbol's current Mono flag is copied onto the outer output, so both
						// sides show the same voice mode.
						macroOutput.Mono = Mono;
						macroOutput.Invalidate();
					}
					else if (value.Name == Strings.Name)
					{
						StructOutput structOutput = MacroOutput;
						// The new name becomes the outer output's Text.
						structOutput.Text = (string)value.Value;
						// First element should have same values as macroOutput
						((Inputs.List[0] as StructInOutput)).Text = structOutput.Text;
						structOutput.Invalidate();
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
