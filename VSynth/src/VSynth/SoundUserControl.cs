/*
 * Hosts the editing view of one sound module: the main panel and struct symbol views, a
 * collapsible preset list, a settings strip (power, reset, volume, voices, tune, MIDI channel,
 * preset, edit/lock and structure buttons) and a tab area of macro editors. The constructor wires
 * the settings-strip callbacks, and New then binds a SoundModule by pushing its current values
 * into the controls, subscribing to its change events, building the symbol views and starting the
 * paint timer. User edits flow to the module, some through its ActionManager as undoable actions,
 * and module events flow back to refresh the controls. Where a control's value is set from code,
 * its own handler is detached first so the update is not sent back to the module. Closing asks
 * Save whether the tab may close, and Closed stops the timer and closes the module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BaseLib;
using SymbolLib;
using MIDI;
using VSynth.Sound;
using Events;

namespace VSynth
{
    public partial class SoundUserControl : UserControl, IMidiMessage
    {
        /// <summary>
        /// Disposes the designer container, and with it the paint timer and tooltip, only on the
        /// disposing path; the base class then releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The outer split holds the preset list on the left, collapsed at
        /// start, with its width fixed when the control resizes. On the right sit the settings
        /// strip, docked to the top, and an inner split. The inner split puts the main panel/struct
        /// view first and the macro tab area second, also collapsed at start. The menu strip is
        /// created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PaintTimer = new Timer(this.components);
            this.splitContainerPresetSound = new System.Windows.Forms.SplitContainer();
            this.panelPreset = new VSynth.PresetUserControl();
            this.splitContainerSoundMacro = new System.Windows.Forms.SplitContainer();
            this.PanelStruct = new VSynth.PanelStructUserControl();
            this.tabControlMacro = new SymbolLib.SSymbolTabControl();
            this.panelSettings = new VSynth.SoundSettingsControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerPresetSound.Panel1.SuspendLayout();
            this.splitContainerPresetSound.Panel2.SuspendLayout();
            this.splitContainerPresetSound.SuspendLayout();
            this.splitContainerSoundMacro.Panel1.SuspendLayout();
            this.splitContainerSoundMacro.Panel2.SuspendLayout();
            this.splitContainerSoundMacro.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // PaintTimer
            // 
            this.PaintTimer.Tick += new System.EventHandler(this.PaintTimer_Tick);
            // 
            // splitContainerPresetSound
            // 
            this.splitContainerPresetSound.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerPresetSound.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerPresetSound.Location = new System.Drawing.Point(2, 2);
            this.splitContainerPresetSound.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainerPresetSound.Name = "splitContainerPresetSound";
            // 
            // splitContainerPresetSound.Panel1
            // 
            this.splitContainerPresetSound.Panel1.Controls.Add(this.panelPreset);
            this.splitContainerPresetSound.Panel1Collapsed = true;
            this.splitContainerPresetSound.Panel1MinSize = 40;
            // 
            // splitContainerPresetSound.Panel2
            // 
            this.splitContainerPresetSound.Panel2.Controls.Add(this.splitContainerSoundMacro);
            this.splitContainerPresetSound.Panel2.Controls.Add(this.panelSettings);
            this.splitContainerPresetSound.Size = new System.Drawing.Size(723, 420);
            this.splitContainerPresetSound.SplitterDistance = 140;
            this.splitContainerPresetSound.SplitterWidth = 2;
            this.splitContainerPresetSound.TabIndex = 17;
            this.splitContainerPresetSound.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // panelPreset
            // 
            this.panelPreset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPreset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreset.Location = new System.Drawing.Point(0, 0);
            this.panelPreset.Name = "panelPreset";
            this.panelPreset.Padding = new System.Windows.Forms.Padding(2);
            this.panelPreset.Size = new System.Drawing.Size(140, 420);
            this.panelPreset.TabIndex = 0;
            // 
            // splitContainerSoundMacro
            // 
            this.splitContainerSoundMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerSoundMacro.Location = new System.Drawing.Point(0, 51);
            this.splitContainerSoundMacro.Name = "splitContainerSoundMacro";
            // 
            // splitContainerSoundMacro.Panel1
            // 
            this.splitContainerSoundMacro.Panel1.Controls.Add(this.PanelStruct);
            this.splitContainerSoundMacro.Panel1MinSize = 16;
            // 
            // splitContainerSoundMacro.Panel2
            // 
            this.splitContainerSoundMacro.Panel2.Controls.Add(this.tabControlMacro);
            this.splitContainerSoundMacro.Panel2Collapsed = true;
            this.splitContainerSoundMacro.Panel2MinSize = 18;
            this.splitContainerSoundMacro.Size = new System.Drawing.Size(723, 369);
            this.splitContainerSoundMacro.SplitterDistance = 32;
            this.splitContainerSoundMacro.SplitterWidth = 6;
            this.splitContainerSoundMacro.TabIndex = 18;
            // 
            // PanelStruct
            // 
            this.PanelStruct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelStruct.Location = new System.Drawing.Point(0, 0);
            this.PanelStruct.Margin = new System.Windows.Forms.Padding(0);
            this.PanelStruct.Name = "PanelStruct";
            this.PanelStruct.Size = new System.Drawing.Size(723, 369);
            this.PanelStruct.TabIndex = 0;
            // 
            // tabControlMacro
            // 
            this.tabControlMacro.BackColor = System.Drawing.SystemColors.ControlDark;
            this.tabControlMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMacro.Location = new System.Drawing.Point(0, 0);
            this.tabControlMacro.Name = "tabControlMacro";
            this.tabControlMacro.SelectedControl = null;
            this.tabControlMacro.Size = new System.Drawing.Size(96, 100);
            this.tabControlMacro.TabHeight = 22;
            this.tabControlMacro.TabIndex = 0;
            // 
            // panelSettings
            // 
            this.panelSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSettings.Location = new System.Drawing.Point(0, 0);
            this.panelSettings.Margin = new System.Windows.Forms.Padding(2);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(723, 51);
            this.panelSettings.TabIndex = 17;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(2, 2);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(820, 24);
            this.menuStrip.TabIndex = 18;
            this.menuStrip.Text = "menuStrip";
            this.menuStrip.Visible = false;
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // SoundUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.splitContainerPresetSound);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SoundUserControl";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(727, 424);
            this.Load += new System.EventHandler(this.SoundForm_Load);
            this.splitContainerPresetSound.Panel1.ResumeLayout(false);
            this.splitContainerPresetSound.Panel2.ResumeLayout(false);
            this.splitContainerPresetSound.ResumeLayout(false);
            this.splitContainerSoundMacro.Panel1.ResumeLayout(false);
            this.splitContainerSoundMacro.Panel2.ResumeLayout(false);
            this.splitContainerSoundMacro.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Owns PaintTimer and toolTip, so Dispose releases them together.
        /// </summary>
        IContainer components;
        /// <summary>
        /// Main view of the sound's own panel and struct symbols; macro tabs get their own
        /// PanelStructUserControl instances.
        /// </summary>
        public PanelStructUserControl PanelStruct;
        /// <summary>
        /// Interval is not set in InitializeComponent, so the WinForms default applies. New turns
        /// the timer on and Closed turns it off.
        /// </summary>
        private System.Windows.Forms.Timer PaintTimer;
        private System.Windows.Forms.SplitContainer splitContainerPresetSound;
        private PresetUserControl panelPreset;
        private SoundSettingsControl panelSettings;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.SplitContainer splitContainerSoundMacro;
        private SSymbolTabControl tabControlMacro;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;

        /// <summary>
        /// Null until New assigns it; most handlers below dereference it without checking, so New
        /// must run before user input or timer ticks reach them.
        /// </summary>
        public SoundModule SoundModule;

        /// <summary>
        /// Wires only callbacks that need no module yet; their handlers read SoundModule and rely
        /// on New having set it by the time they fire.
        /// </summary>
        public SoundUserControl()
        {
            InitializeComponent();

            // Runs ahead of the subscriptions below, which all go through members of panelSettings
            // such as its buttons, selectors and tune and MIDI channel change events.
            panelSettings.CreateSoundSymbols();
            tabControlMacro.ClosePage += UserCloseMacroForm;
            tabControlMacro.SelectedIndexChanged += tabControlMacro_SelectedIndexChanged;

            // Distinct names tell the two symbol managers of the main view apart.
            PanelStruct.PanelPanel.SymbolManager.Name = "[Sound] Panel";
            PanelStruct.StructPanel.SymbolManager.Name = "[Sound] Struct";

            panelSettings.MuteButton.OnMsgCallback += MuteStripButton_Click;

            panelSettings.ResetButton.OnMsgCallback += buttonReset_Click;
            panelSettings.VolumeButton.OnMsgCallback += buttonVolume_Click;

            panelSettings.TuneChange += labelTuneButtonChange;
            panelSettings.MidiChannelChange += midiChannelButtonChange;

            panelSettings.PresetButton.OnMsgCallback += PresetPropertyButton_Click;
            panelSettings.PresetSelection.OnMsgCallback += PresetComboBox_SelectedIndexChanged;

            panelSettings.EditMode.OnMsgCallback += ButtonEditLockMode_Click;

            panelSettings.ShowStructureButton.OnMsgCallback += ShowPanelStripButton_Click_New;
        }

        /// <summary>
        /// Focus for panelControl
        /// </summary>
        private void SetFocusPanel()
        {
            PanelStruct.PanelPanel.Focus();
        }

        private void SoundForm_Load(object sender, EventArgs e)
        {
            // Posts the focus call to the message queue so it runs after Load has finished and the
            // control is on screen.
            BeginInvoke(new MethodInvoker(SetFocusPanel));
        }

        /// <summary>
        /// Binds this view to a module. Each section first pushes the module's current value into
        /// its control and then subscribes, so later changes keep both sides in step.
        /// </summary>
        public void New(SoundModule soundModule)
        {
            SoundModule = soundModule;
            // Back-reference so the module can reach this control.
            SoundModule.SoundControl = this;

            // Edit mode
            SoundModule.OnEditLockChange += SoundModuleEditLockMode_Change;
            // Called once directly because the event only reports later changes; this sets the
            // edit/lock button for the current state.
            SoundModuleEditLockMode_Change(this, EventArgs.Empty);

            // Mute
            EventHandler_Mute(this.SoundModule, SoundModule.Mute);

            // Presets
            panelPreset.ActionManager = SoundModule.ActionManager;
            panelPreset.Presets = SoundModule.Presets;
            // The pin button on the preset list undocks the list through panelPreset_PinInSound.
            panelPreset.PinToolStripButton.Click += panelPreset_PinInSound;
            panelPreset.MIDIProgramChangeToolStripMenuItem.Checked = SoundModule.MIDIProgramChangeEnable;
            panelPreset.MIDIProgramChangeToolStripMenuItem.Click += MIDIProgramChangeToolStripMenuItem_Click;

            // These three events keep the preset combo box in step when presets are selected,
            // reordered or renamed, including through undo.
            SoundModule.Presets.OnPresetSelect += PresetSelect;
            SoundModule.Presets.OnPresetIndex += PresetIndex;
            SoundModule.Presets.OnPresetRename += PresetRename;

            // Applies the saved dock state and width and fills the preset combo box.
            ShowPreset();

            // Volume
            panelSettings.VolumeFader.ValueMinMaxRange.OnChange -= Volume_SliderChange;
            // The slider's change handler is detached around these two writes, so loading Value
            // and Maximum does not write back into the module or set Changed.
            panelSettings.VolumeFader.ValueMinMaxRange.Value = SoundModule.Volume;
            panelSettings.VolumeFader.ValueMinMaxRange.Maximum = SoundModule.VolumeRange;
            panelSettings.VolumeFader.ValueMinMaxRange.OnChange += Volume_SliderChange;

            // Voice Count
            panelSettings.VoicesCount.SelectedIndex = SoundModule.Voices - 1;
            // Combo index is voice count minus one: 1 voice is index 0, 8 voices is index 7.
            panelSettings.VoicesCount.OnMsgCallback += VoiceComboBox_SelectedIndexChanged;

            // Tune
            panelSettings.TuneFader.ValueMinMaxRange.OnChange -= TuneFine_SliderChange;
            SoundModule.OnTuneChange += SoundModule_TuneChange;
            // Direct call fills the tune button text for the current value before any change event
            // arrives.
            SoundModule_TuneChange(this, EventArgs.Empty);
            panelSettings.TuneFader.ValueMinMaxRange.Value = SoundModule.TuneFineMidiNoteTable;
            panelSettings.TuneFader.ValueMinMaxRange.OnChange += TuneFine_SliderChange;

            // MIDI Channel
            EventHandler_MidiChannel(this, EventArgs.Empty);
            // Subscribed after the direct call above, which already showed the current channel.
            SoundModule.OnMidiChannelChange += EventHandler_MidiChannel;

            // Sends USER_OPEN to the module's symbols before the views are built and attached to
            // them by Create.
            SoundModule.MsgToPanelStruct(SMsg.USER_OPEN); 
            Create(SoundModule.PanelSymbols, SoundModule.StructSymbols);

            PanelStruct.PanelPanel.SymbolManager.ActionManager = soundModule.ActionManager;
            PanelStruct.StructPanel.SymbolManager.ActionManager = soundModule.ActionManager;
            // The panel half of the main view is collapsed when the module's panel symbols are
            // flagged not to show.
            PanelStruct.splitContainer.Panel2Collapsed = !soundModule.PanelSymbols.Show;
            
            // Second subscriber to the lock event; it repaints the panel view so the edit grid
            // appears or disappears.
            SoundModule.OnEditLockChange += EventHandler_Locked;
            // Plain assignment, not +=, so it replaces any handler already held in OnVoicesChange.
            SoundModule.OnVoicesChange = VoiceSoundModule_SelectedIndexChanged;
            SoundModule.OnMuteChange += EventHandler_Mute;

            // From here every tick repaints the module's symbols.
            PaintTimer.Enabled = true;

            // Records the module's file in the recent-files list.
            Program.MainForm.WorkspaceControl.FileUserControl.FileSettings.RecentFiles.AddFile(soundModule.FileName);
        }

        /// <summary>
        /// Shows the sound's symbols. The panel group joins the panel view's manager (the struct
        /// group is added by PanelStruct.Create), and the panel view paints through
        /// RedirectPaintPanel, so the grid lies beneath the symbols in edit mode.
        /// </summary>
        private void Create(PanelSymbolGroup panelSymbols, StructSymbolGroup structSymbols)
        {
            PanelStruct.PanelPanel.SymbolManager.AddSymbol(panelSymbols);
            // The manager's own Paint is unhooked, otherwise symbols would paint twice, because
            // RedirectPaintPanel calls SymbolManager.Paint itself after drawing the grid.
            PanelStruct.PanelPanel.OnOwnPaintEvent -= PanelStruct.PanelPanel.SymbolManager.Paint;
            PanelStruct.PanelPanel.OnOwnPaintEvent += RedirectPaintPanel;
            PanelStruct.Create(panelSymbols, structSymbols, false);
        }

        /// <summary>
        /// The tab was closed: the sound stops and the property grid lets go of its symbols.
        /// </summary>
        public void Closed(object sender, FormClosedEventArgs e)
        {
            // Stopped first so no tick calls PaintSymbols on a module that is closing.
            PaintTimer.Enabled = false;
            SoundModule.Close();
            // Clears the main form's property display.
            Program.MainForm.SetProperty(null);
        }

        /// <summary>
        /// Closing
        /// </summary>
        public void Closing(object sender, FormClosingEventArgs e)
        {
            // A false result from Save vetoes the close.
            if (!Save())
                e.Cancel = true;
        }

        /// <summary>
        /// should the program do a closing
        /// </summary>
        public bool Save()
        {
            // Prompts only when the module has unsaved changes and the application is not exiting.
            // Yes saves, and a Cancel from that save also blocks the close. No closes without
            // saving. Cancel blocks the close.
            bool ret = true;

            if (SoundModule.Changed && !Program.MainForm.ApplicationExit)
            {
                DialogResult result = MessageBox.Show(Program.MainForm, "Save changes for \"" + SoundModule.FileName + "\" ?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes) result = SoundModule.Save(false);
                if (result == DialogResult.Cancel) ret = false;
            }
            return ret;
        }

        /// <summary>
        /// panel draw for grid
        /// </summary>
        private void RedirectPaintPanel(PaintArgs e)
        {
            // The grid is drawn only in edit mode, that is while the module is not locked.
            if (!SoundModule.Locked)
            {
                int gridSize = 10;
                // A 10-pixel grid over a fixed, very large rectangle, so it covers the whole
                // drawing area whatever its scroll position or size.
                Rectangle gridRect = Rectangle.FromLTRB(0,
                    0, 1048575, 1048575);
                // An empty back colour gives a LightGray grid; otherwise the grid is a lighter
                // shade of the panel's back colour.
                var c = SoundModule.PanelSymbols.BackColor.Color;
                ControlPaint.DrawGrid(e.Graphics, gridRect, new Size(gridSize, gridSize),
                    c == Color.Empty ? Color.LightGray : ControlPaint.Light(c));
            }
            // Symbols paint after the grid, so the grid lies beneath them.
            PanelStruct.PanelPanel.SymbolManager.Paint(e);
        }

        private void tabControlMacro_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a macro tab moves focus to that tab's panel view; a tab holding some other
            // kind of control is ignored.
            PanelStructUserControl panel = tabControlMacro.SelectedControl as PanelStructUserControl;
            if (panel != null)
            {
                panel.PanelPanel.Focus();
            }
        }

        /// <summary>
        /// Linear search of the macro tabs for the one whose Tag matches the given macro symbol;
        /// returns null when none does.
        /// </summary>
        public PanelStructUserControl FindMacroControl(StructMacroSymbol macroForm)
        {
            foreach (PanelStructUserControl control in tabControlMacro.ContentControls)
            {
                if (control.Tag as StructMacroSymbol == macroForm)
                {
                    return control;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the header symbol of the tab that shows the macro, or null when it has no tab.
        /// </summary>
        public SSymbol FindMacroSymbol(StructMacroSymbol macroForm)
        {
            PanelStructUserControl control = FindMacroControl(macroForm);
            if (control != null)
            {
                return tabControlMacro.FindPageSymbol(control);
            }
            return null;
        }

        /// <summary>
        /// Shows Macroforms
        /// </summary>
        public void ShowMacroForm(StructMacroSymbol macroSymbol)
        {
            // Reuses the macro's existing tab when there is one. Otherwise it builds a header and
            // a PanelStructUserControl tagged with the macro symbol, so FindMacroControl can find
            // it later. Either way the tab ends up selected.
            Control control = FindMacroControl(macroSymbol);
            if (control == null)
            {
                // Create new symbol
                var tabHeader = new SSymbolTabPageImageClose();
                tabHeader.Create(false);
                tabHeader.SetImage(Properties.Resources.macroSmallImage);
                tabHeader.Text = macroSymbol.TitleBar.Text;

                // Create PanelStructUserControl
                PanelStructUserControl macroControl = new PanelStructUserControl();
                macroControl.Tag = macroSymbol;
                control = macroControl;
                // The panel-side group comes from the macro's panel counterpart, and the
                // struct-side group from the macro itself.
                PanelMacroSymbolGroup panelSymbolGroup = (macroSymbol.OtherPanelSymbol as PanelMacroSymbol).ClientSymbolGroup;
                StructMacroSymbolGroup structSymbolGroup = macroSymbol.ClientSymbolGroup;

                // Panel macroForm
                macroControl.PanelPanel.SymbolManager.List.Add(panelSymbolGroup);
                // The group's own tracker and the resize tracker below are shown only in edit
                // mode.
                panelSymbolGroup.Tracker.Visible = !SoundModule.Locked;

                // The resize tracker is held on the group so RemoveMacroForm can take it out of
                // the manager before closing the tab.
                panelSymbolGroup.SymbolTracker = new SSymbolTrackerResizeWidthHeight(panelSymbolGroup.ParentPanelMacroSymbol);
                panelSymbolGroup.SymbolTracker.Visible = !SoundModule.Locked;
                macroControl.PanelPanel.SymbolManager.AddSymbol(panelSymbolGroup.SymbolTracker);


                // The paint device is registered with the group's symbol manager, so the group
                // paints into this tab's panel view.
                macroControl.PanelPanel.PaintDevice = new MacroPaintDevice(macroControl.PanelPanel, panelSymbolGroup);
                panelSymbolGroup.SymbolManager.AddDevice(macroControl.PanelPanel.PaintDevice);
                macroControl.PanelPanel.Text = "Macro Panel Control";

                // Passes true here, where the main view's Create passes false.
                macroControl.Create(panelSymbolGroup, structSymbolGroup, true);
                macroControl.StructPanel.Text = "Macro Struct Control";

                // TabControl
                tabControlMacro.AddPage(macroControl, tabHeader, true);

                // On the first macro tab, the splitter is set to a quarter of the width, for
                // example 723 / 4 = 180. Tag = 1 marks this as done, so later tabs keep whatever
                // width the user has chosen.
                if (splitContainerSoundMacro.Tag == null && splitContainerSoundMacro.Panel2Collapsed)
                {
                    splitContainerSoundMacro.SplitterDistance = splitContainerSoundMacro.Width / 4;
                    splitContainerSoundMacro.Tag = 1;
                }

                splitContainerSoundMacro.Panel2Collapsed = false;

                macroControl.PanelPanel.Focus();
            }

            tabControlMacro.SelectedControl = control;
        }

        private void UserCloseMacroForm(Control control)
        {
            // Passes true, so RemoveMacroForm does not call RemovePage for this tab.
            RemoveMacroForm(control.Tag as StructMacroSymbol, true);
        }

        /// <summary>
        /// Close Macro Form
        /// </summary>
        public void RemoveMacroForm(StructMacroSymbol macroForm, bool fromTabControl)
        {
            PanelStructUserControl macroControl = FindMacroControl(macroForm);
            if (macroControl != null)
            {
                // Points action notifications back at the main view before the macro view closes.
                Program.MainForm.ActionGUIWrapper.SetReceiver(PanelStruct.SetActionFromItems, false); // Set notify for select

                var symbolGroup = macroControl.PanelSymbolGroup as PanelMacroSymbolGroup;
                // remove tracker!
                macroControl.PanelPanel.SymbolManager.RemoveSymbol(symbolGroup.SymbolTracker);
                symbolGroup.SymbolTracker = null;

                macroControl.Close();

                // Only removes the page itself when the close did not come from the tab header.
                if (!fromTabControl)
                {
                    tabControlMacro.RemovePage(macroControl);
                }
            }
            // Runs even when no tab matched; once no macro tabs remain, the macro area collapses
            // again.
            if (tabControlMacro.ContentControls.Count == 0)
            {
                splitContainerSoundMacro.Panel2Collapsed = true;
            }
        }

        /// <summary>
        /// Lock event from sound module
        /// </summary>
        void EventHandler_Locked(object sender, EventArgs e)
        {
            // Invalidates the same huge rectangle the grid uses, so the grid is redrawn or erased
            // across the whole view.
            PanelStruct.PanelPanel.SymbolManager.InvalidateRect(Rectangle.FromLTRB(0, 0, 1048575, 1048575), false);
        }

        /// <summary>
        /// Edit mode changed
        /// </summary>
        private void SoundModuleEditLockMode_Change(object sender, EventArgs e)
        {
            // Display mode
            if (SoundModule.Locked)
            {
                // The button shows the mode a click switches to: while locked it offers Edit Mode,
                // and while editing it offers Lock Mode.
                panelSettings.EditMode.Text = "Edit Mode";
                panelSettings.EditMode.SetImage(Properties.Resources.configurationImage, false);
            }
            else
            {
                panelSettings.EditMode.Text = "Lock Mode";
                panelSettings.EditMode.SetImage(Properties.Resources.lockImage, false);
            }
            panelSettings.EditMode.Invalidate();
        }

        /// <summary>
        /// Lock mode button
        /// </summary>
        int ButtonEditLockMode_Click(SSymbol sender, int msg, object param)
        {
            // Only SMsg.BUTTON toggles the lock; other messages are ignored and still return 0.
            if (msg == SMsg.BUTTON)
            {
                // Change mode
                SoundModule.Locked = !SoundModule.Locked;
            }
            return 0;
        }

        private int ShowPanelStripButton_Click_New(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.BUTTON)
            {
                // With no macro tabs open and neither main view focused, the main panel view takes
                // focus before the show/hide state is set.
                if (tabControlMacro.ContentControls.Count == 0 && !PanelStruct.PanelPanel.Focused && !PanelStruct.StructPanel.Focused)
                {
                    PanelStruct.PanelPanel.Focus();
                }
                Program.MainForm.ActionGUIWrapper.SetState(SMsgVSynth.SHOWHIDESTRUCTURE);
                // The structure visibility counts as an unsaved change.
                SoundModule.Changed = true;
            }
            return 0;
        }

        /// <summary>
        /// Mute
        /// </summary>
        private void EventHandler_Mute(ISound sender, bool val) 
        {
            // Muting passes null to the generator registry for this sound's id. Unmuting rebuilds
            // the sound.
            if (val)
                SoundModule.RegisterSoundGenerator.SoundGeneratorUpdate(SoundModule.SoundId, null);
            else
                SoundModule.CreateSound(false);

            // The LED image and tooltip read SoundModule.Mute, not val; the tooltip names the
            // action a click performs.
            panelSettings.MuteButton.SetImage(SoundModule.Mute ? Properties.Resources.ledRedImage : Properties.Resources.ledGreenImage, false);
            panelSettings.MuteButton.ToolTipText = SoundModule.Mute ? "Power On" : "Power Off";
            panelSettings.MuteButton.Invalidate();
        }

        /// <summary>
        /// Mute button
        /// </summary>
        private int MuteStripButton_Click(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.BUTTON)
            {
                // Only flips the module flag; the UI updates through OnMuteChange into
                // EventHandler_Mute.
                SoundModule.Mute = !SoundModule.Mute;
            }
            return 0;
        }

        /// <summary>
        ///  SoundModule Voices
        /// </summary>
        private void VoiceSoundModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Detaching avoids an undoable voice action being recorded for a change that came from
            // the module itself. CreateSound then rebuilds the sound with the new voice count.
            panelSettings.VoicesCount.OnMsgCallback -= VoiceComboBox_SelectedIndexChanged; // without event on voice change
            panelSettings.VoicesCount.SelectedIndex = SoundModule.Voices - 1;
            panelSettings.VoicesCount.OnMsgCallback += VoiceComboBox_SelectedIndexChanged;
            SoundModule.CreateSound(false);
        }

        /// <summary>
        ///  Combobox Voices
        /// </summary>
        private int VoiceComboBox_SelectedIndexChanged(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.SELECTED_INDEX_CHANGED)
            {
                // Index + 1 gives the voice count. It is applied as an undoable property action,
                // and the module's change then comes back through OnVoicesChange.
                int newVoices = panelSettings.VoicesCount.SelectedIndex + 1;
                SoundModule.ActionManager.Add(new ActionChangePropertyField(SoundModule, "Voices", SoundModule.Voices, newVoices, null)).Do();
            }
            return 0;
        }

        /// <summary>
        /// Volume button 
        /// </summary>
        private int buttonVolume_Click(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.BUTTON)
            {
                // The dialog edits a local copy; the module's range is only written when the
                // dialog reports acceptance.
                double volumeRange = SoundModule.VolumeRange;
                if (panelSettings.ShowVolumeRangeDialog(ref volumeRange))
                {
                    SoundModule.VolumeRange = volumeRange;
                }
            }
            return 0;
        }

        /// <summary>
        /// Change the Volume property
        /// </summary>
        void Volume_SliderChange(ValueMinMaxRange.ChangeTypes changeType) 
        {
            // Only the END change type is applied, so a drag writes the volume and marks the
            // module changed once, when the drag ends.
            if (changeType == ValueMinMaxRange.ChangeTypes.END)
            {
                SoundModule.Volume = panelSettings.VolumeFader.ValueMinMaxRange.Value;
                SoundModule.Changed = true;
            }
        }

        private void ShowPreset()
        {
            if (SoundModule.PresetDock)
            {
                panelSettings.PresetButton.SetImage(Properties.Resources.pinSetImage, false);
                panelSettings.PresetButton.ToolTipText = "Close Preset edit panel";
                // A PresetWidth of -1 leaves the splitter where it is.
                if (SoundModule.PresetWidth != -1)
                {
                    splitContainerPresetSound.SplitterDistance = SoundModule.PresetWidth;
                }
                // Scrolling is posted so it runs after the list's layout has been updated.
                BeginInvoke(new MethodInvoker(panelPreset.ScrollToSelectedIndex_Invoke));
            }
            else
            {
                panelSettings.PresetButton.SetImage(Properties.Resources.pinUnSetImage, false);
                panelSettings.PresetButton.ToolTipText = "Edit Preset";
            }
            panelSettings.FillPreset(SoundModule.Presets);
            SetPresetComboBox_WithoutEvent(SoundModule.Presets.SelectedIndex);
            // The preset list is collapsed or shown according to PresetDock.
            splitContainerPresetSound.Panel1Collapsed = !SoundModule.PresetDock;
            panelSettings.PresetButton.Invalidate();
            panelSettings.PresetSelection.Invalidate();
        }

        /// <summary>
        /// Midi Porgram Change On/Off
        /// </summary>
        private void MIDIProgramChangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles by taking the inverse of the menu item's check mark, then mirrors the
            // module's value back onto it.
            SoundModule.MIDIProgramChangeEnable = !panelPreset.MIDIProgramChangeToolStripMenuItem.Checked;
            panelPreset.MIDIProgramChangeToolStripMenuItem.Checked = SoundModule.MIDIProgramChangeEnable;
            SoundModule.Changed = true;
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (SoundModule.PresetDock)
            {
                // Width is only remembered while the preset list is docked.
                SoundModule.PresetWidth = splitContainerPresetSound.SplitterDistance;
            }
        }

        /// <summary>
        /// Button Preset Property
        /// </summary>
        private int PresetPropertyButton_Click(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.BUTTON)
            {
                SoundModule.PresetDock = !SoundModule.PresetDock;
                ShowPreset();
                SoundModule.Changed = true;
            }
            return 0;
        }

        private void panelPreset_PinInSound(object sender, EventArgs e)
        {
            // Unpinning from the list itself always undocks it and marks the module changed.
            SoundModule.PresetDock = false;
            ShowPreset();
            SoundModule.Changed = true;
        }

        private void SetPresetComboBox_WithoutEvent(int index)
        {
            // remove handler
            panelSettings.PresetSelection.OnMsgCallback -= PresetComboBox_SelectedIndexChanged;

            // Set with the handler detached, so syncing the combo box from the module records no
            // preset action.
            panelSettings.PresetSelection.SelectedIndex = index;

            // set handler
            panelSettings.PresetSelection.OnMsgCallback += PresetComboBox_SelectedIndexChanged;
        }

        /// <summary>
        /// Combobox Preset
        /// </summary>
        private int PresetComboBox_SelectedIndexChanged(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.SELECTED_INDEX_CHANGED)
            {
                // param carries the new and old combo item indexes, which are mapped to preset
                // numbers through each item's Tag; -1 stays -1. With items tagged 0, 2 and 5, a
                // change from item 1 to item 2 gives new 5 and old 2.
                var tuple = (SMsgTypeEx<int, int>)param;
                int newSelected = tuple.Value1 != -1 ? (int)panelSettings.PresetSelection.Items[tuple.Value1].Tag : tuple.Value1;
                int oldSelected = tuple.Value2 != -1 ? (int)panelSettings.PresetSelection.Items[tuple.Value2].Tag : tuple.Value2;
                // Selection goes through the ActionManager as an undoable action; the combo box is
                // then resynced by PresetSelect.
                SoundModule.ActionManager.Add(new Sound.Presets.ActionPresetSelect(SoundModule.Presets, newSelected, oldSelected, null)).Do();
            }
            return 0;
        }

        /// <summary>
        /// selects preset
        /// </summary>
        private void PresetSelect(int preset)
        {
            // The sound is rebuilt only when SetPresetModules reports true.
            if (SoundModule.SetPresetModules(preset))
            {
                SoundModule.CreateSound(false);
            }
            // Finds the combo item whose Tag equals the preset number. With items tagged 0, 2 and
            // 5, preset 5 gives index 2, and a preset with no item gives -1.
            int index = -1;
            for (int i = 0; i < panelSettings.PresetSelection.Items.Count; i++)
            {
                if ((int)panelSettings.PresetSelection.Items[i].Tag == preset)
                {
                    index = i;
                    break;
                }
            }
            SetPresetComboBox_WithoutEvent(index);
        }

        /// <summary>
        /// Change Index
        /// </summary>
        private void PresetIndex(int oldIndex, int newIndex)
        {
            // Reordering changes item positions, so the list is refilled and the selection found
            // again by SelectedIndex.
            panelSettings.FillPreset(SoundModule.Presets);
            SetPresetComboBox_WithoutEvent(SoundModule.Presets.SelectedIndex);
        }

        /// <summary>
        /// Change Name
        /// </summary>
        private void PresetRename(int preset, string name)
        {
            panelSettings.FillPreset(SoundModule.Presets);
            SetPresetComboBox_WithoutEvent(SoundModule.Presets.SelectedIndex);
        }

        /// <summary>
        /// TuneChange button event
        /// </summary>
        private void labelTuneButtonChange(int tune)
        {
            // Writes the coarse tune and marks the module changed; the button text is refreshed by
            // SoundModule_TuneChange.
            SoundModule.TuneMidiNoteTable = tune;
            SoundModule.Changed = true;
        }

        void SoundModule_TuneChange(object sender, EventArgs e)
        {
            panelSettings.SetTuneButtonText(SoundModule.TuneMidiNoteTable);
        }

        void TuneFine_SliderChange(ValueMinMaxRange.ChangeTypes changeType)
        {
            if (changeType == ValueMinMaxRange.ChangeTypes.END)
            {
                // As with volume, only the END of a slider drag writes the fine tune.
                SoundModule.TuneFineMidiNoteTable = panelSettings.TuneFader.ValueMinMaxRange.Value;
                SoundModule.Changed = true;
            }
        }

        private void midiChannelButtonChange(int channel)
        {
            // Applies the channel and marks the module changed; the button text is refreshed by
            // EventHandler_MidiChannel.
            SoundModule.MidiChannel = channel;
            SoundModule.Changed = true;
        }

        /// <summary>
        /// MidiChannel Event
        /// </summary>
        private void EventHandler_MidiChannel(object sender, EventArgs e)
        {
            panelSettings.SetMidiChannelButtonText(SoundModule.MidiChannel);
        }

        /// <summary>
        /// Paint Symbols
        /// </summary>
        private void PaintTimer_Tick(object sender, EventArgs e)
        {
            // Each tick asks the module to repaint its symbols.
            SoundModule.PaintSymbols();
        }

        /// <summary>
        /// Reset Button
        /// </summary>
        private int buttonReset_Click(SSymbol sender, int msg, object param)
        {
            if (msg == SMsg.BUTTON)
            {
                // Reset rebuilds the sound with true, where every other rebuild in this file
                // passes false.
                SoundModule.CreateSound(true);
            }
            return 0;
        }

        /// <summary>
        /// MidiMessage Handle
        /// </summary>
        public void MidiMessage(byte status, byte data1, byte data2)
        {
            // MIDI can reach this control before New binds a module; in that case the message is
            // dropped.
            if (SoundModule != null)
            {
                SoundModule.MidiMessage(status, data1, data2);
            }
        }
    }
}
