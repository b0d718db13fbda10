using System;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib.Actions
{
  /// <summary>
  /// Action to change the index of a symbol
  /// </summary>
  public class ActionChangeIndexSymbol : Action
  {
    private SSymbol _Symbol;
    private int _From_Index;
    private int _To_Index;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbol">Symbol</param>
    /// <param name="from_index">Original index</param>
    /// <param name="to_index">To index</param>
    /// <param name="actionInfo">Action info</param>
    public ActionChangeIndexSymbol(SSymbol symbol, int from_index, int to_index, ActionInfo actionInfo)
    {
      _Symbol = symbol;
      _From_Index = from_index;
      _To_Index = to_index;
      Info = actionInfo;
    }

    /// <summary>
    /// Change index of the symbol
    /// </summary>
    public override void Do()
    {
      // Needs a parent group; the move is done by SSymbolGroup.ChangeIndex with its range rules.
      _Symbol.Parent.ChangeIndex(_Symbol, _To_Index);
      _Symbol.Invalidate();
    }

    /// <summary>
    /// Undo
    /// </summary>
    /// <returns>Action</returns>
    public override Action Undo()
    {
      // Undo moves back to from_index as given, not as read from the list.
      return new ActionChangeIndexSymbol(_Symbol, _To_Index, _From_Index, Info);
    }
  }
}
