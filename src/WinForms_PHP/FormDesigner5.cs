using System;
using System.Linq;
using ManagedPropertyGrid;

namespace WinForms_PHP
{
    public static class FormDesigner5
    {
        /// <summary>
        /// Builds the descriptor of a CustomPropertyCollection row, carrying the row's attributes.
        /// </summary>
        public static CustomProperty.CustomPropertyDescriptor generateDescriptor(CustomProperty prop)
        {
            Attribute[] attrs = prop.Attributes == null ? new Attribute[0] : prop.Attributes.Cast<Attribute>().ToArray();
            return new CustomProperty.CustomPropertyDescriptor(prop, attrs);
        }
    }
}
