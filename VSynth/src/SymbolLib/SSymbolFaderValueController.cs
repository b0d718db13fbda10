/*
 * Builds a composite panel control from two named child symbols: a "Fader", created as a knob, and
 * a "Value" text label beneath it. Create lays out the children only when stream is false, but in
 * both cases it hooks ChildMessage to them. ChildMessage passes only hover and selection messages
 * up to this group. Msg fans SET_VALUE out to both children. It also publishes a property bag with
 * a fader-type selector, the two child bags and a designer entry. When either of those is set, the
 * fader or the whole child list is replaced. The current range is read with GET_VALUE first and
 * handed back with SET_VALUE afterwards.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using PropBag;
using VSynth;
using VSynth.Resources;
using VSynth.Symbols.Designer;
using Utilities;

// ReSharper disable once CheckNamespace
namespace SymbolLib
{
    public class SSymbolFaderValueController : SSymbolGroup
    {
        /// <summary>
        /// Children are found by the name they were added under. The setter replaces the child
        /// stored as "Fader", or adds it if none exists.
        /// </summary>
        private SSymbol Fader
        {
            get { return GetNameSymbol("Fader"); }
            set { ReplaceOrAddSymbol(value, "Fader"); }
        }

        public SSymbol Value
        {
            get { return GetNameSymbol("Value"); }
        }

        public SSymbolFaderValueController()
        {
        }

        public override void Create(bool stream)
        {
            // The base group is created before children are added. When stream is true, no
            // children are built here, so Fader and Value must already be present in the group.
            base.Create(stream);

            if (!stream)
            {
                var value = new SSymbolTextController();
                AddSymbol(value, "Value").Create(stream);
                value.TextAlign = ContentAlignment.MiddleCenter;
                value.TextFormat.FormatFlags = StringFormatFlags.NoWrap;
                value.Font.Font = new Font("Arial", 9, GraphicsUnit.Pixel);
                value.Text = "100%";
                value.ThickOutline = 0;
                // The 40x13 label sits at y=32, directly under the 32x32 knob. The knob's x of 4
                // centres it over the label: (40 - 32) / 2 = 4.
                value.ResizeTo(40, 13, false);
                value.MoveTo(0, 32, false);

                var fader = new SSymbolKnobController();
                AddSymbol(fader, "Fader").Create(stream);
                fader.ResizeTo(32, 32, false);
                fader.MoveTo(4, 0, false);
            }
            // Subscribing outside the stream check means children in both paths report back to
            // this group.
            Fader.OnMsgCallback += ChildMessage;
            Value.OnMsgCallback += ChildMessage;
        }

        /// <summary>
        /// Only messages SMsg.MOUSE_OVER_ENTER, SMsg.MOUSE_OVER_RELEASE, SMsg.SELECT and
        /// SMsg.DESELECT are passed up. Every other child message is dropped and answered with 0.
        /// </summary>
        protected int ChildMessage(SSymbol sender, int msg, object param)
        {
            switch (msg)
            {
                case SMsg.MOUSE_OVER_ENTER:
                case SMsg.MOUSE_OVER_RELEASE:
                case SMsg.SELECT:
                case SMsg.DESELECT:
                    CallMsgCallback(msg, param);
                    break;
            }
            return 0;
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.CREATE_TRACKER:
                    ((SMsgType<SSymbol>) param).Value = new SSymbolTrackerMove((SSymbol) Parent);
                    break;

                case SMsg.SET_VALUE:
                    // Both children receive the same parameter, and the base class never sees
                    // SET_VALUE.
                    Fader.Msg(msg, param);
                    Value.Msg(msg, param);
                    break;

                // Base properties are listed first. The four entries added here are resolved by
                // name in message SMsg.GET_PROPERTY.
                case SMsg.GET_PROPERTYBAG:
                    base.Msg(msg, param);
                    var msgGetProperties = (SMsgType<ExpandablePropertyBag>)param;
                    msgGetProperties.Value.Properties.Add(
                        new PropertySpec(Strings.Control, typeof (SymbolDesignValues), Strings.Panel,
                            "Select Fader Type",
                            null, typeof (SymbolDesignEditor)));
                    msgGetProperties.Value.Properties.Add(new PropertySpec("Fader", typeof (ExpandablePropertyBag),
                        Strings.Panel));
                    msgGetProperties.Value.Properties.Add(new PropertySpec("Value", typeof (ExpandablePropertyBag),
                        Strings.Panel));

                    // The designer entry is shown as text through PropToStringHelper and edited
                    // with UIDesignerEditor.
                    msgGetProperties.Value.Properties.Add(new PropertySpec("Show Designer",
                        typeof(PropToStringHelper<SSymbol>), "", "Select velocity for each Note", null,
                        typeof(UIDesignerEditor)));

                    break;

                case SMsg.GET_PROPERTY:
                    // The base class gets GET_PROPERTY first. The names below then overwrite
                    // gp.Value only for the four entries added in GET_PROPERTYBAG.
                    base.Msg(msg, param);
                    var gp = (SMsgProperty) param;
                    if (gp.Name == Strings.Control)
                    {
                        // The selector starts from the current Fader and offers three replacement
                        // types: track bar, text and knob.
                        var symbolDesignValues = new SymbolDesignValues(Fader,
                            new SymbolDesignItemType<SSymbolTrackBarController>("TrackBar"),
                            new SymbolDesignItemType<SSymbolTextController>("Text"),
                            new SymbolDesignItemType<SSymbolKnobController>("Knob")
                            );
                        gp.Value = symbolDesignValues;
                    }
                    else if (gp.Name == "Fader")
                    {
                        gp.Value = Fader.GetPropertyBag();
                    }
                    else if (gp.Name == "Value")
                    {
                        gp.Value = Value.GetPropertyBag();
                    }
                    else if (gp.Name == "Show Designer")
                    {
                        // Serialize as Xml
                        var designerValueString = new PropToStringHelper<SSymbol>
                        {
                            Object = DeepCopy.CopyAsXml<SSymbol>(Global.gXmlSerializerSymbols, this)
                        };
                        // The designer receives an XML deep copy of this group, so edits do not
                        // touch the live symbol until they are set back. The enclosing panel
                        // group's back colour goes along as the extra object.
                        var designParameter = new SymbolDesignerUserControl.DesignParameter();
                        var panelSymbolGroup = PanelWrapper.GetParentPanelSymbolGroup(this);
                        designParameter.BackColor = panelSymbolGroup.BackColor.Color;
                        designerValueString.ExtraObject = designParameter;
                        gp.Value = designerValueString;
                    }
                    break;

                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    var sp = (SMsgProperty) param;
                    if (sp.Name == Strings.Control)
                    {
                        var pb = sp.Value as SymbolDesignValues;
                        // Selection is cleared before the swap and set again after it, so the
                        // selected state applies to the children in place afterwards.
                        Selected = false;

                        // The range read with SMsg.GET_VALUE is handed to the replacement through
                        // SMsg.SET_VALUE, so it keeps the old fader's values.
                        var fader = Fader;
                        // Save values
                        var valRange = fader.GetValue<ValueMinMaxRange>(SMsg.GET_VALUE);
                        // Remove Callback before reset!
                        fader.OnMsgCallback -= ChildMessage;
                        // SET_VALUE with null is sent to the old fader after ChildMessage has been
                        // unhooked, so anything it raises during the reset is not passed up.
                        fader.Msg(SMsg.SET_VALUE, null);

                        var newFader = pb.SelectedSymbol;
                        newFader.OnMsgCallback += ChildMessage;
                        // The new fader is hooked before it replaces the old one under the name
                        // "Fader".
                        Fader = newFader;
                        // Set back values
                        newFader.Msg(SMsg.SET_VALUE, valRange);
                        // Sync Location
                        newFader.Location = fader.Location;

                        Selected = true;
                    }
                    else if (sp.Name == "Show Designer")
                    {
                        Selected = false;
                        var fader = Fader;
                        // Save values
                        var valRange = fader.GetValue<ValueMinMaxRange>(SMsg.GET_VALUE);

                        var designerValue = (PropToStringHelper<SSymbol>) sp.Value;
                        var loc = Location;
                        var sg = (SSymbolGroup) designerValue.Object;
                        // The child list is taken from the edited copy. Each child is reparented
                        // to this group and hooked to ChildMessage. Location is read before the
                        // swap and assigned afterwards, so the group keeps its pre-swap position.
                        List = sg.List;
                        foreach (var symbol in List)
                        {
                            symbol.Parent = this;
                            symbol.OnMsgCallback += ChildMessage;
                        }
                        Location = loc;

                        // Sent to the group, SMsg.SET_VALUE reaches both new children and restores
                        // the range saved before the swap.
                        Msg(SMsg.SET_VALUE, valRange);
                        Selected = true;
                    }
                    break;


                default:
                    // Every other message is left to the base class, and its result is returned.
                    // The handled cases above return 0.
                    ret = base.Msg(msg, param);
                    break;
            }

            return ret;
        }
    }
}
