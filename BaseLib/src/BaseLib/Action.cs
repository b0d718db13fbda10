using System;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Nomenclatura per ActionList e derivate.
/// 1 - Nelle azioni di tipo Action il tipo dell'ouput è sempre lo stesso dell'oggetto input, per cui è
///     NON implementata la possibilità di averli diversi. LASCIARE SEMPRE IMPLEMENTATO l'assegnamento
///     triviale (restituire il tipo dell'oggetto in input.
/// 2 - Quando un Action viene effettuato in input, deve implementare di default il metodo DO che in
///     modo assolutamente consueto compie l'operazione in input. Spesso è presente nel costruttore di
///     questi oggetti. Questa azione si assume che sia compiuta di default dalle funzioni controller, e
///     non necessità di ulteriori azioni da parte dell'utente.
/// 3 - Nel caso in cui un Action sia effettuato con "flag UNDO", non deve compiere niente se non restituire
///     l'oggetto correlato che invertirà l'operazione precedente
/// </summary>

namespace BaseLib
{
    /// <summary>
    /// The base for undoable changes. Undo only builds the inverse action, and the caller runs it
    /// with Do.
    /// </summary>
    public abstract class Action
    {
        public ActionInfo Info;
        
        /// <summary>
        /// Wrapper di Action effettivo per invocarlo direttamente anche fuori dai controllers standard
        /// </summary>
        public abstract void Do();

        /// <summary>
        /// Restituisce azione di Undo, che tipicamente è come questa ma senza però compiere l'azione, che
        /// in caso sarà compiuta successivamente da un'invocazione esplicita di Do()
        /// </summary>
        public abstract Action Undo();
    }

    #region ActionChangePropertyField
    /// <summary>
    /// Cambio di una proprietà di un oggetto
    /// </summary>
    public class ActionChangePropertyField : Action
    {
        protected object _Object;
        protected string _PropertyName;
        protected object _NewValue;
        protected object _OldValue;

        public ActionChangePropertyField(object obj, string PropertyName, 
            object OldValue, object NewValue, ActionInfo actionInfo = null)
        {
            _Object = obj;
            _PropertyName = PropertyName;
            _NewValue = NewValue;
            // OldValue is never used by Do. It exists only to build the inverse.
            _OldValue = OldValue;
            Info = actionInfo;
        }

        public override void Do()
        {
            // A public property is tried first, then a public field of the same name. If neither
            // exists, fInfo is null and Do throws.
            PropertyInfo pInfo = _Object.GetType().GetProperty(_PropertyName);
            if (pInfo != null)
            {
                pInfo.SetValue(_Object, _NewValue, null);
            }
            else
            {
                FieldInfo fInfo = _Object.GetType().GetField(_PropertyName);
                fInfo.SetValue(_Object, _NewValue);
            }
        }

        public override Action Undo()
        {
            // Old and new are swapped, so Do on the result restores OldValue.
            return new ActionChangePropertyField(_Object, _PropertyName,
                _NewValue, _OldValue, Info);
        }
    }
    #endregion

    #region ActionMethodInvoker
    public class ActionMethodInvoker : Action
    {
        protected MethodInvoker _Func;

        public ActionMethodInvoker(MethodInvoker func, ActionInfo actionInfo)
        {
            _Func = func;
            Info = actionInfo;
        }

        public override void Do()
        {
            _Func();
        }

        public override Action Undo()
        {
            // The inverse runs the same delegate again, so undo works only when a second call
            // reverses the first.
            return new ActionMethodInvoker(_Func, Info);
        }
    }
    #endregion
}
