/*
 * Implements a track bar symbol built from two named child symbols, a background and a slider,
 * that shows and edits the percent held in a ValueMinMaxRange. A change to the range raises
 * OnChange, which places the slider from the percent. Dragging the slider goes the other way:
 * pixel movement becomes a new percent, and that moves the slider through the same event. The
 * group's Msg handler answers sizing, property and value messages, transposes both children when
 * the orientation changes, and replaces either child while keeping its rectangle. Create must run
 * first, because it supplies the children and hooks their message callbacks.
 */
using System;
using System.Drawing;
using PropBag;
using BaseLib;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SymbolLib.Resources;
using System.Xml.Serialization;

namespace SymbolLib
{
	/// <summary>
	/// Design item offering the default background, a WhiteSmoke rectangle frame sized 22 by 60 for
	/// vertical layout.
	/// </summary>
	public class SymbolDesignItemTypeDefaultTrackBarBackground : ISymbolDesignItem
	{
		public SymbolDesignItemTypeDefaultTrackBarBackground(string infoText)
			: base(infoText)
		{
		}

		public override SSymbol Symbol
		{
			get
			{
				return GetSymbol();
			}
		}

		/// <summary>
		/// Builds a new symbol on every call, so each caller, including the Symbol getter, gets its
		/// own instance.
		/// </summary>
		public static SSymbol GetSymbol()
		{
			SSymbolRectFrame symbol = new SSymbolRectFrame();
			symbol.Create(false);
			symbol.PropBackColor = Color.WhiteSmoke;
			symbol.ResizeTo(22, 60, false);
			return symbol;
		}

		public override Type Type
		{
			get
			{
				return typeof(SSymbolRectFrame);
			}
		}
	}

	/// <summary>
	/// Lets XmlSerializer read and write these derived child symbol types when the group is stored.
	/// </summary>
	[XmlInclude(typeof(SSymbolTickBackground))]
	[XmlInclude(typeof(SSymbolSliderPoint))]
	public class SSymbolTrackBarController : SSymbolGroup
	{
		/// <summary>
		/// Static, so the drag flag is shared by every track bar. It is set on a left press over a
		/// slider and cleared on mouse up.
		/// </summary>
		private static bool _CanMove;

		public Orientation Orientation = Orientation.Vertical;
		public bool ShowToolTip = true;

		private ValueMinMaxRange _ValueMinMaxRange;
		/// <summary>
		/// The setter moves the OnChange subscription from the old range to the new one, so only
		/// the current range repositions the slider; null is accepted.
		/// </summary>
		public ValueMinMaxRange ValueMinMaxRange
		{
			get
			{
				return _ValueMinMaxRange;
			}
			set
			{
				if (_ValueMinMaxRange != null) _ValueMinMaxRange.OnChange -= new Action<SymbolLib.ValueMinMaxRange.ChangeTypes>(SendChangeType);
				_ValueMinMaxRange = value;
				if (_ValueMinMaxRange != null) _ValueMinMaxRange.OnChange += new Action<SymbolLib.ValueMinMaxRange.ChangeTypes>(SendChangeType);
			}
		}

		#region Properties

		/// <summary>
		/// The child found by the name "Background" in the group; the setter replaces the child
		/// with that name or adds it.
		/// </summary>
		private SSymbol Background
		{
			get
			{
				return GetNameSymbol("Background");
			}
			set
			{
				ReplaceOrAddSymbol(value, "Background");
			}
		}

		/// <summary>
		/// Not serialized as a property; the slider is reached by its name among the group's
		/// children.
		/// </summary>
		[XmlIgnore]
		public SSymbol Slider
		{
			get
			{
				return GetNameSymbol("Slider");
			}
			set
			{
				ReplaceOrAddSymbol(value, "Slider");
			}
		}

		#endregion

		/// <summary>
		/// Slider offset in pixels from the zero-value end of the background: the left edge when
		/// horizontal, the bottom edge when vertical. Example: background bottom 100, slider Y 70
		/// and height 10 give 20.
		/// </summary>
		private int ViewSliderPos
		{
			get
			{
				if (Orientation == Orientation.Horizontal)
				{
					Point sliderOldPosition = Slider.Location;
					return sliderOldPosition.X - Background.GetRect.Left;
				}
				else
				{
					return Background.GetRect.Bottom - Slider.Location.Y - Slider.Size.Height;
				}
			}
		}

		/// <summary>
		/// Pixels the slider can travel, which is the background length minus the slider length
		/// along the axis, e.g. 60 - 10 = 50. It is 0 when the slider fills the background.
		/// </summary>
		private int ViewRange
		{
			get
			{
				if (Orientation == Orientation.Horizontal)
				{
					return Background.Size.Width - Slider.Size.Width;
				}
				else
				{
					return Background.Size.Height - Slider.Size.Height;
				}
			}
		}

		private void SendChangeType(ValueMinMaxRange.ChangeTypes changeType)
		{
			SetSliderFromValue();
		}

		/// <summary>
		/// Turns the percent into pixels and places the slider, aligning it to the background's
		/// Left or Top on the cross axis. Example: range 50 and 40 percent give 20, so a vertical
		/// slider's top goes to Bottom - 20 - height.
		/// </summary>
		private void SetSliderFromValue()
		{
			int posY = (int)Math.Round((double)ViewRange * ValueMinMaxRange.Percent / 100);
			Rectangle backRect = Background.GetRect;
			if (Orientation == Orientation.Vertical)
				Slider.MoveTo(backRect.Left, backRect.Bottom - posY - Slider.Size.Height, true);
			else
				Slider.MoveTo(backRect.Left + posY, backRect.Top, true);

		}

		/// <summary>
		/// Background only repositions the slider on resize and forwards mouse enter and leave to
		/// the owner.
		/// </summary>
		private int MsgBackground(object sender, int msg, object param)
		{
			int ret = 0;
			switch (msg)
			{
				case SMsg.RESIZE:
					SetSliderFromValue();
					break;
				case SMsg.MOUSE_OVER_ENTER:
				case SMsg.MOUSE_OVER_RELEASE:
					CallMsgCallback(msg, param);
					break;
			}
			return ret;
		}

		private int MsgSlider(object sender, int msg, object param)
		{
			int ret = 0;
			switch (msg)
			{
				case SMsg.MOUSE_DOWN:
					SMsgMouse mouseMsg = (SMsgMouse)param;
					if (mouseMsg.Button == MouseButtons.Left)
					{
						_CanMove = true;
						// The press point is kept in MovePoint; each MOUSE_MOVE measures its
						// distance from it. MarkValue runs here and AddValueAction on mouse up,
						// bracketing one drag.
						SSymbolManager.MovePoint = mouseMsg.RelativePoint;
						ValueMinMaxRange.MarkValue();
						CallMsgCallback(SMsg.SELECT, null);
					}
					break;
				case SMsg.MOUSE_MOVE:
					mouseMsg = (SMsgMouse)param;
					if (_CanMove && mouseMsg.Button == MouseButtons.Left)
					{
						// A positive moveDif means movement toward the low end: leftward when
						// horizontal, downward when vertical.
						int moveDif = Orientation == Orientation.Horizontal ? SSymbolManager.MovePoint.X - mouseMsg.RelativePoint.X : mouseMsg.RelativePoint.Y - SSymbolManager.MovePoint.Y;
						if (moveDif != 0)
						{
							// New position is ViewSliderPos - moveDif over ViewRange. Example:
							// position 20, range 50, and dragging a vertical slider up 5 (moveDif
							// -5) give 25 / 50 = 50 percent before the range check.
							double newPercent = SymbolLib.ValueMinMaxRange.CheckGetPercentRange((double)(ViewSliderPos - moveDif) / ViewRange * 100);
							double oldPercent = ValueMinMaxRange.Percent;
							ValueMinMaxRange.Percent = newPercent;
							// The tooltip appears only when the stored percent really changed. It
							// is placed 20 pixels above a horizontal slider or at the right edge
							// of a vertical one.
							if (ShowToolTip && oldPercent != ValueMinMaxRange.Percent)
							{
								Rectangle r = Slider.GetRect;
								Point pTip = Orientation == Orientation.Horizontal ? new Point(r.Left, r.Top - 20) : new Point(r.Right, r.Top);
								SSymbolManager.ShowToolTip(this, ValueMinMaxRange.StringValue, pTip, mouseMsg.PaintDevice, 1000);
							}
						}
					}
					break;
				case SMsg.MOUSE_UP:
					if (_CanMove)
					{
						// An undo action is added only if an ActionManager exists; the drag flag
						// is cleared either way.
						ActionManager aktuMan = SymbolManager.ActionManager;
						if (aktuMan != null) ValueMinMaxRange.AddValueAction(aktuMan);
						_CanMove = false;
					}
					break;
				case SMsg.CURSOR:
					SMsgCursor cursorMsg = (SMsgCursor)param;
					// The hand cursor shows only while not dragging, but the message is reported
					// handled in both cases.
					if (!_CanMove) cursorMsg.Cursor = Cursors.Hand;
					ret = 1;
					break;
				case SMsg.MOUSE_OVER_ENTER:
				case SMsg.MOUSE_OVER_RELEASE:
					CallMsgCallback(msg, param);
					break;
				case SMsg.GET_PROPERTYBAG:
					SMsgType<ExpandablePropertyBag> se = (SMsgType<ExpandablePropertyBag>)param;
					se.Value.Properties.Add(new PropBag.PropertySpec("Slider Size", typeof(int), VSynth.Resources.Strings.Panel, "Size of Slider", null));
					se.Value.Properties.Add(new PropBag.PropertySpec("Show ToolTip", typeof(bool)));
					break;
				case SMsg.GET_PROPERTY:
					SMsgProperty smp = (SMsgProperty)param;
					if (smp.Name == "Slider Size")
					{
						smp.Value = Orientation == Orientation.Horizontal ? Slider.Size.Width : Slider.Size.Height;
					}
					else if (smp.Name == "Show ToolTip")
					{
						smp.Value = ShowToolTip;
					}
					break;
				case SMsg.SET_PROPERTY:
					smp = (SMsgProperty)param;
					if (smp.Name == "Slider Size")
					{
						Rectangle backRect = Background.GetRect;
						int newValue = (int)smp.Value;
						if (Orientation == Orientation.Horizontal)
						{
							// Slider length must lie between 3 and the background length minus 3
							// along the axis. Otherwise an OverflowException naming the limit is
							// thrown and the size stays unchanged.
							if (newValue < 3 || newValue > backRect.Width - 3) throw new OverflowException("Width only between 3 and " + (backRect.Width - 3));
							Slider.Size = new Size(newValue, Slider.Size.Height);
						}
						else
						{
							if (newValue < 3 || newValue > backRect.Height - 3) throw new OverflowException("Height only between 3 and " + (backRect.Height - 3));
							Slider.Size = new Size(Slider.Size.Width, newValue);
						}
						// The new length changes ViewRange, so the slider is placed again for the
						// same percent.
						SetSliderFromValue();
					}
					else if (smp.Name == "Show ToolTip")
					{
						ShowToolTip = (bool)smp.Value;
					}
					break;
				case SMsg.SET_PROPERTY_FINISH:
					break;
			}
			return ret;
		}

		public SSymbolTrackBarController()
		{
		}

		/// <summary>
		/// With stream false a new range and the default children are created; with stream true the
		/// children must already be present. Callbacks are attached in both cases, since stored
		/// children carry no event subscriptions.
		/// </summary>
		public override void Create(bool stream)
		{
			base.Create(stream);
			if (!stream)
			{
				ValueMinMaxRange = new ValueMinMaxRange();

				Background = SymbolDesignItemTypeDefaultTrackBarBackground.GetSymbol();
				Slider = SymbolDesignItemTypeDefaultSlider.GetSymbol();
			}
			Background.OnMsgCallback += new MsgCallback(MsgBackground);
			Slider.OnMsgCallback += new MsgCallback(MsgSlider);
		}

		public override int Msg(int msg, object param)
		{
			int ret = 0;
			switch (msg)
			{
				// The background is resized first, then the slider is stretched across the cross
				// axis with its length kept, then it is placed again.
				case SMsg.RESIZE:
					Background.Msg(msg, param);
					{
						Rectangle backRect = Background.GetRect;
						if (Orientation == Orientation.Vertical) Slider.ResizeTo(backRect.Width, Slider.Size.Height, false);
						else Slider.ResizeTo(Slider.Size.Width, backRect.Height, false);
					}
					SetSliderFromValue();
					break;
				case SMsg.MINIMUM_SIZE:
					// A horizontal bar uses the slider width for both dimensions, e.g. width 10
					// gives 15 by 14. A vertical bar gets 5 by slider height + 4.
					if (Orientation == Orientation.Horizontal) ((SMsgSize)param).Size = new Size(Slider.Size.Width + 5, Slider.Size.Width + 4);
					else ((SMsgSize)param).Size = new Size(5, Slider.Size.Height + 4);
					ret = 1;
					break;
				case SMsg.DEFAULT_SIZE:
					{
					((SMsgSize)param).Size = Orientation == Orientation.Horizontal ? new Size(60, 22) : new Size(22, 60);
					ret = 1;
					}
					break;
				case SMsg.GET_PROPERTYBAG:
					// The base entries come first, and this bar's entries are appended to the same
					// bag.
					base.Msg(msg, param);
					SMsgType<ExpandablePropertyBag> se = (SMsgType<ExpandablePropertyBag>)param;
					se.Value.Properties.Add(new PropBag.PropertySpec("Slider", typeof(ExpandablePropertyBag)));
					se.Value.Properties.Add(new PropBag.PropertySpec("Background", typeof(ExpandablePropertyBag)));
					se.Value.Properties.Add(new PropBag.PropertySpec(Strings.Orientation, typeof(Orientation), null, "Show Orientation", Orientation.Vertical));
					se.Value.Properties.Add(new PropBag.PropertySpec("Control Background", typeof(SymbolDesignValues), VSynth.Resources.Strings.Panel, "Select Background", null, typeof(SymbolDesignEditor), String.Empty));
					se.Value.Properties.Add(new PropBag.PropertySpec("Control Slider", typeof(SymbolDesignValues), VSynth.Resources.Strings.Panel, "Select Slider", null, typeof(SymbolDesignEditor), String.Empty));
					break;
				case SMsg.GET_PROPERTY:
					base.Msg(msg, param);
					SMsgProperty smp = (SMsgProperty)param;
					if (smp.Name == Strings.Orientation)
					{
						smp.Value = Orientation;
					}
					else if (smp.Name == "Slider")
					{
						smp.Value = Slider.GetPropertyBag();
					}
					else if (smp.Name == "Background")
					{
						smp.Value = Background.GetPropertyBag();
					}
					else if (smp.Name == "Control Background")
					{
						// Offers the current background plus the default and tick backgrounds as
						// choices.
						SymbolDesignValues editor = new SymbolDesignValues(Background, new ISymbolDesignItem[] {
							new SymbolDesignItemTypeDefaultTrackBarBackground("Default"),
							new SymbolDesignItemType<SSymbolTickBackground>("Tick")});
						smp.Value = editor;
					}
					else if (smp.Name == "Control Slider")
					{
						SymbolDesignValues editor = new SymbolDesignValues(Slider, new ISymbolDesignItem[] {
							new SymbolDesignItemTypeDefaultSlider("Default"),
							new SymbolDesignItemType<SSymbolSliderPoint>("Point")});
						smp.Value = editor;
					}
					break;
				case SMsg.SET_PROPERTY:
					base.Msg(msg, param);
					smp = (SMsgProperty)param;
					if (smp.Name == Strings.Orientation)
					{
						Orientation = (Orientation)smp.Value;
						// The owner first deselects the fader, dropping its tracker, because the
						// orientation swap changes the size limits; it selects it again below.
						CallMsgCallback(SMsg.DESELECT, null);

						Rectangle usedRect;
						SSymbol oldSymbol;

						// Each child has its width and height swapped and is told the new
						// orientation; the slider is then placed along the new axis.
						oldSymbol = Slider;
						usedRect = oldSymbol.GetRect;
						oldSymbol.ResizeTo(usedRect.Height, usedRect.Width, false);
						oldSymbol.SetProperty(Strings.Orientation, Orientation, false);

						oldSymbol = Background;
						usedRect = oldSymbol.GetRect;
						oldSymbol.ResizeTo(usedRect.Height, usedRect.Width, false);
						oldSymbol.SetProperty(Strings.Orientation, Orientation, false);

						SetSliderFromValue();

						CallMsgCallback(SMsg.SELECT, null);
						Invalidate();
					}
					else if (smp.Name == "Control Background")
					{
						// The old child's callback is detached so it no longer drives this bar.
						// The chosen symbol takes the name, the orientation and the old rectangle.
						SymbolDesignValues desValues = smp.Value as SymbolDesignValues;
						SSymbol back = Background;
						Rectangle backRect = back.GetRect;
						back.OnMsgCallback -= new MsgCallback(MsgBackground);
						SSymbol newBack = desValues.SelectedSymbol;
						Background = newBack;
						newBack.OnMsgCallback += new MsgCallback(MsgBackground);
						newBack.SetProperty(Strings.Orientation, Orientation, false);
						Background.Location = backRect.Location;
						Background.Size = backRect.Size;
					}
					else if (smp.Name == "Control Slider")
					{
						SymbolDesignValues desValues = smp.Value as SymbolDesignValues;
						SSymbol slider = Slider;
						Rectangle sliderRect = slider.GetRect;
						slider.OnMsgCallback -= new MsgCallback(MsgSlider);
						SSymbol newSlider = desValues.SelectedSymbol;
						Slider = newSlider;
						newSlider.OnMsgCallback += new MsgCallback(MsgSlider);
						newSlider.SetProperty(Strings.Orientation, Orientation, false);
						Slider.Location = sliderRect.Location;
						Slider.Size = sliderRect.Size;
					}
					break;
				case SMsg.SET_VALUE:
					// The setter rehooks OnChange, and SendAllChangeTypes then raises it so the
					// slider jumps to the new value; a null range is stored without this.
					ValueMinMaxRange = (ValueMinMaxRange)param;
					if (_ValueMinMaxRange != null) ValueMinMaxRange.SendAllChangeTypes();
					break;
				case SMsg.GET_VALUE:
					{
					SMsgType<ValueMinMaxRange> mgs = (SMsgType<ValueMinMaxRange>)param;
					// Returns the field as is, which may be null.
					mgs.Value = _ValueMinMaxRange;
					ret = 1;
					}
					break;
				default:
					ret = base.Msg(msg, param);
					break;
			}
			return ret;
		}
	}
}
