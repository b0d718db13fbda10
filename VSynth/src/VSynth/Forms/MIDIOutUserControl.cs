/*
 * A settings page that edits MIDI output routes, each route being a row control in panelContent
 * with a name box, an enable checkbox and a device combo box. On Load the rows are built from the
 * settings' RoutingList and stacked by AlignDevices. Add and Remove change the rows and re-stack
 * them, while DeviceSelected keeps the other rows deselected and the Remove button current. On
 * close, Check turns the rows back into a dictionary and merges it, with the auto-detect flag,
 * into the settings object given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BaseLib;
using System.Windows.Forms;
using VSynth.Forms;

namespace VSynth.Forms
{
    public class MIDIOutUserControl : BaseUserControl
    {
        #region Member Variables

        private System.ComponentModel.IContainer components;
        private Button buttonRemove;
        private Button buttonAdd;
        private Label label1;
        private Devices.MidiOutSettings _MidiOutSettings;
        public Panel panelContent;
        /// <summary>
        /// Filled once in the constructor and not refreshed while the page stays open.
        /// </summary>
        public Dictionary<uint, MidiBase.MidiOut.MIDIOUTCAPS> MMDevices;
        private CheckBox checkBoxAutoDetect;

        #endregion

        #region Dispose and Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonRemove = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxAutoDetect = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Image = global::VSynth.Properties.Resources.cutImage;
            this.buttonRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRemove.Location = new System.Drawing.Point(61, 3);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(68, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // panelContent
            // 
            this.panelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContent.AutoScroll = true;
            this.panelContent.Location = new System.Drawing.Point(5, 47);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(336, 133);
            this.panelContent.TabIndex = 4;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Image = global::VSynth.Properties.Resources.addImage;
            this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAdd.Location = new System.Drawing.Point(4, 3);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(53, 23);
            this.buttonAdd.TabIndex = 5;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Enable  |  Routing-Name  |  Device";
            // 
            // checkBoxAutoDetect
            // 
            this.checkBoxAutoDetect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAutoDetect.AutoSize = true;
            this.checkBoxAutoDetect.Location = new System.Drawing.Point(224, 7);
            this.checkBoxAutoDetect.Name = "checkBoxAutoDetect";
            this.checkBoxAutoDetect.Size = new System.Drawing.Size(117, 17);
            this.checkBoxAutoDetect.TabIndex = 7;
            this.checkBoxAutoDetect.Text = "Device auto detect";
            this.checkBoxAutoDetect.UseVisualStyleBackColor = true;
            this.checkBoxAutoDetect.Visible = false;
            // 
            // MIDIOutUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.checkBoxAutoDetect);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.buttonRemove);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "MIDIOutUserControl";
            this.Size = new System.Drawing.Size(345, 183);
            this.Load += new System.EventHandler(this.MIDIOutUserControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Init and Create

        public MIDIOutUserControl(Devices.MidiOutSettings midiOutSettings)
        {
            InitializeComponent();
            
            this.Text = "Midi Out";
            this.Icon = System.Drawing.Icon.FromHandle(Properties.Resources.MIDIImage.GetHicon());
            this.HelpPage = "midiout";
            _MidiOutSettings = midiOutSettings;

            this.MMDevices = MidiBase.MidiOutDevice.GetDeviceCapabilities();
        }

        private void MIDIOutUserControl_Load(object sender, EventArgs e)
        {
            FillList();
            checkBoxAutoDetect.Checked = _MidiOutSettings.DeviceAutoDetect;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // Frees the icon handle made by GetHicon in the constructor; an icon from
            // Icon.FromHandle does not own that handle, so it must be released here.
            ApiWrapper.Window.DestroyIcon(this.Icon.Handle);
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Returns the first selected row in panel order, or null when no row is selected.
        /// </summary>
        private MIDIOutDeviceUserControl GetSelectedDevice()
        {
            foreach (MIDIOutDeviceUserControl control in panelContent.Controls)
            {
                if (control.Selected) return control;
            }
            return null;
        }

        /// <summary>
        /// Selecting a row deselects every other row; a deselection only refreshes the Remove
        /// button.
        /// </summary>
        public void DeviceSelected(MIDIOutDeviceUserControl midiOutDeviceUserControl, bool selected)
        {
            if (selected)
            {
                foreach (MIDIOutDeviceUserControl control in panelContent.Controls)
                {
                    if (control != midiOutDeviceUserControl) control.Selected = false;
                }
            }
            UpdateButtonStatus();
        }
        
        /// <summary>
        /// Stacks the rows top to bottom with a 3-pixel gap, shifted by the scroll offset because
        /// child positions are given in scrolled coordinates. Example: top padding 0, rows 30 high,
        /// scrolled by -20 gives tops -20, 13 and 46.
        /// </summary>
        private void AlignDevices()
        {
            int top = panelContent.Padding.Top;
            Rectangle rect = panelContent.ClientRectangle;
            foreach (Control control in panelContent.Controls)
            {
                control.Top = top + panelContent.AutoScrollPosition.Y;
                control.Left = panelContent.Padding.Left + panelContent.AutoScrollPosition.X;
                control.Width = rect.Width - panelContent.Padding.Left - panelContent.Padding.Right;
                top += control.Height + 3;
            }
        }

        private void FillList()
        {
            // Rows are rebuilt from scratch in the routing list's enumeration order.
            panelContent.Controls.Clear();

            foreach (var item in _MidiOutSettings.RoutingList)
            {
                AddItem(item.Key, item.Value);
            }
            AlignDevices();
        }

        private MIDIOutDeviceUserControl AddItem(string routeName, Devices.MidiOutDeviceInfo deviceInfo)
        {
            MIDIOutDeviceUserControl control = new MIDIOutDeviceUserControl(this, routeName, deviceInfo);
            panelContent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Builds a routing list keyed by each row's name text. A row with no device chosen maps to
        /// null.
        /// </summary>
        private XmlClasses.XmlDictionary<string, Devices.MidiOutDeviceInfo> CreateList()
        {
            XmlClasses.XmlDictionary<string, Devices.MidiOutDeviceInfo> routingList 
                = new XmlClasses.XmlDictionary<string, Devices.MidiOutDeviceInfo>();

            foreach (MIDIOutDeviceUserControl control in panelContent.Controls)
            {
                Devices.MidiOutDeviceInfo item = control.comboBox.SelectedItem as Devices.MidiOutDeviceInfo;
                if (item != null)
                {
		    // The copy carries the row's Enabled flag, so the item shared by the combo box is left
		    // unchanged.
		    item = new Devices.MidiOutDeviceInfo(item.DeviceId,item.Name);
                    item.Enabled = control.checkBox.Checked;
                }
                routingList[control.textBox.Text] = item;
            }
            return routingList;
        }

        public void UpdateButtonStatus()
        {
            MIDIOutDeviceUserControl selectedDevice = GetSelectedDevice();
            bool enabled = (selectedDevice != null);
            // Remove stays disabled when the selected row is the only row.
            buttonRemove.Enabled = enabled && panelContent.Controls.Count > 1;
        }
        #endregion

        #region Button Evnets

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The new row starts with no device and a name made unique against the current rows,
            // including their unsaved edits.
            var control = AddItem(Devices.MidiOutSettings.CreateUniqueName(CreateList()), null);
            control.Selected = true;
            AlignDevices();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            MIDIOutDeviceUserControl selectedDevice = GetSelectedDevice();
            if (selectedDevice != null)
            {
                panelContent.Controls.Remove(selectedDevice);
                AlignDevices();
                UpdateButtonStatus();
            }
        }
        #endregion

        #region IModalControl-Methods

        /// <summary>
        /// Performs no validation and always returns true. Route edits and the auto-detect flag are
        /// written back only on close, and only from a page that was shown: the rows are filled on
        /// Load, so a page never shown in the settings dialog leaves the routes as they are.
        /// </summary>
        public override bool Check(bool showMessage, bool close)
        {
            if (close && Created)
            {
                _MidiOutSettings.DeviceAutoDetect = checkBoxAutoDetect.Checked;
                _MidiOutSettings.Merge(CreateList());
            }
            return true;
        }

        #endregion

    }
}
