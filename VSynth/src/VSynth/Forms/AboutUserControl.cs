/*
 * Shows an about panel whose top picture box is redrawn every 40 ms with an animated sine wave.
 * The constructor builds three images once: a bold text bitmap, a vertical gradient background at
 * twice the box size, and a logo. Each timer tick draws the wave on a clone of the background,
 * overlays the text bitmap and logo, and puts a scaled copy into the picture box in place of the
 * old image, which it disposes. The wave carries only frequenz and its direction flag addFreqenz
 * from one tick to the next.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using BaseLib;
using VSynth;

namespace VSynth.Forms
{
    /// <summary>
    /// About panel. A 40 ms timer redraws a sweeping sine wave behind the name and logo.
    /// </summary>
    public class AboutUserControl : BaseUserControl
    {
        /// <summary>
        /// Holds the animation timer, which the designer code creates with this container, so
        /// disposing it stops the ticks.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.LinkLabel linkLabelWeb;
        private Image _JalnoToImage;
        private PictureBox pictureBoxAbout;
        /// <summary>
        /// Never drawn on directly; each tick clones it, so the wave from earlier frames does not
        /// build up.
        /// </summary>
        private Image _BackgroundImage;
        private Image _LogoImage;
        private Timer timerAnimation;
        /// <summary>
        /// Full sine cycles across the width in the next frame; starts at 2 and is changed by each
        /// tick.
        /// </summary>
        private double frequenz = 2;
        /// <summary>
        /// True while frequenz is rising; the tick handler flips it when frequenz passes a bound.
        /// </summary>
        private bool addFreqenz = true;
        private Panel panelClient;
        private Label labelCopyright;

        public AboutUserControl()
            : base()
        {
            InitializeComponent();
            _JalnoToImage = GenerateJalnoToImage();
            // This reads pictureBoxAbout's size, so it must run after InitializeComponent.
            _BackgroundImage = GenerateBackgroundImage();
            // Painted at size 80 and drawn at (8, 8) in every frame.
            _LogoImage = Utilities.GraphicPaint.PaintLogo(80);
            this.Text = Properties.Resources.AboutInfo + " " + Program.InfoSettings.VersionText;
            // Appends to the designer text "Version:".
            labelVersion.Text += " " + Application.ProductVersion;
            labelCopyright.Text = Global.TextCopyright;
            Buttons = ButtonTypes.Close;
        }

        private void linkLabelWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The URL goes through ConstantsLinks.CreateUrlWithDefaultParameter before
            // Global.ShowLink opens it, with Parent as the owner.
            Global.ShowLink(Parent, ConstantsLinks.CreateUrlWithDefaultParameter(@"http://www.vendor.example"));
        }

        public Image GenerateJalnoToImage()
        {
            using (Font f = new Font("Verdana", 44, FontStyle.Bold))
            {
                Size s = TextRenderer.MeasureText("JalnoTo", f);
                // Adds 8 px on each side, matching the (8, 8) draw position below.
                Size sb = s + new Size(16, 16);
                // A new 32-bit ARGB bitmap starts fully transparent, so only the black text covers
                // the wave when this image is overlaid.
                Bitmap bmp = new Bitmap(sb.Width, sb.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.DrawString("JalnoTo", f, Brushes.Black, 8, 8);
                }
                // The font is disposed by the using block, but the bitmap goes to the caller,
                // which keeps it for every frame.
                return bmp;
            }
        }

        public Image GenerateBackgroundImage()
        {
            // Drawn at twice the picture box size and scaled down on each tick. For example,
            // 373x84 gives 746x168.
            int w = pictureBoxAbout.Width * 2;
            int h = pictureBoxAbout.Height * 2;

            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Top half fades toward ControlLightLight and bottom half fades back, so the
                // brightest band lies at the vertical centre.
                using (Brush b = new LinearGradientBrush(new Rectangle(0, 0, w, h >> 1), SystemColors.Control, SystemColors.ControlLightLight, LinearGradientMode.Vertical))
                {
                    // h is always even because it is twice the box height, so h >> 1 splits it
                    // exactly: 168 gives two 84-pixel bands.
                    g.FillRectangle(b, new Rectangle(0, 0, w, h >> 1));
                }
                using (Brush b = new LinearGradientBrush(new Rectangle(0, 0, w, h >> 1), SystemColors.ControlLightLight, SystemColors.Control, LinearGradientMode.Vertical))
                {
                    // The brush is defined on y 0..84 but fills y 84..168; the gradient repeats
                    // every 84 px, so this band still runs from ControlLightLight at its top to
                    // Control at its bottom.
                    g.FillRectangle(b, new Rectangle(0, h >> 1, w, h >> 1));
                }
            }
            return bmp;
        }

        /// <summary>
        /// Each tick clones the background, draws the wave and overlays, then shows a copy scaled
        /// to the box.
        /// </summary>
        private void timerAnimation_Tick(object sender, EventArgs e)
        {
            // Must match the doubled size used by GenerateBackgroundImage so the wave spans the
            // whole cloned background.
            int w = pictureBoxAbout.Width * 2;
            int h = pictureBoxAbout.Height * 2;

            using (Image i = (Image)_BackgroundImage.Clone())
            {
                using (Graphics g = Graphics.FromImage(i))
                {
                    using (Pen pBlue = new Pen(Color.LightBlue, 5))
                    {
                        using (Pen pDarkBlue = new Pen(Color.DeepSkyBlue, 3))
                        {
                            using (Pen pSkyBlue = new Pen(Color.SkyBlue, 1))
                            {

                                // Wave centre. An amplitude of 0.45 keeps it inside 90% of the
                                // height: h = 168 gives centre 84, peak offset 75.
                                double n = (h / 2);
                                int xOld = 0;
                                // Starts at the left edge on the centre line, which equals the
                                // sine value at x = 0, so the first segment has zero length.
                                int yOld = (int)n;
                                // frequenz is the number of full sine cycles across the width; x
                                // steps 4 px per segment.
                                for (int x = 0; x < w; x += 4)
                                {
                                    // Positive sine values move down the screen. Example: w = 746,
                                    // h = 168, frequenz = 2, x = 93 gives about 1.566 rad, sine
                                    // near 1, so the offset is 75 and y becomes 84 + 75 = 159.
                                    int y = (int)(Math.Sin(Math.PI * 2 * frequenz * x / w) * h * 0.45);
                                    y += (int)n;
                                    // The same segment is drawn wide to narrow, giving a layered
                                    // line.
                                    g.DrawLine(pBlue, xOld, yOld, x, y);
                                    g.DrawLine(pDarkBlue, xOld, yOld, x, y);
                                    g.DrawLine(pSkyBlue, xOld, yOld, x, y);
                                    xOld = x;
                                    yOld = y;
                                }
                                // Sweeps between about 1 and 20 at 0.02 per tick: 950 ticks, about
                                // 38 s each way at 40 ms.
                                frequenz += (addFreqenz ? 0.02 : -0.02);
                                // The check runs after the step, so frequenz can end just over 20
                                // or just under 1 for one frame before it turns back.
                                if (frequenz > 20)
                                {
                                    addFreqenz = false;
                                }
                                else if (frequenz < 1)
                                {
                                    addFreqenz = true;
                                }
                            }
                        }
                    }
                    // Drawn after the wave so the name (top right) and logo (8, 8) sit on top of
                    // it.
                    g.DrawImage(_JalnoToImage, new Point(w - _JalnoToImage.Width, 0));
                    g.DrawImage(_LogoImage, new Point(8, 8));
                }
                // On the first tick the box has no image yet.
                if (pictureBoxAbout.Image != null)
                {
                    // Every tick assigns a new image, so the previous one is disposed here.
                    pictureBoxAbout.Image.Dispose();
                }
                // Scaling to the box size halves the doubled drawing, which smooths the wave
                // lines.
                pictureBoxAbout.Image = Utilities.GraphicHelper.GetThumbnailImage(i, new Size(pictureBoxAbout.Width, pictureBoxAbout.Height));
            }
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here, and the timer is among them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelVersion = new System.Windows.Forms.Label();
            this.linkLabelWeb = new System.Windows.Forms.LinkLabel();
            this.pictureBoxAbout = new System.Windows.Forms.PictureBox();
            this.timerAnimation = new System.Windows.Forms.Timer(this.components);
            this.panelClient = new System.Windows.Forms.Panel();
            this.labelCopyright = new System.Windows.Forms.Label();
            System.Windows.Forms.TextBox textBoxRights;

            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAbout)).BeginInit();
            this.panelClient.SuspendLayout();
            textBoxRights = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelVersion.ForeColor = System.Drawing.Color.Black;
            this.labelVersion.Location = new System.Drawing.Point(10, 13);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(45, 13);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.Text = "Version:";
            // 
            // linkLabelWeb
            // 
            this.linkLabelWeb.AutoSize = true;
            this.linkLabelWeb.Location = new System.Drawing.Point(11, 30);
            this.linkLabelWeb.Name = "linkLabelWeb";
            this.linkLabelWeb.Size = new System.Drawing.Size(131, 13);
            this.linkLabelWeb.TabIndex = 0;
            this.linkLabelWeb.TabStop = true;
            this.linkLabelWeb.Text = "http://www.vendor.example";
            this.linkLabelWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWeb_LinkClicked);
            // 
            // pictureBoxAbout
            // 
            this.pictureBoxAbout.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxAbout.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBoxAbout.Location = new System.Drawing.Point(4, 5);
            this.pictureBoxAbout.Name = "pictureBoxAbout";
            this.pictureBoxAbout.Size = new System.Drawing.Size(373, 84);
            this.pictureBoxAbout.TabIndex = 32;
            this.pictureBoxAbout.TabStop = false;
            // 
            // timerAnimation
            // 
            this.timerAnimation.Enabled = true;
            this.timerAnimation.Interval = 40;
            this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
            // 
            // panelClient
            // 
            this.panelClient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelClient.Controls.Add(this.labelCopyright);
            this.panelClient.Controls.Add(textBoxRights);
            this.panelClient.Controls.Add(this.labelVersion);
            this.panelClient.Controls.Add(this.linkLabelWeb);
            this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClient.Location = new System.Drawing.Point(4, 89);
            this.panelClient.Name = "panelClient";
            this.panelClient.Size = new System.Drawing.Size(373, 110);
            this.panelClient.TabIndex = 36;
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new System.Drawing.Point(11, 49);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(177, 13);
            this.labelCopyright.TabIndex = 1;
            this.labelCopyright.Text = "Copyright © 2005-2013  JalnoTo";
            // 
            // textBoxRights
            // 
            textBoxRights.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            textBoxRights.BackColor = System.Drawing.SystemColors.Control;
            textBoxRights.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBoxRights.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textBoxRights.Location = new System.Drawing.Point(14, 73);
            textBoxRights.Multiline = true;
            textBoxRights.Name = "textBoxRights";
            textBoxRights.ReadOnly = true;
            textBoxRights.Size = new System.Drawing.Size(341, 31);
            textBoxRights.TabIndex = 3;
            textBoxRights.Text = "Warning: this program is protected. Unauthorized reproduction or distribution is" +
                " not allowed.";
            // 
            // AboutUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.pictureBoxAbout);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "AboutUserControl";
            this.Padding = new System.Windows.Forms.Padding(4, 5, 4, 3);
            this.Size = new System.Drawing.Size(381, 202);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAbout)).EndInit();
            this.panelClient.ResumeLayout(false);
            this.panelClient.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
