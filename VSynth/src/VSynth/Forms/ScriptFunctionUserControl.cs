/*
 * A page for editing a function expression in x and the range it is evaluated over. The boxes are
 * filled from a parameter object using the invariant culture, and Check parses both range bounds
 * and rejects any range whose start is not below its end.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace VSynth.Forms
{
  public partial class ScriptFunctionUserControl : BaseLib.BaseUserControl
  {
    public class ScriptFunctionParameter
    {
      public double RangeFrom = 0;
      /// <summary>
      /// By default the range is 0 to 2π and the function is Math.Sin(x).
      /// </summary>
      public double RangeTo = 2 * Math.PI;
      public string Function = "Math.Sin(x)";
    }

    public ScriptFunctionUserControl(ScriptFunctionParameter scriptFunctionParameter)
    {
      InitializeComponent();
      textBoxFrom.Text = scriptFunctionParameter.RangeFrom.ToString(CultureInfo.InvariantCulture);
      textBoxTo.Text = scriptFunctionParameter.RangeTo.ToString(CultureInfo.InvariantCulture);
      textBoxFunction.Text = scriptFunctionParameter.Function;
    }

    public override bool Check(bool showMessage, bool close)
    {
      bool check = false;
      try
      {
        double from = Utilities.Mathematics.SetDouble(textBoxFrom.Text, "Range From");
        double to = Utilities.Mathematics.SetDouble(textBoxTo.Text, "Range To");
        // Equal bounds are rejected as well: from 1 and to 1 fail this check.
        if (from >= to)
        {
          throw new Exception("Range From has to be smaller than Range To");
        }
        check = true;
      }
      catch (Exception err)
      {
        // Any parsing or range error is shown in a message box, whatever the value of showMessage,
        // and Check then returns false.
        MessageBox.Show(this, err.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return check;
    }
  }
}
