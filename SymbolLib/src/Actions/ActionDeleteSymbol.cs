using System;
using System.Collections.Generic;
using System.Drawing;
using BaseLib;
using Action = BaseLib.Action;


namespace SymbolLib.Actions
{
  /// <summary>
  /// Delete a symbol
  /// </summary>
  public class ActionDeleteSymbol : Action
  {

    private SSymbolGroup _SymbolGroup;
    private SSymbol _Symbol;
    private int _Index;
    
    // ctor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbolGroup">Symbol group for deleting symbol</param>
    /// <param name="symbol">Symbol to delete</param>
    /// <param name="actionInfo">Info</param>
    public ActionDeleteSymbol(SSymbolGroup symbolGroup, SSymbol symbol, ActionInfo actionInfo = null)
    {
      _SymbolGroup = symbolGroup;
      _Symbol = symbol;
      Info = actionInfo;
    }

    /// <summary>
    /// Do
    /// </summary>
    public override void Do()
    {
      // The index is captured at Do time so Undo can reinsert at the same paint position.
      _Index = _SymbolGroup.List.IndexOf(_Symbol);
      // REMOVE_SYMBOL is sent while the symbol still has its parent.
      _Symbol.Msg(SMsg.REMOVE_SYMBOL, null);
      _SymbolGroup.RemoveSymbol(_Symbol);

      SSymbolManager sm = _SymbolGroup.SymbolManager;
      if (sm != null)
      {
        sm.UpdateScroller();
        sm.InvalidateRect(_Symbol.GetRect, false);
      }
    }

    /// <summary>
    /// Undo
    /// </summary>
    /// <returns>Action</returns>
    public override Action Undo()
    {
      return new ActionInsertSymbol(_SymbolGroup, _Symbol, _Index, Info);
    }

  }
}
