using System;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib.Actions
{
  /// <summary>
  /// Insert a symbol to a symbol group
  /// </summary>
  public class ActionInsertSymbol : Action
  {
    private SSymbolGroup _SymbolGroup;
    private SSymbol _Symbol;
    private int _Index;

    // ctor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbolGroup">Symbol group for adding symbol</param>
    /// <param name="symbol">Symbol to add</param>
    /// <param name="index">Index in group for the new symbol</param>
    /// <param name="actionInfo">Info</param>
    public ActionInsertSymbol(SSymbolGroup symbolGroup, SSymbol symbol, int index = -1, ActionInfo actionInfo = null)
    {
      _SymbolGroup = symbolGroup;
      _Symbol = symbol;
      _Index = index;
      Info = actionInfo;
    }

    /// <summary>
    /// Do
    /// </summary>
    public override void Do()
    {
      _SymbolGroup.AddSymbol(_Symbol);
      // ADD_SYMBOL is sent after the symbol is in the group, so it can reach its parent.
      _Symbol.Msg(SMsg.ADD_SYMBOL, null);
      // -1 keeps the symbol at the end where AddSymbol put it.
      if (_Index != -1) 
        _SymbolGroup.ChangeIndex(_Symbol, _Index);

      SSymbolManager sm = _SymbolGroup.SymbolManager;
      if (sm != null)
      {
        sm.UpdateScroller();
        // Rectangle read after insertion, in the group's coordinates.
        sm.InvalidateRect(_Symbol.GetRect, false);
      }
    }

    /// <summary>
    /// Undo
    /// </summary>
    /// <returns>Action</returns>
    public override Action Undo()
    {
      return new ActionDeleteSymbol(_SymbolGroup, _Symbol, Info);
    }
  }
}
