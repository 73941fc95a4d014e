/*
 * Each CustomProperty is one row for a property grid. It either keeps a value of its own or
 * forwards reads and writes to a named property of another object. The nested
 * CustomPropertyDescriptor is what a PropertyGrid sees for the row. It takes its name, category,
 * description and read-only flag from the row, and it routes GetValue and SetValue through the
 * row's Value. There is no reset, and the value is never serialized.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace ManagedPropertyGrid
{
    /// <summary>
    /// One row of a CustomPropertyCollection. It holds its own value, or is bound to a property of
    /// another object, which it then reads and writes through reflection.
    /// </summary>
    public class CustomProperty
    {
        /// <summary>
        /// This value is used only while boundProp is null.
        /// </summary>
        private object objValue;
        private object objRef;
        /// <summary>
        /// It is null for an unbound row. It is also null when the named property is not found, and
        /// then Value falls back to objValue, which starts as null.
        /// </summary>
        private PropertyInfo boundProp;

        public CustomProperty(string strName, object objValue, bool boolIsReadOnly, string strCategory, string strDescription, bool boolVisible)
        {
            Name = strName;
            this.objValue = objValue;
            IsReadOnly = boolIsReadOnly;
            Category = strCategory;
            Description = strDescription;
            Visible = boolVisible;
        }

        /// <summary>
        /// The target is copied when the row is built. Assigning another object to the caller's
        /// variable later does not rebind the row. A null objRef throws at GetType.
        /// </summary>
        public CustomProperty(string strName, ref object objRef, string strProp, bool boolIsReadOnly, string strCategory, string strDescription, bool boolVisible)
            : this(strName, null, boolIsReadOnly, strCategory, strDescription, boolVisible)
        {
            this.objRef = objRef;
            boundProp = objRef.GetType().GetProperty(strProp);
        }

        public string Name { get; }
        public bool IsReadOnly { get; }
        public string Category { get; }
        public string Description { get; }
        public bool Visible { get; }
        public UITypeEditor CustomEditor { get; set; }
        public AttributeCollection Attributes { get; set; }

        public object Value
        {
            // A bound row reads the live value on every get. A Button whose Text was changed to
            // "new" elsewhere is shown as "new".
            get { return boundProp != null ? boundProp.GetValue(objRef, null) : objValue; }
            set
            {
                if (boundProp != null)
                    boundProp.SetValue(objRef, value, null);
                else
                    objValue = value;
            }
        }

        /// <summary>
        /// The descriptor that a PropertyGrid sees for a CustomProperty; every value goes through
        /// the row.
        /// </summary>
        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            public CustomPropertyDescriptor(CustomProperty prop, Attribute[] attrs) : base(prop.Name, attrs)
            {
                CustomProperty = prop;
            }

            public CustomProperty CustomProperty { get; }

            public override Type ComponentType => typeof(CustomPropertyCollection);
            public override bool IsReadOnly => CustomProperty.IsReadOnly;
            public override string Category => CustomProperty.Category;
            public override string Description => CustomProperty.Description;

            /// <summary>
            /// A bound row reports the target property's declared type. An unbound row reports the
            /// runtime type of its current value, so a string gives string. A null value gives
            /// object.
            /// </summary>
            public override Type PropertyType =>
                CustomProperty.boundProp?.PropertyType ?? CustomProperty.objValue?.GetType() ?? typeof(object);

            /// <summary>
            /// The component argument is ignored, because the value always comes from the row.
            /// </summary>
            public override object GetValue(object component) => CustomProperty.Value;

            public override void SetValue(object component, object value)
            {
                CustomProperty.Value = value;
                // This notifies handlers registered on this descriptor with AddValueChanged, after
                // the value is stored.
                OnValueChanged(component, EventArgs.Empty);
            }

            /// <summary>
            /// With no CustomEditor set, this falls back to the editor the base class finds for the
            /// property type.
            /// </summary>
            public override object GetEditor(Type editorBaseType) => CustomProperty.CustomEditor ?? base.GetEditor(editorBaseType);

            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}
