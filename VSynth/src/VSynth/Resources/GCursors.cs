/*
 * Loads a custom cursor from embedded resource bytes and caches it in a static field. It is built
 * on first access and reused after that.
 */
using System.Windows.Forms;
using System.IO;

namespace VSynth.Resources
{
  public static class GCursors
  {

    #region fields
    private static Cursor _HandExCursor;
    #endregion

    #region properties
    public static Cursor HandExCursor
    {
      get
      {
        // The cursor is created only when first requested. Later reads return the same instance.
        if (_HandExCursor == null)
        {
          _HandExCursor = ReadFromStream(VSynth.Properties.Resources.handExCursor);
        }

        return _HandExCursor;
      }
    }
    #endregion

    #region methods
    public static Cursor ReadFromStream(byte[] buffer)
    {
      // The cursor is built from the buffer's bytes, and the stream is disposed once the Cursor
      // constructor returns.
      using (MemoryStream ms = new MemoryStream(buffer))
      {
        return new Cursor(ms);
      }
    } 
    #endregion

  }
}
