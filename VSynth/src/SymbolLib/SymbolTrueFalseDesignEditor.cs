/*
 * Provides a drop-down property editor for a true/false value attached to a symbol.
 * SymbolTrueFalseDesignItem pairs a symbol with a Visible flag. The editor shows
 * SymbolTrueFalseDesignUserControl and returns a new item whenever the chosen value differs from
 * Visible.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace SymbolLib
{
  public class SymbolTrueFalseDesignItem
  {
    public SSymbol Symbol;
    public bool Visible;

    #region methods
    public SymbolTrueFalseDesignItem(SSymbol symbol, bool visible)
    {
      this.Symbol = symbol;
      this.Visible = visible;
    }

    /// <summary>
    /// The displayed text reflects whether a symbol is attached: "False" when Symbol is null,
    /// "True" otherwise. It does not depend on Visible.
    /// </summary>
    public override string ToString()
    {
      if (this.Symbol == null) return false.ToString();

      return true.ToString();
    }
    #endregion
  }

  public class SymbolTrueFalseDesignEditor : UITypeEditor
  {
    #region methods
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
    {
      // A null value is rejected with an exception before any UI is shown.
      if (value == null)
        throw new Exception("Select only one Symbol!");

      IWindowsFormsEditorService edSvc =
        (IWindowsFormsEditorService)sp.GetService(typeof(IWindowsFormsEditorService));

      SymbolTrueFalseDesignUserControl sptfuc = new SymbolTrueFalseDesignUserControl(edSvc);
      
      SymbolTrueFalseDesignItem stfi = value as SymbolTrueFalseDesignItem;

      sptfuc.SetValue(stfi);
      // DropDownControl blocks until the drop-down closes, so IsTrue holds the final choice
      // afterwards.
      edSvc.DropDownControl(sptfuc);

      // When the value changes, a new item with the same Symbol is returned instead of changing
      // the passed instance. An unchanged value returns the original object.
      if (stfi.Visible != sptfuc.IsTrue)
        stfi = new SymbolTrueFalseDesignItem(stfi.Symbol, sptfuc.IsTrue);

      return stfi;
    }
    #endregion
  }
}
