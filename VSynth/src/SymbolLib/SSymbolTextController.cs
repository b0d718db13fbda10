/*
 * A text symbol that shows the value of a ValueMinMaxRange as text. It can also draw a progress
 * bar filled to the range's Percent, and a left-button drag sets that percent from the horizontal
 * mouse position. Any change to the range rewrites the text through SendChangeType. On mouse up
 * the drag is recorded as an action or ended with END. The ProgressShow, ProgressColor and
 * EnableChangeValue settings are read and written through property-bag messages.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;

using BaseLib;

namespace SymbolLib {
	
	public class SSymbolTextController : SSymbolText {
		
		private ValueMinMaxRange _ValueMinMaxRange = null;
		/// <summary>
		/// The setter detaches from the old range's OnChange before attaching to the new one, so
		/// only the current range updates this symbol.
		/// </summary>
		public ValueMinMaxRange ValueMinMaxRange {
			get {
				return _ValueMinMaxRange;
			}
			set {
				if (_ValueMinMaxRange != null)
					_ValueMinMaxRange.OnChange -= SendChangeType;
				_ValueMinMaxRange = value;
				if (_ValueMinMaxRange != null)
					_ValueMinMaxRange.OnChange += SendChangeType;
			}
		}
		public bool ShowProgress = false;

		/// <summary>
		/// The Color is kept out of XML serialization; ProgressColor carries it as an XmlColor
		/// instead.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public Color PropProgressColor;
		public XmlClasses.XmlColor ProgressColor
		{
			get {
				return new XmlClasses.XmlColor(PropProgressColor);
			}
			set {
				PropProgressColor = value.Color;
			}
		}
		
		public bool EnableChangeValue = true;

		public SSymbolTextController() {

		}
		/// <summary>
		/// Replaces the text with the range's formatted StringValue and repaints, whatever the
		/// change type.
		/// </summary>
		private void SendChangeType(ValueMinMaxRange.ChangeTypes changeType) {
			Text = _ValueMinMaxRange.StringValue;
			Invalidate();
		}

		public override void Create(bool stream) {
			base.Create(stream);

			// Defaults are set only when stream is false; when stream is true the fields keep the
			// values they already have.
			if (!stream) {
				ValueMinMaxRange = new ValueMinMaxRange();
				_ValueMinMaxRange.StringFormat = "{0:0.00}";
				TextFormat.LineAlignment = StringAlignment.Center;
				TextFormat.Alignment = StringAlignment.Center;
				PropProgressColor = Color.Green;
			}
		}

		public override void Paint(PaintArgs e) {
			if (ShowProgress && !XmlClasses.XmlColor.IsTransparentOrEmpty(PropProgressColor)) {
				Rectangle rc = ClientRectangle;
				// The bar width is the client width scaled by Percent, e.g. width 200 and Percent
				// 37.5 give a 75 px bar.
				rc.Width = (int)Math.Round(rc.Width * _ValueMinMaxRange.Percent / 100);

				// A bar that rounds to zero width falls through to the plain base painting.
				if (rc.Width > 0) {
					DrawRectFrame(e);

					Brush br = null;

					if (ShowGradient) {
						br = new LinearGradientBrush(rc, PropProgressColor, ControlPaint.Dark(PropProgressColor), GradientMode);
					} else {
						br = new SolidBrush(PropProgressColor);
					}

					e.Graphics.FillRectangle(br, rc);
					br.Dispose();

					// The text is drawn after the fill so it sits on top, and the early return
					// skips base.Paint.
					DrawTextString(e);
					return;
				}
			}
			
			base.Paint(e);
		}

		/// <summary>
		/// Static, so one value is shared by all instances of this class.
		/// </summary>
		private static int _CursorPos = 0;
		void SetValueFromMouse(int pos) {
			Rectangle rc = ClientRectangle;
			// Percent comes from the x offset within the client area, e.g. Left 10, width 200 and
			// pos 60 give 50 / 200 * 100 = 25.
			int value = pos - rc.Left;
			_ValueMinMaxRange.Percent = ((double)value / rc.Width) * 100;
		}

		/// <summary>
		/// Static drag flag shared by all instances. It is set on a left-button down when
		/// EnableChangeValue is true and cleared on mouse up, and it gates both MOUSE_MOVE and
		/// MOUSE_UP.
		/// </summary>
		private static bool _CanMove = false;
		public override int Msg(int msg, object param) {
			int ret = 0;

			switch (msg) {
				case SMsg.MOUSE_DOWN: {
					SMsgMouse prm = (SMsgMouse)param;
					if (EnableChangeValue && prm.Button == MouseButtons.Left) {
						_CursorPos = Cursor.Position.Y + (int)Math.Round(_ValueMinMaxRange.Percent);
						_CanMove = true;
						SSymbolManager.MovePoint = prm.RelativePoint;
						// MarkValue runs before SetValueFromMouse, so it sees the value from
						// before this drag changes it.
						_ValueMinMaxRange.MarkValue();
						SetValueFromMouse(prm.AbsolutePoint.X);

						CallMsgCallback(SMsg.SELECT, null);
					}
					break; }
				case SMsg.MOUSE_MOVE: {
					SMsgMouse prm = (SMsgMouse)param;
					if (_CanMove && prm.Button == MouseButtons.Left) {
						SetValueFromMouse(prm.AbsolutePoint.X);
					}
					break; }
				case SMsg.MOUSE_UP:
					if (_CanMove) {

						BaseLib.ActionManager am = SymbolManager.ActionManager;
						if (am != null) {
							// The action is only recorded when an action manager exists; the end
							// of the drag is reported either way.
							_ValueMinMaxRange.AddValueAction(am);
						} else {
							_ValueMinMaxRange.SendChangeType(ValueMinMaxRange.ChangeTypes.END);
						}
						_CanMove = false;
					}
					break;

				case SMsg.CURSOR: {
					SMsgCursor prm = (SMsgCursor)param;
					// The hand cursor appears only while no drag is running and editing is
					// enabled, yet the message is reported as handled (1) in every case.
					if (!_CanMove && EnableChangeValue) {
						prm.Cursor = Cursors.Hand;
					}
					ret = 1;
					break; }

				case SMsg.SET_VALUE: {
					this.ValueMinMaxRange = (ValueMinMaxRange)param;
					// A null range just detaches the symbol; otherwise SendAllChangeTypes pushes
					// the state through OnChange, which refreshes the text.
					if (_ValueMinMaxRange != null) {
						this.ValueMinMaxRange.SendAllChangeTypes();
					}
					break; }
				case SMsg.GET_VALUE: {
					SMsgType<ValueMinMaxRange> prm = (SMsgType<ValueMinMaxRange>)param;
					prm.Value = _ValueMinMaxRange;
					break; }

				case SMsg.GET_PROPERTYBAG:
					// The base class fills the bag first. The Text entry is then removed because
					// SendChangeType overwrites the text from the range anyway.
					base.Msg(msg, param);
					SMsgType<ExpandablePropertyBag> prms = (SMsgType<ExpandablePropertyBag>)param;
					
					prms.Value.Remove(SymbolLib.Resources.Strings.Text);

					prms.Value.Properties.Add(new PropBag.PropertySpec("ProgressShow", typeof(bool)));
					prms.Value.Properties.Add(new PropBag.PropertySpec("ProgressColor", typeof(Color)));
					prms.Value.Properties.Add(new PropBag.PropertySpec("EnableChangeValue", typeof(bool), VSynth.Resources.Strings.Panel, "Allowed User to change the Value", true));
					break;

				case SMsg.GET_PROPERTY:
					// The base class handles its own names first; only these three names are
					// mapped onto this class's fields.
					base.Msg(msg, param);
					SMsgProperty prmg = (SMsgProperty)param;
					if (prmg.Name == "ProgressShow")
						prmg.Value = ShowProgress;
					else if (prmg.Name == "ProgressColor")
						prmg.Value = PropProgressColor;
					else if (prmg.Name == "EnableChangeValue")
						prmg.Value = EnableChangeValue;
					break;

				case SMsg.SET_PROPERTY:
					base.Msg(msg, param);
					// The values are cast directly, so a value of the wrong type for its name
					// throws InvalidCastException.
					SMsgProperty prms2 = (SMsgProperty)param;
					if (prms2.Name == "ProgressShow")
						ShowProgress = (bool)prms2.Value;
					else if (prms2.Name == "ProgressColor")
						PropProgressColor = (Color)prms2.Value;
					else if (prms2.Name == "EnableChangeValue")
						EnableChangeValue = (bool)prms2.Value;
					break;

				default:
					ret = base.Msg(msg, param);
					break;
			}

			return ret;
		}
	}
}
