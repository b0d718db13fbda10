using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using SymbolLib;
using PropBag;

namespace SymbolLib
{
  /// <summary>
  /// List of symbols wich expose some helper methods
  /// </summary>
  /// 
  public class SSymbolList : List<SSymbol>
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public SSymbolList()
    {
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="other"></param>
    public SSymbolList(SSymbolList other)
      : base(other)
    {
    }

    /// <summary>
    /// Sending a message to the symbols of the list
    /// loops through the complete list from last to first
    /// </summary>
    /// <param name="msg">Constant SMsg...</param>
    /// <param name="param">Message parameter</param>
    /// <returns>Message result</returns>
    public int Msg(int msg, object param)
    {
      int retValue = SMsg.NONE;
      int i = this.Count;
      while (i > 0)
      {
        // Like SSymbolGroup.DefaultMsg: last to first, stops at the first non-NONE result, and
        // skips no hidden symbols.
        retValue = this[--i].Msg(msg, param);
        if (retValue != SMsg.NONE) 
          return retValue;
      }
      return retValue;
    }

    // GetNameSymbol

    /// <summary>
    /// Search symbol by name
    /// </summary>
    /// <param name="name">Name of searched symbol</param>
    /// <returns>Symbol or null</returns>
    public SSymbol GetNameSymbol(string name)
    {
      return Find(s => s.Name == name);
    }
    //-- GetNameSymbol --

    #region Selection

    // SelectSymbols

    /// <summary>
    /// Selects the symbols inside the rectangle; right/bottom = right/bottom of the rest rectangle
    /// </summary>
    /// <param name="rect">Select rectangle</param>
    /// <param name="add">Symbols outside the rectangle remain selected</param>
    public void SelectSymbols(Rectangle rect, bool add)
    {
      // Iterates over a snapshot, so Selected setters that change the list do not break the
      // enumeration.
      SSymbol[] symbols = this.ToArray();
      foreach (SSymbol symbol in symbols)
      {
        if (symbol.Visible)
        {
          Rectangle rectSymbol = symbol.GetRect;
          if (symbol.Selected)
          {
            // A symbol only touching the rectangle stays selected; it is dropped only when fully
            // outside and add is false.
            if (!rect.IntersectsWith(rectSymbol))
              if (!add)
                symbol.Selected = false;
          }
          else
          {
            // New selection needs full containment, unlike keeping one, which needs only an
            // overlap.
            if (rect.Contains(rectSymbol))
              symbol.Selected = true;
          }
        }
      }
    }

    /// <summary>
    /// List of selected symbols (strong reference)
    /// </summary>
    [XmlIgnore]
    public SSymbolList Selected
    {
      get
      {
        // Built fresh on each call; changes to the returned list do not change this list.
        SSymbolList retList = new SSymbolList();
        foreach (SSymbol symbol in this)
          if (symbol.Selected)
            retList.Add(symbol);
        return retList;
      }
    }
    //-- Selected --
    #endregion

    // GetRect

    /// <summary>
    /// Rectangle around all visible symbols
    /// </summary>
    public Rectangle GetRect
    {
      get
      {
        bool first = true;
        Rectangle rect = Rectangle.Empty;
        foreach (SSymbol symbol in this)
        {
          if (symbol.Visible)
          {
            Rectangle r = symbol.GetRect;
            if (first)
            {
              // Empty rectangles are skipped so they do not pull the union toward the origin.
              if (r != Rectangle.Empty)
              {
                rect = r;
                first = false;
              }
            }
            else
            {
              if (r != Rectangle.Empty)
                rect = Rectangle.Union(rect, r);
            }
          }
        }
        return rect;
      }
    }
    //-- GetRect --

    /// <summary>
    /// Get List of property bags of all symbols exist
    /// </summary>
    public object[] GetProperties()
    {
      List<object> bags = null;
      foreach(SSymbol ssymbol in this)
      {
        object bag = ssymbol.GetPropertyBag();
        if (bag != null)
        {
          if (bags == null)
            bags = new List<object>();
          bags.Add(bag);
        }
      }
      // Returns null rather than an empty array when no symbol offers a bag.
      if (bags == null) 
        return null;
      else
        return bags.ToArray();
    }

    /// <summary>
    /// Creates a unique name for a symbol so there is no other name in involved lists
    /// </summary>
    /// <param name="lists">Involved lists</param>
    /// <returns></returns>
    public static string CreateUniqueName(List<SSymbolList> lists)
    {
      // Tries "1", "2", ... and returns the first name absent from every list; with "1" and "3"
      // taken it returns "2".
      int ii = 1;
      while (true)
      {
        string retString = ii.ToString();
        bool b = false;
        foreach (SSymbolList list in lists)
        {
          if(list.Exists(s => s.Name == retString))
          {
            b = true;
            break;
          }
        }
        if (!b)
          return retString;
        ii++;
      }
    }

    /// <summary>
    /// Creates a unique name for a symbol in the list
    /// </summary>
    /// <returns></returns>
    public string CreateUniqueName()
    {
      int ii = 1;
      while (true)
      {
        string retString = ii.ToString();
        if (!Exists(s => s.Name == retString))
          return retString;
        ii++;
      }
    }
  }
}
