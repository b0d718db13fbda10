/*
 * Implements a movable block made of a title bar text symbol stacked on a client frame, and
 * mirrors its selection and properties onto the symbol with the same name in a companion panel
 * group, reached through the nearest StructSymbolGroup ancestor. Create builds the two children
 * only when not streaming, but it hooks the title bar callback and restyles the title bar on both
 * paths. Mouse messages on the title bar handle click and shift-click selection and drag the whole
 * selection. The drag is clamped at the parent client area's left and top, and on mouse-up it is
 * recorded as one undo action. Msg handles resizing, selection and property-bag traffic, and
 * forwards property requests to the companion symbol. Selection is stored only as the title bar's
 * front color.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using SymbolLib;
using SymbolLib.Actions;
using SymbolLib.Resources;

using PropBag;

using VSynth.Sound;

namespace SymbolLib
{
   public class StructBaseSymbol : SSymbolGroup
    {
        /// <summary>
        /// Shared by all instances, so only one drag can be armed at a time. A mouse-down on a
        /// selected block sets it, mouse-up clears it, and MOUSE_MOVE moves symbols only while it
        /// is set.
        /// </summary>
        protected static bool _CanMove = false;

        /// <summary>
        /// These colors also act as the selection flag through IsSelect, so the two values must
        /// stay distinct or every block would read as selected.
        /// </summary>
        static Color ColorTitleBarSelect = Color.RoyalBlue;
        static Color ColorTitleBarNotSelect = Color.Silver;

        /// <summary>
        /// True only while the title bar shows ColorTitleBarSelect, which Select(true) sets; the
        /// Selected property reads this state.
        /// </summary>
        bool IsSelect { get { return TitleBar.PropFrontColor == ColorTitleBarSelect; } }

        #region Properties
        /// <summary>
        /// These members are lookups computed from the children or the parent chain, not stored
        /// data. Each returns null when a link is missing or the found symbol has a different type.
        /// </summary>
        [XmlIgnore]
        public SSymbolText TitleBar { get { return GetNameSymbol("TitleBar") as SSymbolText; } }
        [XmlIgnore]
        public SSymbolRectFrame Client { get { return GetNameSymbol("Client") as SSymbolRectFrame; } }
        [XmlIgnore]
        public StructSymbolGroup ParentStructSymbolGroup { get { return GetParentSymbolType<StructSymbolGroup>() as StructSymbolGroup; } }
        [XmlIgnore]
        public PanelSymbolGroup OtherPanelSymbolGroup { get { StructSymbolGroup parent = ParentStructSymbolGroup; if (null == parent) return null; return parent.OtherSymbolGroup; } }
        [XmlIgnore]
        public SSymbolGroup OtherPanelSymbolGroupSymbols { get { PanelSymbolGroup panel = OtherPanelSymbolGroup; if (null == panel) return null; return panel.Symbols; } }
        /// <summary>
        /// The companion is found by this block's own Name, so both symbols must share that name
        /// for mirroring to work.
        /// </summary>
        [XmlIgnore]
        public SSymbol OtherPanelSymbol { get { SSymbolGroup group = OtherPanelSymbolGroupSymbols; if (null == group) return null; return group.GetNameSymbol(Name); } }
        [XmlIgnore]
        public SoundModule SoundModule { get { PanelSymbolGroup parent = OtherPanelSymbolGroup; if (null == parent) return null; return parent.SoundModule; } }
        #endregion

        #region Constructors / Creates

        public StructBaseSymbol() : base() { }
        public override void Create(bool stream)
        {
            base.Create(stream);

            if (!stream)
            {
                SSymbolText title = new SSymbolText();
                AddSymbol(title, "TitleBar").Create(stream);
                // The title occupies 72x15 at the origin and the client 72x40 starting at y=15, so
                // a new block is 72x55 with the client directly below the title.
                title.ResizeTo(72, 15);
                title.MoveTo(0, 0);
                title.PropBackColor = Color.LightGray;
                title.PropFrontColor = ColorTitleBarNotSelect;
                title.PropTopLeftColor = Color.Black;
                title.PropBottomRightColor = Color.Black;
                title.ShowGradient = true;
                title.GradientMode = LinearGradientMode.Vertical;
                title.Font.Font = new Font("Arial", 11.0f, GraphicsUnit.Pixel);
                title.TextFormat.Trimming = StringTrimming.EllipsisCharacter;

                SSymbolRectFrame client = new SSymbolRectFrame();
                AddSymbol(client, "Client").Create(stream);
                client.PropBackColor = Color.LightGray;
                client.PropTopLeftColor = Color.Black;
                client.PropBottomRightColor = Color.Black;
                client.MoveTo(0, 15);
                client.ResizeTo(72, 40);
            }


            // This runs on both the fresh and the streamed path, so deserialized blocks also react
            // to the title bar and always start with the deselected color.
            TitleBar.OnMsgCallback += Msg_TitleBar;
            TitleBar.PropBackColor = Color.LightGray;
            TitleBar.PropFrontColor = ColorTitleBarNotSelect;
            TitleBar.PropTopLeftColor = Color.Black;
            TitleBar.PropBottomRightColor = Color.Black;
            TitleBar.ShowGradient = true;
            TitleBar.GradientMode = LinearGradientMode.Vertical;
        }

        #endregion

        /// <summary>
        /// This one is selection.
        /// </summary>
        public void SelectThis()
        {
            // Requires a companion panel group, because OtherPanelSymbolGroup is used without a
            // null check. Other selections are cleared first, so this block ends up as the only
            // selected one.
            OtherPanelSymbolGroup.Selected = false;
            SymbolManager.Selected = false;
            this.Selected = true;
        }

        #region Struct Base Symbol
        /// <summary>
        /// Always returns 0. MOUSE_DOWN arms a drag, MOUSE_MOVE applies it, and MOUSE_UP commits it
        /// as an undo step.
        /// </summary>
        int Msg_TitleBar(SSymbol symbol, int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.MOUSE_DOWN:
                    {
                        SMsgMouse msgMouse = (SMsgMouse)param;
                        // With the left button: shift on a selected block removes it, a plain
                        // click on an unselected block replaces the selection, and shift on an
                        // unselected block adds to it. A plain click on an already selected block
                        // keeps the multi-selection so the group can be dragged.
                        if (msgMouse.Button == MouseButtons.Left)
                        {
                            if (this.Selected)
                            {
                                if ((Control.ModifierKeys & Keys.Shift) != 0)
                                    this.Selected = false;
                            }
                            else
                            {
                                if ((Control.ModifierKeys & Keys.Shift) == 0)
                                {
                                    OtherPanelSymbolGroup.Selected = false;
                                    SymbolManager.Selected = false;
                                }
                                this.Selected = true;
                            }
                        }
                        // Any button arms the move if the block is still selected afterwards. The
                        // press point and this block's starting rectangle are saved for the move
                        // and undo steps.
                        if (this.Selected)
                        {
                            _CanMove = true;
                            SSymbolManager.MovePoint = msgMouse.RelativePoint;
                            SSymbolManager.StartMoveRect = GetRect;
                        }
                    }
                    break;
                case SMsg.MOUSE_MOVE:
                    {
                        SMsgMouse msgMouse = (SMsgMouse)param;
                        if (_CanMove && msgMouse.Button == MouseButtons.Left)
                        {
                            SMsgMouse msgM = (SMsgMouse)param;
                            int sub_x = msgM.RelativePoint.X - SSymbolManager.MovePoint.X;
                            int sub_y = msgM.RelativePoint.Y - SSymbolManager.MovePoint.Y;

                            // Check for limits
                            Rectangle rect = Parent.GetSelected().GetRect;
                            Rectangle clientRect = Parent.ClientRect;
                            // Only the left and top edges are clamped. Example: the selection is
                            // at X=5, the client area at X=0 and sub_x=-8, so 5-8=-3 is below 0;
                            // sub_x becomes -8+3=-5 and the selection lands exactly at X=0.
                            if (rect.X + sub_x < clientRect.X)
                                sub_x += clientRect.X - (rect.X + sub_x);
                            if (rect.Y + sub_y < clientRect.Y)
                                sub_y += clientRect.Y - (rect.Y + sub_y);

                            // Every selected symbol receives the same offset, so their arrangement
                            // relative to each other is kept. The scroller is then updated because
                            // nothing limits the right and bottom edges.
                            SSymbolList symbols = Parent.GetSelected();
                            foreach (SSymbol s in symbols)
                                s.Offset(sub_x, sub_y);
                            SymbolManager.UpdateScroller();
                        }
                    }
                    break;
                case SMsg.MOUSE_UP:
                    // The undo step records how far this block moved since mouse-down, from
                    // StartMoveRect, and applies that distance to the whole selection. It is added
                    // only after a mouse-down that armed the move.
                    if (_CanMove)
                        SymbolManager.ActionManager.Add(ActionMoveSymbol.Create(Parent.GetSelected(), this.Location.X - SSymbolManager.StartMoveRect.X, this.Location.Y - SSymbolManager.StartMoveRect.Y));
                    // Cleared on every mouse-up, including ones that did not commit a move.
                    _CanMove = false;
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Sets the title colors and repaints, mirrors the state onto the companion only while the
        /// companion is visible, and then refreshes the action status.
        /// </summary>
        void Select(bool select)
        {
            SSymbolText title = TitleBar;
		    if( select )
            {
                title.PropFrontColor = ColorTitleBarSelect;
			    title.PropFontColor  = Color.White;
            }
		    else
            {
                title.PropFrontColor = ColorTitleBarNotSelect;
                title.PropFontColor = Color.Black;
            }
            Invalidate();

            SSymbol other_symbol = OtherPanelSymbol;
            if (null != other_symbol && other_symbol.Visible)
                other_symbol.Selected = select;

            UpdateActionStatus();
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsgVSynth.GET_COPY_DATA_TYPE:
                    // Struct blocks answer copy data type 2 (struct symbol).
                    result = 2;
                    break;
                case SMsg.RESIZE:
                    {
                        Size size = (Size)param;
                        // Both children receive the new width. The title bar is passed a height of
                        // 0, while the client receives the full height.
                        TitleBar.Resize(size.Width, 0);
                        Client.Resize(size.Width, size.Height);
                    }
                    break;
                case SMsg.SELECT:
                    // The guards skip the repaint, the companion update and the action refresh
                    // when the state would not change.
                    if (!Selected)
                        Select(true);
                    break;
                case SMsg.DESELECT:
                    if (Selected)
                        Select(false);
                    break;
                case SMsg.ISSELECT:
                    result = IsSelect ? 1 : 0;
                    break;
                // Lock mode always deselects, without checking the current state.
                case SMsgVSynth.LOCKMODUS:
                    Select(false);
                    break;
                case SMsg.GET_PROPERTYBAG:
                    {
                        // The base fills the bag first. The header and a Name property taken from
                        // the title text are added next, and the companion then appends its own
                        // properties through GET_PROPERTIES_BAG.
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> msgProp = (SMsgType<ExpandablePropertyBag>)param;
                        msgProp.Value.HeaderText = TitleBar.Text;
                        msgProp.Value.DefaultProperty = Strings.Name;
                        PropBag.PropertySpec property = new PropBag.PropertySpec(Strings.Name, typeof(string), "Default", Strings.Name, TitleBar.Text);
                        msgProp.Value.Properties.Add(property);

                        SSymbol other_symbol = OtherPanelSymbol;
                        if( null != other_symbol )
                            other_symbol.Msg(SMsgVSynth.GET_PROPERTIES_BAG, msgProp.Value);
                    }
                    break;
                case SMsg.GET_PROPERTY:
                    {
                        base.Msg(msg, param);
                        SMsgProperty msgProp = (SMsgProperty)param;
                        // Name is answered from the title text, and the early break keeps the
                        // request from reaching the base's companion forwarding.
                        if (msgProp.Name == Strings.Name)
                        {
                            msgProp.Value = TitleBar.Text;
                            break;
                        }

                        SSymbol other_symbol = OtherPanelSymbol;
                        if (null != other_symbol)
                            other_symbol.Msg(msg, param);
                    }
                    break;
                case SMsg.SET_PROPERTY:
                    {
                        SMsgProperty msgProp = (SMsgProperty)param;
                        // Before the base handles the change, the message takes the companion
                        // manager's ActionManager, so undo steps for the change go there.
                        SSymbol other_symbol = OtherPanelSymbol;
                        if (null != other_symbol)
                        {
                            SSymbolManager manager = other_symbol.SymbolManager;
                            if (null != manager)
                                msgProp.ActionManager = manager.ActionManager;
                        }
                        base.Msg(msg, param);
                        // Setting Name only changes the title text; the message is then passed on
                        // so the companion applies the same property.
                        if (msgProp.Name == Strings.Name)
                            TitleBar.Text = (string)msgProp.Value;
                        other_symbol = OtherPanelSymbol;
                        if (null != other_symbol)
                            other_symbol.Msg(SMsg.SET_PROPERTY, msgProp);
                    }
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }

            return result;
        }

        public override string ToString()
        {
            // Puts the title text in front of the base description, for example "Title = Osc | "
            // followed by the base text.
            return "Title = " + TitleBar.Text + " | " + base.ToString();
        }
        #endregion
    }
}
