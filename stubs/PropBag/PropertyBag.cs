// Stands in for the outside PropertyBag library: a small replacement written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace PropBag
{
    /// <summary>
    /// A component whose properties are the PropertySpecs in Properties. A PropertyGrid shows them
    /// through ICustomTypeDescriptor, reads each value through the GetValue event and writes it
    /// through the SetValue event.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        public class PropertySpecCollection : IEnumerable<PropertySpec>
        {
            List<PropertySpec> _Specs = new List<PropertySpec>();

            public int Count { get { return _Specs.Count; } }

            public PropertySpec this[int index]
            {
                get { return _Specs[index]; }
                set { _Specs[index] = value; }
            }

            public int Add(PropertySpec spec)
            {
                _Specs.Add(spec);
                return _Specs.Count - 1;
            }

            /// <summary>
            /// Index of the first spec with this name, or -1.
            /// </summary>
            public int IndexOf(string name)
            {
                return _Specs.FindIndex(s => s.Name == name);
            }

            public void RemoveAt(int index)
            {
                _Specs.RemoveAt(index);
            }

            public IEnumerator<PropertySpec> GetEnumerator()
            {
                return _Specs.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _Specs.GetEnumerator();
            }
        }

        /// <summary>
        /// The PropertyDescriptor of one spec: value access goes through the events of the bag.
        /// </summary>
        class PropertySpecDescriptor : PropertyDescriptor
        {
            PropertyBag _Bag;
            PropertySpec _Spec;

            public PropertySpecDescriptor(PropertyBag bag, PropertySpec spec, Attribute[] attributes)
                : base(spec.Name, attributes)
            {
                _Bag = bag;
                _Spec = spec;
            }

            public override Type ComponentType { get { return _Bag.GetType(); } }
            public override Type PropertyType { get { return _Spec.Type; } }
            public override bool IsReadOnly { get { return Attributes.Contains(ReadOnlyAttribute.Yes); } }

            public override object GetValue(object component)
            {
                PropertySpecEventArgs e = new PropertySpecEventArgs(_Spec, _Spec.DefaultValue);
                _Bag.OnGetValue(e);
                return e.Value;
            }

            public override void SetValue(object component, object value)
            {
                _Bag.OnSetValue(new PropertySpecEventArgs(_Spec, value));
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool CanResetValue(object component)
            {
                return _Spec.DefaultValue != null && !_Spec.DefaultValue.Equals(GetValue(component));
            }

            public override void ResetValue(object component)
            {
                SetValue(component, _Spec.DefaultValue);
            }

            /// <summary>
            /// A value other than the default is shown in bold.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                object value = GetValue(component);
                return _Spec.DefaultValue == null ? value != null : !_Spec.DefaultValue.Equals(value);
            }
        }

        PropertySpecCollection _Properties = new PropertySpecCollection();

        public PropertySpecCollection Properties { get { return _Properties; } }

        /// <summary>
        /// Name of the property the grid selects first.
        /// </summary>
        public string DefaultProperty { get; set; }

        public event PropertySpecEventHandler GetValue;
        public event PropertySpecEventHandler SetValue;

        public PropertyBag()
        {
        }

        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            if (GetValue != null)
                GetValue(this, e);
        }

        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            if (SetValue != null)
                SetValue(this, e);
        }

        PropertyDescriptor CreateDescriptor(PropertySpec spec)
        {
            List<Attribute> attributes = new List<Attribute>();
            if (spec.Category != null)
                attributes.Add(new CategoryAttribute(spec.Category));
            if (spec.Description != null)
                attributes.Add(new DescriptionAttribute(spec.Description));
            if (spec.EditorType != null)
                attributes.Add(new EditorAttribute(spec.EditorType, typeof(UITypeEditor)));
            if (spec.ConverterType != null)
                attributes.Add(new TypeConverterAttribute(spec.ConverterType));
            if (spec.Attributes != null)
                attributes.AddRange(spec.Attributes);
            return new PropertySpecDescriptor(this, spec, attributes.ToArray());
        }

        #region ICustomTypeDescriptor
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        public PropertyDescriptor GetDefaultProperty()
        {
            return string.IsNullOrEmpty(DefaultProperty) ? null : GetProperties().Find(DefaultProperty, false);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// One descriptor per spec, in the order added; the grid sorts them by category.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in _Properties)
                descriptors.Add(CreateDescriptor(spec));
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }
        #endregion
    }
}
