using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using WinForms_PHP;

namespace ManagedPropertyGrid
{
    /// <summary>
    /// This class creates a CustomPropertyCollection for use with an ICustomTypeDescriptor implementation
    /// </summary>
    
    public class CustomPropertyCollection : CollectionBase, ICustomTypeDescriptor 
    {
        /// <summary>
        /// propObj and eg are set by EventGrid before each rebuild, so descriptors can reach the
        /// selected object and the grid.
        /// </summary>
        public object propObj;
        public EventGrid eg;
        /// <summary>
        /// Duplicate names are not checked on any Add overload.
        /// </summary>
        public virtual int Add(CustomProperty value)
        {                     
            return List.Add(value);
        }  

        public virtual int Add(string strName, object objValue, bool boolIsReadOnly, string strCategory, string strDescription, bool boolVisible)
        {
            CustomProperty NewProp = new CustomProperty(strName, objValue, boolIsReadOnly, strCategory, strDescription, boolVisible);
            return List.Add(NewProp);
        }   

        public virtual int Add(string strName, ref object objRef, string strProp, bool boolIsReadOnly, string strCategory, string strDescription, bool boolVisible)
        {
            CustomProperty NewProp = new CustomProperty(strName, ref objRef, strProp, boolIsReadOnly, strCategory, strDescription, boolVisible);
            return List.Add(NewProp);
        }   

        public virtual CustomProperty this[int index]
        {
            get
            {
                return (CustomProperty)List[index];
            }
            set
            {                       
                List[index] = value;                    
            }
        }   

        public virtual void Remove(string Name)
        {
            // Only the first property with an exactly matching name is removed; the loop stops at
            // once because removing during enumeration would otherwise invalidate it.
            foreach(CustomProperty p in List)
                if (p.Name == Name)
                {
                    List.Remove(p);
                    break;
                }
        }       

        //---------------------------------------------------------
        // Implement the ICustomTypeDescriptor interface to provide metadata at run time
        //---------------------------------------------------------

        #region ICustomTypeDescriptor explicit interface definitions
        // Most of the methods in this interface are system use only,
        // and can be implemented by calling the matching method in
        // the TypeDescriptor class.

        public AttributeCollection GetAttributes()
        {            
            // Passing true as the last argument asks TypeDescriptor not to call back into this
            // ICustomTypeDescriptor, which would otherwise recurse endlessly.
            return TypeDescriptor.GetAttributes(this, true);
        }   

        public string GetClassName()
        {            
            return TypeDescriptor.GetClassName(this, true);
        }   

        public string GetComponentName()
        {            
            return TypeDescriptor.GetComponentName(this, true);
        }   

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }   

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }   

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }   

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }   

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }   

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }   

        public PropertyDescriptorCollection GetProperties()
        {
            // This overload does not go through the filtered list below; it returns the
            // collection's own reflected properties.
            return TypeDescriptor.GetProperties(this, true);
        }   

        // This is the key to customizing this object.
        // The TypeDescriptor's default behavior is to return the real properties from 
        // this object. What we want to do is to parse our collection for CustomProperty
        // items and return them instead. If this method isn't handled properly, the 
        // CustomProperty.SetValue() methods will never get called because the grid
        // will be accessing the real properties instead.

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Clear the collection that holds the property descriptors
            Properties.Clear();

            // Iterate the list of CustomProperty objects and add  
            // a PropertyDescriptor for each one.
            foreach (CustomProperty prop in List)
            {
                // Only expose properties that the user is allowed to see
                if (true == prop.Visible)
                {
                    // The same Properties object is cleared and refilled on every call, so a
                    // collection returned earlier changes under any caller still holding it. Only
                    // Visible entries get a descriptor, so hidden ones cannot be found by name
                    // through Properties.
                    Properties.Add(
                        FormDesigner5.generateDescriptor(prop));
                }
            }

            // return the property descriptor collection
            return Properties;
        }   

        /// <summary>
        /// Every descriptor is owned by this collection, so the grid passes it as the component
        /// when reading or setting values.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }   

        //
        // A collection to hold our CustomPropertyDescriptors
        // This object is used by the GetProperties() method
        //
        public PropertyDescriptorCollection Properties = new PropertyDescriptorCollection(null);
        #endregion
    }
}
