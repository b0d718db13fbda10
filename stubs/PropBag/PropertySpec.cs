// Stands in for the outside PropertyBag library: a small replacement written from its callers.
using System;

namespace PropBag
{
    /// <summary>
    /// One property that a PropertyBag shows: its name, type, category and description, the
    /// default value, the editor and converter types and any further attributes.
    /// </summary>
    public class PropertySpec
    {
        public string Name { get; private set; }
        public Type Type { get; private set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public object DefaultValue { get; set; }
        public Type EditorType { get; set; }
        public Type ConverterType { get; set; }
        /// <summary>
        /// Further attributes (read-only, data for editors and converters); replaced whole.
        /// </summary>
        public Attribute[] Attributes { get; set; }

        public PropertySpec(string name, Type type)
            : this(name, type, null, null, null)
        {
        }

        public PropertySpec(string name, Type type, string category)
            : this(name, type, category, null, null)
        {
        }

        public PropertySpec(string name, Type type, string category, string description)
            : this(name, type, category, description, null)
        {
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            Name = name;
            Type = type;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue, Type editor)
            : this(name, type, category, description, defaultValue)
        {
            EditorType = editor;
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue, Type editor, string typeConverter)
            : this(name, type, category, description, defaultValue, editor)
        {
            ConverterType = TypeFromName(typeConverter);
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue, string editor, Type typeConverter)
            : this(name, type, category, description, defaultValue, TypeFromName(editor))
        {
            ConverterType = typeConverter;
        }

        /// <summary>
        /// An empty name means none.
        /// </summary>
        static Type TypeFromName(string typeName)
        {
            return string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName, true);
        }
    }

    public class PropertySpecEventArgs : EventArgs
    {
        public PropertySpec Property { get; private set; }
        public object Value { get; set; }

        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            Property = property;
            Value = value;
        }
    }

    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
