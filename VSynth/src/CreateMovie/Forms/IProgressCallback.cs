namespace CreateMovie.Forms {
    /// <summary>
    /// Progress display of a long job: the job calls Begin, sets the range and text, increments,
    /// polls IsAborting to stop early, and calls End.
    /// </summary>
    public interface IProgressCallback {
        void Begin();
        void SetRange(int minimum, int maximum);
        void SetText(string text);
        void Increment(int val);
        bool IsAborting { get; }
        void End();
    }
}
