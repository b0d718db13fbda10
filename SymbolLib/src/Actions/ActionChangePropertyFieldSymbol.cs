using System;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib.Actions
{
  /// <summary>
  /// Change property field of an symbol
  /// </summary>
  public class ActionChangePropertyFieldSymbol : ActionChangePropertyField
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbol">Symbol to change</param>
    /// <param name="PropertyName">Property name</param>
    /// <param name="OldValue">Old value</param>
    /// <param name="NewValue">new value</param>
    /// <param name="actionInfo">Action info</param>
    public ActionChangePropertyFieldSymbol(SSymbol symbol, string PropertyName, object OldValue, object NewValue, ActionInfo actionInfo)
      : base(symbol, PropertyName, OldValue, NewValue, actionInfo)
    {
    }

    /// <summary>
    /// Do action
    /// </summary>
    public override void Do()
    {
      // The value is set by the base first; the repaint then shows the new value.
      base.Do();
      ((SSymbol)_Object).Invalidate();
    }
    /// <summary>
    /// Perform an undo
    /// </summary>
    /// <returns>An action so you can redo</returns>
    public override Action Undo()
    {
      // Undo swaps old and new values, so redo of the undo restores the new value.
      return new ActionChangePropertyFieldSymbol((SSymbol)_Object, _PropertyName, _NewValue, _OldValue, Info);
    }
  }
}
