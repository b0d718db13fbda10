/*
 * Static helpers that walk up a control's parents and place a form near the mouse within one
 * screen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Utilities
{
    public class Forms
    {
        public static Control GetTopParent(Control c)
        {
            if (c.Parent == null)
                return c;
            return GetTopParent(c.Parent);
        }

		/// <summary>
		/// Restituisce un controllo genitore di tipo T, null se non trovato
		/// </summary>
		public static Control FindParentControl<T>(Control start)
		{
			// Starts at the parent, so start itself never matches, and needs the exact type, not a
			// subclass.
			for (Control c = start.Parent; c != null; c = c.Parent)
			{
				if (c.GetType() == typeof(T))
					return c;
			}
			return null;
		}

		public static void SetFormPositionFromCursor(Form form, Point defaultPos)
		{
			if (defaultPos == Point.Empty)
			{
				Point p = Cursor.Position;
				defaultPos = new Point(p.X, Cursor.Position.Y - form.Size.Height / 3);
			}
			Screen screen = Screen.FromPoint(Cursor.Position);
			// Clamps the bottom before the top, so a form taller than the screen is aligned to its
			// top: with a screen from 0 to 1080, a form 300 high and cursor Y 1000, the start Y is
			// 900, then 780.
			if (defaultPos.Y + form.Size.Height > screen.Bounds.Bottom)
				defaultPos.Y = screen.Bounds.Bottom - form.Size.Height;
			if (defaultPos.Y < screen.Bounds.Top)
				defaultPos.Y = screen.Bounds.Top;
			if (defaultPos.X + form.Size.Width > screen.Bounds.Right)
				defaultPos.X = screen.Bounds.Right - form.Size.Width;
			if (defaultPos.X < screen.Bounds.Left)
				defaultPos.X = screen.Bounds.Left;
			form.Location = defaultPos;
		}

    }
}
