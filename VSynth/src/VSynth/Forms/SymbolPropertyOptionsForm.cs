using System;
using System.Windows.Forms;
using SymbolLib;

namespace VSynth.Forms
{
  /// <summary>
  /// Options of one panel symbol, opened from the arrow marker beside it: a property grid on the
  /// symbol's property bag. Edits go through the bag to the symbol, which records them for undo.
  /// </summary>
  public partial class SymbolPropertyOptionsForm : Form
  {
    public SymbolPropertyOptionsForm()
    {
      InitializeComponent();
    }

    public void SetSymbol(SSymbol symbol)
    {
      propertyGrid.SelectedObject = symbol.GetPropertyBag();
    }
  }
}
