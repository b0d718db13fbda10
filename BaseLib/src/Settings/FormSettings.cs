using System.Drawing;
using System.Windows.Forms;

namespace BaseLib.Settings
{
	/// <summary>
	/// Placement of a window, kept in XML settings. An empty Size means nothing was stored yet.
	/// </summary>
	public class FormSettings
	{
		public Point Location;
		public Size Size;
		public FormWindowState WindowState = FormWindowState.Normal;
		public bool TopMost;

		/// <summary>
		/// Stores the placement of form. For a maximized or minimized form its normal bounds are
		/// stored, beside the state.
		/// </summary>
		public void Set(Form form)
		{
			Rectangle bounds = (form.WindowState == FormWindowState.Normal) ? form.Bounds : form.RestoreBounds;
			Location = bounds.Location;
			Size = bounds.Size;
			WindowState = form.WindowState;
			TopMost = form.TopMost;
		}

		/// <summary>
		/// A minimized window comes back normal, and a window outside every screen is moved to the
		/// top left corner of the primary screen.
		/// </summary>
		public void Check(bool readOk)
		{
			if (WindowState == FormWindowState.Minimized)
			{
				WindowState = FormWindowState.Normal;
			}

			if (Size.IsEmpty == false)
			{
				Rectangle bounds = new Rectangle(Location, Size);
				foreach (Screen screen in Screen.AllScreens)
				{
					if (screen.WorkingArea.IntersectsWith(bounds))
					{
						return;
					}
				}
				Location = Screen.PrimaryScreen.WorkingArea.Location;
			}
		}

		/// <summary>
		/// Restores the stored placement; with an empty Size the form keeps its own bounds.
		/// </summary>
		public void SetToForm(Form form)
		{
			if (Size.IsEmpty == false)
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Bounds = new Rectangle(Location, Size);
			}
			form.WindowState = WindowState;
			form.TopMost = TopMost;
		}
	}
}
