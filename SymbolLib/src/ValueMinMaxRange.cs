/*
 * Keeps a double value between a minimum and a maximum, optionally snapped to an even grid of
 * Steps, and converts it to percent, to a separately scaled visible range and to formatted text.
 * Setters act only when the new value differs. With CheckValidValues on, the range setters throw
 * OverflowException on bad input, and changes are reported by kind through OnChange. Changing
 * Minimum, Maximum or Steps pulls Value back into range or onto the grid through the Value setter,
 * so one assignment can raise several notifications. The property-bag methods reach the same
 * setters by property name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SymbolLib
{
	public class ValueMinMaxRange
	{
		/// <summary>
		/// END is no state but the end of a change by the user (a slider released), sent by
		/// AddValueAction.
		/// </summary>
		public enum ChangeTypes { MINIMUM, MAXIMUM, VALUE, STEPS, CHANGE_VISIBLE, STRINGFORMAT, END };

		/// <summary>
		/// Off by default, so out-of-range assignments are stored without complaint until a caller
		/// turns it on.
		/// </summary>
		private bool _CheckValidValues = false;
		[XmlIgnore]
		public bool CheckValidValues
		{
			get { return _CheckValidValues; }
			set
			{
				if (value != _CheckValidValues)
				{
					_CheckValidValues = value;
				}
			}
		}
		public static bool IsMinMaxType(ChangeTypes changeType)
		{
			return true;
		}

		public static bool IsValueMinMaxType(ChangeTypes changeType)
		{
			return IsMinMaxType(changeType) || (changeType & ChangeTypes.VALUE) == ChangeTypes.VALUE;
		}

		/// <summary>
		/// Receives the kind of each change; when unset, changes go unreported.
		/// </summary>
		[XmlIgnore]
		public Action<ChangeTypes> OnChange;

		public void SendChangeType(ChangeTypes changeType)
		{
			if (OnChange != null)
			{
				OnChange(changeType);
			}
		}

		/// <summary>
		/// Used after CopyFrom to refresh listeners for every state at once.
		/// </summary>
		public void SendAllChangeTypes()
		{
			if (OnChange != null)
			{
				foreach (ChangeTypes changeType in Enum.GetValues(typeof(ChangeTypes)))
				{
					if (changeType != ChangeTypes.END)
						OnChange(changeType);
				}
			}
		}

		private double _Minimum = 0;

		public double Minimum
		{
			get { return _Minimum; }
			set
			{
				if (value != _Minimum)
				{
					if (_CheckValidValues)
					{
						if (value > _Maximum)
						{
							throw new OverflowException("Minimum has to be smaller than Maximum");
						}

						if (value < MinRange)
						{
							throw new OverflowException("Minimum has to be higher than: " + MinRange.ToString());
						}

					}
					_Minimum = value;
					SendChangeType(ChangeTypes.MINIMUM);

					// Example: range 0..10, value 2, new minimum 5: Value becomes 5 through its
					// setter, which snaps and sends VALUE; otherwise the value is only re-snapped
					// to the shifted grid.
					if (_Value < _Minimum)
					{
						Value = _Minimum;
					}
					else
					{
						CorrectValueFromSteps(false);
					}
				}
			}
		}

		private double _Maximum = 1;

		public double Maximum
		{
			get { return _Maximum; }
			set
			{
				if (value != _Maximum)
				{
					if (_CheckValidValues)
					{
						if (value <= _Minimum)
						{
							throw new OverflowException("Maximum must be greater than Minimum");
						}

						if (value >= MaxRange)
						{
							throw new OverflowException("Maximum must be smaller than: " + MaxRange.ToString());
						}
					}
					_Maximum = value;
					SendChangeType(ChangeTypes.MAXIMUM);

					// Same as for Minimum: a value above the new maximum is pulled down to it,
					// otherwise only re-snapped.
					if (_Value > _Maximum)
					{
						Value = _Maximum;
					}
					else
					{
						CorrectValueFromSteps(false);
					}
				}
			}
		}

		private static double _OldValue = 0;

		/// <summary>
		/// Call before a user change begins; AddValueAction compares the current value against this
		/// mark afterwards.
		/// </summary>
		public void MarkValue()
		{
			_OldValue = Value;
		}
		/// <summary>
		/// Records an undoable change of Value only when it differs from the last marked value,
		/// then reports the end of the change.
		/// </summary>
		public void AddValueAction(BaseLib.ActionManager actionManager)
		{
			if (_OldValue != _Value)
			{
				// Passes the property name "Value" with the marked and current values to the
				// action manager.
				actionManager.Add(new BaseLib.ActionChangePropertyField(this, "Value", _OldValue, Value));
			}
			SendChangeType(ChangeTypes.END);
		}


		private double _Value = 0;

		public double Value
		{
			get { return _Value; }
			set
			{
				if (value != _Value)
				{
					if (_CheckValidValues)
					{
						if (value < _Minimum || value > _Maximum)
						{
							throw new OverflowException("Value out of Range");
						}
					}
					_Value = value;
					// Snaps with a direct field write first, so the one VALUE notification carries
					// the snapped value.
					CorrectValueFromSteps(true);
					SendChangeType(ChangeTypes.VALUE);
				}
			}
		}

		public double[] GetStepValues()
		{
			double[] r = null;
			if (_Steps > 0)
			{
				// Example: range 0..10 with 4 steps gives spacing 2.5 and returns 0, 2.5, 5, 7.5,
				// 10; with Steps 0 the result is null.
				double dif = GetRange() / (double)_Steps;
				List<double> ds = new List<double>();
				for (double d = _Minimum; d <= _Maximum; d += dif)
				{
					ds.Add(d);
				}
				r = ds.ToArray();
			}
			return r;
		}

		public double[] GetStepPercentValues()
		{
			double[] r = GetStepValues();

			if (r != null)
			{
				for (int i = 0; i < r.Length; i++)
				{
					// Converted in place, so the same example yields 0, 25, 50, 75, 100.
					r[i] = ValueToPercent(r[i]);
				}
			}
			return r;
		}

		private void CorrectValueFromSteps(bool setInternValue)
		{
			if (_Steps > 0)
			{
				double cv;
				double dif;

				// Rounds the offset from Minimum to the nearest multiple of range/Steps, with
				// exact halves rounding up. Example: range 0..10, 4 steps, spacing 2.5: value 3
				// leaves 0.5 and snaps down to 2.5; value 4 leaves 1.5 and snaps up to 5.
				cv = _Value - _Minimum;
				dif = GetRange() / (double)_Steps;
				double criticalPoint = cv % dif;

				if (criticalPoint < dif / 2)
				{
					cv -= criticalPoint;
				}
				else
				{
					cv += (dif - criticalPoint);
				}

				// true writes the field because the Value setter is the caller; false goes through
				// that setter, so the result is validated and VALUE is sent.
				if (setInternValue)
				{
					_Value = cv + _Minimum;
				}
				else
				{
					Value = cv + _Minimum;
				}
			}
		}

		//
		// Steps
		//
		private double _Steps = 0;


		public double Steps
		{
			get { return _Steps; }
			set
			{
				if (value != _Steps)
				{
					if (_CheckValidValues)
					{
						if (value < 0)
						{
							throw new OverflowException("Steps can not be negative");
						}
					}

					_Steps = value;
					SendChangeType(ChangeTypes.STEPS);
					// Re-snaps the current value to the new grid; Steps 0 leaves it as it is.
					CorrectValueFromSteps(false);
				}
			}
		}
		//
		// Percent
		//
		[XmlIgnore]
		public double Percent
		{
			get { return ValueToPercent(_Value); }
			set { Value = PercentToValue(value); }
		}

		public static double CheckGetPercentRange(double valuePercent)
		{
			// Example: 130 becomes 100 and -5 becomes 0.
			if (valuePercent > 100)
			{
				valuePercent = 100;
			}
			else if (valuePercent < 0)
			{
				valuePercent = 0;
			}
			return valuePercent;
		}

		public double PercentToValue(double percent)
		{
			// Example: range 0..10 and 25 percent give 2.5; the checks below keep the result
			// within Minimum..Maximum.
			double value = GetRange() * (CheckGetPercentRange(percent) / 100) + _Minimum;
			if (value > _Maximum)
			{
				value = _Maximum;
			}
			else if (value < _Minimum)
			{
				value = _Minimum;
			}
			return value;
		}

		public double ValueToPercent(double value)
		{
			// Example: range 0..10 and value 2.5 give 25; because of Math.Abs, a value below
			// Minimum also gives a positive percent.
			return Math.Abs(value - _Minimum) * 100.0 / GetRange();
		}

		private bool _VisibleShow = false;

		public bool VisibleShow
		{
			get { return _VisibleShow; }
			set
			{
				if (value != _VisibleShow)
				{
					_VisibleShow = value;
					SendChangeType(ChangeTypes.CHANGE_VISIBLE);
				}
			}
		}

		/// <summary>
		/// Copies the range into the visible bounds directly, with no validation and no
		/// notification.
		/// </summary>
		public void VisibleSynchronise()
		{
			_VisibleMinimum = Minimum;
			_VisibleMaximum = Maximum;
		}
		private double _VisibleMinimum = 0;
		public double VisibleMinimum
		{
			get { return _VisibleMinimum; }
			set
			{
				if (value != _VisibleMinimum)
				{
					if (_CheckValidValues)
					{
						if (value > _VisibleMaximum)
						{
							throw new OverflowException("VisibleMinimum <= VisibleMaximum");

						}
					}
					_VisibleMinimum = value;
					// StringValue uses the visible range only while VisibleShow is on, so VALUE is
					// sent only then.
					if (VisibleShow)
					{
						SendChangeType(ChangeTypes.VALUE);
					}
				}
			}
		}
		private double _VisibleMaximum = 100;
		public double VisibleMaximum
		{
			get { return _VisibleMaximum; }
			set
			{
				if (value != _VisibleMaximum)
				{
					if (_CheckValidValues)
					{
						if (value <= _VisibleMinimum)
						{
							throw new OverflowException("VisibleMaximum >= VisibleMinimum");
						}
					}
					_VisibleMaximum = value;
					if (VisibleShow)
					{
						SendChangeType(ChangeTypes.VALUE);
					}
				}
			}
		}

		[XmlIgnore]
		public double VisibleValue
		{
			get
			{
				// Linear map from Minimum..Maximum onto VisibleMinimum..VisibleMaximum: range
				// 0..10, value 2.5 and visible 0..100 give 25.
				return _VisibleMinimum + (_VisibleMaximum - _VisibleMinimum) * ((Value - _Minimum) / GetRange());
			}
		}

        /// <summary>
        /// Bounds that the Minimum and Maximum setters check only while CheckValidValues is on; the
        /// defaults allow any finite double.
        /// </summary>
        [XmlIgnore]
		public double MinRange = double.MinValue;
        [XmlIgnore]
		public double MaxRange = double.MaxValue;

		public ValueMinMaxRange()
		{
		}

		public void CopyFrom(ValueMinMaxRange other)
		{
			// Backing fields are written directly, so no validation or step snapping happens, and
			// one round of notifications follows at the end.
			_CheckValidValues = other._CheckValidValues;
			_Minimum = other._Minimum;
			_Maximum = other._Maximum;
			_Value = other._Value;
			_Steps = other._Steps;
			_VisibleShow = other._VisibleShow;
			_VisibleMinimum = other._VisibleMinimum;
			_VisibleMaximum = other._VisibleMaximum;
			SendAllChangeTypes();
		}

		public double GetRange()
		{
			return _Maximum - _Minimum;
		}


		public const string DefaultFormat = "{0:0.00}";

		private string _StringFormat = null;
		public string StringFormat
		{
			get { return _StringFormat; }
			set
			{
				if (value != _StringFormat)
				{
					_StringFormat = value;
					SendChangeType(ChangeTypes.STRINGFORMAT);
				}
			}
		}

		public string StringPercent
		{
			get { return Percent.ToString() + "%"; }
		}

		public virtual string StringValue
		{
			get
			{
				// With no format the result is empty text, not the raw number.
				if (String.IsNullOrEmpty(_StringFormat))
				{
					return String.Empty;
				}

				try
				{
					// Formats the visible value when VisibleShow is on; a bad format returns the
					// exception message as text instead of throwing.
					return String.Format(_StringFormat, VisibleShow ? VisibleValue : _Value);
				}
				catch (System.FormatException e)
				{
					return e.Message;
				}
				catch (Exception)
				{
					return "Error";
				}
			}
		}

        ////////////////////
        //
        // PropertyBag
        //
        //  
        public void FillPropertyBag(string category, PropBag.PropertyBag propBag)
        {
            propBag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Value, typeof(double),
                category, "Change Value"));

            propBag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Minimum, typeof(double), category, "Change Minimum",
                Minimum));
            propBag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Maximum, typeof(double), category, "Change Maximum",
                Maximum));
            propBag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.FormatString, typeof(string), category, "Set Format String",
                StringFormat));
            propBag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.Steps, typeof(double), category, "Set steps for the whole range (0 = no step)",
                Steps));
            
            // The visible bounds are listed only while VisibleShow is on.
            if (VisibleShow)
            {
                propBag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.VisibleMinimum, typeof(double), category, "Change Visible Minimum",
                    VisibleMinimum));
                propBag.Properties.Add(new PropBag.PropertySpec(Resources.Strings.VisibleMaximum, typeof(double), category, "Change Visible Maximum",
                    VisibleMaximum));
            }

            // GetProperty and SetProperty match this literal name exactly, so all three must stay
            // in step.
            propBag.Properties.Add(new PropBag.PropertySpec("Visible Values Show", typeof(bool), Resources.Strings.Values, "The Fader and Knobs show the Visible Values",
                VisibleShow));
        }

        public bool GetProperty(SMsgProperty property)
        {
            // Returns false when the name matches none of the listed properties.
            bool ret = true;

            if (property.Name == Resources.Strings.Value)
            {
                property.Value = Value;
            }
            else if (property.Name == Resources.Strings.Steps)
            {
                property.Value = Steps;
            }
            else if (property.Name == Resources.Strings.Minimum)
            {
                property.Value = Minimum;
            }
            else if (property.Name == Resources.Strings.Maximum)
            {
                property.Value = Maximum;
            }
            else if (property.Name == "Visible Values Show")
            {
                property.Value = VisibleShow;
            }
            else if (property.Name == Resources.Strings.VisibleMinimum)
            {
                property.Value = VisibleMinimum;
            }
            else if (property.Name == Resources.Strings.VisibleMaximum)
            {
                property.Value = VisibleMaximum;
            }
            else if (property.Name == Resources.Strings.FormatString)
            {
                property.Value = StringFormat;
            }
            else
                ret = false;

            return ret;
        }

        public bool SetProperty(SMsgProperty property)
        {
            bool ret = true;

            if (property.Name == Resources.Strings.Value)
            {
                // A cast throws InvalidCastException when the boxed value has another type, and
                // the setters may throw OverflowException while checks are on.
                Value = (double)property.Value;
            }
            else if (property.Name == Resources.Strings.Steps)
            {
                Steps = (double)property.Value;
            }
            else if (property.Name == Resources.Strings.Minimum)
            {
                Minimum = (double)property.Value;
            }
            else if (property.Name == Resources.Strings.Maximum)
            {
                Maximum = (double)property.Value;
            }
            else if (property.Name == "Visible Values Show")
            {
                VisibleShow = (bool)property.Value;
            }
            else if (property.Name == Resources.Strings.VisibleMinimum)
            {
                VisibleMinimum = (double)property.Value;
            }
            else if (property.Name == Resources.Strings.VisibleMaximum)
            {
                VisibleMaximum = (double)property.Value;
            }
            else if (property.Name == Resources.Strings.FormatString)
            {
                StringFormat = (string)property.Value;
            }
            else
                ret = false;

            return ret;
        }


        public override string ToString()
		{
			return base.ToString() +"  Value: "+ _Value.ToString() + "  Minimum: " + _Minimum.ToString() + "  Maximum: " + _Maximum.ToString();
		}
	}
}
