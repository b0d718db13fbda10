using System;
using System.Collections.Generic;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib.Actions
{
  /// <summary>
  /// Action to resize a symbol
  /// </summary>
  public class ActionResizeSymbol : Action
  {

    private SSymbol _Symbol;
    private int _DiffW;
    private int _DiffH;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbol">Symbol to resize</param>
    /// <param name="dw">incremental width in pixel</param>
    /// <param name="dh">incremental height in pixel</param>
    /// <param name="actionInfo">Info</param>
    public ActionResizeSymbol(SSymbol symbol, int dw, int dh, ActionInfo actionInfo)
    {
      _Symbol = symbol;
      _DiffW = dw;
      _DiffH = dh;
      Info = actionInfo;
    }

    // Do
    public override void Do()
    {
      // Relative resize; Undo applies the negated width and height.
      _Symbol.Resize(_DiffW, _DiffH, true);
      SSymbolManager sm = _Symbol.SymbolManager;
      if (sm != null)
        sm.UpdateScroller();
    }
    //-- Do --

    //Undo
    public override Action Undo()
    {
      return new ActionResizeSymbol(_Symbol, -_DiffW, -_DiffH, Info);
    }
    //-- Undo --

    // CreateObject
    /// <summary>
    /// Create an action for resizing symbols
    /// </summary>
    /// <param name="symbolList">Symbol</param>
    /// <param name="dw">incremental width in pixel</param>
    /// <param name="dh">incremental height in pixel</param>
    /// <returns>MacroAction (see also SSymbolGroup.CreateSelected)</returns>
    public static Action Create(SSymbolList symbolList, int dw, int dh)
    {
      List<Action> listActions = null;
      if (symbolList.Count > 0)
      {
        // A zero change yields no actions, like ActionMoveSymbol.Create.
        if (dw != 0 || dh != 0)
        {
          listActions = new List<Action>();
          foreach (SSymbol symbol in symbolList)
          {
            listActions.Add(new ActionResizeSymbol(symbol, dw, dh, null));
          }
        }
      }

      return MacroAction.CreateAction(listActions);
    }

    /// <summary>
    /// Create an action for resizing a symbol
    /// </summary>
    /// <param name="symbol">Symbol</param>
    /// <param name="dw">incremental width in pixel</param>
    /// <param name="dh">incremental height in pixel</param>
    /// <returns>MacroAction (see also SSymbolGroup.CreateSelected)</returns>
    public static Action Create(SSymbol symbol, int dw, int dh)
    {
      // Wraps the single symbol in a one-item list so it shares the zero-change rule above.
      return Create(new SSymbolList { symbol }, dw, dh);
    }

    //-- CreateObject --

  }
}
