/*
 * Builds a sequencer view with a sound list on the left, a track area on the right, header panels,
 * two scroll bars and a zoom control. The constructor lays out the child controls, then places a
 * controller symbol and an Add button symbol, and routes the button's messages to MsgAddButton,
 * which calls AddSound. AddSound creates a sound symbol, pairs a track with it and resizes the
 * vertical scroll bar. The scroll bar's Scroll handler shifts the sound and track panels by the
 * same offset.
 */
namespace VSynth.Sequencer
{
    using System.Windows.Forms;
    using VSynth.Sound;
    using SymbolLib;
    using VSynth.Sequencer.Symbols;

    public class SequencerUserControl : System.Windows.Forms.UserControl
    {
        // components
        private System.ComponentModel.IContainer components;

        private TracksContainerControl TracksControl;
        private System.Windows.Forms.VScrollBar VScrollBar;
        private System.Windows.Forms.HScrollBar HScrollBar;
        private ZoomControl XZoom;
        private SoundsContainerControl SoundsControl;
        private SymbolPanel PositionLine;
        private SymbolPanel Controller;
        private SymbolPanel SoundHead;
        private System.Windows.Forms.SplitContainer splitContainer1;
        #region constructor / deconstructor
        /// <summary>
        /// InitializeComponent must run first because it creates Controller and SoundHead, and the
        /// lines below use their SymbolManager.
        /// </summary>
        public SequencerUserControl()
        {
            InitializeComponent();

            SSymbolController po = new SSymbolController();
            po.Create(false);
            Controller.SymbolManager.AddSymbol(po);

            SSymbolButton add = new SSymbolButton();
            SoundHead.SymbolManager.AddSymbol(add).Create(false);
            add.Text = "Add";
            // The button sits at 1,2 and is 36 by 16, so it fits inside the 132 by 22 SoundHead
            // panel set in InitializeComponent.
            add.MoveTo(1, 2, false);
            add.ResizeTo(36, 16, false);
            // A click reaches AddSound only through this callback.
            add.OnMsgCallback += new SSymbol.MsgCallback(MsgAddButton);
        }

        void UpdateVScroller()
        {
            // Value can reach Maximum - LargeChange + 1, for example 77 for content 300 and view
            // 224.
            VScrollBar.Maximum = SoundsControl.Sounds.SymbolManager.GetRect.Height;
            // LargeChange is the visible height, so a page step scrolls by one full view.
            VScrollBar.LargeChange = SoundsControl.ClientRectangle.Height;
            // The bar shows only when the content is taller than the view: content 300 in a
            // 224-high view shows it, content 224 hides it.
            VScrollBar.Visible = VScrollBar.Maximum > VScrollBar.LargeChange;
        }

        void VScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Both panels get the same negated offset, so each sound row stays level with its
            // track; a Value of 40 shifts both contents up by 40.
            SoundsControl.PaintDevice.ScrollPosY = -VScrollBar.Value;
            TracksControl.PaintDevice.ScrollPosY = -VScrollBar.Value;
            // Invalidating both panels makes them repaint at the new offset.
            SoundsControl.Invalidate();
            TracksControl.Invalidate();
        }

        void AddSound(ISound sound)
        {
            // The track is built from the returned sound symbol, pairing each sound with its
            // track.
            SSymbolTrackSound ST = SoundsControl.Sounds.AddSound(sound);
            TracksControl.Tracks.AddTrack(ST);

            // This runs after both adds so the new row counts in the content height.
            UpdateVScroller();
        }

        #region message callbacks

        int MsgAddButton(SSymbol sender, int msg, object param)
        {
            // Only SMsg.BUTTON adds a sound; every other message is ignored and returns 0.
            if (msg == SMsg.BUTTON)
            {
                ISound sound = null;

                AddSound(sound);
            }

            return 0;
        }
        #endregion


        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // On the finalizer path, where disposing is false, components is left alone and only
            // the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
		
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.VScrollBar = new System.Windows.Forms.VScrollBar();
            this.HScrollBar = new System.Windows.Forms.HScrollBar();
            this.PositionLine = new SymbolLib.SymbolPanel();
            this.Controller = new SymbolLib.SymbolPanel();
            this.SoundHead = new SymbolLib.SymbolPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.XZoom = new VSynth.Sequencer.ZoomControl();
            this.SoundsControl = new VSynth.Sequencer.SoundsContainerControl();
            this.TracksControl = new VSynth.Sequencer.TracksContainerControl();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // VScrollBar
            // 
            this.VScrollBar.Location = new System.Drawing.Point(526, 27);
            this.VScrollBar.Name = "VScrollBar";
            this.VScrollBar.Size = new System.Drawing.Size(16, 226);
            this.VScrollBar.TabIndex = 29;
            this.VScrollBar.Visible = false;
            this.VScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VScrollBar_Scroll);
            // 
            // HScrollBar
            // 
            this.HScrollBar.Location = new System.Drawing.Point(140, 254);
            this.HScrollBar.Name = "HScrollBar";
            this.HScrollBar.Size = new System.Drawing.Size(234, 15);
            this.HScrollBar.TabIndex = 30;
            this.HScrollBar.Visible = false;
            // 
            // PositionLine
            // 
            this.PositionLine.AutoScroll = true;
            this.PositionLine.BackColor = System.Drawing.SystemColors.Control;
            this.PositionLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PositionLine.Location = new System.Drawing.Point(139, 6);
            this.PositionLine.Margin = new System.Windows.Forms.Padding(2);
            this.PositionLine.Name = "PositionLine";
            this.PositionLine.Size = new System.Drawing.Size(386, 22);
            this.PositionLine.TabIndex = 28;
            // 
            // Controller
            // 
            this.Controller.AutoScroll = true;
            this.Controller.BackColor = System.Drawing.SystemColors.Control;
            this.Controller.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controller.Location = new System.Drawing.Point(21, 296);
            this.Controller.Margin = new System.Windows.Forms.Padding(2);
            this.Controller.Name = "Controller";
            this.Controller.Size = new System.Drawing.Size(194, 35);
            this.Controller.TabIndex = 28;
            // 
            // SoundHead
            // 
            this.SoundHead.AutoScroll = true;
            this.SoundHead.BackColor = System.Drawing.SystemColors.Control;
            this.SoundHead.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SoundHead.Location = new System.Drawing.Point(8, 6);
            this.SoundHead.Margin = new System.Windows.Forms.Padding(2);
            this.SoundHead.Name = "SoundHead";
            this.SoundHead.Size = new System.Drawing.Size(132, 22);
            this.SoundHead.TabIndex = 28;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Location = new System.Drawing.Point(295, 296);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size(133, 35);
            this.splitContainer1.SplitterDistance = 44;
            this.splitContainer1.TabIndex = 33;
            // 
            // XZoom
            // 
            this.XZoom.AutoScroll = true;
            this.XZoom.BackColor = System.Drawing.SystemColors.Control;
            this.XZoom.Location = new System.Drawing.Point(376, 256);
            this.XZoom.Name = "XZoom";
            this.XZoom.Size = new System.Drawing.Size(149, 14);
            this.XZoom.TabIndex = 32;
            // 
            // SoundsControl
            // 
            this.SoundsControl.AutoScroll = true;
            this.SoundsControl.BackColor = System.Drawing.SystemColors.Control;
            this.SoundsControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SoundsControl.Location = new System.Drawing.Point(8, 27);
            this.SoundsControl.Margin = new System.Windows.Forms.Padding(2);
            this.SoundsControl.Name = "SoundsControl";
            this.SoundsControl.Size = new System.Drawing.Size(132, 226);
            this.SoundsControl.TabIndex = 28;
            // 
            // TracksControl
            // 
            this.TracksControl.AutoScroll = true;
            this.TracksControl.BackColor = System.Drawing.SystemColors.Control;
            this.TracksControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TracksControl.Location = new System.Drawing.Point(139, 27);
            this.TracksControl.Margin = new System.Windows.Forms.Padding(2);
            this.TracksControl.Name = "TracksControl";
            this.TracksControl.Size = new System.Drawing.Size(386, 226);
            this.TracksControl.TabIndex = 28;
            // 
            // SequencerUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.XZoom);
            this.Controls.Add(this.HScrollBar);
            this.Controls.Add(this.VScrollBar);
            this.Controls.Add(this.SoundsControl);
            this.Controls.Add(this.SoundHead);
            this.Controls.Add(this.PositionLine);
            this.Controls.Add(this.Controller);
            this.Controls.Add(this.TracksControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SequencerUserControl";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(592, 339);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
    }
}
