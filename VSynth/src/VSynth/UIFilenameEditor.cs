/*
 * A property grid editor that picks a file with an open-file dialog. The edited value is a
 * Property object that carries the dialog's title and filter along with the current filename.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace VSynth
{
    public class UIFilenameEditor : UITypeEditor
    {
        #region subClasses
        /// <summary>
        /// The value type edited here. ToString shows the filename, or an empty string when none is
        /// set.
        /// </summary>
        public class Property
        {
            public string Title;
            public string Filter;
            public string Filename;

            /// <summary>
            /// Der Dateiname als String
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                if (!string.IsNullOrEmpty(Filename))
                    return Filename.ToString();
                else return "";
            }
        }
        #endregion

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
            // The value must be a Property; its title, filter and current filename prime the
            // dialog.
            Property p = value as Property;

            FileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = p.Title;
            fileDialog.FileName = p.Filename;
            fileDialog.Filter = p.Filter;
            Property p1 = null;

            // OK yields a new Property with the chosen filename and the copied title and filter,
            // so the grid receives a different object. Cancel returns the same instance.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                p1 = new Property();
                p1.Title = p.Title;
                p1.Filter = p.Filter;
                p1.Filename = fileDialog.FileName;
            }
            else p1 = p;

            return p1;
        }
    }
}
