/*
 * Carries copied symbols as XML. AddValue collects (type, text) pairs, and GetCopyData rebuilds an
 * instance from XML text through one shared serializer. Product and Version are filled from the
 * running application and serialized with the data.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Windows.Forms;

using XmlClasses;

namespace Utilities
{
    public class CopyDataType
    {
        /// <summary>
        /// The type codes are distinct powers of two.
        /// </summary>
        public const int SYMBOL_TYPE_UNKNOWN = 0;               // Unknown
        public const int SYMBOL_TYPE_PANEL = 1;                 // Symbol Panel 
        public const int SYMBOL_TYPE_STRUCT = 2;                // Symbol Struct 
        public const int SYMBOL_TYPE_STRUCT_CONNECTION = 4;     // Symbol Connection 
        public const int SYMBOL_TYPE_STRUCT_MACRO = 8;          // Symbol Macro 
    }

    public class CopyData
    {
        [XmlIgnore]
        static public XmlSerializer XmlSerializerCopyData = new XmlSerializer(typeof(CopyData));

        /// <summary>
        /// Null until the first AddValue, which creates the list.
        /// </summary>
        public List<XmlClasses.KeyValuePair<int, string>> Data;
        public string Product = Application.ProductName;
        public string Version = Application.ProductVersion;

        public CopyData()
        {
        }

        public void AddValue(int type, string value)
        {
            if (Data == null)
            {
                Data = new List<XmlClasses.KeyValuePair<int, string>>();
            }

            Data.Add(new XmlClasses.KeyValuePair<int, string>(type, value));
        }

        /// <summary>
        /// Returns null for null or empty text and for any exception while parsing, so callers must
        /// check for null.
        /// </summary>
        static public CopyData GetCopyData(string xmlData)
        {
            CopyData copyData = null;

            if (!string.IsNullOrEmpty(xmlData))
            {
                try
                {
                    copyData = XmlSerialize.CreateFromText<CopyData>(XmlSerializerCopyData, xmlData);
                }
                catch (System.Exception)
                {
                }
            }

            return copyData;
        }

    }
}
