/*
 * Holds the property names that the symbols use as keys when they list, read and write their
 * settings through the GET_PROPERTYBAG, GET_PROPERTY and SET_PROPERTY messages. The entry and the
 * lookup for a property match because both take the same field.
 */
namespace SymbolLib.Resources
{
    public static class Strings
    {
        /// <summary>
        /// These fields are static but not readonly. Assigning one at run time changes the name
        /// that every symbol lists and matches against.
        /// </summary>
        public static string AutoSize = "AutoSize";
        public static string Name = "Name";
        public static string Visible = "Visible";
        public static string Enabled = "Enabled";
        public static string GradientMode = "GradientMode";

        public static string TextAlign = "TextAlign";
        public static string TextColor = "TextColor";
        public static string Text = "Text";
        public static string Font = "Font";
        public static string Padding = "Padding";
        public static string Opacity = "Opacity";
        public static string Image = "Image";
        public static string ImageAlign = "ImageAlign";

        public static string SizeMode = "SizeMode";
        public static string Orientation = "Orientation";
        public static string Size = "Size";
        public static string Outline = "Outline";
        public static string Minimum = "Minimum";
        public static string Maximum = "Maximum";
        public static string Value = "Value";
        public static string Values = "Values";
        public static string Steps = "Steps";
        /// <summary>
        /// Unlike the other names, these two contain a space, so their text differs from the field
        /// name.
        /// </summary>
        public static string VisibleMinimum = "Visible Minimum";
        public static string VisibleMaximum = "Visible Maximum";
        public static string FormatString = "FormatString";
        public static string Type = "Type";
        public static string Range = "Range";

        public static string Checked = "Checked";
        public static string TopLeftColor = "TopLeftColor";
        public static string BottomRightColor = "BottomRightColor";
        public static string BackColor = "BackColor";
        public static string FrontColor = "FrontColor";
        public static string OutlineColor = "OutlineColor";

    }
}
