/*
 * A property-grid editor for a MessageFilter wrapped in PropToStringHelper. With a context it
 * edits modally, opening MIDIMonitorFilterForm on the current filter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using SymbolLib;
using MIDI;

namespace VSynth.Forms {
	public class MIDIMonitorFilterEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if (context != null)
				return UITypeEditorEditStyle.Modal;
			return UITypeEditorEditStyle.None;
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value) {
			PropToStringHelper<MessageFilter> oldContent = value as PropToStringHelper<MessageFilter>;

			MIDIMonitorFilterForm form = new MIDIMonitorFilterForm(oldContent.Object);
			if (form.ShowDialog() == DialogResult.OK) {
				// On OK a new wrapper around the form's filter replaces the old one; on any other
				// result the original wrapper is returned unchanged.
				oldContent = new PropToStringHelper<MessageFilter>() { Object=form.Filter };
			}

			return oldContent;
		}
	}
}
