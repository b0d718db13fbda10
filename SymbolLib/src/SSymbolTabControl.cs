using System;
using System.Linq;
using System.Windows.Forms;

namespace SymbolLib
{
	/// <summary>
	/// 타이틀 탯이 보여지는 컨트롤.
	/// </summary>
	public class SSymbolTabControl: UserControl
	{
		private System.ComponentModel.IContainer components;
		private Panel panelControl;
		public SymbolTabPagesControl headerControl;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelControl = new Panel();
			this.headerControl = new SymbolTabPagesControl();
			this.SuspendLayout();
			// 
			// panelControl
			// 
			this.panelControl.Dock = DockStyle.Fill;
			this.panelControl.Location = new System.Drawing.Point(0, 22);
			this.panelControl.Margin = new Padding(0);
			this.panelControl.Name = "panelControl";
			this.panelControl.Padding = new Padding(1, 0, 1, 1);
			this.panelControl.Size = new System.Drawing.Size(599, 257);
			this.panelControl.TabIndex = 30;
			// 
			// headerControl
			// 
			this.headerControl.AutoScroll = true;
			this.headerControl.BackColor = System.Drawing.SystemColors.Control;
			this.headerControl.Dock = DockStyle.Top;
			this.headerControl.Location = new System.Drawing.Point(0, 0);
			this.headerControl.Name = "headerControl";
			this.headerControl.Size = new System.Drawing.Size(599, 22);
			this.headerControl.TabIndex = 28;
			// 
			// SSymbolTabControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Controls.Add(this.panelControl);
			this.Controls.Add(this.headerControl);
			this.Name = "SSymbolTabControl";
			this.Size = new System.Drawing.Size(599, 279);
			this.ResumeLayout(false);
		}
		#endregion.

		/// <summary>
		/// 선택된 탭이 변경되었을 때 발생한다.
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// 페이지가 닫히기 직전 발생한다.
		/// </summary>
		public event Events.Action<Control, FormClosingEventArgs> ClosingPage;

		/// <summary>
		/// 페이지가 닫혔을 때 발생한다.
		/// </summary>
		public event Action<Control> ClosePage;

		/// <summary>
		/// 선택된 탯의 페이지를 구한다.
		/// </summary>
		public SSymbol SelectedTab
		{
			get
			{
				return headerControl.SymbolTab.SelectedPage;
			}
		}

		/// <summary>
		/// 선택된 탯에 설정된 컨트롤을 구한다. 
		/// Set으로 페이지를 선택하였을 때 탭의 SelectedPageChanged 이벤트는 호출이 안된다.
		/// </summary>
		public Control SelectedControl
		{
			get
			{
				SSymbol page = headerControl.SymbolTab.SelectedPage;
				if (page == null)
					return null;
				else
					return page.Tag as Control;
			}
			set
			{
				SSymbol page = FindPageSymbol(value);
				// A control that is not hosted here is ignored.
				if (page != null)
					headerControl.SymbolTab.SelectAndMoveToLeft(page);
			}
		}
		
		/// <summary>
		/// 탯의 높이를 설정/구한다. 
		/// </summary>
		public int TabHeight
		{
			get
			{
				return headerControl.Height;
			}
			set
			{
				headerControl.Height = value;
			}
		}

		/// <summary>
		/// 컨트롤들을 구한다.
		/// </summary>
		public Control.ControlCollection ContentControls
		{
			get
			{
				return panelControl.Controls;
			}
		}

		/// <summary>
		/// 부모가 되는 페널을 구한다.
		/// </summary>
		public Panel PanelControl
		{
			get
			{
				return panelControl;
			}
		}

		#region Constructor.

		public SSymbolTabControl()
		{
			InitializeComponent();
			headerControl.SymbolTab.SelectedChange += OnSelectedChange;
			headerControl.SymbolTab.ClosingPage += OnClosingPage;
			headerControl.SymbolTab.ClosePage += OnClosePage;
		}

		#endregion.

		#region Public functions.

		/// <summary>
		/// 컨트롤을 저장하는 타이틀 탯의 페이지를 찾는다.
		/// </summary>
		/// <returns>컨트롤을 저장하는 페이지</returns>
		public SSymbol FindPageSymbol(Control control)
		{
			foreach (SSymbol page in headerControl.SymbolTab.Pages)
			{
				// Matching is by reference and the first match wins; a null control matches a page
				// whose Tag is not a Control.
				if ((page.Tag as Control) == control)
				{
					return page;
				}
			}
			return null;
		}

		/// <summary>
		/// 페이지를 추가한다.
		/// </summary>
		/// <param name="control">컨트롤</param>
		/// <param name="pageHead">페이지의 탯. null이면 기본 탯 페이지를 생성한다.</param>
		/// <param name="select">선택할 건지의 여부를 지정한다.</param>
		public void AddPage(Control control, SSymbol pageHead, bool select)
		{
			if (pageHead == null)
			{
				pageHead = new SSymbolTabPage();
				pageHead.Create(false);
			}

			// Tag and panel membership are set before the header receives the page, so any
			// selection handling already finds the control.
			pageHead.Tag = control;
			panelControl.Controls.Add(control);
			control.Dock = DockStyle.Fill;

			headerControl.SymbolTab.AddPage(pageHead, select);
		}

		/// <summary>
		/// 페이지를 제거한다.
		/// </summary>
		/// <param name="control">컨트롤</param>
		public void RemovePage(Control control)
		{
			// The header page goes first, and ClosePage is raised only after the control has left
			// the panel.
			headerControl.SymbolTab.RemovePage(FindPageSymbol(control));
			panelControl.Controls.Remove(control);
			if (ClosePage != null)
				ClosePage(control);
			// Focus moves to whichever page is selected after removal; when no page remains,
			// nothing is focused.
			Control selected = SelectedControl;
			if (selected != null)
			{
				panelControl.Select();
				selected.Select();
			}
		}

		#endregion.

		#region Event handler.

		//선택된 탯이 변경되었을 때.
		private void OnSelectedChange(SSymbol pageHead)
		{
			// Relies on every page's Tag being a control already in panelControl, as AddPage
			// arranges.
			Control page = pageHead.Tag as Control;
			// All pages are docked to fill the same panel, so moving the selected content to child
			// index 0 brings it to the front; without this the previously shown page stays on top.
			panelControl.Controls.SetChildIndex(page, 0);
			page.Focus();
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, EventArgs.Empty);
		}

		//탯의 페이지가 종료되기 직전.
		private void OnClosingPage(SSymbol pageHead, FormClosingEventArgs e)
		{
			if (ClosingPage != null)
				ClosingPage(pageHead.Tag as Control, e);
		}

		//탯의 페이지가 닫혔을 때.
		private void OnClosePage(SSymbol pageHead)
		{
			// A close started from the header goes through RemovePage, so ClosePage is raised
			// there.
			RemovePage(pageHead.Tag as Control);
		}

		#endregion.
	}
}
