using SymbolLib;
using VSynth.Sound;
using System;
using System.Windows.Forms;

namespace VSynth
{
    partial class MultiSoundsUserControl
    {
        /// <summary> 
        /// Clean up all used resources.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.editBox = new System.Windows.Forms.Panel();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDuplicate = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.panelSounds = new System.Windows.Forms.Panel();
            this.splitContainerPresetSound = new System.Windows.Forms.SplitContainer();
            this.panelPreset = new VSynth.PresetUserControl();
            this.splitContainerHeadSounds = new System.Windows.Forms.SplitContainer();
            this.panelHead = new System.Windows.Forms.Panel();
            this.KeyboardSymbolManager = new VSynth.Sound.KeyboardSymbolManager();
            this.panelSettings = new VSynth.SoundSettingsControl();
            this.panelSoundAndButtons = new System.Windows.Forms.Panel();
            this.editBox.SuspendLayout();
            this.splitContainerPresetSound.Panel1.SuspendLayout();
            this.splitContainerPresetSound.Panel2.SuspendLayout();
            this.splitContainerPresetSound.SuspendLayout();
            this.splitContainerHeadSounds.Panel1.SuspendLayout();
            this.splitContainerHeadSounds.Panel2.SuspendLayout();
            this.splitContainerHeadSounds.SuspendLayout();
            this.panelHead.SuspendLayout();
            this.panelSoundAndButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // editBox
            // 
            this.editBox.BackColor = System.Drawing.Color.Silver;
            this.editBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.editBox.Controls.Add(this.buttonSettings);
            this.editBox.Controls.Add(this.buttonOpen);
            this.editBox.Controls.Add(this.buttonAdd);
            this.editBox.Controls.Add(this.buttonDuplicate);
            this.editBox.Controls.Add(this.buttonRemove);
            this.editBox.Controls.Add(this.buttonUp);
            this.editBox.Controls.Add(this.buttonDown);
            this.editBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.editBox.Location = new System.Drawing.Point(0, 0);
            this.editBox.Name = "editBox";
            this.editBox.Size = new System.Drawing.Size(632, 32);
            this.editBox.TabIndex = 6;
            // 
            // buttonSettings
            // 
            this.buttonSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSettings.Image = global::VSynth.Properties.Resources.propertyImage;
            this.buttonSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSettings.Location = new System.Drawing.Point(557, 4);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Size = new System.Drawing.Size(70, 23);
            this.buttonSettings.TabIndex = 6;
            this.buttonSettings.Text = "Settings";
            this.buttonSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Enabled = false;
            this.buttonOpen.Image = global::VSynth.Properties.Resources.openImage;
            this.buttonOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOpen.Location = new System.Drawing.Point(139, 4);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(63, 23);
            this.buttonOpen.TabIndex = 5;
            this.buttonOpen.Text = "Open";
            this.buttonOpen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Image = global::VSynth.Properties.Resources.addImage;
            this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAdd.Location = new System.Drawing.Point(5, 4);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(53, 23);
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDuplicate
            // 
            this.buttonDuplicate.Enabled = false;
            this.buttonDuplicate.Image = global::VSynth.Properties.Resources.copyImage;
            this.buttonDuplicate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDuplicate.Location = new System.Drawing.Point(60, 4);
            this.buttonDuplicate.Name = "buttonDuplicate";
            this.buttonDuplicate.Size = new System.Drawing.Size(78, 23);
            this.buttonDuplicate.TabIndex = 1;
            this.buttonDuplicate.Text = "Duplicate";
            this.buttonDuplicate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonDuplicate.UseVisualStyleBackColor = true;
            this.buttonDuplicate.Click += new System.EventHandler(this.buttonDuplicate_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Image = global::VSynth.Properties.Resources.cutImage;
            this.buttonRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRemove.Location = new System.Drawing.Point(203, 4);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(68, 23);
            this.buttonRemove.TabIndex = 2;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Enabled = false;
            this.buttonUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonUp.Location = new System.Drawing.Point(293, 4);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(46, 23);
            this.buttonUp.TabIndex = 3;
            this.buttonUp.Text = "Up";
            this.buttonUp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Enabled = false;
            this.buttonDown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDown.Location = new System.Drawing.Point(340, 4);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(59, 23);
            this.buttonDown.TabIndex = 4;
            this.buttonDown.Text = "Down";
            this.buttonDown.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // panelSounds
            // 
            this.panelSounds.AutoScroll = true;
            this.panelSounds.BackColor = System.Drawing.Color.Silver;
            this.panelSounds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSounds.Location = new System.Drawing.Point(0, 32);
            this.panelSounds.Name = "panelSounds";
            this.panelSounds.Padding = new System.Windows.Forms.Padding(3);
            this.panelSounds.Size = new System.Drawing.Size(632, 270);
            this.panelSounds.TabIndex = 30;
            this.panelSounds.Resize += new System.EventHandler(this.panelSounds_Resize);
            // 
            // splitContainerPresetSound
            // 
            this.splitContainerPresetSound.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerPresetSound.Location = new System.Drawing.Point(3, 3);
            this.splitContainerPresetSound.Name = "splitContainerPresetSound";
            // 
            // splitContainerPresetSound.Panel1
            // 
            this.splitContainerPresetSound.Panel1.Controls.Add(this.panelPreset);
            // 
            // splitContainerPresetSound.Panel2
            // 
            this.splitContainerPresetSound.Panel2.Controls.Add(this.splitContainerHeadSounds);
            this.splitContainerPresetSound.Size = new System.Drawing.Size(834, 426);
            this.splitContainerPresetSound.SplitterDistance = 198;
            this.splitContainerPresetSound.TabIndex = 31;
            // 
            // panelPreset
            // 
            this.panelPreset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPreset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreset.Location = new System.Drawing.Point(0, 0);
            this.panelPreset.Name = "panelPreset";
            this.panelPreset.Padding = new System.Windows.Forms.Padding(2);
            this.panelPreset.Size = new System.Drawing.Size(198, 426);
            this.panelPreset.TabIndex = 1;
            // 
            // splitContainerHeadSounds
            // 
            this.splitContainerHeadSounds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHeadSounds.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerHeadSounds.Location = new System.Drawing.Point(0, 0);
            this.splitContainerHeadSounds.Name = "splitContainerHeadSounds";
            this.splitContainerHeadSounds.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerHeadSounds.Panel1
            // 
            this.splitContainerHeadSounds.Panel1.Controls.Add(this.panelHead);
            this.splitContainerHeadSounds.Panel1MinSize = 52;
            // 
            // splitContainerHeadSounds.Panel2
            // 
            this.splitContainerHeadSounds.Panel2.Controls.Add(this.panelSoundAndButtons);
            this.splitContainerHeadSounds.Size = new System.Drawing.Size(632, 426);
            this.splitContainerHeadSounds.SplitterDistance = 120;
            this.splitContainerHeadSounds.TabIndex = 8;
            // 
            // panelHead
            // 
            this.panelHead.BackColor = System.Drawing.Color.Gray;
            this.panelHead.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHead.Controls.Add(this.KeyboardSymbolManager);
            this.panelHead.Controls.Add(this.panelSettings);
            this.panelHead.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHead.Location = new System.Drawing.Point(0, 0);
            this.panelHead.Name = "panelHead";
            this.panelHead.Size = new System.Drawing.Size(632, 120);
            this.panelHead.TabIndex = 29;
            // 
            // KeyboardSymbolManager
            // 
            this.KeyboardSymbolManager.AutoScroll = true;
            this.KeyboardSymbolManager.BackColor = System.Drawing.Color.DimGray;
            this.KeyboardSymbolManager.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.KeyboardSymbolManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeyboardSymbolManager.Location = new System.Drawing.Point(0, 51);
            this.KeyboardSymbolManager.Name = "KeyboardSymbolManager";
            this.KeyboardSymbolManager.Size = new System.Drawing.Size(630, 67);
            this.KeyboardSymbolManager.TabIndex = 2;
            // 
            // panelSettings
            // 
            this.panelSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSettings.Location = new System.Drawing.Point(0, 0);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(630, 51);
            this.panelSettings.TabIndex = 7;
            // 
            // panelSoundAndButtons
            // 
            this.panelSoundAndButtons.Controls.Add(this.panelSounds);
            this.panelSoundAndButtons.Controls.Add(this.editBox);
            this.panelSoundAndButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSoundAndButtons.Location = new System.Drawing.Point(0, 0);
            this.panelSoundAndButtons.Name = "panelSoundAndButtons";
            this.panelSoundAndButtons.Size = new System.Drawing.Size(632, 302);
            this.panelSoundAndButtons.TabIndex = 31;
            // 
            // MultiSoundsUserControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Controls.Add(this.splitContainerPresetSound);
            this.Name = "MultiSoundsUserControl";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(840, 432);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MultiSoundsUserControl_DragDrop);
            this.Enter += new System.EventHandler(this.MultiSoundsUserControl_Enter);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MultiSoundsUserControl_DragEnter);
            this.editBox.ResumeLayout(false);
            this.splitContainerPresetSound.Panel1.ResumeLayout(false);
            this.splitContainerPresetSound.Panel2.ResumeLayout(false);
            this.splitContainerPresetSound.ResumeLayout(false);
            this.splitContainerHeadSounds.Panel1.ResumeLayout(false);
            this.splitContainerHeadSounds.Panel2.ResumeLayout(false);
            this.splitContainerHeadSounds.ResumeLayout(false);
            this.panelHead.ResumeLayout(false);
            this.panelSoundAndButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Button buttonRemove;
        private Button buttonAdd;
        private Button buttonDown;
        private Button buttonUp;
        private Panel editBox;
        private Button buttonDuplicate;
        public VSynth.Sound.MultiSoundModules MultiSoundModule;
        private SoundSettingsControl panelSettings;
        private Panel panelSounds;
        public BaseLib.ActionManager ActionManager = new BaseLib.ActionManager();
        private Button buttonOpen;
        private MultiSoundsUserControl.ActionReceiver _ActionReceiver;
        private Button buttonSettings;
        private SplitContainer splitContainerPresetSound;
        private PresetUserControl panelPreset;
        private Panel panelHead;
        private Panel panelSoundAndButtons;
        private SplitContainer splitContainerHeadSounds;
        private KeyboardSymbolManager KeyboardSymbolManager;
    }
}
