/*
 * Panel side of a switch: it owns one combo box child named "Control", fills it with the input
 * names of the paired StructSwitchSymbol and turns a pick into a property change of that switch.
 * Msg rebuilds the list on CONNECT_PANELSTRUCT_SYMBOLS and answers property-bag requests from the
 * structure symbol or, for the Graphic entry, from the combo box. Messages it does not handle go
 * to the base class and then to PanelWrapper. The combo box's own messages arrive through
 * MsgControl, which Create hooks up.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using BaseLib;

namespace SymbolLib
{
    /// <summary>
    /// Panel view of StructSwitchSymbol: a drop-down list of the switch inputs. The selected index
    /// (-1 for none) is the input the switch passes on; it is kept in the list control and saved
    /// with it.
    /// </summary>
    [XmlInclude(typeof(SSymbolComboBox))]
    [XmlInclude(typeof(SSymbolListBoxDefaultItem))]
    public class PanelSwitchSymbol : SSymbolGroup
    {
        #region Handlers
        /// <summary>
        /// Looked up by name on each access, so it works the same for a newly created symbol and
        /// for one loaded from a stream.
        /// </summary>
        [XmlIgnore]
        public SSymbolComboBox Control { get { return GetNameSymbol("Control") as SSymbolComboBox; } }
        /// <summary>
        /// Can be null when no switch is paired; UpdateList checks for that.
        /// </summary>
        [XmlIgnore]
        public StructSwitchSymbol StructSwitchSymbol { get { return PanelWrapper.GetOtherStructSymbol(this) as StructSwitchSymbol; } }
        #endregion

        public PanelSwitchSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // When loading from a stream the combo box comes from the saved data, so only a new
            // symbol creates it.
            if (!stream)
            {
                SSymbolComboBox comboBox = new SSymbolComboBox();
                AddSymbol(comboBox, "Control").Create(stream);
                comboBox.AutoSize = false;
            }
            // Hooked on both paths, because a combo box read from a stream arrives without a
            // handler.
            Control.OnMsgCallback += MsgControl;
        }

        public int GetSelectedIndex()
        {
            return Control.SelectedIndex;
        }

        public void SetSelectedIndex(int index, bool sendEvent)
        {
            Control.CheckSetSelectedIndex(index, sendEvent);
        }

        /// <summary>
        /// Fills the list with the inputs of the switch; the selection is kept while that input
        /// still exists, otherwise it becomes -1.
        /// </summary>
        public void UpdateList()
        {
            StructSwitchSymbol s = StructSwitchSymbol;
            if (s == null)
                return;
            SSymbolComboBox comboBox = Control;
            // Read before the items are replaced. Example: selection 3 with two inputs left
            // becomes -1, while selection 1 stays 1.
            int index = comboBox.SelectedIndex;
            comboBox.RemoveItem(null);
            List<SSymbol> items = new List<SSymbol>();
            foreach (string text in s.GetInputStrings(false))
            {
                SSymbolListBoxDefaultItem item = new SSymbolListBoxDefaultItem();
                item.Text = text;
                item.Create(false);
                items.Add(item);
            }
            comboBox.AddItems(items);
            // Passes false for sendEvent, so restoring the selection after the rebuild is not
            // treated like a pick by the user.
            comboBox.CheckSetSelectedIndex(index < items.Count ? index : -1, false);
            Invalidate();
        }

        private int MsgControl(SSymbol symbol, int msg, object param)
        {
            switch (msg)
            {
                case SMsg.SELECTED_INDEX_CHANGED:
                    // A pick in the list becomes an undoable change of the switch's selected input,
                    // followed by a restart of the sound.
                    SMsgTypeEx<int, int> change = (SMsgTypeEx<int, int>)param;
                    StructSwitchSymbol s = StructSwitchSymbol;
                    BaseLib.Action a = MacroAction.CreateAction(new SymbolLib.Actions.ActionChangePropertySymbol(s, StructSwitchSymbol.sSelectedInput,
                        VSynth.ComboBoxStringListConverter.AddCount(change.Value1, string.Empty),
                        VSynth.ComboBoxStringListConverter.AddCount(change.Value2, string.Empty), null),
                        PanelWrapper.GetSoundModule(this).UpdateStartStopAction());
                    // Add returns the action, so it is recorded with the action manager before Do
                    // runs it.
                    SymbolManager.ActionManager.Add(a).Do();
                    break;

                case SMsg.MOUSE_OVER_ENTER:
                    // While the mouse is over the list the property view shows this symbol, and
                    // leaving it removes that again.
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
                    // Rebuilt here because the paired switch and its input names are known only
                    // after the panel and structure symbols are connected.
                    UpdateList();
                    break;
                case SMsg.DEFAULT_SIZE:
                    SMsgSize e = (SMsgSize)param;
                    // The current size is reported as the default size, and 1 marks the message as
                    // handled.
                    e.Size = Size;
                    ret = 1;
                    break;
                case SMsg.RESIZE:
                    Size z = (Size)param;
                    // The combo box takes the new size first, then PanelWrapper gets the same
                    // message.
                    Control.Resize(z.Width, z.Height, false);
                    PanelWrapper.Msg(this, msg, param);
                    break;
                case SMsg.CREATE_TRACKER:
                    ((SMsgType<SSymbol>)param).Value = new SSymbolTrackerResize(this);
                    break;
                case SMsgVSynth.GET_PROPERTIES_BAG:
                    PropBag.PropertyBag p = (PropBag.PropertyBag)param;
                    // Adds the Graphic entry under the Panel category; its expandable value comes
                    // from the GET_PROPERTY case below.
                    p.Properties.Add(new PropBag.PropertySpec(VSynth.Resources.Strings.Graphic, typeof(ExpandablePropertyBag), VSynth.Resources.Strings.Panel));
                    break;
                case SMsg.GET_PROPERTYBAG:
                    SMsgType<ExpandablePropertyBag> k = (SMsgType<ExpandablePropertyBag>)param;
                    // The bag belongs to the structure symbol, so the property grid edits the
                    // switch itself and not this panel symbol.
                    k.Value = ((SSymbol)PanelWrapper.GetOtherStructSymbol(this)).GetPropertyBag();
                    break;
                case SMsg.GET_PROPERTY:
                    SMsgProperty h = (SMsgProperty)param;
                    if (h.Name == VSynth.Resources.Strings.Graphic)
                    {
                        h.Value = Control.GetPropertyBag();
                    }
                    break;
                case SMsg.SET_PROPERTY:
                    // The switch applies its own properties and sets the index here itself.
                    break;
                default:
                    // The base class answers first, and a nonzero result from PanelWrapper
                    // replaces its result.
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
