/*
 * A property grid editor that opens a note-recording dialog on the integer list held in a
 * PropToStringHelper. On OK it returns a new helper holding the recorded notes; otherwise it
 * returns the original helper.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using SymbolLib;

namespace VSynth
{
    public class UIMIDINotesEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The dialog button style is offered only when a context is present.
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            else return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PropToStringHelper<List<int>> p = value as PropToStringHelper<List<int>>;
            RecordNoteUserControl noteRecord = new RecordNoteUserControl(p.Object);
            FormUserControl recordForm = new FormUserControl(noteRecord);
            if (recordForm.ShowDialog() == DialogResult.OK)
            {
                // Only Object is set on the new helper, so the incoming helper's Name and
                // ExtraObject are not carried over.
                p = new PropToStringHelper<List<int>>() { Object = noteRecord.Notes };
            }

            return p;
        }
    }
}
