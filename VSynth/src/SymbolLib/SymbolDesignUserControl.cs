/*
 * Shows a strip of flat image buttons, one for each item in a SymbolDesignValues, so that a symbol
 * can be picked from an editor drop-down. SetValue sizes the control from the items' images and
 * lays out the buttons left to right, each tagged with its item's symbol. A click stores that
 * symbol in SelectedSymbol and closes the drop-down through the editor service passed to the
 * constructor.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System;
using System.Collections.Generic;

namespace SymbolLib
{
    [System.ComponentModel.DesignerCategory("code")]
    public class SymbolDesignUserControl : System.Windows.Forms.UserControl
    {
        IWindowsFormsEditorService _WindowsFormsEditorService;
        public SSymbol SelectedSymbol;
        ToolTip toolTip;

        public SymbolDesignUserControl(IWindowsFormsEditorService edSvc)
        {
            // This creates the tooltip that SetValue uses, so it must run before SetValue is
            // called.
            InitializeComponent();
            _WindowsFormsEditorService = edSvc;
        }
        public void SetValue(SymbolDesignValues symbolDesignValues)
        {
            //Determine maximum image height:
            int maxHeight = 0;
            List<Image> imageList = new List<Image>();
            foreach (ISymbolDesignItem symbolDesignItem in symbolDesignValues.List)
            {
                Image image = symbolDesignItem.Image;
                imageList.Add(image);
                if (maxHeight < image.Height)
                {
                    maxHeight = image.Height;
                }
            }
            // Each button is 12 pixels taller than the tallest image, and the control is 8 more: a
            // 20-pixel-tall image gives 32-pixel buttons and a 40-pixel control.
            int buttonHeigth = maxHeight + 12;
            maxHeight = buttonHeigth + 8;
            Height = maxHeight;
            int left = 6;
            for (int i = 0; i < symbolDesignValues.List.Count; i++)
            {
                //button control:
                Button button = new Button();
                button.Tag = symbolDesignValues.List[i];
                button.Location = new Point(left, 4);
                button.Size = new Size(imageList[i].Width + 12, buttonHeigth);
                button.TabIndex = i;
                // The click handler reads this symbol back from Tag.
                button.Tag = symbolDesignValues.List[i].Symbol;
                button.Image = imageList[i];
                button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                button.Click += new System.EventHandler(this.button_Click);
                // A transparent ForeColor keeps the button's text colour hidden until a drag
                // enters it.
                button.ForeColor = System.Drawing.Color.Transparent;
                button.DragLeave += new System.EventHandler(Button_DragLeave);
                button.DragEnter += new System.Windows.Forms.DragEventHandler(Button_DragEnter);
                Controls.Add(button);
                if (!string.IsNullOrEmpty(symbolDesignValues.List[i].InfoText))
                {
                    //ToolTip set on button:  
                    toolTip.SetToolTip(button, symbolDesignValues.List[i].InfoText);
                }
                //iterate left:
                left = left + button.Size.Width + 6;
            }
            // The left position ends one gap past the last button, so two 20-pixel-wide images
            // give 6 + 32 + 6 + 32 + 6 = 82.
            Width = left;
        }
        private void button_Click(System.Object sender, System.EventArgs e)
        {
            // If Tag holds no SSymbol, SelectedSymbol becomes null and the drop-down still closes.
            SelectedSymbol = (sender as Control).Tag as SSymbol;
            _WindowsFormsEditorService.CloseDropDown();
        }
        private void Button_DragEnter(System.Object sender, DragEventArgs e)
        {
            Button button = (Button)sender;
            button.ForeColor = SystemColors.ControlText;
        }
        private void Button_DragLeave(System.Object sender, System.EventArgs e)
        {
            Button button = (Button)sender;
            button.ForeColor = System.Drawing.Color.Transparent;

        }
        #region Code automatisch von Windows Form-Designer generiert
        //SymbolDesignUserControl überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            //
            //toolTip
            //

            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(components);
            this.SuspendLayout();
            //
            //SymbolDesignUserControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            Name = "SymbolDesignUserControl";
            Size = new System.Drawing.Size(34, 27);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
