namespace SymbolLib
{
    /// <summary>
    /// Unit of a time property: milliseconds give round(SampleRate * time / 1000) samples, Samples
    /// take the time as a sample count.
    /// </summary>
    public enum TypeTimeSamples
    {
        Milliseconds,
        Samples
    }
}
