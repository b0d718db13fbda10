using System;
using System.Windows.Forms;
using System.Drawing;
using VSynth.Properties;

namespace VSynthUtilities
{
	public class Forms
	{
		/// <summary>
		/// Enables all menu item of a menu strip item. This function is normally used for copying one Menu to another.
		/// </summary>
		/// <param name="itemsFrom">The source menu item collection</param>
		public static void EnableAllMenuItems(ToolStripItemCollection itemsFrom) 
		{
			foreach(ToolStripItem item in itemsFrom) 
			{
				item.Enabled = true;
				// The exact type is compared, so subclasses of ToolStripMenuItem are not descended
				// into.
				if(item.GetType() == typeof(ToolStripMenuItem)) 
				{
					EnableAllMenuItems(((ToolStripMenuItem) item).DropDownItems);
				}
			}		
		}

		/// <summary>
		/// Copys a  ToolStripItem. The copied item is bound to the passed item by Item.Tag. Sub menus will NOT copied.
		/// </summary>
		/// <param name="item">The source item</param>
		/// <returns>The copy</returns>
		public static ToolStripItem CopyMenuItem(ToolStripItem item) 
		{
			// Passing true also allows item types with a non-public parameterless constructor.
			ToolStripItem res = (ToolStripItem) Activator.CreateInstance(item.GetType(),true);
			res.Text = item.Text;
			// The copy's click is forwarded to the source through Tag, so only the source's
			// handlers run.
			res.Tag = item;
			res.Image = item.Image;
			res.Enabled = item.Enabled;
			// Shortcut keys are copied only for exact ToolStripMenuItem instances, so item is of
			// the same type and the cast holds.
			if(res.GetType() == typeof(ToolStripMenuItem)) 
			{
				((ToolStripMenuItem) res).ShortcutKeys = ((ToolStripMenuItem) item).ShortcutKeys;
			}
			res.Click += delegate(Object x,EventArgs args) 
			{
				ToolStripItem bsender = (ToolStripItem) x; 
				((ToolStripItem) bsender.Tag).PerformClick();
			};
			return res;
		}

		public static void CreateMenu(ToolStripItemCollection itemsFrom,ToolStripItemCollection itemsTo) 
		{
			foreach(ToolStripItem item in itemsFrom) 
			{
				ToolStripItem cItem = CopyMenuItem(item);
				itemsTo.Add(cItem);
				// Sub menus are copied here, because CopyMenuItem leaves them out.
				if(item.GetType() == typeof(ToolStripMenuItem)) 
				{
					CreateMenu(((ToolStripMenuItem) item).DropDownItems,((ToolStripMenuItem) cItem).DropDownItems);
				}
			}		
		}

		/// <summary>
		/// Gets the best rectangle on the screen
		/// </summary>
		/// <param name="rectangles">The possible rectangles</param>
		/// <returns>The index of the best rectangle</returns>
		public static int GetBestRectOnScreen(Rectangle[] rectangles) 
		{
			// Returns 0 when the array is empty or no rectangle touches any screen. Only a
			// strictly larger area replaces the choice, so on ties the first index wins.
			int maxIntersectingArea = 0,res=0;
			for(int i=0;i<rectangles.Length;i++) 
			{
				// Each rectangle is measured against the one screen it overlaps most, not against
				// the whole desktop.
				Rectangle screenBounds = Screen.FromRectangle(rectangles[i]).Bounds;
				screenBounds.Intersect(rectangles[i]);
				int calc =  screenBounds.Width * screenBounds.Height;
				if(calc > maxIntersectingArea) 
				{
					maxIntersectingArea = calc;
					res = i;
				}
			}
			return res;
		}


		/// <summary>
		/// Creates a no devices message on a passed parent control
		/// </summary>
		/// <param name="parent">The parent controls of the label</param>
		public static void SetLabelNoDevicesAvailable(System.Windows.Forms.Control parent) 
		{
			// Any existing child controls are removed, so the notice fills the parent alone.
			parent.Controls.Clear();
			Label label = new Label();
			parent.Controls.Add(label);
			label.Text = Resources.NoDevicesAvailable;
			label.Font = new Font(label.Font.FontFamily,10,FontStyle.Bold);
			label.Dock = DockStyle.Fill;
			// AutoSize is off so the fill docking sets the label size and the text stays centred.
			label.AutoSize = false;
			label.TextAlign = ContentAlignment.MiddleCenter;
		}
	}
}
