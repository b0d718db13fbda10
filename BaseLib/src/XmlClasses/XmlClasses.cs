/*
 * Types that let XmlSerializer store values it cannot handle directly. A key/value struct has
 * settable properties, and a Dictionary writes itself as Item elements holding Key and Value.
 * Structs wrapping Rectangle, Color and Padding store their numbers as attributes of their own
 * element, and XmlImageData keeps an image as PNG bytes. Rectangle and colour helpers sit
 * alongside them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

namespace XmlClasses
{
	#region KeyValuePair
	/// <summary>
	/// Unlike System.Collections.Generic.KeyValuePair, Key and Value have setters, which
	/// XmlSerializer needs in order to read them back.
	/// </summary>
	public struct KeyValuePair<K, V>
	{
		K _Key;
		V _Value;

		public KeyValuePair(K k, V v)
		{
			_Key = k;
			_Value = v;
		}

		public K Key
		{
			get { return _Key; }
			set { _Key = value; }
		}

		public V Value
		{
			get { return _Value; }
			set { _Value = value; }
		}
	}
	#endregion

	#region XmlDictionary
	public class XmlDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		/// <summary>
		/// Built once per closed generic type and shared by ReadXml and WriteXml.
		/// </summary>
		static readonly XmlSerializer _KeySerializer = new XmlSerializer(typeof(TKey));
		static readonly XmlSerializer _ValueSerializer = new XmlSerializer(typeof(TValue));

		/// <summary>
		/// Swaps the entries under two keys: with both present, {a:1, b:2} becomes {a:2, b:1}. With
		/// only key2 present, its value moves to key1 and key2 is removed.
		/// </summary>
		public void Change(TKey key1, TKey key2)
		{
			if (ContainsKey(key1))
			{
				// v2 is key2's value, or default(TValue) when key2 is absent. key1 takes v2 only
				// when v2 is non-null, otherwise key1 is removed, so {a:"x"} swapped with b
				// becomes {b:"x"}.
				TValue v2 = ContainsKey(key2) ? this[key2] : default(TValue);
				this[key2] = this[key1];
				if (v2 != null)
					this[key1] = v2;
				else
					Remove(key1);
			}
			else if (ContainsKey(key2))
			{
				this[key1] = this[key2];
				Remove(key2);
			}
			// Case key1.key2 non contenuti, basta chiudere il metodo lasciando invariate le chiavi
		}
		
		/// <summary>
		/// Returns default(TValue) for a missing key instead of throwing like the indexer.
		/// </summary>
		public TValue GetValue(TKey key)
		{
			if (!ContainsKey(key))
				return default(TValue);
			return this[key];
		}

        public int RemoveAll(Predicate<TKey> match)
        {
            // Matching keys are gathered first because removing entries while enumerating Keys
            // throws. The list is allocated only when something matches, and the result is the
            // number removed.
            List<TKey> keysList = null;
            foreach (TKey key in this.Keys)
            {
                if (match(key))
                {
                    if (keysList == null)
                        keysList = new List<TKey>();
                    keysList.Add(key);
                }
            }
            if (keysList != null)
            {
                foreach (TKey key in keysList)
                    Remove(key);
                return keysList.Count;
            }
            return 0;

        }

		#region IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema()
        {
			return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader starts on the dictionary's own element; an empty element is consumed and
            // leaves the dictionary unchanged.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
                return;
            // Each pass reads one Item: a serialized key inside Key and a serialized value inside
            // Value. Add throws on a key that is already present.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("Item");
                reader.ReadStartElement("Key");
                TKey key = (TKey)_KeySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                TValue value = (TValue)_ValueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                Add(key, value);
                reader.ReadEndElement();
                // Skips whitespace so the loop test sees the next Item or the closing tag, which
                // the final ReadEndElement then consumes.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // The caller writes the enclosing element; items go out in the dictionary's
            // enumeration order.
            foreach (TKey key in Keys)
            {
                writer.WriteStartElement("Item");
                writer.WriteStartElement("Key");
                _KeySerializer.Serialize(writer, key);
                writer.WriteEndElement();
                writer.WriteStartElement("Value");
                TValue value = this[key];
                _ValueSerializer.Serialize(writer, value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
		#endregion
	}
	#endregion

	#region XmlRectangle
	/// <summary>
	/// Rappresenta un rettangolo, aggiunge all'XML i metodi seguenti: ReadXml e WriteXml
	/// </summary>
	public struct XmlRectangle : IXmlSerializable
	{
		[XmlIgnore]
		public Rectangle Rectangle;

		public bool Contains(Point p)
		{
			return Contains(Rectangle, p);
		}

        /// <summary>
        /// Both Right and Bottom count as inside, unlike Rectangle.Contains: for (0,0,10,10), the
        /// point (10,10) gives true.
        /// </summary>
        public static bool Contains(Rectangle rect, Point p)
		{
			return (p.X >= rect.X && p.X <= rect.Right && p.Y >= rect.Y && p.Y <= rect.Bottom);
		}

        public static void Normalize(ref Rectangle rect)
		{
			// A negative size is flipped by first moving the origin to the opposite edge: X 10
			// with Width -4 gives X 6 and Width 4. Right must be read before Width changes.
			int temp = rect.Width;
			if (temp < 0)
			{
				rect.X = rect.Right;
				rect.Width = -temp;
			}
			temp = rect.Height;
			if (temp < 0)
			{
				rect.Y = rect.Bottom;
				rect.Height = -temp;
			}
		}

        #region IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema()
        {
			return null;
        }

        /// <summary>
        /// Deserializza il rettangolo dall'XmlReader
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
			// Int32.Parse throws when an attribute is missing, because GetAttribute then returns
			// null. Skip then moves past the whole element so the outer reader continues after it.
			Rectangle.X = Int32.Parse(reader.GetAttribute("X"));
			Rectangle.Y = Int32.Parse(reader.GetAttribute("Y"));
            Rectangle.Width = Int32.Parse(reader.GetAttribute("Width"));
			Rectangle.Height = Int32.Parse(reader.GetAttribute("Height"));
			reader.Skip();
        }

        /// <summary>
        /// Serializza il rettangolo e lo scrive tramite l'XmlWriter
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
			writer.WriteAttributeString("X", Rectangle.X.ToString());
			writer.WriteAttributeString("Y", Rectangle.Y.ToString());
            writer.WriteAttributeString("Width", Rectangle.Width.ToString());
			writer.WriteAttributeString("Height", Rectangle.Height.ToString());
        }
        #endregion
    }
	#endregion

	#region XmlImageData
	/// <summary>
	/// Rappresenta l'immagine come byte array
	/// </summary>
	public class XmlImageData
	{
		/// <summary>
		/// Encoded image bytes, the only state: Image decodes them and ImageByteArray exposes them
		/// to the serializer.
		/// </summary>
		byte[] data;

		/// <summary>
		/// Per la serializzazione
		/// </summary>
		public XmlImageData()
		{
		}

		/// <summary>
		/// Inizializza il campo dati con l'immagine
		/// </summary>
		/// <param name="b"></param>
		public XmlImageData(Image b)
		{
			Image = b;
		}

		/// <summary>
		/// Immagine il formato d'immagine
		/// </summary>
		[XmlIgnore]
		public Image Image
		{
			get
			{
				if (data == null)
					return null;
				// The stream stays open for the lifetime of the returned Image, as GDI+ requires.
				MemoryStream ms = new MemoryStream(data);
				// Each get decodes a new Image, which the caller owns.
				return Image.FromStream(ms, true);
			}
			set
			{
				if (value == null)
				{
					data = null;
					return;
				}
				using (MemoryStream ms = new MemoryStream())
				{
					// Always stored as PNG, whatever format the source image had.
					value.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
					data = ms.GetBuffer();
				}
			}
		}

		[XmlAttribute("Image")]
		public byte[] ImageByteArray
		{
			get { return data; }
			set { data = value; }
		}
	}
	#endregion

	#region XmlColor 
	/// <summary>
	/// Classe utilizzata per la serializzazione dei colori
	/// </summary>
	public struct XmlColor : IXmlSerializable
	{
		/// <summary>
		/// Colore effettivo serializzato.
		/// </summary>
		[XmlIgnore]
		public Color Color;

		public XmlColor(Color c)
		{
			Color = c;
		}

        /// <summary>
        /// Restituisce true se il colore è Color.Transparent o Color.Empty
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsTransparentOrEmpty(Color c)
        {
            // Color equality also compares known-colour identity and name, so an unnamed colour
            // with zero alpha does not match Transparent.
            return (c == Color.Empty || c == Color.Transparent);
        }

        /// <summary>
        /// Change the color brightness
        /// </summary>
        /// <param name="correctionFactor">The brightness correction factor. Must be between -1 and 1. Negative values produce a darker color.</param>
        /// <returns></returns>
        public static Color ChangeColorBrightness(Color color, float correctionFactor)
        {
            float red = color.R;
            float green = color.G;
            float blue = color.B;

            // Negative factors scale each channel toward 0; positive ones move it toward 255 by
            // that fraction. With -0.5, red 200 becomes 100; with 0.5, red 100 becomes 177 after
            // truncation. Alpha is kept, and factors outside -1..1 give channels outside 0–255,
            // which Color.FromArgb rejects.
            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Without an Alpha attribute the colour comes from the Html text alone; with one, that
            // alpha is combined with the parsed colour.
            string alpha = reader.GetAttribute("Alpha");
            if (String.IsNullOrEmpty(alpha))
                Color = System.Drawing.ColorTranslator.FromHtml(reader.GetAttribute("Html"));
            else
                Color = Color.FromArgb(Int32.Parse(alpha), System.Drawing.ColorTranslator.FromHtml(reader.GetAttribute("Html")));
            reader.Skip();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Html", System.Drawing.ColorTranslator.ToHtml(Color));
            // Alpha is written only for colours that are not known colours and not fully opaque.
            if (!Color.IsKnownColor && Color.A != 255)
                writer.WriteAttributeString("Alpha", Color.A.ToString());
        }
        #endregion

        public override string ToString()
        {
            return Color.ToString();
        }
    }
	#endregion

	#region XmlPadding
	/// <summary>
	/// Classe utilizzata per la serializzazione di Padding
	/// </summary>
	public struct XmlPadding : IXmlSerializable
	{
		/// <summary>
		/// Oggetto Padding serializzato.
		/// </summary>
		[XmlIgnore]
		public Padding Padding;

		#region IXmlSerializable Members

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// Reads the four sides from attributes; a missing one makes Int32.Parse throw, and
			// Skip consumes the element.
			Padding.Left = Int32.Parse(reader.GetAttribute("Left"));
			Padding.Top = Int32.Parse(reader.GetAttribute("Top"));
			Padding.Right = Int32.Parse(reader.GetAttribute("Right"));
			Padding.Bottom = Int32.Parse(reader.GetAttribute("Bottom"));
			reader.Skip();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Left", Padding.Left.ToString());
			writer.WriteAttributeString("Top", Padding.Top.ToString());
			writer.WriteAttributeString("Right", Padding.Right.ToString());
			writer.WriteAttributeString("Bottom", Padding.Bottom.ToString());
		}
		#endregion
	}
	#endregion

}
