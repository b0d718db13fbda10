using System.IO;
using System.Xml.Serialization;

namespace XmlClasses
{
	/// <summary>
	/// Reads and writes objects with an XmlSerializer from and to text, bytes and files. Reading
	/// throws when the data does not fit the serializer's type.
	/// </summary>
	public static class XmlSerialize
	{
		public static T CreateFromText<T>(XmlSerializer serializer, string text)
		{
			using (StringReader reader = new StringReader(text))
			{
				return (T)serializer.Deserialize(reader);
			}
		}

		public static T CreateFromFile<T>(XmlSerializer serializer, string file)
		{
			using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return (T)serializer.Deserialize(stream);
			}
		}

		public static T CreateFromBytes<T>(XmlSerializer serializer, byte[] data)
		{
			using (MemoryStream stream = new MemoryStream(data))
			{
				return (T)serializer.Deserialize(stream);
			}
		}

		public static T CreateFromBytes<T>(byte[] data)
		{
			return CreateFromBytes<T>(new XmlSerializer(typeof(T)), data);
		}

		/// <summary>
		/// The bytes are UTF-8 XML, as WriteToFile writes them.
		/// </summary>
		public static byte[] WriteAsBytes(XmlSerializer serializer, object o)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				serializer.Serialize(stream, o);
				return stream.ToArray();
			}
		}

		public static string WriteAsText(XmlSerializer serializer, object o)
		{
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, o);
				return writer.ToString();
			}
		}

		/// <summary>
		/// Creates or overwrites the file.
		/// </summary>
		public static void WriteToFile(XmlSerializer serializer, string file, object o)
		{
			using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
			{
				serializer.Serialize(stream, o);
			}
		}
	}
}
