using System;
using System.ComponentModel;

namespace VSynth
{
	public class ComboBoxStringListConverter : StringConverter
	{
		public ComboBoxStringListConverter()
		{
		}

		/// <summary>
		/// Builds the "(n) item" form that GetCount reads back.
		/// </summary>
		public static string AddCount(int count, string item)
		{
			return "(" + count.ToString() + ") " + item;
		}

		/// <summary>
		/// Add indices before items.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		public static string[] AddCounter(int startIndex, string[] list)
		{
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = AddCount(startIndex++, list[i]);
			}
			return list;
		}
        /// <summary>
        /// Add indices before items at index 0
        /// </summary>
        /// <param name="list"></param>
        public static string[] AddCounter(string[] list)
        {
            return AddCounter(0, list);
        }
        /// <summary>
        /// Returns the number between the first '(' and the next ')', or -1 if there is none;
        /// int.Parse throws when the text between them is not a number.
        /// </summary>
        public static int GetCount(string item)
        {
            int start = item.IndexOf('(');
            if (start != -1 && item.Length > start)
            {
                start++;
                int end = item.IndexOf(')', start);
                if (end != -1)
                    return int.Parse(item.Substring(start, end - start));
            }

            return -1;
        }

		/// <summary>
		/// Overridden from TypeConverter.
		/// Returns whether this object supports a standard set of values 
		/// that can be picked from a list, using the specified context.
		/// </summary>
		/// <param name="context">A ITypeDescriptorContext that provides a format context.</param>
		/// <returns>
		/// true if ITypeDescriptorContext.Instance should be called to find 
		/// the set of standard values the object supports; otherwise, false.
		/// </returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Returning true here makes the property grid show the combo
			// box containing the values obtained in GetStandardValues.
			// Otherwise, it will not show the combo box.
			Attributes.GenericAttribute genericAttribute = (Attributes.GenericAttribute)context.PropertyDescriptor.Attributes[typeof(Attributes.GenericAttribute)];
			// A combo box is offered only for properties that carry a GenericAttribute.
			return !(genericAttribute == null);
		}

		/// <summary>
		/// Communicates whether the specified collection of standard 
		/// values is an exclusive list of possible values, 
		/// using the specified context.
		/// </summary>
		/// <param name="context">A ITypeDescriptorContext.</param>
		/// <returns>True if the Value must be possible valued in the StandardValuesCollection, otherwise false.</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Disallow text entries in the combo box.
			return true;
		}

		/// <summary>
		/// GetStandardValues - Communicates whether the specified collection is a
		/// standard set of values that can be picked from a list, 
		/// using the specified context
		/// </summary>
		/// <param name="context">A ITypeDescriptorContext that provides a format context.</param>
		/// <returns>A TypeConverter.StandardValuesCollection that holds a standard set of valid values. </returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The data of the GenericAttribute decorating the property
			// is used as the standard values.
			Attributes.GenericAttribute genericAttribute = (Attributes.GenericAttribute)context.PropertyDescriptor.Attributes[typeof(Attributes.GenericAttribute)];
			// Only reached when GetStandardValuesSupported returned true, so the attribute is
			// there.
			return new StandardValuesCollection((System.Collections.ICollection)genericAttribute.Data);
		} // GetStandardValues
	}
}
