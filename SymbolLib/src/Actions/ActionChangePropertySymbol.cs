using System;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib.Actions
{
  /// <summary>
  /// Change a symbol property 
  /// </summary>
  public class ActionChangePropertySymbol : Action
  {
    /// <summary>
    /// Symbol
    /// </summary>
    private SSymbol _Symbol;
    /// <summary>
    /// Name of property
    /// </summary>
    public string _PropertyName;
    /// <summary>
    /// New value
    /// </summary>
    private object _NewValue;
    /// <summary>
    /// Old value
    /// </summary>
    private object _OldValue;
    /// <summary>
    /// Whether Do repaints the symbol; false unless the longer constructor sets it.
    /// </summary>
    private bool _Invalidate;

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbol">Symbol</param>
    /// <param name="PropertyName">Property name</param>
    /// <param name="OldValue">Old property value</param>
    /// <param name="NewValue">New property value</param>
    /// <param name="actionInfo">Action info</param>
    public ActionChangePropertySymbol(SSymbol symbol, string PropertyName, object OldValue, object NewValue, ActionInfo actionInfo = null)
    {
      _Symbol = symbol;
      _PropertyName = PropertyName;
      _NewValue = NewValue;
      _OldValue = OldValue;
      _Invalidate = false;
      Info = actionInfo;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbol">Symbol</param>
    /// <param name="PropertyName">Property name</param>
    /// <param name="OldValue">Old property value</param>
    /// <param name="NewValue">New property value</param>
    /// <param name="invalidate">Invalidate symbol</param>
    /// <param name="actionInfo">Action info</param>
    public ActionChangePropertySymbol(SSymbol symbol, string PropertyName, object OldValue, object NewValue, bool invalidate, ActionInfo actionInfo)
      : this(symbol, PropertyName, OldValue, NewValue, actionInfo)
    {
      _Invalidate = invalidate;
    }

    #endregion

    #region Overrides
    /// <summary>
    /// Perform an action
    /// </summary>
    public override void Do()
    {
      // OldValue is never read in Do; it only becomes the new value of the undo action.
      _Symbol.SetProperty(_PropertyName, _NewValue, false);
      if (_Invalidate)
        _Symbol.Invalidate();
    }

    /// <summary>
    /// Perform an undo
    /// </summary>
    /// <returns>An action so you can redo</returns>
    public override Action Undo()
    {
      // The invalidate flag is carried over so undo repaints just as Do did.
      return new ActionChangePropertySymbol(_Symbol, _PropertyName, _NewValue, _OldValue, _Invalidate, Info);
    }
    #endregion
  
  }
}
