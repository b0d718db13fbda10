/*
 * Links GUI controls to whichever edit receiver is current, in both directions. Control events
 * come in through the handler methods. Each handler calls SetState with one fixed command number,
 * and SetState, SetZoom and UpdateStatesReceiver pass their calls on to CurrentGUIReceiver.
 * Control states go out through the virtual Enable_, Set_Undo, Set_Redo and SetZoomValue methods.
 * These do nothing here and only take effect when a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using BaseLib;
using Action = BaseLib.Action;

namespace VSynth
{
    /// <summary>
    /// Forwards menu and toolbar edit commands to the current receiver and lets it enable or
    /// disable the matching controls through the virtual methods.
    /// </summary>
    public class ActionGUIWrapper
    {
        /// <summary>
        /// The three forwarding methods read this field on every call, so assigning a new receiver
        /// redirects all later commands at once; null makes them silent no-ops.
        /// </summary>
        public ActionReceiverFromGUI CurrentGUIReceiver;

        /// <summary>
        /// Turns every command off; the receiver re-enables what it supports when asked to update
        /// its states.
        /// </summary>
        public virtual void Reset()
        {
            Enable_Save(false);
            // Undo and redo take a list rather than a flag, so null is how they are cleared here;
            // overrides must accept a null list.
            Set_Undo(null);
            Set_Redo(null);
            Enable_Cut(false);
            Enable_Copy(false);
            Enable_Paste(false);
            Enable_Delete(false);
            Enable_SelectAll(false);
            Enable_AlignLeft(false);
            Enable_AlignRight(false);
            Enable_AlignTop(false);
            Enable_AlignBottom(false);
            Enable_BringToTop(false);
            Enable_BringToBottom(false);
            Enable_LockEditMode(false);
            // SetZoomValue is not called here, so the zoom value a subclass shows stays as it was
            // and only the zoom control is disabled.
            Enable_Zoom(false);
        }

        /// <summary>
        /// Every base implementation below is empty, so calling these on a plain ActionGUIWrapper
        /// changes nothing on screen.
        /// </summary>
        public virtual void Enable_Save(bool enable)
        {
        }

        public virtual void Set_Undo(List<Action> listActions)
        {
        }

        public virtual void Set_Redo(List<Action> listActions)
        {
        }

        public virtual void Enable_Cut(bool enable)
        {
        }

        public virtual void Enable_Copy(bool enable)
        {
        }

        public virtual void Enable_Paste(bool enable)
        {
        }

        public virtual void Enable_Delete(bool enable)
        {
        }

        public virtual void Enable_SelectAll(bool enable)
        {
        }

        public virtual void Enable_AlignLeft(bool enable)
        {
        }

        public virtual void Enable_AlignRight(bool enable)
        {
        }

        public virtual void Enable_AlignTop(bool enable)
        {
        }

        public virtual void Enable_AlignBottom(bool enable)
        {
        }

        public virtual void Enable_BringToTop(bool enable)
        {
        }

        public virtual void Enable_BringToBottom(bool enable)
        {
        }

        public virtual void Enable_LockEditMode(bool enable)
        {
        }

        public virtual void Enable_Zoom(bool enable)
        {
        }

        /// <summary>
        /// Takes a float for display, while SetZoom below takes a double and goes the other way,
        /// from the GUI to the receiver.
        /// </summary>
        public virtual void SetZoomValue(float value)
        {
        }

        /// <summary>
        /// All forwarding methods do nothing while no receiver is set.
        /// </summary>
        public void UpdateStatesReceiver()
        {
            if (CurrentGUIReceiver != null)
                CurrentGUIReceiver.UpdateStates();
        }

        /// <summary>
        /// The command number is passed unchanged, so it is the receiver that decides what each
        /// number does.
        /// </summary>
        public void SetState(int msg)
        {
            if (CurrentGUIReceiver != null)
                CurrentGUIReceiver.SetState(msg);
        }

        public void SetZoom(double value)
        {
            if (CurrentGUIReceiver != null)
                CurrentGUIReceiver.SetZoom(value);
        }

        /// <summary>
        /// Each handler sends a fixed command number to the receiver's SetState; these numbers must
        /// match the ones the receivers switch on.
        /// </summary>
        public void SetSaveHandler(object sender, EventArgs e)
        {
            // Each handler has the EventHandler shape, so it can be attached directly to a menu or
            // toolbar event; sender and e are ignored.
            SetState(SymbolLib.SMsg.ACTION_USER_SAVE);
        }

        public void SetSaveAsHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_SAVEAS);
        }

        public void SetUndoHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_UNDO);
        }

        public void SetRedoHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_REDO);
        }

        public void SetCutHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_CUT);
        }

        public void SetCopyHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_COPY);
        }

        public void SetPasteHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_PASTE);
        }

        public void SetDeleteHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_DELETE);
        }

        public void SetSelectAllHandler(object sender, EventArgs e)
        {
            // Select all sends SMsg.SELECT rather than an ACTION_USER_ number, so receivers must
            // treat SELECT as the select-all command.
            SetState(SymbolLib.SMsg.SELECT);
        }

        public void SetAlignLeftHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_ALIGN_LEFT);
        }

        public void SetAlignRightHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_ALIGN_RIGHT);
        }

        public void SetAlignTopHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_ALIGN_TOP);
        }

        public void SetAlignBottomHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_ALIGN_BOTTOM);
        }

        public void SetBringToTopHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_BRING_TO_TOP);
        }

        public void SetBringToBottomHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_BRING_TO_BOTTOM);
        }

        /// <summary>
        /// The message carries no on or off value, so whether edit lock mode is switched on or off
        /// is left to the receiver.
        /// </summary>
        public void SetEditLockModeHandler(object sender, EventArgs e)
        {
            SetState(SymbolLib.SMsg.ACTION_USER_LOCK_EDIT_MODE);
        }
    }
}
