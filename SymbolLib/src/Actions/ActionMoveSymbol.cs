using System;
using System.Collections.Generic;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib.Actions
{
  /// <summary>
  /// Action to move a symbol
  /// </summary>
  public class ActionMoveSymbol : Action
  {

    private SSymbol _Symbol;
    private int _DiffX;
    private int _DiffY;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbol">Symbol to move</param>
    /// <param name="diffX">Offset x</param>
    /// <param name="diffY">Offset y</param>
    /// <param name="actionInfo">Action info</param>
    public ActionMoveSymbol(SSymbol symbol, int diffX, int diffY, ActionInfo actionInfo)
    {
      _Symbol = symbol;
      _DiffX = diffX;
      _DiffY = diffY;
      Info = actionInfo;
    }

    // Do
    public override void Do()
    {
      // Offsets are relative, so Undo simply negates them; a move of (5,-3) is undone by (-5,3).
      _Symbol.Offset(_DiffX, _DiffY, true);
      SSymbolManager sm = _Symbol.SymbolManager;
      if (sm != null) 
        sm.UpdateScroller();
    }
    //-- Do --

    //Undo
    /// <summary>
    /// Undo
    /// </summary>
    /// <returns>ActionMoveSymbol</returns>
    public override Action Undo()
    {
      return new ActionMoveSymbol(_Symbol, -_DiffX, -_DiffY, Info);
    }
    //-- Undo --

    // CreateObject
    /// <summary>
    /// Create an action for moving symbols
    /// </summary>
    /// <param name="symbolList">Symbol</param>
    /// <param name="diffX">Offset x</param>
    /// <param name="diffY">Offset y</param>
    /// <returns>MacroAction (see also SSymbolGroup.CreateSelected)</returns>
    public static Action Create(SSymbolList symbolList, int diffX, int diffY)
    {
      List<Action> listActions = null;
      if (symbolList.Count > 0)
      {
        // A zero move yields no actions at all.
        if (diffX != 0 || diffY != 0)
        {
          listActions = new List<Action>();
          foreach (SSymbol symbol in symbolList)
          {
            listActions.Add(new ActionMoveSymbol(symbol, diffX , diffY, null));
          }
        }
      }

      return MacroAction.CreateAction(listActions);
    }
    //-- CreateObject --

  }
}
