/*
 * Drop-down property-grid editor for a NoteRange: it loads the current range into one cached
 * keyboard control, shows that control through the editor service, then returns a NoteRange built
 * from the control's range.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using MIDI;
using System.Windows.Forms.Design;

namespace SymbolLib
{
    public class MIDIKeyboardEditor : UITypeEditor
    {
        private MIDIKeyboardRangeUserControl m_ui;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override System.Object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
        {
            // The control is created on first use and reused by later edits.
            if (m_ui == null) m_ui = new MIDIKeyboardRangeUserControl();

            if (value == null)
                throw new Exception("Select only one Keyboard!");

            NoteRange noteRange = (NoteRange)value;


            m_ui.SetValue(noteRange);

            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)sp.GetService(typeof(IWindowsFormsEditorService));

            edSvc.DropDownControl(m_ui);

            NoteRange n = null;
            
            // If the user left start and end unchanged, the control's own range object is
            // returned; otherwise a new NoteRange gets the new bounds, so the grid sees a
            // different object.
            if (noteRange.Start == m_ui.Range.Start && noteRange.End == m_ui.Range.End)
                n = m_ui.Range;
            else
            {
                n = new NoteRange();
                n.Start = m_ui.Range.Start;
                n.End = m_ui.Range.End;
            }

            return n;
        }
    }
}
