using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib;

namespace VSynth.Forms
{
    /// <summary>
    /// The options dialog: a list of pages on the left and the chosen page beside it. OK asks
    /// every page to check and apply its values and closes only when all of them agree.
    /// </summary>
    public partial class SettingsForm : Form
    {
        private BaseUserControl[] _Pages;
        private BaseUserControl _CurrentPage;
        private bool _Applied;

        /// <summary>
        /// pageToShow is the type of the page shown first; when no page has that type the first
        /// page is shown.
        /// </summary>
        public SettingsForm(BaseUserControl[] pages, Type pageToShow)
        {
            InitializeComponent();
            _Pages = pages;

            // The page area takes the size of the largest page.
            Size pageSize = Size.Empty;
            foreach (BaseUserControl page in _Pages)
            {
                pageSize.Width = Math.Max(pageSize.Width, Math.Max(page.Width, page.FormMinimumSize.Width));
                pageSize.Height = Math.Max(pageSize.Height, Math.Max(page.Height, page.FormMinimumSize.Height));
                page.Dock = DockStyle.Fill;
                page.Visible = false;
                panelPage.Controls.Add(page);
                listBoxPages.Items.Add(page);
            }
            ClientSize = new Size(listBoxPages.Width + panelPage.Padding.Horizontal + pageSize.Width,
                Math.Max(listBoxPages.MinimumSize.Height, panelPage.Padding.Vertical + pageSize.Height) + panelButtons.Height);

            BaseUserControl first = _Pages.Length > 0 ? _Pages[0] : null;
            foreach (BaseUserControl page in _Pages)
            {
                if (page.GetType() == pageToShow)
                {
                    first = page;
                    break;
                }
            }
            ShowPage(first);
        }

        private void ShowPage(BaseUserControl page)
        {
            if (page == null)
            {
                return;
            }
            if (_CurrentPage != null && _CurrentPage != page)
            {
                _CurrentPage.Visible = false;
            }
            _CurrentPage = page;
            _CurrentPage.Visible = true;
            listBoxPages.SelectedItem = page;
            Text = "Settings - " + page.Text;
        }

        private void listBoxPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPage(listBoxPages.SelectedItem as BaseUserControl);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            foreach (BaseUserControl page in _Pages)
            {
                // A page that refuses stays in front, and nothing after it is applied.
                if (!page.Check(true, true))
                {
                    ShowPage(page);
                    return;
                }
            }
            _Applied = true;
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Without OK the pages apply nothing; close=false still lets them let go of what
            // they hold open, such as the capture of the audio in page.
            if (!_Applied)
            {
                foreach (BaseUserControl page in _Pages)
                {
                    page.Check(false, false);
                }
            }
            base.OnFormClosed(e);
        }

        private void SettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (_CurrentPage != null && !string.IsNullOrEmpty(_CurrentPage.HelpPage))
            {
                Global.ShowHelp(this, _CurrentPage.HelpPage);
                hlpevent.Handled = true;
            }
        }
    }
}
