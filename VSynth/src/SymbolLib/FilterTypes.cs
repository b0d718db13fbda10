namespace SymbolLib
{
    /// <summary>
    /// Filter kinds of the filter modules. Each module lists the kinds it generates code for in its
    /// SupportedTypes(); the names double as the property grid entries.
    /// </summary>
    public enum FilterTypes
    {
        Lowpass,
        Highpass
    }
}
