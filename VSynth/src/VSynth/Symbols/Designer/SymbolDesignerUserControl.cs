/*
 * Hosts an editor for a single symbol, with a zoomable design panel, a property grid and a
 * toolbar. The constructor adds the symbol to the panel, centres it and connects two ActionManager
 * events. UserPropertyChange queues the actions a property edit produces. PropertyValueChanged
 * then runs the keyed extra actions and records everything as one macro, so a single undo reverts
 * the whole edit. MsgChange runs after action-manager messages: it recentres the symbol if it has
 * moved into negative coordinates and refreshes the button states and the grid.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SymbolLib;
using SymbolLib.Actions;
using BaseLib;
using VSynth.Properties;
using Action = BaseLib.Action;

#endregion

namespace VSynth.Symbols.Designer
{
	/// <summary>
	/// Designer control for editing a symbol, with a design panel,
	/// a property grid and an editing toolbar.
	/// </summary>
	public class SymbolDesignerUserControl: BaseUserControl
	{
		/// <summary>
		/// Options passed to the constructor. A null argument gives these defaults: a
		/// Window-coloured panel and visible bring-to-top and bring-to-bottom buttons.
		/// </summary>
		public class DesignParameter
		{
			public Color BackColor = SystemColors.Window;

			public bool AlignToTopBottom = true;
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

      public PropertyGrid propertyGrid;
      private System.Windows.Forms.ToolStrip toolStrip;
      public System.Windows.Forms.ToolStripButton CutToolStripButton;
      public System.Windows.Forms.ToolStripButton CopyToolStripButton;
      public System.Windows.Forms.ToolStripButton PasteToolStripButton;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
      public System.Windows.Forms.ToolStripButton UndoToolStripButton;
      public System.Windows.Forms.ToolStripButton RedoToolStripButton;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
      public System.Windows.Forms.ToolStripDropDownButton AlignStripButton;
      public System.Windows.Forms.ToolStripMenuItem AlignLeftToolStripButton;
      public System.Windows.Forms.ToolStripMenuItem AlignRightToolStripButton;
      public System.Windows.Forms.ToolStripMenuItem AlignTopToolStripButton;
      public System.Windows.Forms.ToolStripMenuItem AlignBottomToolStripButton;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
      public System.Windows.Forms.ToolStripButton BringToTopToolStripButton;
      public System.Windows.Forms.ToolStripButton BringToBottomToolStripButton;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
      public System.Windows.Forms.ToolStripSplitButton ZoomToolStripButton;
      private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem25;
      private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem50;
      private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem75;
      private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem100;
      private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem200;
      public SymbolDesignManager DesignPanel;
      private System.Windows.Forms.SplitContainer splitContainer;
      private System.Windows.Forms.ToolStripMenuItem ZoomToolStripMenuItem400;
      public System.Windows.Forms.ToolStripButton AlignCenterToolStripButton;

		#endregion

		private DesignParameter _DesignParameter;
		/// <summary>
		/// The constructor calls Create on this symbol and MsgChange reads it without a check, so
		/// it must not be null.
		/// </summary>
		public SSymbol _Symbol;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolDesignerUserControl));
         this.propertyGrid = new System.Windows.Forms.PropertyGrid();
         this.toolStrip = new System.Windows.Forms.ToolStrip();
         this.CutToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.CopyToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.PasteToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
         this.UndoToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.RedoToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
         this.AlignStripButton = new System.Windows.Forms.ToolStripDropDownButton();
         this.AlignLeftToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
         this.AlignRightToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
         this.AlignTopToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
         this.AlignBottomToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
         this.AlignCenterToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
         this.BringToTopToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.BringToBottomToolStripButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
         this.ZoomToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
         this.ZoomToolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
         this.ZoomToolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
         this.ZoomToolStripMenuItem75 = new System.Windows.Forms.ToolStripMenuItem();
         this.ZoomToolStripMenuItem100 = new System.Windows.Forms.ToolStripMenuItem();
         this.ZoomToolStripMenuItem200 = new System.Windows.Forms.ToolStripMenuItem();
         this.ZoomToolStripMenuItem400 = new System.Windows.Forms.ToolStripMenuItem();
         this.DesignPanel = new VSynth.Symbols.Designer.SymbolDesignManager();
         this.splitContainer = new System.Windows.Forms.SplitContainer();
         this.toolStrip.SuspendLayout();
         this.splitContainer.Panel1.SuspendLayout();
         this.splitContainer.Panel2.SuspendLayout();
         this.splitContainer.SuspendLayout();
         this.SuspendLayout();
         // 
         // propertyGrid
         // 
         this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
         this.propertyGrid.Location = new System.Drawing.Point(0, 0);
         this.propertyGrid.Margin = new System.Windows.Forms.Padding(2);
         this.propertyGrid.Name = "propertyGrid";
         this.propertyGrid.Size = new System.Drawing.Size(207, 291);
         this.propertyGrid.TabIndex = 1;
         this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
         // 
         // toolStrip
         // 
         this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CutToolStripButton,
            this.CopyToolStripButton,
            this.PasteToolStripButton,
            this.toolStripSeparator11,
            this.UndoToolStripButton,
            this.RedoToolStripButton,
            this.toolStripSeparator15,
            this.AlignStripButton,
            this.AlignCenterToolStripButton,
            this.toolStripSeparator4,
            this.BringToTopToolStripButton,
            this.BringToBottomToolStripButton,
            this.toolStripSeparator7,
            this.ZoomToolStripButton});
         this.toolStrip.Location = new System.Drawing.Point(6, 6);
         this.toolStrip.Name = "toolStrip";
         this.toolStrip.Size = new System.Drawing.Size(576, 25);
         this.toolStrip.TabIndex = 14;
         this.toolStrip.Text = "toolStrip";
         // 
         // CutToolStripButton
         // 
         this.CutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.CutToolStripButton.Image = global::VSynth.Properties.Resources.cutImage;
         this.CutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.CutToolStripButton.Name = "CutToolStripButton";
         this.CutToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.CutToolStripButton.Text = "Cut";
         this.CutToolStripButton.Click += new System.EventHandler(this.CutToolStripButton_Click);
         // 
         // CopyToolStripButton
         // 
         this.CopyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.CopyToolStripButton.Image = global::VSynth.Properties.Resources.copyImage;
         this.CopyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.CopyToolStripButton.Name = "CopyToolStripButton";
         this.CopyToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.CopyToolStripButton.Text = "Copy";
         this.CopyToolStripButton.Click += new System.EventHandler(this.CopyToolStripButton_Click);
         // 
         // PasteToolStripButton
         // 
         this.PasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.PasteToolStripButton.Image = global::VSynth.Properties.Resources.pasteImage;
         this.PasteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.PasteToolStripButton.Name = "PasteToolStripButton";
         this.PasteToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.PasteToolStripButton.Text = "Paste";
         this.PasteToolStripButton.Click += new System.EventHandler(this.PasteToolStripButton_Click);
         // 
         // toolStripSeparator11
         // 
         this.toolStripSeparator11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.toolStripSeparator11.Name = "toolStripSeparator11";
         this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
         // 
         // UndoToolStripButton
         // 
         this.UndoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.UndoToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("UndoToolStripButton.Image")));
         this.UndoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.UndoToolStripButton.Name = "UndoToolStripButton";
         this.UndoToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.UndoToolStripButton.Text = "Undo";
         this.UndoToolStripButton.Click += new System.EventHandler(this.UndoToolStripButton_Click);
         // 
         // RedoToolStripButton
         // 
         this.RedoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.RedoToolStripButton.Image = global::VSynth.Properties.Resources.redoImage;
         this.RedoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.RedoToolStripButton.Name = "RedoToolStripButton";
         this.RedoToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.RedoToolStripButton.Text = "Redo";
         this.RedoToolStripButton.Click += new System.EventHandler(this.RedoToolStripButton_Click);
         // 
         // toolStripSeparator15
         // 
         this.toolStripSeparator15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.toolStripSeparator15.Name = "toolStripSeparator15";
         this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
         // 
         // AlignStripButton
         // 
         this.AlignStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.AlignStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AlignLeftToolStripButton,
            this.AlignRightToolStripButton,
            this.AlignTopToolStripButton,
            this.AlignBottomToolStripButton});
         this.AlignStripButton.Image = global::VSynth.Properties.Resources.alignImage;
         this.AlignStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.AlignStripButton.Name = "AlignStripButton";
         this.AlignStripButton.Size = new System.Drawing.Size(29, 22);
         this.AlignStripButton.Text = "Align [Left,Top,Right,Bottom]";
         // 
         // AlignLeftToolStripButton
         // 
         this.AlignLeftToolStripButton.Image = global::VSynth.Properties.Resources.alignLeftImage;
         this.AlignLeftToolStripButton.Name = "AlignLeftToolStripButton";
         this.AlignLeftToolStripButton.Size = new System.Drawing.Size(114, 22);
         this.AlignLeftToolStripButton.Text = "&Left";
         this.AlignLeftToolStripButton.Click += new System.EventHandler(this.AlignLeftToolStripButton_Click);
         // 
         // AlignRightToolStripButton
         // 
         this.AlignRightToolStripButton.Image = global::VSynth.Properties.Resources.alignRightImage;
         this.AlignRightToolStripButton.Name = "AlignRightToolStripButton";
         this.AlignRightToolStripButton.Size = new System.Drawing.Size(114, 22);
         this.AlignRightToolStripButton.Text = "&Right";
         this.AlignRightToolStripButton.Click += new System.EventHandler(this.AlignRightToolStripButton_Click);
         // 
         // AlignTopToolStripButton
         // 
         this.AlignTopToolStripButton.Image = global::VSynth.Properties.Resources.alignTopImage;
         this.AlignTopToolStripButton.Name = "AlignTopToolStripButton";
         this.AlignTopToolStripButton.Size = new System.Drawing.Size(114, 22);
         this.AlignTopToolStripButton.Text = "&Top";
         this.AlignTopToolStripButton.Click += new System.EventHandler(this.AlignTopToolStripButton_Click);
         // 
         // AlignBottomToolStripButton
         // 
         this.AlignBottomToolStripButton.Image = global::VSynth.Properties.Resources.alignBottomImage;
         this.AlignBottomToolStripButton.Name = "AlignBottomToolStripButton";
         this.AlignBottomToolStripButton.Size = new System.Drawing.Size(114, 22);
         this.AlignBottomToolStripButton.Text = "&Bottom";
         this.AlignBottomToolStripButton.Click += new System.EventHandler(this.AlignBottomToolStripButton_Click);
         // 
         // AlignCenterToolStripButton
         // 
         this.AlignCenterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.AlignCenterToolStripButton.Image = global::VSynth.Properties.Resources.alignCenterImage;
         this.AlignCenterToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.AlignCenterToolStripButton.Name = "AlignCenterToolStripButton";
         this.AlignCenterToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.AlignCenterToolStripButton.Text = "Bring to Bottom";
         this.AlignCenterToolStripButton.ToolTipText = "Align to Center";
         this.AlignCenterToolStripButton.Click += new System.EventHandler(this.AlignCenterToolStripButton_Click);
         // 
         // toolStripSeparator4
         // 
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
         // 
         // BringToTopToolStripButton
         // 
         this.BringToTopToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.BringToTopToolStripButton.Image = global::VSynth.Properties.Resources.bringToTopImage;
         this.BringToTopToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.BringToTopToolStripButton.Name = "BringToTopToolStripButton";
         this.BringToTopToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.BringToTopToolStripButton.Text = "Bring to Top";
         this.BringToTopToolStripButton.Click += new System.EventHandler(this.BringToTopToolStripButton_Click);
         // 
         // BringToBottomToolStripButton
         // 
         this.BringToBottomToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.BringToBottomToolStripButton.Image = global::VSynth.Properties.Resources.bringToBottomImage;
         this.BringToBottomToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.BringToBottomToolStripButton.Name = "BringToBottomToolStripButton";
         this.BringToBottomToolStripButton.Size = new System.Drawing.Size(23, 22);
         this.BringToBottomToolStripButton.Text = "Bring to Bottom";
         this.BringToBottomToolStripButton.Click += new System.EventHandler(this.BringToBottomToolStripButton_Click);
         // 
         // toolStripSeparator7
         // 
         this.toolStripSeparator7.Name = "toolStripSeparator7";
         this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
         // 
         // ZoomToolStripButton
         // 
         this.ZoomToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.ZoomToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ZoomToolStripMenuItem25,
            this.ZoomToolStripMenuItem50,
            this.ZoomToolStripMenuItem75,
            this.ZoomToolStripMenuItem100,
            this.ZoomToolStripMenuItem200,
            this.ZoomToolStripMenuItem400});
         this.ZoomToolStripButton.Image = global::VSynth.Properties.Resources.magnifyingImage;
         this.ZoomToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.ZoomToolStripButton.Name = "ZoomToolStripButton";
         this.ZoomToolStripButton.Size = new System.Drawing.Size(32, 22);
         this.ZoomToolStripButton.Text = "Zoom";
         // 
         // ZoomToolStripMenuItem25
         // 
         this.ZoomToolStripMenuItem25.Name = "ZoomToolStripMenuItem25";
         this.ZoomToolStripMenuItem25.Size = new System.Drawing.Size(102, 22);
         this.ZoomToolStripMenuItem25.Tag = "0.25";
         this.ZoomToolStripMenuItem25.Text = "25%";
         this.ZoomToolStripMenuItem25.Click += new System.EventHandler(this.ZoomToolStripMenu_Click);
         // 
         // ZoomToolStripMenuItem50
         // 
         this.ZoomToolStripMenuItem50.Name = "ZoomToolStripMenuItem50";
         this.ZoomToolStripMenuItem50.Size = new System.Drawing.Size(102, 22);
         this.ZoomToolStripMenuItem50.Tag = "0.50";
         this.ZoomToolStripMenuItem50.Text = "50%";
         this.ZoomToolStripMenuItem50.Click += new System.EventHandler(this.ZoomToolStripMenu_Click);
         // 
         // ZoomToolStripMenuItem75
         // 
         this.ZoomToolStripMenuItem75.Name = "ZoomToolStripMenuItem75";
         this.ZoomToolStripMenuItem75.Size = new System.Drawing.Size(102, 22);
         this.ZoomToolStripMenuItem75.Tag = "0.75";
         this.ZoomToolStripMenuItem75.Text = "75%";
         this.ZoomToolStripMenuItem75.Click += new System.EventHandler(this.ZoomToolStripMenu_Click);
         // 
         // ZoomToolStripMenuItem100
         // 
         this.ZoomToolStripMenuItem100.Name = "ZoomToolStripMenuItem100";
         this.ZoomToolStripMenuItem100.Size = new System.Drawing.Size(102, 22);
         this.ZoomToolStripMenuItem100.Tag = "1";
         this.ZoomToolStripMenuItem100.Text = "100%";
         this.ZoomToolStripMenuItem100.Click += new System.EventHandler(this.ZoomToolStripMenu_Click);
         // 
         // ZoomToolStripMenuItem200
         // 
         this.ZoomToolStripMenuItem200.Name = "ZoomToolStripMenuItem200";
         this.ZoomToolStripMenuItem200.Size = new System.Drawing.Size(102, 22);
         this.ZoomToolStripMenuItem200.Tag = "2";
         this.ZoomToolStripMenuItem200.Text = "200%";
         this.ZoomToolStripMenuItem200.Click += new System.EventHandler(this.ZoomToolStripMenu_Click);
         // 
         // ZoomToolStripMenuItem400
         // 
         this.ZoomToolStripMenuItem400.Name = "ZoomToolStripMenuItem400";
         this.ZoomToolStripMenuItem400.Size = new System.Drawing.Size(102, 22);
         this.ZoomToolStripMenuItem400.Tag = "4";
         this.ZoomToolStripMenuItem400.Text = "400%";
         this.ZoomToolStripMenuItem400.Click += new System.EventHandler(this.ZoomToolStripMenu_Click);
         // 
         // DesignPanel
         // 
         this.DesignPanel.AllowDrop = true;
         this.DesignPanel.AutoScroll = true;
         this.DesignPanel.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
         this.DesignPanel.BackColor = System.Drawing.SystemColors.Window;
         this.DesignPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.DesignPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.DesignPanel.Location = new System.Drawing.Point(0, 0);
         this.DesignPanel.Name = "DesignPanel";
         this.DesignPanel.Size = new System.Drawing.Size(365, 291);
         this.DesignPanel.TabIndex = 15;
         // 
         // splitContainer
         // 
         this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
         this.splitContainer.Location = new System.Drawing.Point(6, 31);
         this.splitContainer.Name = "splitContainer";
         // 
         // splitContainer.Panel1
         // 
         this.splitContainer.Panel1.Controls.Add(this.DesignPanel);
         // 
         // splitContainer.Panel2
         // 
         this.splitContainer.Panel2.Controls.Add(this.propertyGrid);
         this.splitContainer.Size = new System.Drawing.Size(576, 291);
         this.splitContainer.SplitterDistance = 365;
         this.splitContainer.TabIndex = 16;
         // 
         // SymbolDesignerUserControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.Controls.Add(this.splitContainer);
         this.Controls.Add(this.toolStrip);
         this.Margin = new System.Windows.Forms.Padding(4);
         this.Name = "SymbolDesignerUserControl";
         this.Size = new System.Drawing.Size(588, 328);
         this.toolStrip.ResumeLayout(false);
         this.toolStrip.PerformLayout();
         this.splitContainer.Panel1.ResumeLayout(false);
         this.splitContainer.Panel2.ResumeLayout(false);
         this.splitContainer.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

		}
		#endregion

		SymbolDesignManager SymbolDesignManager {
			get {
				return DesignPanel;
			}
		}
		/// <summary>
		/// Plain actions reported by UserPropertyChange since the last property-grid edit, recorded
		/// in arrival order.
		/// </summary>
		List<Action> _Actions = new List<Action>();
		/// <summary>
		/// Actions reported with a nonzero extra key. A later action with the same key replaces the
		/// earlier one, so only the last action per key is run and recorded.
		/// </summary>
		Dictionary<int, Action> _ExtraActions = new Dictionary<int,Action>();

      public SymbolDesignerUserControl(SSymbol symbol, string text, DesignParameter designParameter)
		{
			InitializeComponent();
			_DesignParameter = designParameter != null ? designParameter : new DesignParameter();
         DesignPanel.BackColor = _DesignParameter.BackColor;
         // These stay hidden whatever the parameters say. Only the top and bottom buttons follow
         // AlignToTopBottom.
         CutToolStripButton.Visible = false;
         CopyToolStripButton.Visible = false;
         PasteToolStripButton.Visible = false;
         AlignStripButton.Visible = false;
         BringToTopToolStripButton.Visible = _DesignParameter.AlignToTopBottom;
         BringToBottomToolStripButton.Visible = _DesignParameter.AlignToTopBottom;

         _Symbol = symbol;
			_Symbol.Create(true);
			FormBorderStyle = FormBorderStyle.Sizable;
         Text = (string.IsNullOrEmpty(text)) ? "Designer" : text;
			DesignPanel.EnableRubberBand = true;

			// -----------  design panel  --------------

			DesignPanel.SymbolManager.ActionManager = new ActionManager();
			// Must be wired before any edit, or property changes would never be queued and the
			// toolbar would not refresh after actions.
			DesignPanel.SymbolManager.ActionManager.OnMsgChange += new ActionManager.MsgChange(MsgChange);
			DesignPanel.SymbolManager.ActionManager.OnUserPropertyChange += new ActionManager.UserPropertyChange(UserPropertyChange);

			SymbolDesignManager.Symbols.AddSymbol(_Symbol);
			MoveSymbolToMiddle();

			// False leaves the grid alone here. When a symbol is present, MoveSymbolToMiddle has
			// already refreshed it with true.
			UpdateStates(false);
		}

		void MoveSymbolToMiddle()
		{
			if (_Symbol != null)
			{
				SymbolDesignManager.TrackerSymbols.RemoveSymbol(null);
				
				Rectangle symRect = _Symbol.GetRect;
				
				Rectangle displayRect = DesignPanel.Bounds;
				// Converts the panel bounds into document units, so centring follows the current
				// zoom.
				DesignPanel.PaintDevice.ViewToDoc(ref displayRect);
				// Centres by halving, which rounds down. For example, a 365x291 view and a 100x50
				// symbol give x = 182 - 50 = 132 and y = 145 - 25 = 120. A symbol larger than the
				// view is clamped to 0.
				int x = (displayRect.Width >> 1) - (symRect.Width >> 1);
				if (x < 0)
					x = 0;
				int y = (displayRect.Height >> 1) - (symRect.Height >> 1);
				if (y < 0)
					y = 0;
				_Symbol.MoveTo(x, y, false);
				SymbolDesignManager.Invalidate();

				UpdateStates(true);
			}
		}

		void UpdateStates(bool updatePropertyGrid)
		{
         // Cut, copy and the layer buttons need at least one selected tracker. Align left, right,
         // top and bottom need two or more.
         int count = SymbolDesignManager.TrackerSymbols.List.Count;
         CutToolStripButton.Enabled = count > 0;
         CopyToolStripButton.Enabled = count > 0;

         PasteToolStripButton.Enabled = false; // not implemented

         UndoToolStripButton.Enabled = SymbolDesignManager.SymbolManager.ActionManager.UndoVector.Count > 0;
         RedoToolStripButton.Enabled = SymbolDesignManager.SymbolManager.ActionManager.RedoVector.Count > 0;
         AlignLeftToolStripButton.Enabled = SymbolDesignManager.TrackerSymbols.List.Count > 1;
         AlignRightToolStripButton.Enabled = SymbolDesignManager.TrackerSymbols.List.Count > 1;
         AlignTopToolStripButton.Enabled = SymbolDesignManager.TrackerSymbols.List.Count > 1;
         AlignBottomToolStripButton.Enabled = SymbolDesignManager.TrackerSymbols.List.Count > 1;
         bool nn = SymbolDesignManager.TrackerSymbols.List.Count > 0;
         BringToTopToolStripButton.Enabled = nn;
         BringToBottomToolStripButton.Enabled = nn;
			
			// Collects the symbols behind the selected trackers so the grid edits all of them
			// together. An empty selection clears the grid.
			SSymbolList symbols = new SSymbolList();
			foreach (SSymbolTracker symbolTracker in SymbolDesignManager.TrackerSymbols.List)
				symbols.Add(symbolTracker.RefSymbol);

			if (updatePropertyGrid)
			{
				if (symbols.Count > 0)
					propertyGrid.SelectedObjects = symbols.GetProperties();
				else
					propertyGrid.SelectedObjects = null;
			}
		}

		void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Only the keyed extras are run here. They are appended after the plain actions, so
			// they come last inside the macro.
			foreach (Action action in _ExtraActions.Values)
				action.Do();
			_Actions.AddRange(_ExtraActions.Values);
			// Both pending lists are cleared once the macro is built, so each property change
			// records only its own actions.
			DesignPanel.SymbolManager.ActionManager.Add(MacroAction.CreateAction(_Actions));
			_Actions.Clear();
			_ExtraActions.Clear();
		}

      void UserPropertyChange(ActionManager actionManager, Action action, int extra)
      {
         // A zero extra means an ordinary action. Any other value acts as a replaceable slot key.
         if (extra != 0)
            _ExtraActions[extra] = action;
         else
            _Actions.Add(action);
      }

      void MsgChange(ActionManager actionManager, object sender, ActionManager.ActionType action)
      {
         Rectangle rect = _Symbol.GetRect;
         // An action that pushes the symbol's rectangle left of or above the origin triggers
         // recentring before the states refresh.
         if (rect.Left < 0 || rect.Top < 0)
            MoveSymbolToMiddle();
         UpdateStates(true);
      }

		void CutToolStripButton_Click(object sender, EventArgs e)
		{
		}

		void CopyToolStripButton_Click(object sender, EventArgs e)
		{
		}

		void PasteToolStripButton_Click(object sender, EventArgs e)
		{
		}

		void UndoToolStripButton_Click(object sender, EventArgs e)
		{
			DesignPanel.SymbolManager.ActionManager.Undo();
		}

		void RedoToolStripButton_Click(object sender, EventArgs e)
		{
			DesignPanel.SymbolManager.ActionManager.Do();
		}

		void AlignLeftToolStripButton_Click(object sender, EventArgs e)
		{
		}

		void AlignRightToolStripButton_Click(object sender, EventArgs e)
		{
		}

		void AlignTopToolStripButton_Click(object sender, EventArgs e)
		{
		}

		void AlignBottomToolStripButton_Click(object sender, EventArgs e)
		{
		}

		void BringToTopBottm(bool toTop)
		{
			List<Action> actions = new List<Action>();
			foreach (SSymbolTracker symbol in DesignPanel.TrackerSymbols.List)
			{
				// Top means the last index in the parent list, and bottom means 0. For example, a
				// parent with 5 children gives 4. Each selected symbol gets its own index action.
				int dest = toTop ? symbol.RefSymbol.Parent.List.Count-1 : 0;
				actions.Add(new ActionChangeIndexSymbol(symbol.RefSymbol, symbol.RefSymbol.Index, dest, null));
			}
			// All moves form one macro, which is added to the history and then run with Do. The
			// property-grid path, by contrast, runs only the extra actions.
			DesignPanel.SymbolManager.ActionManager.Add(MacroAction.CreateAction(actions)).Do();
		}

		void BringToTopToolStripButton_Click(object sender, EventArgs e)
		{
			BringToTopBottm(true);
		}

		void BringToBottomToolStripButton_Click(object sender, EventArgs e)
		{
			BringToTopBottm(false);
		}

		void ZoomToolStripMenu_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem m = sender as ToolStripMenuItem;
			// Tags are parsed with the invariant culture, so "0.25" reads as a quarter even where
			// the comma is the decimal separator. After the scale changes, the symbol is
			// recentred.
			float zoom = float.Parse((string) m.Tag, System.Globalization.CultureInfo.InvariantCulture);
			DesignPanel.PaintDevice.ScaleXY = zoom;
			MoveSymbolToMiddle();
		}

		void AlignCenterToolStripButton_Click(object sender, EventArgs e)
		{
			MoveSymbolToMiddle();
		}

      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
         // Ctrl+Z and Ctrl+Y go through the toolbar buttons, so the keys run the same handlers as
         // the buttons. base.ProcessCmdKey is still called for every key.
         switch (keyData)
         {
         case (Keys.Control | Keys.Z):
            {
               UndoToolStripButton.PerformClick();
               break;
            }
         case (Keys.Control | Keys.Y):
            {
               RedoToolStripButton.PerformClick();
               break;
            }
         }
         return base.ProcessCmdKey(ref msg, keyData);
      }
	}
}
