namespace Events
{
    public delegate void Action<T1, T2>(T1 arg1, T2 arg2);
    public delegate void Action<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

    /// <summary>
    /// Receives numbered messages; what param holds depends on msg.
    /// </summary>
    public interface IMessage
    {
        void Message(int msg, object param);
    }

    /// <summary>
    /// Carries the new value of a changed property to System.EventHandler listeners.
    /// </summary>
    public class EventArgsValue<T> : System.EventArgs
    {
        public T Value { get; private set; }

        public EventArgsValue(T value)
        {
            Value = value;
        }
    }
}
