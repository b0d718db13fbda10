using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using SymbolLib;
using BaseLib.Settings;
using Attributes;

namespace VSynth
{
    /// <summary>
    /// Ein TypeEditor für Edit des XmlArrays (double[]) im EditParam
    /// </summary>
    public class UIGeneratorPaintEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            else return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // ExtraObject must be a StructWaveGeneratorSymbol, because its function parameters
            // feed the paint control.
            PropToStringHelper<double[]> p = value as PropToStringHelper<double[]>;

            StructWaveGeneratorSymbol structWaveGeneratorSymbol = p.ExtraObject as StructWaveGeneratorSymbol;
            GeneratorPaintUserControl GeneratorPaint = new GeneratorPaintUserControl(p.Object, structWaveGeneratorSymbol.FunctionParameter);
            FormUserControl GeneratorPaintForm = new FormUserControl(GeneratorPaint);
            GenericAttribute genericAttribute = (GenericAttribute)context.PropertyDescriptor.Attributes[typeof(GenericAttribute)];
            FormSettings settings = (FormSettings)genericAttribute.Data;

            // An empty stored size keeps the form's default size.
            if (settings.Size != Size.Empty)
                GeneratorPaintForm.Size = settings.Size;

            // On OK the dialog size is written back to the shared settings so the next opening
            // reuses it, and the edited table is returned in a new helper; otherwise the
            // incoming p is returned.
            if (GeneratorPaintForm.ShowDialog() == DialogResult.OK)
            {
                PropToStringHelper<double[]> newValue = new PropToStringHelper<double[]>();
                newValue.Object = GeneratorPaint.SampleData;
                newValue.ExtraObject = structWaveGeneratorSymbol;
                settings.Size = GeneratorPaintForm.Size;
                return newValue;
            }
            return p;
        }
    }
}
