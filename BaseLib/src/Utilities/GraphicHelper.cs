using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Utilities
{
	/// <summary>
	/// Classe che risolve problemi sulle immagini
	/// </summary>
	public class GraphicHelper
	{
        /// <summary>
        /// Stretches to exactly size without keeping the aspect ratio. The caller owns the new
        /// bitmap.
        /// </summary>
        public static Image GetThumbnailImage(Image image, Size size)
		{
			// Create a thumbnail version of the image
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// Set the rendering quality of the new bitmap
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				// Draw the big version of the image to the thumbnail
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				g.DrawImage(image, 0, 0, size.Width, size.Height);
			}
			return bitmap;
		}

		/// <summary>
		/// Ridemnsionamento di immagini non distorto
		/// </summary>
		/// <param name="image"></param>
		/// <param name="newSize"></param>
		/// <returns></returns>
		public static Image AdjustImage(Image image, Size newSize)
		{
			// The larger ratio is used so that both sides fit. 400x200 into 100x100 gives ratios 4
			// and 2, so the result is 100x50. Smaller images are enlarged. When the size already
			// matches, the same instance is returned.
			double scaleX = (double)image.Width / newSize.Width;
			double scaleY = (double)image.Height / newSize.Height;
			if (image.Width != newSize.Width || image.Height != newSize.Height)
			{
				double factor = scaleX > scaleY ? scaleX : scaleY;
				newSize.Width = (int)Math.Round(image.Width / factor);
				newSize.Height = (int)Math.Round(image.Height / factor);
				return GetThumbnailImage(image, newSize);
			}
			else
				return image;
		}
	    /// <summary>
		/// ridimensiona img nelle dimensioni di size, lasciandola dal centro senza modificarla
		/// </summary>
		/// <param name="newSize">dimensioni nuove immagine</param>
		/// <param name="image">immagine da ridimensionare</param>
		/// <returns>immagine ridimensionata</returns>
		public static Image AdjustImageCenter(Size newSize, Image image)
		{
			// Returns the input when either side already matches. Otherwise the image is drawn
			// centred without scaling, so a larger one is cropped and a smaller one is surrounded
			// by transparency. A 120-wide image in 100 is drawn at X=-10.
			if (image.Width == newSize.Width || image.Height == newSize.Height)
				return image;
			// Create a thumbnail version of the image
			Bitmap bitmap = new Bitmap(newSize.Width, newSize.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.DrawImage(image, (newSize.Width - image.Width) >> 1, (newSize.Height - image.Height) >> 1);
			}
			return bitmap;
		}

		public static void PaintVerticalGrid(Graphics g, Color color, Rectangle rect, int size, DashStyle dashStyle)
		{
			// size is the number of lines. The width is split into size+1 gaps, so 3 lines over
			// width 100 fall at 25, 50 and 75. No line is drawn at the right edge.
			float step = (float)rect.Width / (size + 1);
			using (Pen pen = new Pen(color))
			{
				pen.DashStyle = dashStyle;
				for (float x = rect.Left + step; x < rect.Right - 1; x += step)
					g.DrawLine(pen, (int)Math.Round(x), rect.Top, (int)Math.Round(x), rect.Bottom);
			}
		}

		public static void PaintHorizontalGrid(Graphics g, Color color, Rectangle rect, int size, DashStyle dashStyle)
		{
			float step = (float)rect.Height / (size + 1);
			using (Pen pen = new Pen(color))
			{
				pen.DashStyle = dashStyle;
				for (float y = rect.Top + step; y < rect.Bottom - 1; y += step)
					g.DrawLine(pen, rect.Left, (int)Math.Round(y), rect.Right, (int)Math.Round(y));
			}
		}
		
		public static GraphicsPath CreateRoundRect(int roundCorner, Size size, int penWidth)
		{
			// Half the pen width is used as an inset so the stroke stays inside size.
			penWidth >>= 1;
			int DiameterX = roundCorner * 2;
			int DiameterY = roundCorner * 2;
			int topLeftX = penWidth;
			// The extra 1 keeps the far edges within the last pixel. For width 100, corner 10 and
			// pen 2, the right arcs span 78 to 98.
			int bottomRightX = size.Width - (DiameterX +1) - penWidth;
			int topLeftY = penWidth;
			int bottomRightY = size.Height - (DiameterY +1) - penWidth;
			GraphicsPath graphicsPath = new GraphicsPath();
			
			graphicsPath.AddArc(topLeftX, topLeftY, DiameterX, DiameterY, 180, 90);
			graphicsPath.AddArc(bottomRightX, topLeftY, DiameterX, DiameterY, 270, 90);
			graphicsPath.AddArc(bottomRightX, bottomRightY, DiameterX, DiameterY, 360, 90);
			graphicsPath.AddArc(topLeftX, bottomRightY, DiameterX, DiameterY, 90, 90);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
