using System.Security;
using System.Windows.Forms;
using System.Xml.Serialization;
using NavigationPane;

namespace Settings
{
    public class ColorTable
    {
        public ColorTable()
        {
        }
    }
}
