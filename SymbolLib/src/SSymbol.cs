/*
 * Defines the abstract base of a symbol tree in which most queries and changes are numbered
 * messages sent through the virtual Msg method. A message object carries the input and receives
 * the result. Helpers such as GetProperty, HitTest, Offset and Resize build that object, call Msg
 * and read back its fields. Derived symbols can override Msg to answer these messages. Symbols
 * find their manager by walking the Parent chain, and use it to invalidate screen areas and to
 * report user property changes to an action manager. After the base handling, every message is
 * also passed to the optional OnMsgCallback event, whose result becomes Msg's return value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using SymbolLib.Resources;
using SymbolLib.Actions;
using System.Drawing.Drawing2D;
using BaseLib;

namespace SymbolLib
{
    //------------------------------------------
    public abstract class SSymbol
    {
        /// <summary>
        /// When a handler is attached, its return value is what Msg returns to every helper below.
        /// </summary>
        public delegate int MsgCallback(SSymbol sender,int msg, object param);
        public event MsgCallback OnMsgCallback;

        public string Name;
        [XmlIgnore]
        public object Tag;
        /// <summary>
        /// Up-link used by SymbolManager, GetParentSymbolType and Index, and excluded from XML
        /// serialization. Null marks a top-level symbol, and Index dereferences it without a check.
        /// </summary>
        [XmlIgnore]
        public SSymbolGroup Parent;
        public bool Visible = true;

        public abstract void Paint(PaintArgs e);

        public abstract Rectangle GetRect { get; } // return  inclusive

        //------------------------------------------
        public T GetValue<T>(int msg)
        {
            // Msg fills an empty holder; if no handler sets Value, the caller receives default(T).
            SMsgType<T> t = new SMsgType<T>();
            Msg(msg, t);
            return t.Value;
        }

        public void SetValue<T>(int msg, T t)
        {
            // The value is passed to Msg as it is, not wrapped in a message object.
            Msg(msg, t);
        }

        //------------------------------------------
        public virtual void Create(bool stream)
        {
        }
        //------------------------------------------
        public override string ToString()
        {
            string Str = ((string.IsNullOrEmpty(Name)) ? "" : " Name=" + Name);
            return base.ToString() + Str + " " + GetRect.ToString();
        }
        //------------------------------------------
        public virtual int Msg(int msg, object param)
        {
            // The base class handles only these two messages itself; every message, handled or
            // not, then goes to the callback.
            switch (msg)
            {
                case SMsg.GET_PROPERTYBAG:
                    {
                        // The cast throws if param is not this exact message type.
                        SMsgType<ExpandablePropertyBag> mg = (SMsgType<ExpandablePropertyBag>)param;

                        if (mg.Value == null)
                        {
                            // A bag is created only when the caller supplied none, so a caller's
                            // existing bag is reused.
                            mg.Value = new ExpandablePropertyBag();
                        }
                        // The bag's get and set requests are routed back into GetProperty and
                        // SetProperty, so edits made through the bag follow the message path as
                        // user changes.
                        mg.Value.GetValue += new PropBag.PropertySpecEventHandler(GetProperties);
                        mg.Value.SetValue += new PropBag.PropertySpecEventHandler(SetProperties);
                        break;
                    }

                case SMsg.SET_PROPERTY:
                    {
                        SMsgProperty mg = (SMsgProperty)param;
                        // The old value is read through GET_PROPERTY before the change is
                        // recorded, so the action holds both the before and after values.
                        object oldVal = GetProperty(mg.Name);
                        if ((mg.User) && oldVal != mg.Value)
                        {
                            SSymbolManager sm = SymbolManager;
                            // An ActionManager carried in the message takes precedence over the
                            // one reached through the symbol manager.
                            ActionManager am = ((mg.ActionManager != null) ? mg.ActionManager : ((sm != null) ? sm.ActionManager : null));
                                            
                            // With no action manager, the change is still repainted but nothing is
                            // recorded.
                            if (am != null)
                                am.MsgPropertyChange(
                                    new ActionChangePropertySymbol(this, mg.Name, oldVal, mg.Value, true, null), 0);
                   
                            Invalidate();
                        }
                        break;
                    }
            }

            // The return value comes only from the callback, and is 0 when there is none,
            // regardless of what the switch did.
            return CallMsgCallback(msg, param);
        }

        protected int CallMsgCallback(int msg, object param)
        {
            // Helpers such as HitTest, DefaultSize and MinimumSize read a 0 here as "not handled".
            if (OnMsgCallback == null)
                return 0;
            return OnMsgCallback(this,msg, param);

        }

        public int MsgBroadcast(int msg, object value)
        {
            SMsgBroadcast smsg = new SMsgBroadcast(msg, value);
            Msg(SMsg.BROADCAST, smsg);
            return smsg.Ret;
        }

        public int MsgBroadcast<T>(int msg, ref T value)
        {
            // Both overloads wrap the real message inside a BROADCAST message; handlers report
            // back through Ret and, in the ref overload, through Value.
            SMsgBroadcast smsg = new SMsgBroadcast(msg, value);
            Msg(SMsg.BROADCAST, smsg);

            // The cast throws if a handler replaced Value with an object that is not a T.
            value = (T)smsg.Value;
            return smsg.Ret;
        }

        //----------------------------------
        public SSymbolManager SymbolManager
        {
            get
            {
                // The as cast yields null when neither this symbol nor any ancestor is a manager.
                return this.GetSymbolType<SSymbolManager>() as SSymbolManager;
            }
        }
        //------------------------------------------
        public SSymbol GetSymbolType<T>()
        {
            // The symbol itself must match T exactly, whereas ancestors in GetParentSymbolType
            // also match subclasses of T.
            if (GetType() == typeof(T))
            {
                return this;
            }
            return GetParentSymbolType<T>();
        }

        //------------------------------------------
        public SSymbolGroup GetParentSymbolType<T>()
        {

            // The walk returns the nearest matching ancestor, or null after passing the root.
            for (SSymbolGroup s = Parent; s != null; s = s.Parent)
            {
                Type t = s.GetType();
                if (t == typeof(T) || t.IsSubclassOf(typeof(T)))
                {
                    return s;
                }
            }
            return null;
        }
        //------------------------------------------
        public SSymbol GetSymbolBeforeTopSymbol(SSymbolGroup topSymbol)
        {
            // The walk starts with the symbol itself, so a direct child of topSymbol returns
            // itself. A null topSymbol returns the root. If topSymbol is not an ancestor, the walk
            // runs past the root and returns null.
            SSymbol s = this;
            do
            {
                if (s.Parent == topSymbol) return s;
                s = s.Parent;
            }
            while (s != null);
            return null;
        }

        //------------------------------------------
        public void Invalidate()
        {
            // A symbol outside any manager is not repainted.
            if (SymbolManager != null)
            {
                SymbolManager.InvalidateRect(GetRect, false);
            }

        }

        //------------------------------------------
        public SSymbol HitTest(Point point)
        {
            SMsgHitTest sMsgHitTest = new SMsgHitTest();
            sMsgHitTest.Point = point;
            // Hit testing relies on a handler both returning nonzero and filling Symbol.
            if (Msg(SMsg.HITTEST, sMsgHitTest) == 0) return null;
            return sMsgHitTest.Symbol  ;
        }


        //------------------------------------------
        public ExpandablePropertyBag GetPropertyBag()
        {
            // With the base handling, the result is a new bag wired to this symbol's GetProperty
            // and SetProperty.
            SMsgType<ExpandablePropertyBag> msgType = new SMsgType<ExpandablePropertyBag>();
            Msg(SMsg.GET_PROPERTYBAG, msgType);
            return msgType.Value;
        }

        //------------------------------------------
        public object GetProperty(string name)
        {
            SMsgProperty msgProperty = new SMsgProperty();
            msgProperty.Name = name;
            Msg(SMsg.GET_PROPERTY, msgProperty);
            return msgProperty.Value;
        }

        //------------------------------------------
        public void SetProperty(string name, object value,bool UserChange)
        {
            SMsgProperty msgProperty = new SMsgProperty();
            msgProperty.User = UserChange;
            msgProperty.Name = name;
            msgProperty.Value = value;
            // The internal message stores the value and records undo first, so SET_PROPERTY_FINISH
            // handlers already see the new value.
            Msg(SMsg.SET_PROPERTY, msgProperty);
            Msg(SMsg.SET_PROPERTY_FINISH, msgProperty);
        }

        protected void GetProperties(object sender, PropBag.PropertySpecEventArgs e)
        {
            e.Value = GetProperty(e.Property.Name);
        }

        protected void SetProperties(object sender, PropBag.PropertySpecEventArgs e)
        {
            // Edits arriving from the property bag always count as user changes, so they are
            // recorded.
            SetProperty(e.Property.Name, e.Value, true);
        }

        public void UpdateActionStatus()
        {
            SSymbolManager sm = SymbolManager;
            // Without a manager or action manager, the request is silently ignored.
            if (sm == null) return;
            if (sm.ActionManager != null)
            {
                sm.ActionManager.MsgChangeStatus(this, ActionManager.ActionType.WHOLE);
            }
        }

        public BaseLib.Action GetAction(int msg)
        {
            return GetAction(msg, null);
        }

        public BaseLib.Action GetAction(int msg, object param)
        {
            // The user message and its parameter are wrapped, and the result is null unless a
            // handler supplies an Action.
            SMsgActionUser sMsgActionUser = new SMsgActionUser();
            sMsgActionUser.Msg = msg;
            sMsgActionUser.Param = param;
            Msg(SMsg.ACTION_USER, sMsgActionUser);

            return sMsgActionUser.Action;
        }

        //------------------------------------------
        [XmlIgnore]
        public int Index { get { return Parent.List.IndexOf(this); } }

        //------------------------------------------
        [XmlIgnore]
        public bool IsMouseOver
        {

            get
            {
                SSymbolManager sm = this.SymbolManager;
                if (sm == null)
                {
                    return false;
                }
                // This is a reference comparison against the manager's current hover symbol.
                return (sm.MouseOverSymbol == this);
            }
        }

        public Image GetImage(Color backgroundColor)
        {
            // GetRect is inclusive, so one is added to get the pixel size: a rect at X 10 with
            // Width 20 spans x 10..30, which needs a bitmap 21 wide.
            Rectangle rect = GetRect;
            rect.Width += 1;
            rect.Height += 1;

            //Translate from Image
            Image img = new Bitmap(rect.Width, rect.Height);
            using ( Graphics g = Graphics.FromImage(img))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                using (Matrix m = new Matrix())
                {
                    // The translation maps the symbol's top-left corner to bitmap pixel (0,0), so
                    // Paint can draw in its usual coordinates.
                    m.Translate(-rect.X, -rect.Y, MatrixOrder.Append);
                    g.Transform = m;
                }

                // Color.Empty leaves the new bitmap's default transparent pixels untouched.
                if (backgroundColor != Color.Empty)
                {
                    using (SolidBrush back = new SolidBrush(backgroundColor))
                    {
                        g.FillRectangle(back, rect);
                    }
                }
                // The paint device is null because the drawing goes to the bitmap rather than to a
                // panel.
                using (PaintArgs e = new PaintArgs(g, rect, null))
                {
                    Paint(e);
                }
            }
            return img;
        }


        //------------------------------------------
        [XmlIgnore]
        public Point Location
        {
            get { return GetRect.Location; }
            // The setter repaints only when the symbol is attached to a manager.
            set { MoveTo(value.X, value.Y, SymbolManager != null); }
        }

        public void MoveTo(int x, int y, bool repaint = true)
        {
            Rectangle r = GetRect;
            // The absolute target is turned into a delta: with GetRect at (10,20), MoveTo(15,20)
            // calls Offset(5,0).
            Offset(x - r.Left, y - r.Top, repaint);
        }

        //------------------------------------------
        public void Offset(int dx, int dy, bool repaint = true)
        {
            // A zero delta sends no MOVETO and triggers no repaint.
            if (dx != 0 || dy != 0)
            {
                Rectangle r = new Rectangle();
                if (repaint)
                {
                    r = GetRect;
                }
                // The MOVETO message carries the delta in a Point, not a destination.
                Msg(SMsg.MOVETO, new Point(dx, dy));
                if (repaint)
                {
                    // The union covers both the vacated area and the new area, so both are
                    // repainted in one call.
                    r = Rectangle.Union(r, GetRect);
                    SSymbolManager sb = SymbolManager;
                    if (sb != null)
                    {
                        sb.InvalidateRect(r, false);
                    }
                }
            }
        }

        /// <summary>
        /// As with Location, the Size setter repaints only when the symbol is attached to a
        /// manager.
        /// </summary>
        [XmlIgnore]
        public Size Size
        {
            //------------------------------------------
            get { return GetRect.Size; }
            
            //------------------------------------------
            set { ResizeTo(value.Width, value.Height, SymbolManager != null); }
        }

        //------------------------------------------
        [XmlIgnore]
        public Size DefaultSize
        {
            get
            {
                SMsgSize msgSize = new SMsgSize();
                // An unhandled request yields Size.Empty, not a default size.
                if (Msg(SMsg.DEFAULT_SIZE, msgSize) == 0) return Size.Empty;
                return msgSize.Size;
            }
        }

        //------------------------------------------
        public Rectangle ClientRect
        {
            get
            {
                SMsgRect msgRel = new SMsgRect();
                // The return value of Msg is ignored here, unlike in DefaultSize.
                Msg(SMsg.CLIENT_RECT, msgRel);
                return msgRel.Rectangle;
            }
        }

        public Point GetRelativePoint()
        {
            Rectangle thisRect = GetRect;
            // A top-level symbol's relative position is its absolute location.
            if (Parent == null) return thisRect.Location;
            Rectangle parentRect = Parent.GetRect;
            return new Point(thisRect.Left - parentRect.Left, thisRect.Top - parentRect.Top);
        }

        public Rectangle GetRelativeRect()
        {
            return new Rectangle(GetRelativePoint(), Size);
        }

        //------------------------------------------
        public Size MinimumSize
        {
            get
            {
                SMsgSize msgSize = new SMsgSize();
                if (Msg(SMsg.MINIMUM_SIZE, msgSize) == 0) return Size.Empty;
                return msgSize.Size;
            }
        }

        //------------------------------------------
        public void ResizeTo(int w, int h, bool repaint = true)
        {
            Rectangle r = GetRect;
            // The target size is turned into a delta: a width of 50 resized to 80 calls Resize(30,
            // ...).
            Resize(w - r.Width, h - r.Height, repaint);
        }

        //------------------------------------------
        public void Resize(int dw, int dh, bool repaint = true)
        {
            Rectangle r = new Rectangle();
            if (repaint)
            {
                r = GetRect;
            }
            // Unlike Offset, a zero delta still sends RESIZE and repaints.
            Msg(SMsg.RESIZE, new Size(dw, dh));
            if (repaint)
            {
                r = Rectangle.Union(r, GetRect);
                SSymbolManager sb = SymbolManager;
                if (sb != null)
                {
                    sb.InvalidateRect(r, false);
                }
            }
        }

        //------------------------------------------
        public void Align()
        {
            // With no argument, the NewSymbol alignment type is used.
            Align(SMsgAlign.ETyp.NewSymbol);
        }
        public void Align(SMsgAlign.ETyp t)
        {
            SMsgAlign msgAdd = new SMsgAlign();
            msgAdd.Type = t;
            Msg(SMsg.ALIGN, msgAdd);
        }

        [XmlIgnore]
        public bool Enabled
        {
            get
            {
                // A return of 0 means enabled, the opposite of Selected: with no handler and no
                // callback, a symbol reads as enabled and not selected.
                return (Msg(SMsg.ISENABLE, null) == 0);
            }
            set
            {
                Msg((value) ? SMsg.ENABLE : SMsg.DISABLE, null);
            }

        }

        [XmlIgnore]
        public bool Selected
        {
            get
            {
                return (Msg(SMsg.ISSELECT, null) != 0);
            }
            set
            {
                Msg((value) ? SMsg.SELECT : SMsg.DESELECT, null);
            }
        }

        public SSymbol CreateTracker()
        {
            SMsgType<SSymbol> msg = new SMsgType<SSymbol>();
            // The result is null unless a handler supplies a tracker symbol.
            Msg(SMsg.CREATE_TRACKER, msg);
            return msg.Value;
        }
    }
}
