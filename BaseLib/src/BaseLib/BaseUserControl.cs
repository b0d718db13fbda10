using System.Drawing;
using System.Windows.Forms;

namespace BaseLib
{
	/// <summary>
	/// Buttons the hosting dialog shows below a page.
	/// </summary>
	public enum ButtonTypes
	{
		OkCancel,
		Ok,
		Close
	}

	/// <summary>
	/// A page shown in a dialog. The dialog takes its title from Text and its icon, help page,
	/// buttons, minimum size and border style from the page, and asks Check before it closes.
	/// </summary>
	public class BaseUserControl : UserControl
	{
		private Icon _Icon;
		private string _HelpPage;
		private ButtonTypes _Buttons = ButtonTypes.OkCancel;
		private Size _FormMinimumSize = Size.Empty;
		private FormBorderStyle _FormBorderStyle = FormBorderStyle.FixedDialog;

		public BaseUserControl()
		{
		}

		public Icon Icon
		{
			get { return _Icon; }
			set { _Icon = value; }
		}

		/// <summary>
		/// The help topic opened with F1; null for none.
		/// </summary>
		public string HelpPage
		{
			get { return _HelpPage; }
			set { _HelpPage = value; }
		}

		public ButtonTypes Buttons
		{
			get { return _Buttons; }
			set { _Buttons = value; }
		}

		/// <summary>
		/// Size.Empty lets the dialog keep the page's own size as its minimum.
		/// </summary>
		public Size FormMinimumSize
		{
			get { return _FormMinimumSize; }
			set { _FormMinimumSize = value; }
		}

		public FormBorderStyle FormBorderStyle
		{
			get { return _FormBorderStyle; }
			set { _FormBorderStyle = value; }
		}

		/// <summary>
		/// Validates the page's input and, when close is true, applies it because the dialog is
		/// about to close. False keeps the dialog open; showMessage tells whether to explain why.
		/// </summary>
		public virtual bool Check(bool showMessage, bool close)
		{
			return true;
		}
	}
}
