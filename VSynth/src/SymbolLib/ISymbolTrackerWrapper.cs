namespace SymbolLib
{
    /// <summary>
    /// Lets the owner of a tracker (e.g. the control designer) take over selecting and deselecting
    /// the tracked symbol.
    /// </summary>
    public interface ISymbolTrackerWrapper
    {
        void SelectedSymbol(SSymbol symbol, bool select);
    }
}
