/*
 * Sequencer track type with no fields or methods, only a public parameterless constructor.
 */
using SymbolLib;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using Devices;
using System.Drawing.Design;

namespace VSynth.Sequencer
{
	public class Tracks
	{
		public Tracks() { }
	}
}
