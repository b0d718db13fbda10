/*
 * Implements the panel-side view of a macro as a rectangular group holding a child group named
 * "Client", which carries the contents and the back colour. It pairs with a StructMacroSymbol of
 * the same Name, found in the struct group linked from the enclosing PanelSymbolGroup. Removal,
 * the property bag and double-click opening are all forwarded to that partner. Selection, moving
 * and resizing also reach PanelWrapper, and painting is clipped to the symbol's own rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;


using BaseLib;
using SymbolLib.Actions;
using SymbolLib.Resources;

using Utilities;

namespace SymbolLib
{
    public class PanelMacroSymbol : SSymbolGroupRect
    {
        #region Handlers
        /// <summary>
        /// Looked up by name on every access, so it only resolves once Create has added the child
        /// or streaming has restored it.
        /// </summary>
        [XmlIgnore] public PanelMacroSymbolGroup Client { get { return GetNameSymbol("Client") as PanelMacroSymbolGroup; } }
        [XmlIgnore] public PanelSymbolGroup ParentPanelSymbolGroup { get { return GetParentSymbolType<PanelSymbolGroup>() as PanelSymbolGroup; } }
        [XmlIgnore] public PanelMacroSymbolGroup ClientSymbolGroup { get { return Client; } }
        [XmlIgnore] public SSymbolGroup Tracker { get { return ParentPanelSymbolGroup.Tracker; } }
        [XmlIgnore] public StructSymbolGroup OtherStructSymbolGroup { get { return ParentPanelSymbolGroup.OtherSymbolGroup as StructSymbolGroup; } }
        /// <summary>
        /// The lookup matches on this symbol's Name, so the struct-side macro must carry the same
        /// name to be found.
        /// </summary>
        [XmlIgnore] public StructMacroSymbol OtherStructMacroSymbol { get { return OtherStructSymbolGroup.Symbols.GetNameSymbol(Name) as StructMacroSymbol; } }
        #endregion

        public PanelMacroSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                // Only a new symbol builds its Client child and takes a default 150 by 100 size;
                // streamed symbols keep what was read.
                AddSymbol(new PanelMacroSymbolGroup(), "Client").Create(stream);
                ResizeTo(150, 100, false);
            }
        }

        public override void Paint(PaintArgs e)
        {
            // The caller's clip is saved and restored around painting, so children are cut off at
            // GetRect without changing the clip for symbols painted later.
            Region r = e.Graphics.Clip;
            using (Region cr = r.Clone())
            {
                cr.Intersect(GetRect);
                e.Graphics.Clip = cr;
                base.Paint(e);
                e.Graphics.Clip = r;
            }
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.HITTEST:
                    SMsgHitTest m = (SMsgHitTest)param;
                    // A point outside the rectangle is not claimed, and ret stays 0 so the hit
                    // test can go on elsewhere.
                    if (!Rect.Contains(m.Point))
                    {
                        break;
                    }
                    // Children get the first chance at the hit; only when none claims it does the
                    // macro itself become the hit symbol.
                    ret = DefaultMsg(msg, param);
                    if (ret != 0)
                    {
                        break;
                    }
                    m.Symbol = this;
                    ret = 1;
                    break;
                case SMsg.USER_OPEN:
                    ClientSymbolGroup.List.Msg(SMsg.USER_OPEN, null);
                    if (Client.SymbolTracker != null)
                    {
                        // The Client tracker is made visible only while the sound module is not
                        // locked.
                        Client.SymbolTracker.Visible = !Client.SoundModule.Locked;
                    }
                    break;
                case SMsg.REMOVE_SYMBOL:
                    if (OtherStructMacroSymbol != null)
                    {
                        ((SSymbol)OtherStructMacroSymbol).Msg(SMsg.REMOVE_SYMBOL, null);
                    }
                    break;
                case SMsg.MOUSE_DOWN:
                case SMsg.ISSELECT:
                case SMsg.SELECT:
                case SMsg.DESELECT:
                case SMsgVSynth.GET_COPY_DATA_TYPE:
                    // These messages skip the base group and are answered by PanelWrapper alone.
                    ret = PanelWrapper.Msg(this, msg, param);
                    break;
                case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS:
                    // The struct partner arrives as param, and its client group is passed to this
                    // Client so the contents of both sides can be connected.
                    StructMacroSymbol s = (StructMacroSymbol)param;
                    ((SSymbol)ClientSymbolGroup).Msg(SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS, s.ClientSymbolGroup);
                    break;
                case SMsg.TRACKER_MSG:
                    SMsgSymbol f = (SMsgSymbol)param;
                    if (f.Msg == SMsg.MOUSE_DBL_CLICK)
                    {
                        // A double click reported through the tracker opens the macro form of the
                        // struct-side partner.
                        OtherStructMacroSymbol.OpenMacroForm();
                    }
                    break;
                case SMsgVSynth.LOCKMODUS:
                    if (Client.SymbolTracker != null)
                    {
                        Client.SymbolTracker.Visible = !(bool)param;
                    }
                    ((SSymbol)Client).Msg(msg, param);
                    break;
                case SMsg.MOVETO:
                    {
                        base.Msg(msg, param);
                        PanelWrapper.Msg(this, msg, param);
                    }
                    break;
                case SMsg.RESIZE:
                    {
                        // Client is resized as well, so the contents follow the outer rectangle
                        // before PanelWrapper is told.
                        base.Msg(msg, param);
                        ((SSymbol)Client).Msg(msg, param);
                        PanelWrapper.Msg(this, msg, param);
                    }
                    break;
                case SMsg.GET_PROPERTYBAG:
                    {
                        // The bag handed back belongs to the struct partner, not to this symbol.
                        SMsgType<ExpandablePropertyBag> p = (SMsgType<ExpandablePropertyBag>)param;
                        p.Value = ((SSymbol)OtherStructMacroSymbol).GetPropertyBag();
                    }
                    break;
                case SMsg.GET_PROPERTY:
                    {
                        ret = base.Msg(msg, param);
                        SMsgProperty p = (SMsgProperty)param;
                        // BackColor is answered from Client's MacroBackColor, overriding what the
                        // base returned.
                        if (p.Name == Resources.Strings.BackColor)
                        {
                            p.Value = ClientSymbolGroup.MacroBackColor.Color;
                        }
                    }
                    break;
                case SMsgVSynth.GET_PROPERTIES_BAG:
                    ret = base.Msg(msg, param);
                    PropBag.PropertyBag bag = (PropBag.PropertyBag)param;
                    // Lists BackColor under the Panel category, with the current Client colour as
                    // its value.
                    bag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.BackColor, typeof(Color), VSynth.Resources.Strings.Panel, "Change Background Color", ClientSymbolGroup.MacroBackColor.Color));
                    break;
                case SMsg.SET_PROPERTY:
                    {
                        ret = base.Msg(msg, param);
                        SMsgProperty p = (SMsgProperty)param;
                        GetProperty(p.Name);
                        if (p.Name == Resources.Strings.BackColor)
                        {
                            // The new colour is stored on Client and the symbol is redrawn.
                            ClientSymbolGroup.MacroBackColor.Color = (Color)p.Value;
                            Invalidate();
                        }
                    }
                    break;
                case SMsg.CREATE_TRACKER:
                    ((SMsgType<SSymbol>)param).Value = new SSymbolTrackerResize(this);
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
