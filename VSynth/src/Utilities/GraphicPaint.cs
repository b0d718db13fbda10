/*
 * Static helpers that draw small icons (logo, arrows, play and stop buttons, lamp, drop-down
 * triangle) into new bitmaps with GDI+. Several shapes are drawn on a bitmap 4 or 8 times the
 * requested size and shrunk with GraphicHelper.GetThumbnailImage. The oversized bitmap is disposed
 * by its using block, and only the reduced image is returned. The other helpers draw directly at
 * the target size. PaintMultiSound builds on PaintLogo. Every method returns a new Image that the
 * caller must dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Utilities
{
	public class GraphicPaint
	{
		#region constructors
		public GraphicPaint()
		{ }
		#endregion

		#region functions
		public static Image PaintLogo(int size)
		{
			Bitmap bmp = new Bitmap(size, size);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

				// For size 36 this gives i = 4, j = 2 and k = 18. Three blue rectangles fill the
				// top-left quarter, with a notch cut from its lower edge between x 8 and 14. Three
				// green rectangles fill the bottom-right quarter, with a notch cut from its upper
				// edge between x 22 and 28.
				int i = (int)Math.Round((double)size / 10);
				int j = (int)Math.Round((double)size / 18);
				int k = size >> 1;
				Brush brBlue = Brushes.Blue;
				g.FillRectangle(brBlue, Rectangle.FromLTRB(i, j, i * 2, k));
				g.FillRectangle(brBlue, Rectangle.FromLTRB(i * 2, j, k - i, k - i));
				g.FillRectangle(brBlue, Rectangle.FromLTRB(k - i, j, k, k));
				Brush brGreen = Brushes.DarkGreen;
				g.FillRectangle(brGreen, Rectangle.FromLTRB(k, k, k + i, size - j));
				g.FillRectangle(brGreen, Rectangle.FromLTRB(k + i, k + i, size - i - i, size - j));
				g.FillRectangle(brGreen, Rectangle.FromLTRB(size - i - i, k, size - i, size - j));
			}
			return bmp;
		}

		public static Image PaintMultiSound(int size)
		{
			Bitmap bmp = new Bitmap(size, size);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				int logoSize = (int)(size * 0.9);
				Image imageLogo = GraphicPaint.PaintLogo(logoSize);
				ImageAttributes ia = new ImageAttributes();
				ColorMatrix cm = new ColorMatrix();
				// Matrix33 scales the alpha channel, so both logo copies are drawn at 70% opacity
				// where they overlap.
				cm.Matrix33 = 0.7f;
				ia.SetColorMatrix(cm);
				g.DrawImage(imageLogo, Rectangle.FromLTRB(0, size - logoSize, logoSize, size), 0, 0, size, size, GraphicsUnit.Pixel, ia);
				g.DrawImage(imageLogo, Rectangle.FromLTRB(size - logoSize, 0, size, logoSize), 0, 0, size, size, GraphicsUnit.Pixel, ia);
				using (Pen p = new Pen(Color.Black, size / 16))
				{
					// These two lines draw a plus sign in the top-right corner. For size 48, w =
					// 12 and wd3 = 4: the horizontal stroke runs from x 32 to 44 at y 10, and the
					// vertical stroke runs at x 38 from y 4 to 16, with a 3-pixel pen.
					int w = size / 4;
					int wd3 = w / 3;
					g.DrawLine(p, size - w - wd3, wd3 + w / 2, size - wd3, wd3 + w / 2);
					g.DrawLine(p, size - w / 2 - wd3, wd3, size - w / 2 - wd3, wd3 + w);
				}
			}
			return bmp;
		}

		public static Image CreateDropDownButton(Size size, Color color)
		{
			Bitmap bmp = new Bitmap(size.Width, size.Height);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
				{
					// The top edge spans the full width and the apex sits at the bottom centre,
					// giving a downward-pointing triangle.
					path.AddLine(0, 0, size.Width, 0);
					path.AddLine(size.Width >> 1, size.Height, 0, 0);
					path.CloseFigure();
					using (Brush b = new SolidBrush(color))
					{
						gr.FillPath(b, path);
					}
				}
			}
			return bmp;
		}

		public static Image CreateArrowUpDown(Size size, bool up)
		{
			Size sizeTmp = new Size(size.Width * 8, size.Height * 8);
			int wh = sizeTmp.Width >> 1;
			using (Bitmap bmp = new Bitmap(sizeTmp.Width, sizeTmp.Height))
			{
				using (Graphics gr = Graphics.FromImage(bmp))
				{
					using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
					{
						// The outline traces an upward arrow: the head fills the top half, and the
						// shaft runs from wh/2 to 1.5*wh down to the bottom. For a 16x16 request
						// the work bitmap is 128 pixels, wh = 64, and the shaft spans x 32..96.
						path.AddLine(0, wh, wh, 0);
						path.AddLine(sizeTmp.Width, wh, wh + (wh >> 1), wh);
						path.AddLine(wh + (wh >> 1), sizeTmp.Height, wh >> 1, sizeTmp.Height);
						path.AddLine(wh >> 1, wh, 0, wh);
						path.CloseFigure();
						if (!up)
						{
							// The down arrow is the same path rotated 180 degrees about (wh, wh).
							System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
							m.RotateAt(180, new PointF(wh, wh));
							path.Transform(m);
						}
						using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(Point.Empty, sizeTmp), Color.Gray, Color.DarkBlue, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
						{
							gr.FillPath(b, path);
						}
					}
				}
				return GraphicHelper.GetThumbnailImage(bmp, size);
			}
		}

		public static Image CreatePaintLamp(int diameter, Brush backgroundBrush, Pen outline)
		{
			// The brush and pen belong to the caller and are not disposed here; the 4x circle is
			// shrunk to diameter x diameter.
			using (Bitmap bmp = new Bitmap(diameter * 4, diameter * 4))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					Rectangle r = new Rectangle(0, 0, bmp.Width, bmp.Height);
					g.DrawEllipse(outline, r);
					g.FillEllipse(backgroundBrush, r);
				}
                return GraphicHelper.GetThumbnailImage(bmp, new Size(diameter, diameter));
			}
		}

		public static Image PaintStart(Size size)
		{
			Size sizeTmp = new Size(size.Width * 8, size.Height * 8);
			using (Bitmap bmp = new Bitmap(sizeTmp.Width, sizeTmp.Height))
			{
				using (Graphics gr = Graphics.FromImage(bmp))
				{
					using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
					{
						// The tip of the right-pointing triangle stops one original width short of
						// the right edge; for size 16 the work bitmap is 128 pixels and the tip
						// lands at (112, 64).
						path.AddLine(0, 0, sizeTmp.Width - size.Width, sizeTmp.Height >> 1);
						path.AddLine(0, sizeTmp.Height, 0, 0);
						path.CloseFigure();
						using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(Point.Empty, sizeTmp), System.Drawing.Color.LightGray, System.Drawing.Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
						{
							gr.FillPath(b, path);
						}
						using (Pen p = new Pen(System.Drawing.Color.Black, 4))
						{
							gr.DrawPath(p, path);
						}
					}
				}
				return GraphicHelper.GetThumbnailImage(bmp, size);
			}
		}

		public static Image PaintStop(Size size, bool highLeight)
		{
			Bitmap bmp = new Bitmap(size.Width, size.Height);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				Rectangle r = new Rectangle(Point.Empty, size);
				using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(r, System.Drawing.Color.Gray, System.Drawing.Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				{
					gr.FillRectangle(b, r);
				}
				// The status dot is drawn at 40x40, shrunk to 6x6 and placed 8 pixels in from the
				// bottom-right corner. It is green-yellow when highLeight is true and red
				// otherwise.
				using (Bitmap bmpPoint = new Bitmap(5 * 8, 5 * 8))
				{
					using (Graphics grPoint = Graphics.FromImage(bmpPoint))
					{
						grPoint.FillEllipse(highLeight ? Brushes.GreenYellow : Brushes.Red, new Rectangle(0, 0, bmpPoint.Width, bmpPoint.Height));
					}
					using (Image imgPoint = bmpPoint.GetThumbnailImage(5 + 1, 5 + 1, null, IntPtr.Zero))
					{
						gr.DrawImage(imgPoint, new Rectangle(size.Width - 8, size.Height - 8, 5 + 1, 5 + 1));
					}
				}
			}

			return bmp;
		}
		#endregion
	}
}
