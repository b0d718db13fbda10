namespace BaseLib
{
    /// <summary>
    /// The progress and cancel sink that a worker thread gets, as WaitForm offers it.
    /// </summary>
    public interface IWaitFormMessage
    {
        void SetMessage(string text, int progress, bool add);
        bool Canceled { get; set; }
        bool Finish { get; set; }
    }
}
