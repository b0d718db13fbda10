/*
 * Implements a panel on/off switch as a group holding one SSymbolButtonOnOff named "Control".
 * Clicking it toggles the Enabled property of the paired StructOnOffSymbol through an action. When
 * the enabled state reaches this panel, by connection or by SET_PROPERTY, the button is checked to
 * match. The struct symbol is then given a lime or red lamp image. Unhandled messages go to the
 * base group and then to PanelWrapper, whose non-zero result wins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using BaseLib;
using Utilities;

using VSynth.Resources;

namespace SymbolLib
{
    [XmlInclude(typeof(SSymbolButtonImage))]
    [XmlInclude(typeof(SSymbolButtonOnOff))]
    public class PanelOnOffSymbol : SSymbolGroup
    {
        #region Handlers
        [XmlIgnore]
        public SSymbol Button { get { return GetNameSymbol("Control"); } }
        [XmlIgnore]
        public StructOnOffSymbol StructOnOffSymbol { get { return PanelWrapper.GetOtherStructSymbol(this) as StructOnOffSymbol; } }
        #endregion

        public PanelOnOffSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                AddSymbol(new SSymbolButtonOnOff(), "Control").Create(stream);
            }
            // The callback is attached for new and streamed symbols alike, so each Create call
            // adds one more subscription to MsgButton.
            Button.OnMsgCallback += MsgButton;
        }

        private void SetTextImage(bool on)
        {
            // Checks the button to match on, then gives the struct symbol a black-outlined lamp,
            // lime when on and red when off.
            Button.Msg(SMsg.CHECK, on);
            Image i = on ? GraphicPaint.CreatePaintLamp(8, Brushes.Lime, Pens.Black) : GraphicPaint.CreatePaintLamp(8, Brushes.Red, Pens.Black);
            StructOnOffSymbol.SetImageButton(i, false, false);
        }

        private int MsgButton(SSymbol symbol, int msg, object param)
        {
            switch (msg)
            {
                case SMsg.BUTTON:
                    StructOnOffSymbol c = StructOnOffSymbol;
                    // The Enabled toggle and the sound module's start/stop update are wrapped in
                    // one macro action, added to the action manager and then performed together.
                    BaseLib.Action a = MacroAction.CreateAction(new SymbolLib.Actions.ActionChangePropertySymbol(c, SymbolLib.Resources.Strings.Enabled, c.IsEnabled, !c.IsEnabled, null), PanelWrapper.GetSoundModule(this).UpdateStartStopAction());
                    SymbolManager.ActionManager.Add(a).Do();
                    PanelWrapper.SelectThis(this);
                    break;

                case SMsg.MOUSE_OVER_ENTER:
                    // Hovering makes this symbol the sound module's property symbol, and leaving
                    // clears it again.
                    PanelWrapper.GetSoundModule(this).SetPropertySymbol(this);
                    break;
                case SMsg.MOUSE_OVER_RELEASE:
                    VSynth.Sound.SoundModule.RemovePropertySymbol(false);
                    break;
            }
            return 0;
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS:
                    // Once panel and struct sides are connected, the lamp and check state are
                    // synced to the struct symbol's current Enabled value.
                    SetTextImage(StructOnOffSymbol.IsEnabled);
                    break;
                case SMsg.DEFAULT_SIZE:
                    // The current size is reported as the default, and returning 1 marks the
                    // message as handled.
                    SMsgSize e = (SMsgSize)param;
                    e.Size = Size;
                    ret = 1;
                    break;
                case SMsg.RESIZE:
                    Size z = (Size)param;
                    // Only the button is resized here; the base group does not receive RESIZE, and
                    // PanelWrapper is told afterwards.
                    Button.Resize(z.Width, z.Height, false);
                    PanelWrapper.Msg(this, msg, param);
                    break;
                case SMsg.CREATE_TRACKER:
                    ((SMsgType<SSymbol>)param).Value = new SSymbolTrackerResize(this);
                    break;
                case SMsgVSynth.GET_PROPERTIES_BAG:
                    PropBag.PropertyBag p = (PropBag.PropertyBag)param;
                    // Advertises a Graphic entry whose value is an expandable bag, which
                    // GET_PROPERTY below fills from the button.
                    p.Properties.Add(new PropBag.PropertySpec(VSynth.Resources.Strings.Graphic, typeof(ExpandablePropertyBag), VSynth.Resources.Strings.Panel));
                    break;
                case SMsg.GET_PROPERTYBAG:
                    SMsgType<ExpandablePropertyBag> k = (SMsgType<ExpandablePropertyBag>)param;
                    k.Value = ((SSymbol)PanelWrapper.GetOtherStructSymbol(this)).GetPropertyBag();
                    break;
                case SMsg.GET_PROPERTY:
                    SMsgProperty h = (SMsgProperty)param;
                    if (h.Name == VSynth.Resources.Strings.Graphic)
                    {
                        h.Value = Button.GetPropertyBag();
                    }
                    break;
                case SMsg.SET_PROPERTY:
                    SMsgProperty g = (SMsgProperty)param;
                    // Only Enabled changes are acted on; they refresh the lamp and redraw.
                    if (g.Name == SymbolLib.Resources.Strings.Enabled)
                    {
                        SetTextImage((bool)g.Value);
                        Invalidate();
                    }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    int i = PanelWrapper.Msg(this, msg, param);
                    if (i != 0)
                    {
                        ret = i;
                    }
                    break;
            }
            return ret;
        }
    }

}
