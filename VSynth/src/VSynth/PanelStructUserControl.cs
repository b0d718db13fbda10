/*
 * Hosts two editing views of one sound, a panel view and a struct view, stacked in a split
 * container. Create binds them to a PanelSymbolGroup and a StructSymbolGroup and gives both views
 * the panel group's action manager, so undo and redo span both views; Close undoes that binding.
 * The nested SetPanelStructActionFromItems takes menu and toolbar messages, tracks which view was
 * entered last, and sends each command to that view or to both. Paste and drag-and-drop both end
 * in InsertSymbols, which records the whole insert as one undoable macro. Create must run before
 * commands, paste or drops, because those paths read the group fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PRectangle = System.Drawing.Rectangle;
using System.Xml.Serialization;
using XmlClasses;
using System.Drawing;
using Utilities;
using SymbolLib;
using SymbolLib.Actions;
using System.Drawing.Imaging;
using BaseLib;
using Events;
using VSynth.Sound;
using SymbolLib.Resources;

namespace VSynth {
    public partial class PanelStructUserControl : UserControl {
        /// <summary>
        /// Message identifiers that SetState compares against and that are sent to symbols through
        /// Msg and GetAction, so they have to agree with the values used by the senders and the
        /// symbols.
        /// </summary>
        const int MsgSelectAll = 268;
        const int MsgFillContextMenu = 272;
        const int MsgSave = 289;
        const int MsgSaveAs = 290;
        const int MsgUndo = 292;
        const int MsgRedo = 293;
        const int MsgCut = 294;
        const int MsgCopy = 295;
        const int MsgPaste = 296;
        const int MsgDelete = 297;
        const int MsgActionSymbol = 298;
        const int MsgAlignLeft = 304;
        const int MsgAlignRight = 305;
        const int MsgAlignTop = 306;
        const int MsgAlignBottom = 307;
        const int MsgBringToTop = 308;
        const int MsgBringToBottom = 309;
        const int MsgLockEditMode = 310;
        const int MsgUnloadImages = 321;
        const int MsgSplitPanel = 1041;
        const int MsgGetSymbolType = 1073;
        const int MsgIsUniqueSoundSymbol = 1076;
        /// <summary>
        /// Bit flags tested with a bitwise AND against the result of MsgGetSymbolType when
        /// InsertSymbols sorts pasted symbols into lists.
        /// </summary>
        const int SymbolTypePanel = 1;
        const int SymbolTypeStructConnection = 4;

        /// <summary>
        /// Receives GUI commands for this control; the constructor turns on rubber-band selection
        /// in both views and hooks their Enter events, so the focused view follows the user.
        /// </summary>
        public class SetPanelStructActionFromItems : ActionReceiverFromGUI {
            PanelStructUserControl PanelStructUserControl;
            /// <summary>
            /// The view that was entered last, starting as the panel view; properties, undo and
            /// redo, zoom, alignment and z-order all act on it.
            /// </summary>
            SymbolControlManager SymbolPanelFocus;
            public SetPanelStructActionFromItems(PanelStructUserControl parent) {
                PanelStructUserControl = parent;
                SymbolPanelFocus = PanelStructUserControl.PanelPanel;
                PanelStructUserControl.PanelPanel.EnableRubberBand = true;
                PanelStructUserControl.PanelPanel.Enter += new EventHandler(PanelPanel_Enter);
                PanelStructUserControl.StructPanel.EnableRubberBand = true;
                PanelStructUserControl.StructPanel.Enter += new EventHandler(PanelStruct_Enter);
            }
            /// <summary>
            /// Enables menu items from the focused view's selection count: with two of five symbols
            /// selected, alignment and bring-to-top/bottom are enabled; with one selected,
            /// alignment is disabled. With nothing selected, the manager's own property bag is
            /// shown and both views take their group's back color.
            /// </summary>
            public override void UpdateStates() {
                ActionGUIWrapper.Enable_LockEditMode(true);
                ActionGUIWrapper.Enable_Save(true);

                SSymbolList symbols = SymbolPanelFocus.SymbolManager.GetSymbols();
                // A null symbol list counts as zero selected, and the symbols.Count checks further
                // down run only when selectedCount is above zero, so they never see a null list.
                SSymbolList selected = symbols != null ? symbols.Selected : null;
                int selectedCount = selected != null ? selected.Count : 0;

                if (selectedCount == 0) {
                    if(PanelStructUserControl.PanelSymbolGroup != null && PanelStructUserControl.StructSymbolGroup != null) {
                        PanelStructUserControl.PanelPanel.BackColor = PanelStructUserControl.PanelSymbolGroup.BackColor.Color;
                        PanelStructUserControl.StructPanel.BackColor = PanelStructUserControl.StructSymbolGroup.BackColor.Color;
                    }
                    Program.MainForm.SetProperty(SymbolPanelFocus.SymbolManager.GetPropertyBag());
                } else {
                    Program.MainForm.SetProperties(selected.GetProperties());
                }
                // After Create, both views share the panel group's action manager, so the undo and
                // redo lists are the same whichever view has focus.
                if (SymbolPanelFocus.SymbolManager.ActionManager != null) {
                    ActionGUIWrapper.Set_Undo(SymbolPanelFocus.SymbolManager.ActionManager.UndoVector);
                    ActionGUIWrapper.Set_Redo(SymbolPanelFocus.SymbolManager.ActionManager.RedoVector);
                } else {
                    ActionGUIWrapper.Set_Undo(null);
                    ActionGUIWrapper.Set_Redo(null);
                }
                ActionGUIWrapper.Enable_Cut(selectedCount > 0);
                ActionGUIWrapper.Enable_Copy(selectedCount > 0);
                ActionGUIWrapper.Enable_Paste(Utilities.Clipboard.ContainsSymbols());
                ActionGUIWrapper.Enable_Delete(selectedCount > 0);
                ActionGUIWrapper.Enable_SelectAll(true);
                ActionGUIWrapper.Enable_AlignLeft(selectedCount > 1);
                ActionGUIWrapper.Enable_AlignRight(selectedCount > 1);
                ActionGUIWrapper.Enable_AlignTop(selectedCount > 1);
                ActionGUIWrapper.Enable_AlignBottom(selectedCount > 1);
                ActionGUIWrapper.Enable_BringToTop(selectedCount > 0 && symbols.Count > 1);
                ActionGUIWrapper.Enable_BringToBottom(selectedCount > 0 && symbols.Count > 1);
                ActionGUIWrapper.Enable_Zoom(true);
                ActionGUIWrapper.SetZoomValue(SymbolPanelFocus.PaintDevice.ScaleX);

                base.UpdateStates();
            }
            /// <summary>
            /// Gathers the selections of both views into one list, serializes each symbol to XML
            /// text and puts the resulting CopyData on the clipboard as text. MsgChangeStatus runs
            /// only when updateState is true; Cut passes false.
            /// </summary>
            void ActionCopyToClipboard(bool updateState) {
                SSymbolList symbols = ((SymbolControlManager)PanelStructUserControl.PanelPanel).SymbolManager.GetSymbols().Selected;
                SSymbolList symbolsStruct = ((SymbolControlManager)PanelStructUserControl.StructPanel).SymbolManager.GetSymbols().Selected;
                symbols.AddRange(symbolsStruct);
                // A hidden panel symbol is copied along with the selected struct symbol that has
                // the same name, because InsertSymbols pairs panel and struct symbols by name.
                foreach (SSymbol s in ((SymbolControlManager)PanelStructUserControl.PanelPanel).SymbolManager.GetSymbols()) {
                    if (!s.Visible) {
                        SSymbol selectedStructSymbol = symbolsStruct.GetNameSymbol(s.Name);
                        if (selectedStructSymbol != null && selectedStructSymbol.Selected) {
                            symbols.Add(s);
                        }
                    }
                }
                // A connection is copied only when both of its ends are selected, which lets
                // InsertSymbols rename both ends when pasting.
                foreach (StructConnection c in PanelStructUserControl.StructSymbolGroup.Connections.List) {
                    if (c.StructInputSymbol.Selected && c.StructOutputSymbol.Selected) {
                        symbols.Add(c);
                    }
                }
                CopyData copyData = new CopyData();
                foreach (SSymbol s in symbols) {
                    // Each entry stores the symbol's type value from MsgGetSymbolType next to its
                    // XML text.
                    int type = s.Msg(MsgGetSymbolType, null);
                    copyData.AddValue(type, XmlSerialize.WriteAsText(Global.gXmlSerializerSymbols, s));
                }
                Utilities.Clipboard.SetDataSymbols(XmlSerialize.WriteAsText(CopyData.XmlSerializerCopyData, copyData));
                if (updateState) {
                    SymbolPanelFocus.SymbolManager.ActionManager.MsgChangeStatus();
                }
            }
            /// <summary>
            /// Dispatches one GUI message while showing a wait cursor, which the finally block
            /// restores; an exception is reported through Program.AddMessage and does not
            /// propagate.
            /// </summary>
            public override void SetState(int msg) {
                Cursor previousCursor = Cursor.Current;
                try {
                    Cursor.Current = Cursors.WaitCursor;
                    // Toggles the struct pane and sets PanelSymbolGroup.Show to the previous
                    // collapsed state, so Show is true exactly while the struct pane is visible: a
                    // collapsed pane expands and Show becomes true.
                    if (msg == MsgSplitPanel) {
                        bool split = PanelStructUserControl.splitContainer.Panel2Collapsed;
                        PanelStructUserControl.splitContainer.Panel2Collapsed = !split;
                        PanelStructUserControl.PanelSymbolGroup.Show = split;
                    } else if (msg == MsgLockEditMode) {
                        PanelStructUserControl.PanelSymbolGroup.SoundModule.Locked = !PanelStructUserControl.PanelSymbolGroup.SoundModule.Locked;
                    } else if (msg == MsgUndo) {
                        SymbolPanelFocus.SymbolManager.ActionManager.Undo();
                    } else if (msg == MsgRedo) {
                        // Redo re-runs the next action through ActionManager.Do.
                        SymbolPanelFocus.SymbolManager.ActionManager.Do();
                    } else if (msg == MsgSelectAll) {
                        ((SSymbol)SymbolPanelFocus.SymbolManager).Selected = true;
                    } else if (msg == MsgCopy) {
                        ActionCopyToClipboard(true);
                    } else if (msg == MsgPaste) {
                        // The cursor's screen position is passed on, but with a null sender
                        // InsertSymbols places the symbols at view point (20, 20).
                        Point mousePosition = Cursor.Position;
                        PanelStructUserControl.InsertSymbols(Utilities.Clipboard.GetDataSymbols(), mousePosition, null);
                    } else if (msg == MsgSave || msg == MsgSaveAs) {
                        PanelStructUserControl.PanelSymbolGroup.SoundModule.Save(msg == MsgSaveAs);
                    } else {
                        // Cut copies without a status update and then continues as Delete.
                        if (msg == MsgCut) {
                            ActionCopyToClipboard(false);
                            msg = MsgDelete;
                        }
                        // A delete request is ignored while any mouse button is held down.
                        if (msg == MsgDelete && Control.MouseButtons != MouseButtons.None) {
                            return;
                        }
                        BaseLib.Action a = null;
                        // Alignment and z-order work only in the focused view. Other actions
                        // combine both views into one macro, so both selections are affected.
                        if (msg == MsgBringToBottom || msg == MsgBringToTop || msg == MsgAlignLeft || msg == MsgAlignRight || msg == MsgAlignTop || msg == MsgAlignBottom) {
                            a = SymbolPanelFocus.SymbolManager.GetAction(msg);
                        } else {
                            a = MacroAction.CreateAction(PanelStructUserControl.PanelPanel.SymbolManager.GetAction(msg), PanelStructUserControl.StructPanel.SymbolManager.GetAction(msg));
                        }
                        // The action runs once here and is then added to the history of the
                        // focused manager, which is the shared manager, so either view can undo
                        // it.
                        if (a != null) {
                            a.Do();
                            SymbolPanelFocus.SymbolManager.ActionManager.Add(a);
                        }
                    }
                } catch (Exception ex) {
                    Program.AddMessage("SetState Msg: " + msg, ex, false);
                } finally {
                    Cursor.Current = previousCursor;
                }
            }
            /// <summary>
            /// Zoom applies only to the focused view; its scroller is recalculated for the new
            /// scale before the view repaints.
            /// </summary>
            public override void SetZoom(double value) {
                ((SymbolControl)SymbolPanelFocus).PaintDevice.ScaleXY = (float)value;
                SymbolPanelFocus.SymbolManager.UpdateScroller();
                SymbolPanelFocus.Invalidate();
            }
            /// <summary>
            /// Marks a view as focused by coloring its parent pane with ActiveCaption and giving it
            /// a single border; clearing sets Color.Empty and no border.
            /// </summary>
            private void ShowFocus(SymbolControlManager panel, bool set) {
                Panel panelContainer = panel.Parent as Panel;
                if (panelContainer != null) {
                    panelContainer.BackColor = set ? SystemColors.ActiveCaption : Color.Empty;
                    // Under Mono a new border style recreates the windows of the container and its
                    // view, and a press under way would lose its release: while a button is down
                    // the border waits for ShowFocusIdle, which then gives the focused view's new
                    // window the keyboard focus again.
                    if (Control.MouseButtons == MouseButtons.None) {
                        panelContainer.BorderStyle = set ? BorderStyle.FixedSingle : BorderStyle.None;
                    } else {
                        // Removing the handler before adding it keeps exactly one subscription,
                        // even when ShowFocus is called several times during one press.
                        Application.Idle -= ShowFocusIdle;
                        Application.Idle += ShowFocusIdle;
                    }
                }
            }
            /// <summary>
            /// Runs on each idle pass until all buttons are released, then unhooks itself and
            /// redraws both panes from the current SymbolPanelFocus.
            /// </summary>
            void ShowFocusIdle(object sender, EventArgs e) {
                if (Control.MouseButtons == MouseButtons.None) {
                    Application.Idle -= ShowFocusIdle;
                    ShowFocus(PanelStructUserControl.PanelPanel, SymbolPanelFocus == PanelStructUserControl.PanelPanel);
                    ShowFocus(PanelStructUserControl.StructPanel, SymbolPanelFocus == PanelStructUserControl.StructPanel);
                    SymbolPanelFocus.Focus();
                }
            }
            /// <summary>
            /// Registers this object as the receiver of GUI actions in the main form's wrapper.
            /// </summary>
            void SetReceiver() {
                Program.MainForm.ActionGUIWrapper.SetReceiver(this, true);
            }
            /// <summary>
            /// Entering a view makes it the target of commands, moves the highlight to its pane and
            /// registers this object as the GUI receiver.
            /// </summary>
            void PanelPanel_Enter(object sender, EventArgs e) {
                SymbolPanelFocus = PanelStructUserControl.PanelPanel;
                ShowFocus(PanelStructUserControl.PanelPanel, true);
                ShowFocus(PanelStructUserControl.StructPanel, false);
                Program.MainForm.ActionGUIWrapper.SetReceiver(this, true);
            }
            void PanelStruct_Enter(object sender, EventArgs e) {
                SymbolPanelFocus = PanelStructUserControl.StructPanel;
                ShowFocus(PanelStructUserControl.StructPanel, true);
                ShowFocus(PanelStructUserControl.PanelPanel, false);
                Program.MainForm.ActionGUIWrapper.SetReceiver(this, true);
            }
        }

        /// <summary>
        /// Command receiver built in the constructor; it needs PanelPanel and StructPanel, so it is
        /// created after InitializeComponent.
        /// </summary>
        public SetPanelStructActionFromItems SetActionFromItems;
        /// <summary>
        /// Groups bound by Create and set to null by Close.
        /// </summary>
        public PanelSymbolGroup PanelSymbolGroup;
        public StructSymbolGroup StructSymbolGroup;
        /// <summary>
        /// InitializeComponent must run first because the receiver's constructor reads both views.
        /// </summary>
        public PanelStructUserControl() {
            InitializeComponent();
            SetActionFromItems = new SetPanelStructActionFromItems(this);
        }
        /// <summary>
        /// Binds the views to the groups: each group draws through its view's paint device, both
        /// views use the panel group's action manager, and each group's tracker is added to its
        /// view under a fixed name. Zoom and back color come from the groups, and the scrollers are
        /// updated once the symbols are added.
        /// </summary>
        public void Create(PanelSymbolGroup panelSymbolGroup, StructSymbolGroup structSymbolGroup, bool isMacroSymbol) {
            PanelSymbolGroup = panelSymbolGroup;
            PanelSymbolGroup.ContextPaintDevice = PanelPanel.PaintDevice;
            PanelPanel.SymbolManager.ActionManager = PanelSymbolGroup.SymbolManager.ActionManager;
            PanelSymbolGroup.Tracker.Name = "Panel Tracker";
            PanelPanel.SymbolManager.AddSymbol(PanelSymbolGroup.Tracker);
            PanelPanel.PaintDevice.ScaleXY = panelSymbolGroup.Zoom;
            PanelPanel.BackColor = PanelSymbolGroup.BackColor.Color;


            StructPanel.SymbolManager.ActionManager = PanelSymbolGroup.SymbolManager.ActionManager;
            StructSymbolGroup = structSymbolGroup;
            StructSymbolGroup.ContextPaintDevice = StructPanel.PaintDevice;
            StructPanel.SymbolManager.AddSymbol(StructSymbolGroup);
            StructSymbolGroup.Tracker.Name = "Struct Tracker";
            StructPanel.SymbolManager.AddSymbol(StructSymbolGroup.Tracker);
            StructPanel.PaintDevice.ScaleXY = StructSymbolGroup.Zoom;
            StructPanel.BackColor = StructSymbolGroup.BackColor.Color;
            StructPanel.SymbolManager.UpdateScroller();

            PanelPanel.SymbolManager.UpdateScroller();
        }
        /// <summary>
        /// Reverses Create: clears the property grid, detaches the panel view from the group's
        /// devices, deselects both views, removes the symbols, unloads images in the struct group
        /// and sets both group fields to null. Commands that read the groups must not run after
        /// this.
        /// </summary>
        public void Close() {
            Program.MainForm.SetProperty(null);
            PanelSymbolGroup.SymbolManager.RemoveDevice(PanelPanel);
            PanelPanel.SymbolManager.Selected = false;
            PanelPanel.SymbolManager.RemoveSymbol(PanelSymbolGroup.Tracker);
            PanelSymbolGroup.ContextPaintDevice = null;
            PanelSymbolGroup = null;

            StructSymbolGroup.Msg(MsgUnloadImages, null);
            StructPanel.SymbolManager.Selected = false;
            StructPanel.SymbolManager.RemoveSymbol(null);
            StructSymbolGroup.ContextPaintDevice = null;
            StructSymbolGroup = null;
        }
        /// <summary>
        /// On a right click, converts the click to document coordinates, hit-tests and lets the
        /// symbol hit add its menu items; the edit menu is shown even when nothing was hit and the
        /// list stays empty.
        /// </summary>
        void PanelStruct_MouseDown(SymbolControlManager symbolControl, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                SMsgTypeList<ToolStripItem> list = new SMsgTypeList<ToolStripItem>();

                Point p = symbolControl.PaintDevice.ViewToDoc(e.Location);
                SSymbol symbol = symbolControl.SymbolManager.HitTest(p);
                if (symbol != null) {
                    symbol.Msg(MsgFillContextMenu, list);
                }
                Program.MainForm.ShowContextMenuStrip_Edit(list.List);
            }
        }
        void PanelPanel_MouseDown(object sender, MouseEventArgs e) {
            // Focus is set first so the pane's Enter handler switches the focused view and action
            // receiver (by Select, since under Mono Focus of a container raises no Enter).
            // BeginInvoke then defers the context menu until after the current message is handled.
            this.Focus();
            PanelPanel.Select();
            BeginInvoke(new Events.Action<SymbolControlManager, MouseEventArgs>(PanelStruct_MouseDown), PanelPanel, e);
        }
        /// <summary>
        /// Same sequence as the panel view's handler, for the struct view.
        /// </summary>
        void PanelStruct_MouseDown(object sender, MouseEventArgs e) {
            this.Focus();
            StructPanel.Select();
            BeginInvoke(new Events.Action<SymbolControlManager, MouseEventArgs>(PanelStruct_MouseDown), StructPanel, e);
        }
        /// <summary>
        /// Handles a menu item whose Tag is a symbol: moves to the symbol that
        /// GetSymbolBeforeTopSymbol returns within the panel group's symbols, renders it with an
        /// empty background and saves a PNG named after its runtime type in the current directory.
        /// </summary>
        void OnSaveImageSymbol(object sender, EventArgs e) {
            ToolStripItem item = (ToolStripItem)sender;
            SSymbol symbol = item.Tag as SSymbol;
            symbol = symbol.GetSymbolBeforeTopSymbol((symbol.GetParentSymbolType<PanelSymbolGroup>() as PanelSymbolGroup).Symbols);
            using (Image image = symbol.GetImage(Color.Empty)) {
                image.Save(symbol.GetType().Name + ".png", System.Drawing.Imaging.ImageFormat.Png);
            }
        }
        /// <summary>
        /// Allows a copy drop when at least one serialized symbol shares a type bit with the target
        /// group's mask, for example a mask and a symbol type that have a flag in common; otherwise
        /// the effect is None. Errors while parsing are reported.
        /// </summary>
        void _DragEnter(SSymbolGroup sender, DragEventArgs e, bool StructPanel) {
            try {
                CopyData data = CopyData.GetCopyData((string)e.Data.GetData(DataFormats.StringFormat));
                bool set = false;
                if (data != null) {
                    foreach (XmlClasses.KeyValuePair<int, string> v in data.Data) {
                        SSymbol s = XmlSerialize.CreateFromText<SSymbol>(Global.gXmlSerializerSymbols, v.Value);
                        int toGroupAllowAddSymbols = sender.Msg(MsgGetSymbolType, null);
                        if ((toGroupAllowAddSymbols & s.Msg(MsgGetSymbolType, null)) != 0) {
                            set = true;
                            break;
                        }
                    }
                }
                e.Effect = set ? DragDropEffects.Copy : DragDropEffects.None;
            } catch (Exception ex) {
                Program.AddMessage("Mouse DragSymbols", ex, true);
            }
        }
        /// <summary>
        /// Deserializes clipboard or drag text, sorts symbols into struct symbols (r), connections
        /// (k) and panel symbols (p), gives them fresh names, positions them and inserts them, all
        /// through one MacroAction that is added to the shared history, so one undo removes the
        /// whole insert.
        /// </summary>
        public void InsertSymbols(string textData, Point pointTo, object sender) {
            try {
                // Null or empty text does nothing.
                if (string.IsNullOrEmpty(textData)) {
                    return;
                }
                CopyData copyData = CopyData.GetCopyData(textData);
                SoundModule module = PanelSymbolGroup.SoundModule;
                // pointTo is used only when sender is a view, where it is converted from screen to
                // client coordinates; otherwise the insert goes at view point (20, 20).
                Point point = new Point(20, 20);
                SymbolControlManagerRubberBand controlSender = null;
                if (sender != null) {
                    controlSender = sender as SymbolControlManagerRubberBand;
                    point = controlSender.PointToClient(new Point(pointTo.X, pointTo.Y));
                }

                // Comma-separated names of skipped unique symbols, for example "A, B", shown once
                // at the end.
                string a = null;
                SSymbolList p = new SSymbolList();
                SSymbolList r = new SSymbolList();
                SSymbolList k = new SSymbolList();
                foreach (XmlClasses.KeyValuePair<int, string> v in copyData.Data) {
                    SSymbol s = XmlSerialize.CreateFromText<SSymbol>(Global.gXmlSerializerSymbols, v.Value);
                    // A unique sound symbol whose type already exists in the module is
                    // skipped. Its name is collected for the single message shown after
                    // the insert.
                    bool alreadyStruct =  s.Msg(MsgIsUniqueSoundSymbol, null) != 0 &&
                        module.ExistStructSymbol(s.GetType());
                    if (alreadyStruct) {
                        if (!string.IsNullOrEmpty(a)) {
                            a += ", ";
                        }
                        a += (string)s.GetProperty(SymbolLib.Resources.Strings.Name);

                    } else {
                        int type = s.Msg(MsgGetSymbolType, null);
                        SSymbolList toList = null;

                        // Sorting order: the connection flag is tested first, then the struct
                        // group's type mask, then the panel flag, and a symbol that matches none
                        // is dropped. A type with several bits goes to the first list that
                        // matches.
                        if ((type & SymbolTypeStructConnection) != 0) {
                            toList = k;
                        } else if ((type & StructSymbolGroup.Msg(MsgGetSymbolType, null)) != 0) {
                            toList = r;
                        } else if ((type & SymbolTypePanel) != 0) {
                            toList = p;
                        } else {
                            s = null;
                        }
                        if (s != null) {
                            s.Create(true);
                            toList.Add(s);
                        }
                    }
                }
                // CreateUniqueName checks both groups' lists, so a new name clashes with no
                // existing struct or panel symbol.
                List<SSymbolList> names = new List<SSymbolList>();
                names.Add(StructSymbolGroup.Symbols.List);
                names.Add(PanelSymbolGroup.Symbols.List);

                MacroAction macro = new MacroAction();
                // Deselecting both groups inside the macro means undo restores the previous
                // selection.
                BaseLib.Action ac = MacroAction.CreateAction(
                        ActionSelectSymbol.Create(PanelSymbolGroup.Symbols.GetSelected(), false),
                        ActionSelectSymbol.Create(StructSymbolGroup.Symbols.GetSelected(), false));
                if (ac != null) {
                    macro.Add(ac).Do();
                }

                // The same view point is converted for each view, because each view has its own
                // zoom and scroll.
                Point pointTransformadoStruct = StructPanel.PaintDevice.ViewToDoc(point);
                Point pointTransformadoPanel = PanelPanel.PaintDevice.ViewToDoc(point);

                // Struct symbols and connections are shifted by r's bounding box so the block
                // starts at the origin: with Left 100 and Top 40, a symbol at (130, 60) moves to
                // (30, 20) and then by the drop point.
                PRectangle rectangleSymbols = r.GetRect;
                r.ForEach(s => s.Offset(-rectangleSymbols.Left, -rectangleSymbols.Top, false));
                k.ForEach(s => s.Offset(-rectangleSymbols.Left, -rectangleSymbols.Top, false));
                //KeyValuePair<SSymbol, SSymbol> has the source and destination for connections
                List<System.Collections.Generic.KeyValuePair<SSymbol, SSymbol>> connectionInserted = new List<System.Collections.Generic.KeyValuePair<SSymbol, SSymbol>>();

                // Panel symbols are normalized by their own bounding box, separately from the
                // struct block.
                rectangleSymbols = p.GetRect;
                p.ForEach(s => s.Offset(-rectangleSymbols.Left, -rectangleSymbols.Top, false));
                // p2 is a copy so that matched panel symbols can be removed from it while p stays
                // whole for the loop below; each panel symbol pairs with at most one struct
                // symbol.
                SSymbolList p2 = new SSymbolList();
                p2.AddRange(p);

                // Each struct symbol gets a new unique name and is inserted, selected and given
                // its MsgActionSymbol action, if any, with every step run and recorded in the
                // macro.
                foreach (SSymbol s in r) {
                    string oldName = s.Name;
                    string newName = SSymbolList.CreateUniqueName(names);
                    s.Name = newName;
                    s.Offset(pointTransformadoStruct.X, pointTransformadoStruct.Y, false);
                    macro.Add(new ActionInsertSymbol(StructSymbolGroup.Symbols, s)).Do();
                    //Select symbol
                    macro.Add(new ActionSelectSymbol(s, true)).Do();

                    ac = s.GetAction(MsgActionSymbol);
                    if (ac != null) {
                        macro.Add(ac).Do();
                    }

                    //Does the symbol have a Panel Symbol?
                    SSymbol panelSymbol = p2.GetNameSymbol(oldName);
                    // The panel partner takes the struct symbol's new name, and the pair is
                    // remembered for linking once the panel symbol is inserted.
                    if (panelSymbol != null) {
                        p2.Remove(panelSymbol);
                        panelSymbol.Name = newName;
                        connectionInserted.Add(new System.Collections.Generic.KeyValuePair<SSymbol, SSymbol>(panelSymbol, s));
                    }
                    // Bit 1 of Tag marks a renamed input and bit 2 a renamed output, so an end is
                    // never renamed twice, even if a later symbol's old name equals a name just
                    // given. The return after an input rename means one struct symbol renames at
                    // most one end of a connection.
                    k.ForEach(symbol => {
                        StructConnection sc = (StructConnection)symbol;
                        if (sc.InputSymbol == oldName) {
                            if (sc.Tag == null || ((int)sc.Tag & 1) == 0) {
                                sc.Tag = sc.Tag != null ? (int)sc.Tag | 1 : 1;
                                sc.InputSymbol = newName;
                                return;
                            }
                        }
                        if (sc.OutputSymbol == oldName) {
                            if (sc.Tag == null || ((int)sc.Tag & 2) == 0) {
                                sc.Tag = sc.Tag != null ? (int)sc.Tag | 2 : 2;
                                sc.OutputSymbol = newName;
                            }
                        }
                    });
                }
                // Only connections with Tag 3, meaning both ends were renamed to inserted struct
                // symbols, are inserted; the rest are dropped.
                foreach (StructConnection c in k) {
                    if (c.Tag != null && (int)c.Tag == 3) {
                        c.Offset(pointTransformadoStruct.X, pointTransformadoStruct.Y, false);
                        macro.Add(new ActionInsertSymbol(StructSymbolGroup.Connections, c)).Do();
                    }
                }

                // Paired panel symbols keep the name of their struct symbol, and unpaired ones get
                // a fresh unique name. Hidden symbols are inserted but not selected.
                foreach (SSymbol panelSymbol in p) {
                    var psList = connectionInserted;
                    // Find returns a default pair with a null key when there is no match, which
                    // the null checks detect.
                    var v = psList.Find(par => par.Key == panelSymbol);
                    bool connectToStructSymbol = (v.Key != null && v.Value != null);
                    if (!connectToStructSymbol) {
                        panelSymbol.Name = SSymbolList.CreateUniqueName(names);
                    }
                    panelSymbol.Offset(pointTransformadoPanel.X, pointTransformadoPanel.Y, false);
                    macro.Add(new ActionInsertSymbol(PanelSymbolGroup.Symbols, panelSymbol)).Do();
                    if (panelSymbol.Visible) {
                        macro.Add(new ActionSelectSymbol(panelSymbol, true)).Do();
                    }
                    if (connectToStructSymbol) {
                        SMsgVSynth.ConnectPanelStructSymbols(v.Key, v.Value);
                    }
                }
                // Runs only when the macro holds at least one action. A start/stop update is added
                // when struct symbols were inserted, and inserted panel symbols unlock the module
                // and repaint the panel group.
                if (macro.Count() > 0) {
                    Focus();
                    if (controlSender != null) {
                        controlSender.Focus();
                    }
                    if (r.Count > 0) {
                        macro.Add((module.UpdateStartStopAction())).Do();
                    }
                    PanelSymbolGroup.SymbolManager.ActionManager.Add(macro);
                    if (p.Count > 0) {
                        module.Locked = false;
                        PanelSymbolGroup.SymbolManager.Invalidate();
                    }
                }
                // The skipped unique symbols are reported after the insert.
                if (!string.IsNullOrEmpty(a)) {
                    MessageBox.Show(this, "\"" + a + "\" already exist(s) in this Sound!", "Unique Symbol", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            } catch (Exception ex) {
                Program.AddMessage("Insert Symbols", ex, true);
            }
        }
        /// <summary>
        /// Drop coordinates are screen coordinates; InsertSymbols converts them with the sender
        /// view's PointToClient.
        /// </summary>
        void _DragDrop(object sender, DragEventArgs e, bool isStructPanel) {
            InsertSymbols((string)e.Data.GetData(DataFormats.StringFormat), new Point(e.X, e.Y), sender);
        }

        void PanelPanel_DragDrop(object sender, DragEventArgs e) {
            _DragDrop(sender, e, false);
        }

        /// <summary>
        /// The target group, not the view, is passed, because the check uses the group's type mask.
        /// </summary>
        void PanelPanel_DragEnter(object sender, DragEventArgs e) {
            _DragEnter(PanelSymbolGroup, e, false);
        }
        void PanelStruct_DragDrop(object sender, DragEventArgs e) {
            _DragDrop(sender, e, true);
        }

        void PanelStruct_DragEnter(object sender, DragEventArgs e) {
            _DragEnter(StructSymbolGroup, e, true);
        }
    }
}
