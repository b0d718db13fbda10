/*
 * Holds a titled list of sound modules. The constructor and Create do nothing, so SoundModules
 * stays null until assigned.
 */
using System.Collections.Generic;
using WaveMidiLib;
using System.Windows.Forms;
using SymbolLib;
using VSynth.Sound;

namespace VSynth.Orchestra
{
    public class Orchestra
    {        
        public string Text = "Orchestra";

        public List<SoundModule> SoundModules;

        
        public Orchestra()
        {                     
        }

        public void Create(bool stream)
        {
            
        }
    }
}
