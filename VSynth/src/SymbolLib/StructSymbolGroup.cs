/*
 * A gray panel group with two child groups, Connections and Symbols, which are created in that
 * order when the group is new. Its message handler passes most messages to the base class. Select
 * and deselect also apply to every connection. Key presses move the selected symbols, and the
 * module reset and active-list messages go to the Symbols children as well. The sound module comes
 * from OtherSymbolGroup instead of being held here.
 */
using System;
using System.Collections.Generic;
using FileOperator = System.IO.File;
using PBag = PropBag.PropertyBag;
using System.Drawing;
using System.Xml.Serialization;

namespace SymbolLib
{
  public class StructSymbolGroup : PanelSymbolGroup
  {
    public const string sConnections = "Connections";

    [XmlIgnore]
    public override VSynth.Sound.SoundModule SoundModule
    {
      get { return OtherSymbolGroup.SoundModule; }
    }

    [XmlIgnore]
    public override SSymbolGroup Symbols
    {
      // Both child groups are found by name, so they are null until Create has added them.
      get { return GetNameSymbol(sSymbols) as SSymbolGroup; }
    }

    public SSymbolGroup Connections
    {
      get { return GetNameSymbol(sConnections) as SSymbolGroup; }
    }

    public StructSymbolGroup()
    {
    }

    public override void Create(bool stream)
    {
      base.Create(stream);
      if (stream == false)
      {
        BackColor.Color = Color.Gray;
        SSymbolGroup connections = new SSymbolGroup();
        connections.Create(false);
        AddSymbol(connections, sConnections);

        // Has to be last
        SSymbolGroup symbols = new SSymbolGroup();
        symbols.Create(stream);
        AddSymbol(symbols, sSymbols);
      }
    }

    public override int Msg(int msg, object param)
    {
      int retValue = 0;

      switch (msg)
      {
        case SMsg.HITTEST:
          // Hit testing uses DefaultMsg and skips the base class handling.
          retValue = DefaultMsg(msg, param);
          break;
        case SMsg.SELECT:
          retValue = base.Msg(msg, param);
          // A rectangle that spans the whole int range selects every connection in the group.
          Connections.List.SelectSymbols(Rectangle.FromLTRB(Int32.MinValue, Int32.MinValue, Int32.MaxValue, Int32.MaxValue), true);
          break;
        case SMsg.DESELECT:
          retValue = base.Msg(msg, param);
          // An empty rectangle with false deselects every connection.
          Connections.List.SelectSymbols(Rectangle.Empty, false);
          break;
        case SMsgVSynth.GET_COPY_DATA_TYPE:
          retValue = 2;
          break;
        case SMsg.USER_OPEN:
          retValue = base.Msg(msg, param);
          Tracker.Visible = true;
          break;
        case SMsg.KEY_DOWN:
          // Key presses are handled here only and are not passed to the base class, and the
          // message returns 0.
          KeyMoveSelected((SMsgKey)param);
          break;
        case SMsgVSynth.MODULES_SET_INACTIVE:
        case SMsgVSynth.MODULES_GET_ACTIVE_LIST:
          retValue = base.Msg(msg, param);
          // The module reset and active-list messages also go to the Symbols children.
          Symbols.List.Msg(msg, param);
          break;
        default:
          retValue = base.Msg(msg, param);
          break;
      }
      return retValue;
    }
  }
}
