/*
 * Stores a serialized payload in an XML envelope with product name, version, type and description
 * fields, GZip-compressing the payload bytes. WriteCompressToFile serializes and compresses the
 * payload into Data, then writes the whole envelope. ReadCompressFile reverses this.
 * ReadInformation reads only the Info element of a saved file, so a preview needs no
 * decompression.
 */
using System;
using XmlClasses;
using WaveMidiLib;
using System.Web;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Forms;

namespace Utilities
{
    public class FileData
    {
        public string Product = Application.ProductName;
        public string Version = Application.ProductVersion;
        public String Type;
        public String CompressType;
        public Byte[] Data;
        public Information Info;

        /// <summary>
        /// Both serializers are built once for the class and reused by every read and write.
        /// </summary>
        private static XmlSerializer _XmlSerializerFileData = new XmlSerializer(typeof(FileData));
        private static XmlSerializer _XmlSerializerInformation = new XmlSerializer(typeof(FileData.Information));

        public class Information
        {
            public string Description;
            public XmlImage Image;
            public System.Drawing.Image GetImage()
            {
                if (Image == null || Image.Image == null)
                    return null;
                return Image.Image;
            }
        }


        public FileData() { }

        public static FileData ReadFileData(string file)
        {
            return XmlSerialize.CreateFromFile<FileData>(FileData._XmlSerializerFileData, file);
        }
        public static Information ReadInformation(string file)
        {
            Information info = null;
            XmlDocument doc = new XmlDocument();
            doc.Load(file);

            // The XPath "//Info" matches an Info element at any depth and takes the first one
            // found.
            XmlNode node = doc.SelectSingleNode("//Info");
            if (node != null)
            {
                // The element is saved under its field name Info, but the nested-type serializer
                // expects its type name as root. Replacing "Info>" renames both the opening and
                // the closing tag.
                info = XmlSerialize.CreateFromText<Information>(_XmlSerializerInformation,
                   node.OuterXml.Replace("Info>", "Information>"));
            }

            return info;
        }
        public void WriteCompressToFile(String file, XmlSerializer dataXmlSerializer, object data)
        {
            // If data is null, Data and CompressType keep their current values and only the
            // envelope is rewritten.
            if (data != null)
            {
                this.Data = Compression.Compress(XmlSerialize.WriteAsBytes(dataXmlSerializer, data));
                this.CompressType = "GZip";
            }
            XmlSerialize.WriteToFile(FileData._XmlSerializerFileData, file, this);
        }
        public static T ReadCompressFile<T>(string file, XmlSerializer dataXmlSerializer)
        {
            FileData obj = FileData.ReadFileData(file);
            // A file saved without a payload yields default(T), for example null for reference
            // types.
            if (obj.Data != null)
            {
                obj.Data = Compression.Decompress(obj.Data);
                return XmlSerialize.CreateFromBytes<T>(dataXmlSerializer, obj.Data);
            }

            return default(T);
        }
    
    }
}
