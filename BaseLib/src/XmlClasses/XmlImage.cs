/*
 * Lets XmlSerializer store an Image as PNG bytes in a Bitmap attribute. Reading ImageByteArray
 * encodes the held image, and assigning it disposes the current image and decodes the new bytes.
 * Clearing Serialize drops the image from the output while keeping it in memory.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;

namespace XmlClasses
{
	public class XmlImage : IDisposable
	{
		private Image _Image;

		[XmlIgnore]
		public bool Serialize = true;

		public XmlImage()
		{

		}

		public XmlImage(Image image)
		{
			_Image = image;
		}

		~XmlImage()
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
          if(disposing && _Image != null)
            {
                _Image.Dispose();
                _Image = null;
            }
          
		}

        [XmlIgnore]
        public Image Image
        {
            get { return _Image; }
            set { _Image = value; }
        }

		[XmlAttribute("Bitmap")]
		public byte[] ImageByteArray
		{
			get
			{
				// Null is returned when Serialize is false or no image is held, so no image bytes
				// are produced.
				if (!Serialize || _Image == null)
				{
					return null;
				}

				using (var memoryStream = new MemoryStream())
				{
					// Save the image out in PNG format to capture any ICC profiles/alpha channel/etc.
					_Image.Save(memoryStream, ImageFormat.Png);
					return memoryStream.ToArray();
				}
			}
			set
			{
				if (_Image != null)
				{
					_Image.Dispose();
					_Image = null;
				}

				if (value != null)
				{
					// Image.FromStream needs its stream to stay open for the image's lifetime, so
					// this stream is not disposed here.
					var memoryStream = new MemoryStream(value);
					_Image = Image.FromStream(memoryStream, true);
				}
			}
		}
	}
}
