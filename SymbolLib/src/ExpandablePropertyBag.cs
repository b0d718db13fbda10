using System;
using System.ComponentModel;
using System.Windows.Forms;
using PropBag;

namespace SymbolLib
{
  /// <summary>
  /// Types that provide property bags that also provide a property editor's GUI, should also
  /// handle conversions to the InstanceDescriptor type. This technique is very close to
  /// the way related types are handled in .NET 2.0, and should be sufficient for all future
  /// enhancements...
  /// 
  /// To add derived 'PropertyDescriptors' to your type(s) for direct manipulation, consider
  /// overriding PropertyBag.UpdatePropertyList() and doing it there. This function is called
  /// whenever an object creates or alters common property descriptors so it's a good place
  /// to keep any 'PropertyDescriptor' tricks... 
  /// 
  /// For example, you can programmatically define properties using anything
  /// that you have to, like doing it based upon an XML file. If you do that then you might
  /// provide the ExpandablePropertyBag with an XML file (name, path, whatever) and define
  /// a serialization method in your control that serializes the XML file to and from
  /// the InstanceDescriptor.
  /// </summary>
  /// <see cref="http://www.codeproject.com/cs/miscctrl/CsPropertyGridCollEd.asp"/>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ExpandablePropertyBag : PropertyBag
  {
    #region Declarations

    /// <summary>
    /// Text to be displayed in the header
    /// </summary>
    public string HeaderText;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ExpandablePropertyBag"/> class.
    /// </summary>
    public ExpandablePropertyBag()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Redefine property to readOnly
    /// </summary>
    /// <param name="propName"></param>
    public void SetReadOnly(string propName)
    {
      // The property must exist; IndexOf returning -1 makes the index access throw.
      PropertySpec ps = Properties[Properties.IndexOf(propName)];
      // Replaces all attributes of the property, not only adds read-only.
      ps.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
    }

    /// <summary>
    /// Remove the named property field
    /// </summary>
    /// <param name="propName">Field name</param>
    public void Remove(string propName)
    {
      // The property must exist; an unknown name gives -1 and RemoveAt throws.
      Properties.RemoveAt(Properties.IndexOf(propName));
    }
    #endregion

    #region SSymbol

    /// <summary>
    /// Gebe das Symbol als String zurueck
    /// </summary>
    public override string ToString()
    {
      // Shown as the header text in the grid; null if HeaderText is unset.
      return HeaderText;
    }
    #endregion
  }

}
