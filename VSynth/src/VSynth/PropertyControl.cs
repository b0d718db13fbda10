using System.Collections.Generic;
using System.Windows.Forms;
using BaseLib;
using Action = BaseLib.Action;

namespace VSynth
{
    /// <summary>
    /// The property grid pane. The actions reported through AddAction while the grid sets a value
    /// are collected and, once the grid reports the change, recorded as one undo step.
    /// </summary>
    public partial class PropertyControl : UserControl
    {
        private ActionManager _ActionManager;
        private List<Action> _Actions = new List<Action>();
        private Dictionary<int, Action> _ExtraActions = new Dictionary<int, Action>();

        public PropertyControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has the signature of ActionManager.UserPropertyChange. An action with extra 0 has run
        /// and is queued as it is; a nonzero extra keeps only the latest action of that key, which
        /// runs once the grid reports the change.
        /// </summary>
        public void AddAction(ActionManager actionManager, Action action, int extra)
        {
            _ActionManager = actionManager;
            if (extra != 0)
            {
                _ExtraActions[extra] = action;
            }
            else
            {
                _Actions.Add(action);
            }
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (_ActionManager == null)
            {
                return;
            }
            foreach (Action action in _ExtraActions.Values)
            {
                if (action != null)
                {
                    action.Do();
                }
            }
            _Actions.AddRange(_ExtraActions.Values);
            // CreateAction gives null when nothing was collected, and Add records nothing then.
            _ActionManager.Add(MacroAction.CreateAction(_Actions));
            _Actions.Clear();
            _ExtraActions.Clear();
            _ActionManager = null;
        }
    }
}
