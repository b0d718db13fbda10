using System.Drawing;
using System.Windows.Forms;

namespace SymbolLib
{
  /// <summary>
  /// Static functions for creating various small graphics
  /// </summary>
  public static class GenerateGraphic
  {
    /// <summary>
    /// Set high quality graphics
    /// </summary>
    /// <param name="g"></param>
    public static void SetHighQualityGraphics(Graphics g)
    {
      // Set anti aliasing. Affects lines
      g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      // Set preferred interpolation mode. Affects bitmaps
      g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
    }

    /// <summary>
    /// Draw a check box for a symbol group list
    /// </summary>
    /// <param name="size">Size of quadratic check box</param>
    /// <returns>Image</returns>
    static public Image DrawCheckBox(int size, ButtonState state)
    {
      // The caller owns the returned bitmap and must dispose it.
      Bitmap retImage = new Bitmap(size, size);

      using (Graphics g = Graphics.FromImage(retImage))
      {
        SetHighQualityGraphics(g);
        ControlPaint.DrawCheckBox(g, Rectangle.FromLTRB(0, 0, size, size), state);
      }
      
      return retImage;
    }

    /// <summary>
    /// Create a close button for tab view
    /// </summary>
    /// <param name="size">Size of quadratic button</param>
    /// <param name="active">Active = light color</param>
    /// <returns>Image</returns>
    static public Image CreateCloseButton(int size, bool active)
    {
      Bitmap retImage = new Bitmap(size, size);

      using (Graphics g = Graphics.FromImage(retImage))
      {
        // Set preferred interpolation mode. Affects bitmaps
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
        if (active)
        {
          // The frame is drawn at size x size, so its right and bottom edges fall one pixel
          // outside the bitmap.
          g.DrawRectangle(SystemPens.ActiveBorder, Rectangle.FromLTRB(0, 0, size, size));
        }
        // The cross spans about half the button, made odd and centred; size 16 gives scX 7 and
        // offX 4, so lines run 4..11.
        int scX = size >> 1;
        if (scX % 2 == 0) scX--;    //prefer odd sizes
        int offX = (size - scX) >> 1;

        Color color = active ? Color.Black : Color.Gray;
        using (Pen pen = new Pen(color, 2))
        {
          g.DrawLine(pen, offX, offX, offX + scX, offX + scX);
          g.DrawLine(pen, offX, offX + scX, offX + scX, offX);
        }
      }

      return retImage;
    }
  }

}
