/*
 * Lets XmlSerializer store a System.Drawing.Font as four attributes (Name, Size, Style, Unit) and
 * rebuild it on load. WriteXml emits those attributes and ReadXml parses them back. ReadXml keeps
 * the current font when every value matches and otherwise disposes it and creates a new one.
 * Dispose releases the held font only when called explicitly, not from the finalizer.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace XmlClasses
{
	public class XmlFont : IDisposable, IXmlSerializable
	{
		private Font _Font;

		public XmlFont()
		{
			_Font = SystemFonts.DefaultFont;
		}

		public XmlFont(Font font)
		{
			_Font = font;
		}

		~XmlFont()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing && _Font != null)
			{
				_Font.Dispose();
				_Font = null;
			}
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var name = reader.GetAttribute("Name");
			// Size is parsed with the invariant culture to match WriteXml, so a value such as 8.25
			// reads the same on any locale.
			var size = float.Parse(reader.GetAttribute("Size"), CultureInfo.InvariantCulture);
			var style = (FontStyle) Enum.Parse(typeof (FontStyle), reader.GetAttribute("Style"));
			var unit = (GraphicsUnit) Enum.Parse(typeof (GraphicsUnit), reader.GetAttribute("Unit"));
			// The element carries only attributes, so Skip moves the reader past it and the
			// enclosing serializer resumes at the next node.
			reader.Skip();

			if (_Font == null)
			{
				_Font = new Font(name, size, style, unit);
				return;
			}

			// The old font is disposed before it is replaced.
			if (size != _Font.Size || name != _Font.Name || style != _Font.Style || unit != Font.Unit)
			{
				_Font.Dispose();
				_Font = new Font(name, size, style, unit);
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Name", _Font.Name);
			writer.WriteAttributeString("Size", _Font.Size.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Style", _Font.Style.ToString());
			writer.WriteAttributeString("Unit", _Font.Unit.ToString());
		}

		[XmlIgnore]
		public Font Font
		{
			get { return _Font; }
			set { _Font = value; }
		}
	}
}
