using System.Collections.Generic;

namespace BaseLib
{
    /// <summary>
    /// Several actions as one undo step. Do runs them in the order they were added; the inverse
    /// holds their inverses in reverse order.
    /// </summary>
    public class MacroAction : Action
    {
        List<Action> _Actions = new List<Action>();

        public MacroAction()
        {
        }

        public MacroAction(ActionInfo actionInfo)
        {
            Info = actionInfo;
        }

        public Action Add(Action action)
        {
            _Actions.Add(action);
            return action;
        }

        public int Count()
        {
            return _Actions.Count;
        }

        public override void Do()
        {
            foreach (Action action in _Actions)
                action.Do();
        }

        public override Action Undo()
        {
            MacroAction macro = new MacroAction(Info);
            for (int i = _Actions.Count - 1; i >= 0; i--)
                macro.Add(_Actions[i].Undo());
            return macro;
        }

        /// <summary>
        /// Null entries are left out. Returns null when nothing is left, which callers take as
        /// nothing to do.
        /// </summary>
        public static Action CreateAction(List<Action> actions)
        {
            if (actions == null)
                return null;
            MacroAction macro = new MacroAction();
            foreach (Action action in actions)
            {
                if (action != null)
                    macro.Add(action);
            }
            return macro.Count() > 0 ? macro : null;
        }

        public static Action CreateAction(params Action[] actions)
        {
            return CreateAction(actions == null ? null : new List<Action>(actions));
        }
    }
}
