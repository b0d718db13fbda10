/*
 * Shows enum values as the text of their DescriptionAttribute and parses that text back, falling
 * back to the member name in both directions. Conversion is offered only to and from string.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

namespace Utilities {
    /// <summary>
    /// Description of EnumResourceConverter.
    /// </summary>
    public class EnumResourceConverter : EnumConverter {
        /// <summary>
        /// The enum type given at construction; its fields are searched for attributes in both
        /// directions.
        /// </summary>
        Type _enumType;

        public EnumResourceConverter(Type type)
            : base(type) {
            this._enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType) {
            // The attribute sits on the field named after the value. Without one, the value's own
            // ToString text is returned.
            FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value));
            DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

            if (dna != null)
                return dna.Description;
            else
                return value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType) {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            // The first field whose description exactly equals the text wins; the comparison is
            // case-sensitive.
            foreach (FieldInfo fi in _enumType.GetFields()) {
                DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if ((dna != null) && ((string)value == dna.Description))
                    return Enum.Parse(_enumType, fi.Name);
            }

            // Text that matches no description is parsed as a member name, and Enum.Parse throws
            // if it is not one.
            return Enum.Parse(_enumType, (string)value);
        }
    }
}
