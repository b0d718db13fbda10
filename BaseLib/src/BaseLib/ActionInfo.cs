namespace BaseLib
{
    /// <summary>
    /// Descriptive data of an undo step. Actions carry it and hand it on to their inverse; nothing
    /// reads from it yet.
    /// </summary>
    public class ActionInfo
    {
    }
}
