/*
 * A settings page for general program options: always on top, single instance, process priority
 * and restoring the last sounds, plus buttons for a desktop shortcut, message reset and a file
 * association. The constructor copies values from the two settings objects into the controls.
 * Check writes them back, but only when called with close set to true. The page icon is built from
 * a bitmap handle in the constructor and released when the window handle is destroyed.
 */
namespace VSynth
{
    using System;
    using ApiWrapper;
    using System.Diagnostics;

    using BaseLib;

    /// <summary>
    /// DefaultUserControl
    /// </summary>
    /// <exclude />
    public class DefaultUserControl : BaseUserControl
    {
        Settings.AppSettings _AppSettings;

        Settings.InfoSettings _InfoSettings;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxPriority;
        private System.Windows.Forms.CheckBox checkBoxShowAlwaysOnTop;
        private System.Windows.Forms.Label labelProgramPriority;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox checkBoxRestoreLastSounds;
        private System.Windows.Forms.Panel panelSep;
        private System.Windows.Forms.Button buttonCreateDesktopShortcut;
        private System.Windows.Forms.Button buttonShowAllHideMessages;
        private System.Windows.Forms.Button buttonSoundFileAssocation;
        private System.Windows.Forms.GroupBox groupBoxFileAssocation;
        private System.Windows.Forms.CheckBox checkBoxStartOneInstance;

        /// <summary>
        /// Disposes the designer container, which holds the tooltip, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkBoxShowAlwaysOnTop = new System.Windows.Forms.CheckBox();
            this.comboBoxPriority = new System.Windows.Forms.ComboBox();
            this.labelProgramPriority = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxRestoreLastSounds = new System.Windows.Forms.CheckBox();
            this.panelSep = new System.Windows.Forms.Panel();
            this.buttonCreateDesktopShortcut = new System.Windows.Forms.Button();
            this.buttonShowAllHideMessages = new System.Windows.Forms.Button();
            this.buttonSoundFileAssocation = new System.Windows.Forms.Button();
            this.groupBoxFileAssocation = new System.Windows.Forms.GroupBox();
            this.checkBoxStartOneInstance = new System.Windows.Forms.CheckBox();
            this.groupBoxFileAssocation.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxShowAlwaysOnTop
            // 
            this.checkBoxShowAlwaysOnTop.AutoSize = true;
            this.checkBoxShowAlwaysOnTop.Location = new System.Drawing.Point(3, 2);
            this.checkBoxShowAlwaysOnTop.Name = "checkBoxShowAlwaysOnTop";
            this.checkBoxShowAlwaysOnTop.Size = new System.Drawing.Size(158, 17);
            this.checkBoxShowAlwaysOnTop.TabIndex = 1;
            this.checkBoxShowAlwaysOnTop.Text = "Show VSynth always on top";
            this.checkBoxShowAlwaysOnTop.UseVisualStyleBackColor = true;
            // 
            // comboBoxPriority
            // 
            this.comboBoxPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPriority.FormattingEnabled = true;
            this.comboBoxPriority.Items.AddRange(new object[] {
            "Normal",
            "High",
            "Realtime"});
            this.comboBoxPriority.Location = new System.Drawing.Point(87, 57);
            this.comboBoxPriority.Name = "comboBoxPriority";
            this.comboBoxPriority.Size = new System.Drawing.Size(115, 21);
            this.comboBoxPriority.TabIndex = 6;
            // 
            // labelProgramPriority
            // 
            this.labelProgramPriority.AutoSize = true;
            this.labelProgramPriority.Location = new System.Drawing.Point(2, 61);
            this.labelProgramPriority.Name = "labelProgramPriority";
            this.labelProgramPriority.Size = new System.Drawing.Size(82, 13);
            this.labelProgramPriority.TabIndex = 1;
            this.labelProgramPriority.Text = "Program priority:";
            // 
            // toolTip
            // 
            this.toolTip.ToolTipTitle = "Info";
            // 
            // checkBoxRestoreLastSounds
            // 
            this.checkBoxRestoreLastSounds.AutoSize = true;
            this.checkBoxRestoreLastSounds.Location = new System.Drawing.Point(3, 87);
            this.checkBoxRestoreLastSounds.Name = "checkBoxRestoreLastSounds";
            this.checkBoxRestoreLastSounds.Size = new System.Drawing.Size(227, 17);
            this.checkBoxRestoreLastSounds.TabIndex = 1;
            this.checkBoxRestoreLastSounds.Text = "Restore last open Sound(s) / Multisound(s)";
            this.checkBoxRestoreLastSounds.UseVisualStyleBackColor = true;
            // 
            // panelSep
            // 
            this.panelSep.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
            this.panelSep.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panelSep.Location = new System.Drawing.Point(6, 116);
            this.panelSep.Name = "panelSep";
            this.panelSep.Size = new System.Drawing.Size(335, 1);
            this.panelSep.TabIndex = 7;
            // 
            // buttonCreateDesktopShortcut
            // 
            this.buttonCreateDesktopShortcut.Enabled = false;
            this.buttonCreateDesktopShortcut.Location = new System.Drawing.Point(3, 128);
            this.buttonCreateDesktopShortcut.Name = "buttonCreateDesktopShortcut";
            this.buttonCreateDesktopShortcut.Size = new System.Drawing.Size(172, 23);
            this.buttonCreateDesktopShortcut.TabIndex = 8;
            this.buttonCreateDesktopShortcut.Text = "Create Desktop Shortcut";
            this.buttonCreateDesktopShortcut.UseVisualStyleBackColor = true;
            this.buttonCreateDesktopShortcut.Click += new System.EventHandler(this.buttonCreateDesktopShortcut_Click);
            // 
            // buttonShowAllHideMessages
            // 
            this.buttonShowAllHideMessages.Location = new System.Drawing.Point(3, 157);
            this.buttonShowAllHideMessages.Name = "buttonShowAllHideMessages";
            this.buttonShowAllHideMessages.Size = new System.Drawing.Size(172, 23);
            this.buttonShowAllHideMessages.TabIndex = 8;
            this.buttonShowAllHideMessages.Text = "Show all hide messages";
            this.buttonShowAllHideMessages.UseVisualStyleBackColor = true;
            this.buttonShowAllHideMessages.Click += new System.EventHandler(this.buttonShowAllHideMessages_Click);
            // 
            // buttonSoundFileAssocation
            // 
            this.buttonSoundFileAssocation.Enabled = false;
            this.buttonSoundFileAssocation.Location = new System.Drawing.Point(12, 20);
            this.buttonSoundFileAssocation.Name = "buttonSoundFileAssocation";
            this.buttonSoundFileAssocation.Size = new System.Drawing.Size(99, 23);
            this.buttonSoundFileAssocation.TabIndex = 8;
            this.buttonSoundFileAssocation.Text = " Sound";
            this.buttonSoundFileAssocation.UseVisualStyleBackColor = true;
            this.buttonSoundFileAssocation.Visible = false;
            this.buttonSoundFileAssocation.Click += new System.EventHandler(this.buttonSoundFileAssocation_Click);
            // 
            // groupBoxFileAssocation
            // 
            this.groupBoxFileAssocation.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
            this.groupBoxFileAssocation.Controls.Add(this.buttonSoundFileAssocation);
            this.groupBoxFileAssocation.Location = new System.Drawing.Point(3, 194);
            this.groupBoxFileAssocation.Name = "groupBoxFileAssocation";
            this.groupBoxFileAssocation.Size = new System.Drawing.Size(338, 52);
            this.groupBoxFileAssocation.TabIndex = 10;
            this.groupBoxFileAssocation.TabStop = false;
            this.groupBoxFileAssocation.Text = "File Assocation";
            this.groupBoxFileAssocation.Visible = false;
            // 
            // checkBoxStartOneInstance
            // 
            this.checkBoxStartOneInstance.AutoSize = true;
            this.checkBoxStartOneInstance.Location = new System.Drawing.Point(3, 30);
            this.checkBoxStartOneInstance.Name = "checkBoxStartOneInstance";
            this.checkBoxStartOneInstance.Size = new System.Drawing.Size(184, 17);
            this.checkBoxStartOneInstance.TabIndex = 1;
            this.checkBoxStartOneInstance.Text = "Start only one Instance of VSynth";
            this.checkBoxStartOneInstance.UseVisualStyleBackColor = true;
            // 
            // DefaultUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.groupBoxFileAssocation);
            this.Controls.Add(this.buttonShowAllHideMessages);
            this.Controls.Add(this.buttonCreateDesktopShortcut);
            this.Controls.Add(this.panelSep);
            this.Controls.Add(this.comboBoxPriority);
            this.Controls.Add(this.labelProgramPriority);
            this.Controls.Add(this.checkBoxRestoreLastSounds);
            this.Controls.Add(this.checkBoxStartOneInstance);
            this.Controls.Add(this.checkBoxShowAlwaysOnTop);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DefaultUserControl";
            this.Size = new System.Drawing.Size(346, 246);
            this.Load += new System.EventHandler(this.DefaultUserControl_Load);
            this.groupBoxFileAssocation.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Fills the controls from the given settings. The settings objects are kept so that Check
        /// can write back to them.
        /// </summary>
        public DefaultUserControl(Settings.AppSettings appSettings, Settings.InfoSettings infoSettings)
        {
            InitializeComponent();
            Text = Properties.Resources.Standard;
            _AppSettings = appSettings;
            _InfoSettings = infoSettings;
            // GetHicon creates a native icon handle. OnHandleDestroyed frees it with DestroyIcon.
            Icon = System.Drawing.Icon.FromHandle(Properties.Resources.propertyImage.GetHicon());
            checkBoxShowAlwaysOnTop.Checked = _AppSettings.ShowOnTop;
            checkBoxStartOneInstance.Checked = _InfoSettings.start_one_instance;
            // Without registration the single-instance option is shown but cannot be changed.
            if (!infoSettings.Reg)
            {
                checkBoxStartOneInstance.Enabled = false;
                checkBoxStartOneInstance.Text += " (only available in registered Version)";
            }
            // Maps the priority to a list index: Normal is 0, High is 1, and any other value, not
            // only RealTime, is 2.
            if (_AppSettings.ProcessPriority == ProcessPriorityClass.Normal)
            {
                comboBoxPriority.SelectedIndex = 0;
            } else if (_AppSettings.ProcessPriority == ProcessPriorityClass.High)
            {
                comboBoxPriority.SelectedIndex = 1;
            } else
            {
                comboBoxPriority.SelectedIndex = 2;
            }
            checkBoxRestoreLastSounds.Checked = _AppSettings.RestoreLastSounds;
            // File Assocations
            try
            {
                // Each button is enabled only when its check returns false. A failure of either
                // check is reported, and the buttons then keep their designer state, which is
                // disabled.
                buttonCreateDesktopShortcut.Enabled = !Global.ApplicationShortcut(true, true, Environment.SpecialFolder.Desktop, null);
                buttonSoundFileAssocation.Enabled = !Utils.FileAssociations.IsFileTypeRegistered(".vssound");
            }
            catch (Exception ex)
            {
                Program.AddMessage("Read Associations Settings", ex, false);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            Window.DestroyIcon(Icon.Handle);
        }


        private void buttonCreateDesktopShortcut_Click(object sender, EventArgs e)
        {
            // Afterwards the button stays enabled only if this call returns false.
            buttonCreateDesktopShortcut.Enabled = !Global.ApplicationShortcut(false, true, Environment.SpecialFolder.Desktop, string.Empty);
        }

        private void buttonShowAllHideMessages_Click(object sender, EventArgs e)
        {
            // Sets the flag so that the hidden device messages are shown again. The change takes
            // effect on the settings object at once, without waiting for Check.
            _AppSettings.ShowMessageNotSupportedDevice = true;
        }

        private void buttonSoundFileAssocation_Click(object sender, EventArgs e)
        {
            try
            {
                var AppTitle = System.Windows.Forms.Application.ProductName + " " +
                System.Windows.Forms.Application.ProductVersion;
                // Registers ".vssound" with the program's name and version and its first embedded
                // icon, then adds an Open verb that passes the file path as %1. The button is
                // disabled only if both steps succeed.
                Utils.FileAssociations.RegisterFileType(".vssound", AppTitle, System.Windows.Forms.Application.ExecutablePath + ",0");
                Utils.FileAssociations.AddAction(".vssound", "Open", "Launch " + AppTitle, System.Windows.Forms.Application.ExecutablePath + " %1");
                buttonSoundFileAssocation.Enabled = false;
            }
            catch (Exception ex)
            {
                Program.AddMessage("Write Associations Settings", ex, true);
            }
        }

        /// <summary>
        /// Accepts the page every time. The control values go into the settings only when close is
        /// true, and Cancel-style calls leave the settings unchanged.
        /// </summary>
        public override bool Check(bool showMessage, bool close)
        {
            if (close)
            {
                _AppSettings.ShowOnTop = checkBoxShowAlwaysOnTop.Checked;
                _InfoSettings.start_one_instance = checkBoxStartOneInstance.Checked;
                // Reverse of the constructor mapping. Index 0 is Normal, 1 is High, and anything
                // else is RealTime.
                if (comboBoxPriority.SelectedIndex == 0)
                {
                    _AppSettings.ProcessPriority = ProcessPriorityClass.Normal;
                } else if (comboBoxPriority.SelectedIndex == 1)
                {
                    _AppSettings.ProcessPriority = ProcessPriorityClass.High;
                } else
                {
                    _AppSettings.ProcessPriority = ProcessPriorityClass.RealTime;
                }
                // SetDefaultSettings runs after the priority and on-top values are stored but
                // before RestoreLastSounds is assigned.
                _AppSettings.SetDefaultSettings();
                _AppSettings.RestoreLastSounds = checkBoxRestoreLastSounds.Checked;
            }
            return true;
        }

        private void DefaultUserControl_Load(object sender, EventArgs e)
        {
        }
    }
}
