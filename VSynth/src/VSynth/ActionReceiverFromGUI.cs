using System.Windows.Forms;

namespace VSynth
{
    /// <summary>
    /// Base class for receivers of actions from the GUI.
    /// </summary>
    public class ActionReceiverFromGUI
    {
        public ActionGUIWrapper ActionGUIWrapper;
        /// <summary>
        /// Optional callback run by the base UpdateStates.
        /// </summary>
        public MethodInvoker OnUpdateStates;

        public ActionReceiverFromGUI()
        {
        }

        /// <summary>
        /// Update all buttons after any changes.
        /// </summary>
        public virtual void UpdateStates()
        {
            // Overrides that do not call the base skip this callback.
            if (OnUpdateStates != null)
                OnUpdateStates.Invoke();
        }

        /// <summary>
        /// Callback with message msg.
        /// </summary>
        /// <param name="msg">Message msg</param>
        public virtual void SetState(int msg)
        {
        }

        /// <summary>
        /// Set zoom value.
        /// </summary>
        /// <param name="value">Zoom value</param>
        public virtual void SetZoom(double value)
        {
        }
    }
}
