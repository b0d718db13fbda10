/*
 * Holds a set of shared UI label strings as public static fields. Because the fields are not
 * const, they can be reassigned at run time.
 */
namespace VSynth.Resources
{
  public static class Strings
  {
    public static string Wave = "Wave";
    public static string Design = "Design";
    public static string Control = "Control";
    public static string Graphic = "Graphic";
    public static string Voice = "Voice";
    public static string Device = "Device";
    public static string Stereo = "Stereo";
    /// <summary>
    /// The label text "Midi Channel" contains a space, unlike the field name.
    /// </summary>
    public static string MidiChannel = "Midi Channel";
    public static string Velocity = "Velocity";
    public static string Through = "Through";
    public static string Panel = "Panel";
    public static string PresetActive = "Preset Active";
  }
}
