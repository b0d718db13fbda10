using System;
using System.Collections.Generic;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib.Actions
{
  /// <summary>
  /// Action to select a symbol
  /// </summary>
  public class ActionSelectSymbol : Action
  {
    /// <summary>
    /// Symbol
    /// </summary>
    private SSymbol _Symbol;
    /// <summary>
    /// New select state
    /// </summary>
    private bool _Select;

    #region Constructor
    
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbol">Symbol to be selected</param>
    /// <param name="select">New selection state</param>
    public ActionSelectSymbol(SSymbol symbol, bool select, ActionInfo actionInfo = null)
    {
      _Symbol = symbol;
      _Select = select;
      Info = actionInfo;
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Select the symbol
    /// </summary>
    public override void Do()
    {
      _Symbol.Selected = _Select; 
    }

    /// <summary>
    /// Deselect the symbol
    /// </summary>
    /// <returns>ActionSelectSymbol</returns>
    public override Action Undo()
    {
      // Undo sets the opposite state, not the prior one; undoing a select on an already selected
      // symbol deselects it.
      return new ActionSelectSymbol(_Symbol, !_Select, Info);
    }
    #endregion

    // CreateObject
    /// <summary>
    /// Create an action that sets the select state of all symbols in the list
    /// </summary>
    /// <param name="symbolList"></param>
    /// <param name="select"> new select state</param>
    /// <returns>MacroAction (see also CreateSelected)</returns>
    public static Action Create(SSymbolList symbolList, bool select)
    {
      // An empty list passes null to MacroAction.CreateAction.
      List<Action> listActions = null;
      if (symbolList.Count > 0)
      {
        listActions = new List<Action>();
        foreach (SSymbol symbol in symbolList)
        {
          listActions.Add(new ActionSelectSymbol(symbol, select, null));
        }
      }

      return MacroAction.CreateAction(listActions);
    }
    //-- CreateObject --

    // CreateDeselectSelectSymbol
    /// <summary>
    /// Create a macro action experienced by selecting and deselecting the symbol
    /// </summary>
    /// <param name="symbol">Symbol to select/deselect</param>
    /// <param name="action">Action to embedd</param>
    /// <returns></returns>
    public static Action CreateDeselectSelectSymbol(SSymbol symbol, Action action)
    {
      // Takes Info from the embedded action; the symbol is deselected, changed, then reselected in
      // this order.
      MacroAction macroAction = new MacroAction(action.Info);
      macroAction.Add(new ActionSelectSymbol(symbol, false, null));
      macroAction.Add(action);
      macroAction.Add(new ActionSelectSymbol(symbol, true, null));
      return macroAction;
    }
    //-- CreateDeselectSelectSymbol --
  }
}
