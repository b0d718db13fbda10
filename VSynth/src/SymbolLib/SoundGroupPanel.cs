/*
 * A panel group that exposes a sound module through a public field set from outside; both members
 * are excluded from XML serialization, and messages go straight to the base group.
 */
using System.Windows.Forms;
using VSynth.Sound;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace SymbolLib
{
    public class SoundGroupPanel : PanelSymbolGroup
    {
        [XmlIgnore]
        public SoundModule _SoundModule;
        [XmlIgnore]
        public override SoundModule SoundModule { get { return _SoundModule; } }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            ret = base.Msg(msg, param);
            return ret;
        }

        public SoundGroupPanel()
        {
        }
    }
}
