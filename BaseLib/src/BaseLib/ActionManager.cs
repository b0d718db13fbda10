using System.Collections.Generic;

namespace BaseLib
{
    /// <summary>
    /// The undo and redo lists of a document. Add only records an action: the caller has run it or
    /// runs it. Undo runs the inverse that Action.Undo builds; Do runs an undone action again.
    /// </summary>
    public class ActionManager
    {
        public enum ActionType { Init, WHOLE }

        /// <summary>
        /// The command numbers of Save and Save As that the GUI sends to the receivers.
        /// </summary>
        public enum SubAction { Save = 289, SaveAs = 290 }

        /// <summary>
        /// Keys for MsgPropertyChange: a nonzero key keeps only the latest action of that key.
        /// </summary>
        public enum Types { SERVER_SCRIPT = 1 }

        public delegate void MsgChange(ActionManager actionManager, object sender, ActionType action);
        public delegate void UserPropertyChange(ActionManager actionManager, Action action, int extra);

        public event MsgChange OnMsgChange;
        public event UserPropertyChange OnUserPropertyChange;

        public List<Action> UndoVector = new List<Action>();
        public List<Action> RedoVector = new List<Action>();

        /// <summary>
        /// Records action without running it, clears the redo list and returns action. Null is
        /// nothing to record.
        /// </summary>
        public Action Add(Action action)
        {
            if (action != null)
            {
                UndoVector.Add(action);
                RedoVector.Clear();
                MsgChangeStatus(this, ActionType.WHOLE);
            }
            return action;
        }

        public void Undo()
        {
            if (UndoVector.Count == 0)
                return;
            Action action = UndoVector[UndoVector.Count - 1];
            UndoVector.RemoveAt(UndoVector.Count - 1);
            action.Undo().Do();
            RedoVector.Add(action);
            MsgChangeStatus(this, ActionType.WHOLE);
        }

        public void Do()
        {
            if (RedoVector.Count == 0)
                return;
            Action action = RedoVector[RedoVector.Count - 1];
            RedoVector.RemoveAt(RedoVector.Count - 1);
            action.Do();
            UndoVector.Add(action);
            MsgChangeStatus(this, ActionType.WHOLE);
        }

        /// <summary>
        /// A property edit of the user. The subscriber (the property grid) collects the actions
        /// and records them; without one the action is recorded here. Returns action.
        /// </summary>
        public Action MsgPropertyChange(Action action, int extra = 0)
        {
            if (OnUserPropertyChange != null)
                OnUserPropertyChange(this, action, extra);
            else
                Add(action);
            return action;
        }

        public void MsgChangeStatus()
        {
            MsgChangeStatus(this, ActionType.Init);
        }

        public void MsgChangeStatus(object sender, ActionType type)
        {
            if (OnMsgChange != null)
                OnMsgChange(this, sender, type);
        }
    }
}
