/*
 * Declares an empty class whose only member is a public parameterless constructor.
 */
using System.Security;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Settings
{
    public class ColorTable
    {
        public ColorTable()
        {
        }
    }
}
