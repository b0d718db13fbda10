/*
 * A property grid editor that opens a velocity dialog on the SoundNoteVelocity array held in a
 * PropToStringHelper. On OK it returns a new helper with the edited velocities; otherwise it
 * returns the original helper.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using SymbolLib;

namespace VSynth
{
    public class UIMIDIVelocityEditor : UITypeEditor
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
            PropToStringHelper<SoundNoteVelocity[]> p = value as PropToStringHelper<SoundNoteVelocity[]>;
            MIDIVelocityUserControl velocityUserControl = new MIDIVelocityUserControl(p.Object);
            FormUserControl velocityForm = new FormUserControl(velocityUserControl);
            if (velocityForm.ShowDialog() == DialogResult.OK)
            {
                // Only Object is set on the new helper, so the incoming helper's Name and
                // ExtraObject are not carried over.
                p = new PropToStringHelper<SoundNoteVelocity[]>() { Object = velocityUserControl.NoteVelocities };
            }

            return p;
        }
    }
}
