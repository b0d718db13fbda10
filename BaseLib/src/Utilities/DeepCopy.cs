/*
 * Copies object graphs by writing them to a memory stream and reading them back. The binary path
 * needs every object in the graph to be serializable, and the XML path carries only public
 * read/write members. CopyAttributes instead assigns public fields by reflection, and Compression
 * gzips byte arrays wholly in memory.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utilities
{
    /// <summary>
    /// Classe statica di utilità per la copia di grafi oggetto
    /// </summary>
    public static class DeepCopy
    {
        public static object CopyObject(object o)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, o);
                // Serialize leaves the stream at its end; without the rewind, Deserialize would
                // find no data.
                ms.Position = 0;
                return bf.Deserialize(ms);
            }
        }

        public static T Copy<T>(T o)
        {
            return (T)CopyObject(o);
        }

        public static T CopyAsXml<T>(XmlSerializer serializer, T o)
        {
            using (Stream stream = new MemoryStream())
            {
                serializer.Serialize(stream, o);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// extraTypes lets the serializer accept derived types stored in members declared as a base
        /// type.
        /// </summary>
        public static T CopyAsXml<T>(T o, Type[] extraTypes)
        {
            return CopyAsXml<T>(new XmlSerializer(typeof(T), extraTypes), o);
        }

        public static T CopyAsXml<T>(T o)
        {
            return CopyAsXml<T>(new XmlSerializer(typeof(T)), o);
        }

        public static void CopyAttributes(object to, object from)
        {
            // Values are assigned as they are, so referenced objects end up shared; from must be
            // of to's type or a subclass for GetValue to succeed.
            FieldInfo[] f = to.GetType().GetFields();
            foreach (FieldInfo item in f)
            {
                item.SetValue(to, item.GetValue(from));
            }
        }
    }
    #region Compression
    public class Compression
    {
        public static byte[] Compress(byte[] data)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // The GZip stream must be disposed before ToArray so its final block and trailer
                // reach ms; ToArray still works on the closed MemoryStream.
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                return ms.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            using (MemoryStream input = new MemoryStream(data))
            {
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(input, System.IO.Compression.CompressionMode.Decompress))
                {
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {
                        byte[] buf = new byte[4096];
                        int read;
                        // Reads 4096-byte chunks until Read returns 0 at the end of the
                        // decompressed data.
                        while (true)
                        {
                            read = zip.Read(buf, 0, buf.Length);
                            if (read <= 0)
                                break;
                            ms.Write(buf, 0, read);
                        }
                        return ms.ToArray();
                    }
                }
            }
        }
    }
    #endregion
}
