/*
 * A panel holds symbols and handles their messages itself. It selects and deselects them,
 * hit-tests them and edits its background color through a property bag, and it moves or resizes
 * the selection with the arrow keys through undoable macro actions. Create must run before any
 * messages arrive, because it builds the Tracker group that key, user-open and lock-mode messages
 * check. Lock state is read from the SoundModule of the enclosing SoundGroupPanel. Linking to
 * another panel passes the link on to each child that has a same-named partner there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Reflection;
using SymbolLib.Resources;
using BaseLib;
using XmlClasses;
using VSynth;
using VSynth.Sound;
using PropBag;
using SymbolLib;
using SymbolLib.Actions;
using Action = BaseLib.Action;

namespace SymbolLib
{
	/// <summary>
	/// A Panel where Symbols are placed.
	/// (contains multiple SSymbolGroups)
	/// </summary>
	public class PanelSymbolGroup : SSymbolGroup
	{
		public const string sSymbols = "Symbols";

		/// <summary>
		/// Set by the CONNECT_PANELSTRUCT_SYMBOLS message and not serialized.
		/// </summary>
		[XmlIgnore]
		public PanelSymbolGroup OtherSymbolGroup = null;

		[XmlIgnore]
		public SPaintDevice ContextPaintDevice = null;

		public bool ShowGrid = false;

		public XmlColor BackColor;

		/// <summary>
		/// Passed to every move and resize action. Its Visible flag decides whether arrow keys edit
		/// the selection, and it is hidden while the sound module is locked.
		/// </summary>
		[XmlIgnore]
		public SSymbolGroup Tracker = null;

		public float Zoom = 1;
		public bool Show = true;

		#region Properties

		[XmlIgnore]
		public virtual SoundModule SoundModule
		{
			get
			{
				// Walks up the parents to the nearest SoundGroupPanel and returns null when there
				// is none.
				SoundGroupPanel sgp = GetParentSymbolType<SoundGroupPanel>() as SoundGroupPanel;
				return (sgp == null) ? null : sgp.SoundModule;
			}
		}

		/// <summary>
		/// All child lookups go through this virtual property, so a subclass can point them at
		/// another group.
		/// </summary>
		public virtual SSymbolGroup Symbols
		{
			get
			{
				return this;
			}
		}

		#endregion

		#region Constructor

		public PanelSymbolGroup()
		{

		}

		public override void Create(bool stream)
		{
			base.Create(stream);

			// Only new panels get the default color; streamed panels keep their deserialized one.
			if (!stream)
			{
				this.BackColor.Color = Color.DarkGray;
			}

			// The Tracker is rebuilt on every Create, including after streaming, because it is not
			// serialized.
			this.Tracker = new SSymbolGroup();
			this.Tracker.Create(false);
		}

		#endregion

		#region Functions

		/// <summary>
		/// Each arrow key gives a one-pixel step on one axis, and any other key does nothing. With
		/// Shift held the selection is resized; without it, the selection is moved.
		/// </summary>
		protected void KeyMoveSelected(SMsgKey msgKey)
		{
			int dx = 0, dy = 0;
			switch (msgKey.KeyEventArgs.KeyCode)
			{
				case Keys.Right:
					dx = 1;
					break;
				case Keys.Left:
					dx = -1;
					break;
				case Keys.Up:
					dy = -1;
					break;
				case Keys.Down:
					dy = 1;
					break;
			}

			if (dx != 0 || dy != 0)
			{
				SSymbolList selected = Symbols.List.Selected;
				if (selected.Count > 0)
				{
					if ((Control.ModifierKeys & Keys.Shift) != 0)
					{
						// resize

						List<Action> actions = null;
						if (dx != 0 || dy != 0)
						{
							actions = new List<Action>();
							foreach (SSymbol symbol in selected)
							{
								Size minsize = symbol.MinimumSize;
								Size size = symbol.Size;

								// A shrink is dropped on an axis where it would go below the
								// minimum size, for example width 20 with minimum 20 and Left
								// gives 19, so dx becomes 0.
								if (dx < 0 && size.Width + dx < minsize.Width)
								{
									dx = 0;
								}
								if (dy < 0 && size.Height + dy < minsize.Height)
								{
									dy = 0;
								}
								if (dx != 0 || dy != 0)
								{
									SSymbol tracker = symbol.CreateTracker();
									// Only symbols whose tracker is exactly SSymbolTrackerResize
									// get a resize action.
									if (tracker != null && tracker.GetType() == typeof(SSymbolTrackerResize))
									{
										actions.Add(new ActionMoveResizeTrackerSymbol(this.Tracker, symbol, 0, 0, dx, dy));
									}
								}
							}

							if (actions.Count > 0)
							{
								// All actions are wrapped in one macro, so a single undo reverts
								// the whole step.
								this.SymbolManager.ActionManager.Add(MacroAction.CreateAction(actions)).Do();
								return;
							}
						}
					}
					else
					{
						// The selection's bounding rectangle is offset as a whole, and an axis is
						// cancelled if any edge would leave the client rectangle. For example,
						// with the left edge at client left 0, Left gives -1 and dx becomes 0, so
						// the selected symbols always move together.
						Rectangle rect = selected.GetRect;
						rect.Offset(new Point(dx, dy));

						Rectangle rectClient = Symbols.ClientRect;
						if (rect.Left < rectClient.Left || rect.Right > rectClient.Right)
						{
							dx = 0;
						}
						if (rect.Top < rectClient.Top || rect.Bottom > rectClient.Bottom)
						{
							dy = 0;
						}

						if (dx != 0 || dy != 0)
						{
							List<Action> actions = new List<Action>();

							foreach (SSymbol symbol in selected)
							{
								actions.Add(new ActionMoveResizeTrackerSymbol(this.Tracker, symbol, dx, dy, 0, 0));
							}
							this.SymbolManager.ActionManager.Add(MacroAction.CreateAction(actions)).Do();
						}
					}
				}
			}
		}

		#endregion

		#region Msg

		public override int Msg(int msg, object param)
		{
			int ret = 0;

			switch (msg)
			{
				case SMsgVSynth.GET_COPY_DATA_TYPE:
					ret = 1;
					break;
				case SMsg.SELECT:
					// A rectangle spanning the full int range takes in every symbol.
					Symbols.List.SelectSymbols(Rectangle.FromLTRB(int.MinValue, int.MinValue, int.MaxValue, int.MaxValue), true);
					break;
				case SMsg.DESELECT:
					Symbols.List.SelectSymbols(Rectangle.Empty, false);
					break;
				case SMsg.KEY_DOWN:
					// Arrow keys are handled here only while the tracker is visible; otherwise the
					// base class gets the key.
					if (this.Tracker != null && this.Tracker.Visible)
					{
						this.KeyMoveSelected((SMsgKey)param);
					}
					else
					{
						ret = base.Msg(msg, param);
					}
					break;
				case SMsg.USER_OPEN:
					this.Tracker.Visible = (!SoundModule.Locked);
					Symbols.List.Msg(msg, null);
					break;
				case SMsg.USER_CLOSE:
				case SMsg.REMOVE_SYMBOL:
					Symbols.List.Msg(msg, null);
					break;
				case SMsgVSynth.LOCKMODUS:
					if (this.Tracker != null)
					{
						this.Tracker.Visible = !((bool)param);
					}
					Symbols.List.Msg(msg, param);
					break;
				case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS:
					OtherSymbolGroup = (PanelSymbolGroup)param;
					// Each child is paired with the child of the same name in the other panel, and
					// children without a partner are skipped.
					foreach (SSymbol symbol in Symbols.List)
					{
						SSymbol other = OtherSymbolGroup.Symbols.GetNameSymbol(symbol.Name);
						if (other != null)
						{
							symbol.Msg(SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS, other);
						}
					}
					break;
				case SMsg.HITTEST:
					// When locked, the base hit result stands. When unlocked, a hit is remapped
					// with GetSymbolBeforeTopSymbol relative to this group.
					if (SoundModule.Locked)
					{
						ret = base.Msg(msg, param);
					}
					else
					{
						SMsgHitTest msgHitTest = (SMsgHitTest)param;
						ret = base.Msg(msg, param);
						if (ret != 0)
						{
							msgHitTest.Symbol = msgHitTest.Symbol.GetSymbolBeforeTopSymbol(Symbols);
						}
					}
					break;
				case SMsg.BROADCAST:
					SMsgBroadcast msgBroadcast = (SMsgBroadcast)param;
					// This returns at once, without calling the base, whenever FindSymbols gives a
					// non-null result.
					if (msgBroadcast.Msg == SMsgVSynth.EXIST_SOUND_SYMBOL)
					{
						List<SSymbol> symbols = this.Symbols.FindSymbols(msgBroadcast.Value as Type, false);
						if (symbols != null)
						{
							msgBroadcast.Ret = 1;
							return 1;
						}
					}
					ret = base.Msg(msg, param);
					break;
				case SMsg.GET_PROPERTYBAG:
					SMsgType<ExpandablePropertyBag> msgProperties = (SMsgType<ExpandablePropertyBag>)param;

					// The bag exposes one entry, the background color, read and written through
					// the GetProperties and SetProperties callbacks.
					ExpandablePropertyBag epb = new ExpandablePropertyBag();
					msgProperties.Value = epb;
					epb.GetValue += new PropertySpecEventHandler(GetProperties);
					epb.SetValue += new PropertySpecEventHandler(SetProperties);
					epb.Properties.Add(new PropertySpec(Strings.BackColor, typeof(Color), VSynth.Resources.Strings.Panel, "Change Background Color"));
					break;
				case SMsg.GET_PROPERTY:
					SMsgProperty getprop = (SMsgProperty)param;
					if (getprop.Name == Strings.BackColor) getprop.Value = this.BackColor.Color;
						break;
				case SMsg.SET_PROPERTY:
					SMsgProperty setprop = (SMsgProperty)param;
					// The old value is captured before the change so the undo action can restore
					// it; only user changes are recorded.
					object oldValue = this.GetProperty(setprop.Name);
					if (setprop.Name == Strings.BackColor) this.BackColor.Color = (Color)setprop.Value;
					if (setprop.User)
					{
						this.SymbolManager.ActionManager.MsgPropertyChange(new ActionChangePropertySymbol(this, setprop.Name, oldValue, setprop.Value));
					}
					break;
				default:
					ret = base.Msg(msg, param);
					break;
			}

			return ret;
		}

		#endregion
	}
}
