using System;
using System.ComponentModel;
using System.Drawing.Design;
using ManagedPropertyGrid;

namespace WinForms_PHP
{
    /// <summary>
    /// The editor of every EventGrid row: its "..." button raises the grid's EventClick for the row.
    /// </summary>
    public class EGEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            EventGrid eg = ((CustomPropertyCollection)context.Instance).eg;
            CustomProperty cp = (context.PropertyDescriptor as CustomProperty.CustomPropertyDescriptor).CustomProperty;
            EventClickEventArgs er = new EventClickEventArgs(cp);

            eg.OnEventClick(er);

            // As on a double click, a null return value leaves the handler name unchanged.
            if (er.RetVal != null)
                cp.Value = er.RetVal;
            return cp.Value;
        }
    }
}
