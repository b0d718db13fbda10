using System.Xml.Serialization;
using SymbolLib.Resources;
using VSynth.Script;
using System.Windows.Forms;

namespace SymbolLib
{
}
