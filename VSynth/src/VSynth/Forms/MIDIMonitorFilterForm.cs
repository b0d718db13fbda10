using System.Windows.Forms;
using MIDI;

namespace VSynth.Forms
{
    /// <summary>
    /// Chooses which message types the MIDI monitor shows. The filter passed in is not changed;
    /// Filter gives a new filter with the checked types.
    /// </summary>
    public partial class MIDIMonitorFilterForm : Form
    {
        public MIDIMonitorFilterForm(MessageFilter filter)
        {
            InitializeComponent();
            if (filter == null)
            {
                filter = new MessageFilter();
            }
            checkBoxNoteOn.Checked = filter.NoteOn;
            checkBoxNoteOff.Checked = filter.NoteOff;
            checkBoxAftertouch.Checked = filter.Aftertouch;
            checkBoxChannelAftertouch.Checked = filter.ChannelAftertouch;
            checkBoxControl.Checked = filter.Control;
            checkBoxProgramChange.Checked = filter.ProgramChange;
            checkBoxPitchbend.Checked = filter.Pitchbend;
        }

        public MessageFilter Filter
        {
            get
            {
                MessageFilter filter = new MessageFilter();
                filter.NoteOn = checkBoxNoteOn.Checked;
                filter.NoteOff = checkBoxNoteOff.Checked;
                filter.Aftertouch = checkBoxAftertouch.Checked;
                filter.ChannelAftertouch = checkBoxChannelAftertouch.Checked;
                filter.Control = checkBoxControl.Checked;
                filter.ProgramChange = checkBoxProgramChange.Checked;
                filter.Pitchbend = checkBoxPitchbend.Checked;
                return filter;
            }
        }
    }
}
