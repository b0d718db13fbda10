/*
 * A property grid editor that opens a modal symbol designer on the symbol held in a
 * PropToStringHelper, passing the helper's Name and its ExtraObject as design parameters.
 */
using System;

using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using VSynth.Symbols.Designer;
using SymbolLib;

namespace VSynth
{
    public class UIDesignerEditor : UITypeEditor
    {
        #region Methoden
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The dialog button style is offered only when a context is present.
            if (context != null) return UITypeEditorEditStyle.Modal;
            else return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null value is rejected with an exception asking for a single symbol.
            if (value == null)
                throw new Exception("Select only one Symbol!");

            PropToStringHelper<SSymbol> p = value as PropToStringHelper<SSymbol>;
            SymbolDesignerUserControl.DesignParameter designParameter = p.ExtraObject as SymbolDesignerUserControl.DesignParameter;
            SymbolDesignerUserControl SymbolDesigner = new SymbolDesignerUserControl(p.Object, p.Name, designParameter);
            FormUserControl DesignerForm = new FormUserControl(SymbolDesigner);

            // On OK a new helper holds the designer's symbol with Name and ExtraObject left unset.
            // On cancel the incoming helper is returned as it was.
            if (DesignerForm.ShowDialog() == DialogResult.OK)
            {
                p = new PropToStringHelper<SSymbol>() { Object = SymbolDesigner._Symbol };
            }

            return p;
        }
        #endregion
    }
}
