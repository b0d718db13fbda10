using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SymbolLib
{
  /// <summary>
  /// Arguments for callback OnPaint
  /// </summary>
  public class PaintArgs : PaintEventArgs
  {
    /// <summary>
    /// Device on which we paint
    /// </summary>
    public SPaintDevice PaintDevice;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="e">event arguments</param>
    public PaintArgs(PaintEventArgs e)
      : base(e.Graphics, e.ClipRectangle)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="graphics">Graphics object</param>
    /// <param name="clipRect">Redraw area</param>
    /// <param name="paintDevice">Device on which we paint</param>
    public PaintArgs(Graphics graphics, Rectangle clipRect, SPaintDevice paintDevice)
      : base(graphics, clipRect)
    {
      // The single-argument constructor leaves PaintDevice null; callers that read it must use
      // this overload.
      PaintDevice = paintDevice;
    }
  }
}
