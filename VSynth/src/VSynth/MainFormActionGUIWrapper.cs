/*
 * Connects the main form's menu items and toolbar buttons to the command handlers of the
 * ActionGUIWrapper base class. Each Enable_ override switches a menu item and its toolbar twin on
 * or off together. SetReceiver picks the GUI receiver that owns the commands. It gives that
 * receiver this wrapper and asks it to push its states back through the Enable_ and Set_ methods.
 * Zoom uses a floating ValueForm that the zoom command opens and closes in turn. The form's
 * position is remembered between openings.
 */
using System;
using System.Collections.Generic;
using BaseLib;
using System.Windows.Forms;
using System.Drawing;
using SymbolLib;
using Action = BaseLib.Action;

namespace VSynth
{
    public class MainFormActionGUIWrapper : ActionGUIWrapper
    {
        MainForm _MainForm;

        ValueForm _ZoomForm;
        /// <summary>
        /// Point.Empty means the zoom form has not been opened yet.
        /// </summary>
        Point _ZoomFormPosition;

        /// <summary>
        /// Most commands have a menu item and a toolbar button that share one handler. Save As,
        /// Delete, Select All and the edit-lock mode have only a menu item. The zoom split button
        /// reacts through ButtonClick. Reset runs only after every handler is attached.
        /// </summary>
        public MainFormActionGUIWrapper(MainForm form)
        {
            _MainForm = form;

            _MainForm.SaveToolStripMenuItem.Click += new EventHandler(SetSaveHandler);
            _MainForm.SaveStripButton.Click += new EventHandler(SetSaveHandler);

            _MainForm.SaveAsToolStripMenuItem.Click += new EventHandler(SetSaveAsHandler);

            _MainForm.UndoToolStripMenuItem.Click += new EventHandler(SetUndoHandler);
            _MainForm.UndoToolStripButton.Click += new EventHandler(SetUndoHandler);
            _MainForm.RedoToolStripMenuItem.Click += new EventHandler(SetRedoHandler);
            _MainForm.RedoToolStripButton.Click += new EventHandler(SetRedoHandler);
            _MainForm.CutToolStripMenuItem.Click += new EventHandler(SetCutHandler);
            _MainForm.CutToolStripButton.Click += new EventHandler(SetCutHandler);

            _MainForm.CopyToolStripMenuItem.Click += new EventHandler(SetCopyHandler);
            _MainForm.CopyToolStripButton.Click += new EventHandler(SetCopyHandler);
            _MainForm.PasteToolStripMenuItem.Click += new EventHandler(SetPasteHandler);
            _MainForm.PasteToolStripButton.Click += new EventHandler(SetPasteHandler);

            _MainForm.DeleteToolStripMenuItem.Click += new EventHandler(SetDeleteHandler);
            _MainForm.SelectAllToolStripMenuItem.Click += new EventHandler(SetSelectAllHandler);

            _MainForm.LeftToolStripMenuItemAlign.Click += new EventHandler(SetAlignLeftHandler);
            _MainForm.AlignLeftToolStripButton.Click += new EventHandler(SetAlignLeftHandler);
            _MainForm.RightToolStripMenuItemAlign.Click += new EventHandler(SetAlignRightHandler);
            _MainForm.AlignRightToolStripButton.Click += new EventHandler(SetAlignRightHandler);
            _MainForm.TopToolStripMenuItemAlign.Click += new EventHandler(SetAlignTopHandler);
            _MainForm.AlignTopToolStripButton.Click += new EventHandler(SetAlignTopHandler);
            _MainForm.BottomToolStripMenuItemAlign.Click += new EventHandler(SetAlignBottomHandler);
            _MainForm.AlignBottomToolStripButton.Click += new EventHandler(SetAlignBottomHandler);

            _MainForm.BringToTopToolStripMenuItem.Click += new EventHandler(SetBringToTopHandler);
            _MainForm.BringToTopToolStripButton.Click += new EventHandler(SetBringToTopHandler);
            _MainForm.BringToBottomToolStripMenuItem.Click += new EventHandler(SetBringToBottomHandler);
            _MainForm.BringToBottomToolStripButton.Click += new EventHandler(SetBringToBottomHandler);

            _MainForm.ZoomToolStripMenuItem.Click += new EventHandler(SetZoomHandler);
            _MainForm.ZoomToolStripButton.ButtonClick += new EventHandler(SetZoomHandler);

            _MainForm.EditLockModeToolStripMenuItem.Click += new EventHandler(SetEditLockModeHandler);

            Reset();
        }

        /// <summary>
        /// When the receiver changes, Reset runs before the swap and an update is forced. The
        /// receiver is then handed this wrapper and refreshes its states. A null receiver only
        /// causes the reset. The same receiver with forceUpdate false does nothing.
        /// </summary>
        public void SetReceiver(ActionReceiverFromGUI receiver, bool forceUpdate)
        {
            if (CurrentGUIReceiver != receiver)
            {
                Reset();
                CurrentGUIReceiver = receiver;
                forceUpdate = true;
            }

            if (forceUpdate && (CurrentGUIReceiver != null))
            {
                CurrentGUIReceiver.ActionGUIWrapper = this;
                CurrentGUIReceiver.UpdateStates();
            }
        }

        public void UpdateReceiver()
        {
            if (CurrentGUIReceiver != null)
                CurrentGUIReceiver.UpdateStates();
        }

        /// <summary>
        /// Undo and Redo are enabled only when the action list is non-null and non-empty.
        /// </summary>
        static void SetActionDoUndo(List<Action> listActions, ToolStripMenuItem menuItem, ToolStripButton splitButton)
        {
            bool enable = (listActions != null) && (listActions.Count > 0);
            menuItem.Enabled = enable;
            splitButton.Enabled = enable;
        }

        /// <summary>
        /// Save As follows the Save state.
        /// </summary>
        public override void Enable_Save(bool enable)
        {
            _MainForm.SaveToolStripMenuItem.Enabled = enable;
            _MainForm.SaveStripButton.Enabled = enable;
            _MainForm.SaveAsToolStripMenuItem.Enabled = enable;
        }

        public override void Set_Undo(List<Action> listActions)
        {
            SetActionDoUndo(listActions, _MainForm.UndoToolStripMenuItem, _MainForm.UndoToolStripButton);
        }

        public override void Set_Redo(List<Action> listActions)
        {
            SetActionDoUndo(listActions, _MainForm.RedoToolStripMenuItem, _MainForm.RedoToolStripButton);
        }

        public override void Enable_Cut(bool enable)
        {
            _MainForm.CutToolStripMenuItem.Enabled = enable;
            _MainForm.CutToolStripButton.Enabled = enable;
        }

        public override void Enable_Copy(bool enable)
        {
            _MainForm.CopyToolStripMenuItem.Enabled = enable;
            _MainForm.CopyToolStripButton.Enabled = enable;
        }

        public override void Enable_Paste(bool enable)
        {
            _MainForm.PasteToolStripMenuItem.Enabled = enable;
            _MainForm.PasteToolStripButton.Enabled = enable;
        }

        public override void Enable_Delete(bool enable)
        {
            _MainForm.DeleteToolStripMenuItem.Enabled = enable;
        }

        public override void Enable_SelectAll(bool enable)
        {
            _MainForm.SelectAllToolStripMenuItem.Enabled = enable;
        }

        public override void Enable_AlignLeft(bool enable)
        {
            _MainForm.LeftToolStripMenuItemAlign.Enabled = enable;
            _MainForm.AlignLeftToolStripButton.Enabled = enable;
        }

        public override void Enable_AlignRight(bool enable)
        {
            _MainForm.RightToolStripMenuItemAlign.Enabled = enable;
            _MainForm.AlignRightToolStripButton.Enabled = enable;
        }

        public override void Enable_AlignTop(bool enable)
        {
            _MainForm.TopToolStripMenuItemAlign.Enabled = enable;
            _MainForm.AlignTopToolStripButton.Enabled = enable;
        }

        public override void Enable_AlignBottom(bool enable)
        {
            _MainForm.BottomToolStripMenuItemAlign.Enabled = enable;
            _MainForm.AlignBottomToolStripButton.Enabled = enable;
        }

        public override void Enable_BringToTop(bool enable)
        {
            _MainForm.BringToTopToolStripMenuItem.Enabled = enable;
            _MainForm.BringToTopToolStripButton.Enabled = enable;
        }

        public override void Enable_BringToBottom(bool enable)
        {
            _MainForm.BringToBottomToolStripMenuItem.Enabled = enable;
            _MainForm.BringToBottomToolStripButton.Enabled = enable;
        }

        public override void Enable_LockEditMode(bool enable)
        {
            _MainForm.EditLockModeToolStripMenuItem.Enabled = enable;
        }

        /// <summary>
        /// Has an effect only while the zoom form is open.
        /// </summary>
        public override void Enable_Zoom(bool enable)
        {
            if (_ZoomForm != null)
                _ZoomForm.ShowEnabled(enable);
        }

        /// <summary>
        /// Toggles the zoom form. On first use it is placed at the screen position of the main
        /// form's client origin. After opening, Reset and UpdateReceiver let the current receiver
        /// push its zoom state into the new form. The track bar runs from 20 to 420.
        /// </summary>
        public void SetZoomHandler(object sender, EventArgs e)
        {
            if (_ZoomForm == null)
            {
                if (_ZoomFormPosition == Point.Empty)
                    _ZoomFormPosition = _MainForm.PointToScreen(Point.Empty);

                _ZoomForm = new ValueForm();
                _ZoomForm.trackBar.Maximum = 420;
                _ZoomForm.trackBar.Minimum = 20;
                _ZoomForm.trackBar.TickFrequency = 50;
                _ZoomForm.FormClosing += new FormClosingEventHandler(Zoom_CloseForm);
                _ZoomForm.OnValue += new ValueForm.MsgValueHandler(SetZoom);
                _ZoomForm.Location = _ZoomFormPosition;
                _ZoomForm.Show(_MainForm);
                _MainForm.ZoomToolStripMenuItem.Checked = true;
                Reset();
                UpdateReceiver();
            }
            else
            {
                // Closing raises FormClosing, which runs Zoom_CloseForm and clears _ZoomForm.
                _ZoomForm.Close();
            }
        }

        /// <summary>
        /// Saves the position for the next opening and detaches both handlers. It then drops the
        /// form reference, so the next zoom command creates a new form. Removing a new delegate
        /// instance works because delegates compare by target and method.
        /// </summary>
        void Zoom_CloseForm(object sender, EventArgs e)
        {
            _ZoomFormPosition = _ZoomForm.Location;
            _ZoomForm.FormClosing -= new FormClosingEventHandler(Zoom_CloseForm);
            _ZoomForm.OnValue -= new ValueForm.MsgValueHandler(SetZoom);
            _ZoomForm = null;
            _MainForm.ZoomToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Ignored while the zoom form is closed.
        /// </summary>
        public override void SetZoomValue(float value)
        {
            if (_ZoomForm != null)
                _ZoomForm.SetValue(value);
        }
    }
}
