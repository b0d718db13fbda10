/*
 * Implements an on/off switch symbol whose output echoes its default input, with an enabled flag
 * set by the user or by preset broadcasts. Msg creates the panel symbol, reports activity, exposes
 * Enabled and PresetActive as properties, and handles four preset broadcasts that save, select,
 * renumber and prune per-preset states in Presets. Presets is created only on save and is reset to
 * null when a merge empties it, so the select, index and merge paths each check for null first.
 */
using XmlClasses;
using System.Xml.Serialization;
using System.Drawing;
using VSynth;
using VSynth.Script;
using VSynth.Sound;
using DD = System.Diagnostics.Debug;
using CC = System.Runtime.InteropServices.Marshal;
using VP = VSynth.Properties;
using VS = VSynth.Sound;
using SymbolLib;
using PropBag;
using MIDI;

namespace SymbolLib
{
  /// <summary>
  /// Passes its input straight through; when disabled it stops reporting input changes and keeps a
  /// stored enabled state per preset.
  /// </summary>
  public class StructOnOffSymbol : StructInOutSymbol
  {
    #region -- private: Fields
    /// <summary>
    /// Backing field for IsEnabled; preset select compares against it and preset save stores it.
    /// </summary>
    private bool _IsEnabled = true;
    /// <summary>
    /// Keys are the preset numbers carried in broadcast values, and each value is the enabled state
    /// saved for that preset.
    /// </summary>
    public XmlDictionary<int, bool> Presets;
    /// <summary>
    /// When false, PRESET_SELECT leaves the state unchanged, but PRESET_SAVE still records it.
    /// </summary>
    public bool PresetActive = true;
    #endregion
    #region -- public: Properties
    public bool IsEnabled
    {
      get { return _IsEnabled; }
      // The setter only stores the value; the start/stop action is updated only by SET_PROPERTY on
      // a user change.
      set
      {
        if (value != _IsEnabled)
        {
          _IsEnabled = value;
        }
      }
    }

    /// <summary>
    /// Yields null when the other panel symbol is not a PanelOnOffSymbol.
    /// </summary>
    [XmlIgnore]
    public PanelOnOffSymbol PanelOnOffSymbol { get { return OtherPanelSymbol as PanelOnOffSymbol; } }
    #endregion
    #region -- public: construction & destruction
    public StructOnOffSymbol()
    {
    }
    #endregion
    #region -- private: private methods
    private void SetValidPresets()
    {
      if (Presets == null) Presets = new XmlDictionary<int, bool>();
    }
    #endregion
    #region -- public: Create, ScriptStart
    public override void Create(bool stream)
    {
      base.Create(stream);

      if (!stream)
      {
        TitleBar.Text = "On/Off";

        AddInput(new StructInputAmplitude()).Name = "1";
        AddOutput(new StructOutputAmplitude()).Name = "1";
      }

      // Runs for streamed objects too, since the image is not saved.
      SetImageButton(Utilities.GraphicPaint.CreatePaintLamp(8, Brushes.Lime, Pens.Black), false, false);

      Align();
    }

    public override string Script_GetValue(StructInOutput InOutput)
    {
      // The output value is the input value, so on/off only takes effect through the active-input
      // checks.
      return DefaultInput.Script_GetValue();
    }
    #endregion
    #region -- public: Message

    public override int Msg(int msg, object param)
    {
      int result = 0;
      switch (msg)
      {
        case (int)SMsgVSynth.CREATE_OTHER_SYMBOL:
          {
            // Supplies a new PanelOnOffSymbol created with stream false; result 1 reports that the
            // request was handled.
            SMsgType<SSymbol> smsg = (SMsgType<SSymbol>)param;
            smsg.Value = new PanelOnOffSymbol();
            smsg.Value.Create(false);
            result = 1;
            break;
          }
        case (int)SMsgVSynth.MODULE_CHECK_ACTIVE:
          {
            // While disabled, result stays 0, so the input is not treated as active.
            if (IsEnabled && DefaultInput.GetConnection() != null)
              result = this.CheckActiveForAllValidInputs((SMsgVSynth.SMsgCheckActive)param, true);
            break;
          }
        case (int)SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
        case (int)SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
          {
            result = 1;
            break;
          }
        case (int)SMsg.GET_PROPERTYBAG:
          {
            // The base bag is filled first, then Enabled and PresetActive are appended; the
            // PresetActive spec also carries a description and a default of true.
            base.Msg(msg, param);
            SMsgType<ExpandablePropertyBag> smsg = (SMsgType<ExpandablePropertyBag>)param;
            smsg.Value.Properties.Add(new PropertySpec(SymbolLib.Resources.Strings.Enabled, typeof(bool)));
            smsg.Value.Properties.Add(new PropertySpec(VSynth.Resources.Strings.PresetActive, typeof(bool), "", "Enable Preset Selection", true));
            break;
          }
        case (int)SMsg.GET_PROPERTY:
          {
            // The base result is returned, and mp.Value is overwritten only for the two names
            // handled here.
            result = base.Msg(msg, param);
            SMsgProperty mp = (SMsgProperty)param;
            if (mp.Name == SymbolLib.Resources.Strings.Enabled) mp.Value = IsEnabled;
            else if (mp.Name == VSynth.Resources.Strings.PresetActive) mp.Value = PresetActive;
            break;
          }
        case (int)SMsg.SET_PROPERTY:
          {
            result = base.Msg(msg, param);
            SMsgProperty mp = (SMsgProperty)param;
            if (mp.Name == SymbolLib.Resources.Strings.Enabled)
            {
              IsEnabled = (bool)mp.Value;
              if (mp.User)
              {
                SoundModule sm = SoundModule;
                // Only user changes update the start/stop action; preset loads pass false and skip
                // it.
                sm.ActionManager.MsgPropertyChange(sm.UpdateStartStopAction(), 1);
              }
            }
            else if (mp.Name == VSynth.Resources.Strings.PresetActive) PresetActive = (bool)mp.Value;
            break;
          }
        case (int)SMsg.BROADCAST:
          {
            SMsgBroadcast sma = (SMsgBroadcast)param;
            switch (sma.Msg)
            {
              case (int)SMsgVSynth.PRESET_SELECT:
                {
                  // With PresetActive off, preset loads leave the state unchanged.
                  if (!PresetActive) break;
                  int preset = (int)sma.Value;
                  if (Presets != null && Presets.ContainsKey(preset))
                    if (_IsEnabled != Presets[preset])
                    {
                      // Example: preset 3 stores false while the symbol is enabled, so the state
                      // becomes false and Ret is set to 1.
                      SetProperty(SymbolLib.Resources.Strings.Enabled, Presets[preset], false);
                      // Reports that this symbol changed, only when the stored state differed.
                      sma.Ret = 1;
                    }
                }
                break;
              case (int)SMsgVSynth.PRESET_SAVE:
                {
                  int preset = (int)sma.Value;
                  // Presets is still null at the first save, so it must be created before the
                  // write.
                  SetValidPresets();
                  // Stores the current state under the new preset, overwriting any earlier entry.
                  Presets[preset] = _IsEnabled;
                  break;
                }
              case (int)SMsgVSynth.PRESET_INDEX:
                {
                  // Value1 and Value2 are passed in that order to Presets.Change; with no presets
                  // there is nothing to change.
                  SMsgTypeEx<int, int> smsg = (SMsgTypeEx<int, int>)sma.Value;
                  if (Presets == null)
                    break;
                  Presets.Change(smsg.Value1, smsg.Value2);
                  break;
                }
              case (int)SMsgVSynth.PRESET_MERGE:
                {
                  // The symbol's own entries are pruned against the preset collection carried in
                  // the broadcast.
                  VS.Presets presets = (VS.Presets)sma.Value;
                  if (Presets == null)
                    break;
                  //alle Presets entfernen, welche nicht vorhanden sind
                  Presets.RemoveAll(n => !presets.ExistPreset(n));
                  // An empty dictionary is set back to null.
                  if (Presets.Count == 0)
                    Presets = null;
                  break;
                }
            }
            break;
          }
        default:
          result = base.Msg(msg, param);
          break;
      }
      return result;
    }
    #endregion
  }
}
