using System;
using System.Collections.Generic;
using System.Drawing;
using BaseLib;
using Action = BaseLib.Action;

namespace SymbolLib
{
  /// <summary>
  /// Symbol group manges child symbols like a symbol
  /// </summary>
  public class SSymbolGroup : SSymbol
  {
    /// <summary>
    /// Symbols in this group
    /// </summary>
    public SSymbolList List;


    // ctor
    public SSymbolGroup()
	{
	}

    /// <summary>
    /// Initialization
    /// </summary>
    /// <param name="stream">Data are valid</param>
    public override void Create(bool stream)
    {
      // The base symbol is initialised before the children, so the group's own state is ready when
      // they are created.
      base.Create(stream);
      if (stream)
      {
        // When loading from a stream List is already filled, but child Parent links are not, so
        // they are restored here before each child is created.
        foreach (SSymbol symbol in List)
        {
          symbol.Parent = this;
          symbol.Create(stream);
        }
      }
      else
        List = new SSymbolList();

    }

    //- Msg -
    /// <summary>
    /// Default group processing 
    /// post the message stepwise to all symbols in the group exactly once
    /// </summary>
    /// <param name="msg">message</param>
    /// <param name="param">parameter</param>
    /// <returns></returns>
    public int DefaultMsg(int msg, object param)
    {
      int retValue = SMsg.NONE;
      int i;
      switch (msg)
      {
        case SMsg.BROADCAST:
        case SMsg.MOVETO:
        case SMsg.KEY_DOWN:
        case SMsg.KEY_PRESS:
        case SMsg.KEY_UP:
          // Walks from the end of the list, so the last added symbol, which paints on top, is
          // asked first.
          i = List.Count;
          while (i > 0)
          {
            retValue = List[--i].Msg(msg, param);
            // The first non-NONE result ends the loop; later symbols in reverse order never see
            // the message.
            if (retValue != SMsg.NONE) // Only return if message was processed
              return retValue;
          }
          break;
        case SMsg.HITTEST:
          i = List.Count;
          while (i > 0)
          {
            if (List[--i].Visible)
            {
              retValue = List[i].Msg(msg, param);
              if (retValue != SMsg.NONE) // Only return if message was processed
                return retValue;
            }
          }
          break;
        default:
          // Messages not routed to children go to the base symbol; with a group of three children,
          // a MOUSE_DOWN is never forwarded here.
          retValue = base.Msg(msg, param);
          break;
      }
      return retValue;
    }

    /// <summary>
    /// Processing the msg
    /// </summary>
    /// <param name="msg">Message</param>
    /// <param name="param">Msg parameter</param>
    /// <returns>message result</returns>
    public override int Msg(int msg, object param)
    {
      return DefaultMsg(msg, param);
    }
    //-- Msg --


    // - GetRect -
    /// <summary>
    /// Symbol rectangle
    /// </summary>
    public override Rectangle GetRect
    {
      get
      {
        // The group has no bounds of its own; it is the union of its visible children, or
        // Rectangle.Empty if none.
        return List.GetRect;
      }
    }
    //-- GetRect --


    // paint

    /// <summary>
    /// Painting child symbols with respect to the coordinates of the group
    /// Symbol group responsible for the proper painting sequence
    /// </summary>
    /// <param name="p">Paint arguments</param>
    public override void Paint(PaintArgs p)
    {
      // Painted in list order, so a later symbol draws over an earlier one; this matches the
      // reverse order used for hit tests.
      foreach (SSymbol symbol in List)
        if (symbol.Visible)
        {
          Rectangle rect = symbol.GetRect;
          // Widened by one pixel since a rectangle outline at Right/Bottom falls outside
          // Width/Height; a 10x10 symbol is checked as 11x11.
          rect.Width += 1;
          rect.Height += 1;
          if (p.Graphics.ClipBounds.IntersectsWith(rect)) symbol.Paint(p);
        }
    }
    //paint end

    #region Group-Methods

    // AddSymbol

    /// <summary>
    /// Add a symbol
    /// </summary>
    /// <param name="symbol">Symbol to add</param>
    /// <returns>symbol</returns>
    public SSymbol AddSymbol(SSymbol symbol)
    {
      return AddSymbol(symbol, string.Empty);
    }

    /// <summary>
    /// Add a symbol
    /// </summary>
    /// <param name="symbol">Symbol to add</param>
    /// <param name="name">Name of symbol</param>
    /// <returns>symbol</returns>

    public SSymbol AddSymbol(SSymbol symbol, string name) 
    {
      // A symbol lives in only one group; it is first detached from its old parent so it never
      // appears in two lists.
      if (symbol.Parent != null) symbol.Parent.RemoveSymbol(symbol);
      if (!string.IsNullOrEmpty(name)) symbol.Name = name;
      // Appended at the end, so the new symbol paints on top of the existing ones.
      List.Add(symbol);
      symbol.Parent = this;
      return symbol;
    }
    //-- AddSymbol --


    //RemoveSymbol

    /// <summary>
    /// Remove a symbol
    /// </summary>
    /// <param name="Symbol">Symbol to remove</param>
    /// <returns>Symbol was removed</returns>
    public bool RemoveSymbol(SSymbol Symbol)
    {
      bool ret = true;
      if (Symbol == null)
      {
        // Null means "remove all"; every child is detached before the list is cleared. This path
        // always returns true.
        foreach (SSymbol symbol in List)
          symbol.Parent = null;
        List.Clear();
      }
      else
      {
        ret = List.Remove(Symbol);
        if (ret)
          Symbol.Parent = null;
      }

      return ret;
    }
    //-- RemoveSymbol --

    // ReplaceOrAddSymbol

    /// <summary>
    /// Replace or Add a symbol
    /// </summary>
    /// <param name="Symbol">symbol</param>
    /// <param name="name">name of symbol</param>
    /// <returns>true = replace</returns>
    public bool ReplaceOrAddSymbol(SSymbol Symbol, string name) 
    {
      // Only the first symbol with this name is replaced; names are assumed unique within the
      // group.
      int ii = List.FindIndex(s => s.Name == name);
      if (ii != -1)
      {
        // The old symbol is invalidated while still attached, so its area is repainted before it
        // leaves the group.
        List[ii].Invalidate();
        List[ii].Parent = null;
        if (Symbol == null)
          List.RemoveAt(ii);
        else
        {
          Symbol.Name = name;
          List[ii] = Symbol;
          Symbol.Parent = this;
          Symbol.Invalidate();
        }
        return true;
      }
      else
      {
        // Passing null with an unknown name does nothing and returns false.
        if (Symbol != null) AddSymbol(Symbol, name).Invalidate();
        return false;
      }
    }
    //-- ReplaceOrAddSymbol --


    // ChangeIndex 

    /// <summary>
    /// Change index of symbol in the order the symbols were painted (front = 0)
    /// </summary>
    /// <param name="symbol">symbol</param>
    /// <param name="back"> true : move to end of list (backmost)</param>
    /// <returns> true : order was changed</returns>
    public bool ChangeIndex(SSymbol symbol, bool back)
    {
      // Despite the summary, back moves to the last index, which paints last and so on top.
      return ChangeIndex(symbol, back ? List.Count - 1 : 0);
    }

    /// <summary>
    /// Change index of symbol in the order the symbols were painted (front = 0)
    /// </summary>
    /// <param name="symbol">Symbol</param>
    /// <param name="index">New index</param>
    /// <returns> true : order was changed</returns>
    public bool ChangeIndex(SSymbol symbol, int index)
    {
      int ii = List.IndexOf(symbol);
      // Index must be in range of the current count; moving to the symbol's own index or an absent
      // symbol returns false.
      if (ii != index && List.Count > 0 && index < List.Count && List.Remove(symbol))
      {
        // Insert runs after Remove, so the index refers to the list one shorter; in a list of 3,
        // index 2 still means the last place.
        List.Insert(index, symbol);
        return true;
      }
      return false;
    }
    //-- ChangeIndex --

    /// <summary>
    /// Message to editor and to getter symbol for processing
    /// </summary>
    /// <param name="sender">Sending symbol</param>
    /// <param name="msg">Message</param>
    /// <param name="param">Message parameter</param>
    /// <returns>Message result</returns>
    public int MsgSymbol(SSymbol sender, int msg, object param)
    {
      SMsgSymbol msgSymbol = new SMsgSymbol(sender, msg, param);
      return Msg(SMsg.MSG_SYMBOL, msgSymbol);
    }

    // FindSymbols

    /// <summary>
    /// Find symbols of a certain class
    /// </summary>
    /// <param name="type">Symbol class</param>
    /// <param name="subclass">Find also symbols that are based on this class</param>
    /// <returns>Found symbols</returns>
    public List<SSymbol> FindSymbols(Type type, bool subclass)
    {
      // Returns null, not an empty list, when nothing matches.
      List<SSymbol> symbols = null;
      foreach (SSymbol symbol in List)
      {
        Type t = symbol.GetType();
        // With subclass true, the type itself and its derived classes match.
        if(subclass? (t == type || t.IsSubclassOf(type)) : t == type)
        {
          if (symbols == null)
            symbols = new List<SSymbol>();
          symbols.Add(symbol);
        }
      }
      return symbols;
    }
    //-- FindSymbols --

    /// <summary>
    /// Create a name for a new symbol
    /// </summary>
    /// <returns>unique name</returns>
    public string CreateUniqueName()
    {
      return List.CreateUniqueName();
    }

    // GetNameSymbol

    /// <summary>
    /// Get symbol by name
    /// </summary>
    /// <param name="name">symbol name</param>
    /// <returns>symbol or null</returns>
    public SSymbol GetNameSymbol(string name)
    {
      return List.GetNameSymbol(name);
    }
    //-- GetNameSymbol --

    // GetSelected

    /// <summary>
    /// Get a list of the selected symbols (strong reference); Recursion with child symbols is not implemented!
    /// </summary>
    /// <returns>List of symbols</returns>
    public SSymbolList GetSelected()
    {
      return List.Selected;
    }
    //-- GetSelected --

    // SelectedAlign

    /// <summary>
    /// Create macroaction for alignment of the selected symbol
    /// </summary>
    /// <param name="msgUser">Message SMsg.ACTION_USER_ALIGN_LEFT, SMsg.ACTION_USER_ALIGN_RIGHT, 
    /// SMsg.ACTION_USER_ALIGN_TOP, SMsg.ACTION_USER_ALIGN_BOTTOM</param>
    /// <param name="refRect">Coordinates of the first(top-left) selected symbol</param>
    /// <returns>Action</returns>
    public Action SelectedAlign(int msgUser, Rectangle refRect)
    {
      List<Action> listActions = new List<Action>();

      SSymbolList symbols = GetSelected();

      foreach(SSymbol symbol in symbols)
      {
        Rectangle rect = symbol.GetRect;
        int dx = 0;
        int dy = 0;
        switch (msgUser)
        {
          case SMsg.ACTION_USER_ALIGN_LEFT:
            // Each delta moves the symbol's chosen edge onto the same edge of refRect;
            // refRect.Left 10 and rect.Left 25 give dx = -15.
            dx = refRect.Left - rect.Left;
            break;
          case SMsg.ACTION_USER_ALIGN_RIGHT:
            dx = refRect.Right - rect.Right;
            break;
          case SMsg.ACTION_USER_ALIGN_TOP:
            dy = refRect.Top - rect.Top;
            break;
          case SMsg.ACTION_USER_ALIGN_BOTTOM:
            dy = refRect.Bottom - rect.Bottom;
            break;
          default:
            break;
        }

        // Symbols already aligned get no action, so the macro holds only real moves.
        if (dx != 0 || dy != 0)
          listActions.Add(new SymbolLib.Actions.ActionMoveSymbol(symbol, dx, dy, null));
      }

      return MacroAction.CreateAction(listActions);
    }
    //-- SelectedAlign --


    /// <summary>
    /// Summary data
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return base.ToString() + " Count="+ List.Count;
    }

    #endregion
  }
}
