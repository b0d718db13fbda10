/*
 * Round-trips the XML wrappers for fonts, images, colours, rectangles, padding and dictionaries
 * through DeepCopy.CopyAsXml. It also checks that each wrapper's ReadXml consumes exactly its own
 * element, and tests XmlDictionary's key change and removal.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Utilities;
using XmlClasses;
using Xunit;

namespace VSynth.Tests.BaseLibTests
{
    public class XmlClassesTests
    {
        /// <summary>
        /// The fields are public so XmlSerializer writes them. KeyValuePair comes from the imported
        /// namespaces, since System.Collections.Generic is not among them.
        /// </summary>
        public class Holder
        {
            public XmlFont Font;
            public XmlImage Image;
            public XmlImageData ImageData;
            public XmlColor Color;
            public XmlRectangle Rectangle;
            public XmlPadding Padding;
            public XmlDictionary<string, int> Dictionary = new XmlDictionary<string, int>();
            public KeyValuePair<string, int> Pair;
        }

        [Fact]
        public void WrappersRoundTripThroughXmlSerializer()
        {
            // A 3×2 bitmap with one red pixel lets the copies be checked for both size and
            // content.
            Bitmap bitmap = new Bitmap(3, 2);
            bitmap.SetPixel(1, 1, System.Drawing.Color.Red);
            Holder h = new Holder
            {
                Font = new XmlFont(new Font(FontFamily.GenericSansSerif, 10.5f, FontStyle.Bold | FontStyle.Italic)),
                Image = new XmlImage(bitmap),
                ImageData = new XmlImageData(bitmap),
                Color = new XmlColor(System.Drawing.Color.FromArgb(10, 20, 30, 40)),
                Rectangle = new XmlRectangle { Rectangle = new Rectangle(1, 2, 3, 4) },
                Padding = new XmlPadding { Padding = new Padding(1, 2, 3, 4) },
                Pair = new KeyValuePair<string, int>("k", 9),
            };
            h.Dictionary["a"] = 1;
            h.Dictionary["b"] = 2;

            Holder c = DeepCopy.CopyAsXml(h);

            Assert.Equal(10.5f, c.Font.Font.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, c.Font.Font.Style);
            Assert.Equal(new Size(3, 2), c.Image.Image.Size);
            // The red pixel survives the XmlImage round trip.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), ((Bitmap)c.Image.Image).GetPixel(1, 1).ToArgb());
            Assert.Equal(new Size(3, 2), c.ImageData.Image.Size);
            Assert.Equal(System.Drawing.Color.FromArgb(10, 20, 30, 40).ToArgb(), c.Color.Color.ToArgb());
            Assert.Equal(new Rectangle(1, 2, 3, 4), c.Rectangle.Rectangle);
            Assert.Equal(new Padding(1, 2, 3, 4), c.Padding.Padding);
            Assert.Equal(2, c.Dictionary.GetValue("b"));
            Assert.Equal(9, c.Pair.Value);

            // Each wrapper leaves the reader on the element after its own.
            XmlReader reader = XmlReader.Create(new StringReader("<h><c Html=\"Red\"/><r X=\"1\" Y=\"2\" Width=\"3\" Height=\"4\"/>"
                + "<p Left=\"1\" Top=\"2\" Right=\"3\" Bottom=\"4\"/><f Name=\"Arial\" Size=\"9\" Style=\"Bold\" Unit=\"Point\"/><end/></h>"));
            // The reader starts on the first element. Each wrapper reads one element and leaves
            // the reader on the next, so after the font the reader stands on end.
            reader.ReadToDescendant("c");
            foreach (IXmlSerializable wrapper in new IXmlSerializable[] { new XmlColor(), new XmlRectangle(), new XmlPadding(), new XmlFont() })
                wrapper.ReadXml(reader);
            Assert.Equal("end", reader.Name);
        }

        [Fact]
        public void DictionaryChangeSwapsValues()
        {
            XmlDictionary<int, string> d = new XmlDictionary<int, string>();
            d[1] = "one";
            d[2] = "two";
            // Both keys are present, so their values swap.
            d.Change(1, 2);
            Assert.Equal("two", d[1]);
            Assert.Equal("one", d[2]);
            // Key 3 is absent, so the value of key 2 moves to key 3 and key 2 is gone.
            d.Change(2, 3);
            Assert.False(d.ContainsKey(2));
            Assert.Equal("one", d[3]);
            // RemoveAll returns how many entries it removed, and only key 3 matches.
            Assert.Equal(1, d.RemoveAll(k => k > 2));
        }
    }
}
