using System;
using System.Drawing;
using System.Windows.Forms;

namespace SymbolLib
{
    /// <summary>
    /// The drop-down list window of SSymbolComboBox: a borderless, non-modal list of the item texts.
    /// The owner hooks listBox.SelectedIndexChanged; the window closes after a row is clicked, on
    /// Enter or Escape, and when it loses the focus.
    /// </summary>
    public class ListItemsForm : Form
    {
        public ListBox listBox;

        public ListItemsForm()
        {
            listBox = new ListBox();
            listBox.Dock = DockStyle.Fill;
            listBox.IntegralHeight = false;
            listBox.BorderStyle = BorderStyle.FixedSingle;
            listBox.Click += new EventHandler(ListBox_Click);
            listBox.KeyDown += new KeyEventHandler(ListBox_KeyDown);

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Controls.Add(listBox);
        }

        /// <summary>
        /// Sizes the window to its rows and widest text, at most the working area of the screen
        /// under the cursor.
        /// </summary>
        public void UpdateSizeFromScreen()
        {
            int width = 40;
            foreach (object item in listBox.Items)
            {
                int w = TextRenderer.MeasureText(listBox.GetItemText(item), listBox.Font).Width;
                if (w > width)
                    width = w;
            }
            // The border of the list box and room for a vertical scroll bar.
            width += SystemInformation.VerticalScrollBarWidth + 4;
            int height = listBox.ItemHeight * Math.Max(listBox.Items.Count, 1) + 4;

            Rectangle screen = Screen.FromPoint(Cursor.Position).WorkingArea;
            ClientSize = new Size(Math.Min(width, screen.Width), Math.Min(height, screen.Height));
        }

        void ListBox_Click(object sender, EventArgs e)
        {
            Close();
        }

        void ListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                Close();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }
    }
}
