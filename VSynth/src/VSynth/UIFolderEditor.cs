using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace VSynth
{
    public class UIFolderEditor : UITypeEditor
    {
        #region subClasses
        /// <summary>
        /// Wraps a folder path so the property grid can edit it through this editor.
        /// </summary>
        public class Property
        {
            public string Folder;

            /// <summary>
            /// Der Ordner als String
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // A null or empty folder shows as an empty string in the grid.
                if (!string.IsNullOrEmpty(Folder))
                    return Folder.ToString();
                else return "";
            }

            /// <summary>
            /// Properties of the same folder are equal. Mono's property grid reads a property back
            /// after setting it and reports the change (PropertyValueChanged, which records the undo
            /// step) only when the value read equals the value set.
            /// </summary>
            public override bool Equals(object obj)
            {
                Property other = obj as Property;
                return other != null && other.Folder == Folder;
            }
            public override int GetHashCode()
            {
                return Folder != null ? Folder.GetHashCode() : 0;
            }
        }
        #endregion

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            else return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Property p = value as Property;

            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // The dialog opens at the current folder.
            folderBrowserDialog.SelectedPath = p.Folder;
            Property p1 = null;

            // A new Property is returned on OK so the grid sees a changed value; on cancel the
            // original instance is returned.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                p1 = new Property();
                p1.Folder = folderBrowserDialog.SelectedPath;
            }
            else p1 = p;

            return p1;
        }
    }
}
