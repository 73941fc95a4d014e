/*
 * Shows the events of an object in a property grid in place of its properties. Setting
 * SelectedObject rebuilds the shared CustomPropertyCollection with one CustomProperty per event,
 * each using an EGEditor, and the constructor binds the base grid to that collection.
 * Double-clicking an event row raises EventClick, and a non-null RetVal from the handler becomes
 * that row's value.
 */
using System;
using ManagedPropertyGrid;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace WinForms_PHP
{
	public class EventClickEventArgs : System.EventArgs
	{
		public CustomProperty CustomProp { get; }

		public string RetVal { get; set; }

		public EventClickEventArgs(CustomProperty cp)
		{
			CustomProp = cp;
		}
	}

	public class EventGrid : PropertyGrid
	{
		public delegate void EventClickEventHandler(Object sender, EventClickEventArgs e);

		/// <summary>
		/// PropertyGrid's non-public gridView field, read by reflection to reach its grid entries
		/// when selecting the default event.
		/// </summary>
		private FieldInfo gridViewField = typeof(PropertyGrid).GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
		public event EventClickEventHandler EventClick;
		private object selectedObject;
		private Object[] selectedObjects = new Object[1];

		private CustomPropertyCollection Items = new CustomPropertyCollection();

		public EventGrid()
		{
			base.SelectedObject = Items;
			Controls[2].DoubleClick += (sender, e) =>
			{
				// Only event rows hold a CustomProperty descriptor; a category header or empty space does nothing.
				CustomProperty cp = (SelectedGridItem?.PropertyDescriptor as CustomProperty.CustomPropertyDescriptor)?.CustomProperty;
				if (cp == null) return;
				EventClickEventArgs er = new EventClickEventArgs(cp);

				OnEventClick(er);

				// A null RetVal leaves the value unchanged, and the grid redraws either way.
				if (er.RetVal != null)
				{
					cp.Value = er.RetVal;
				}
				this.Refresh();
			};
		}

		public new object SelectedObject
		{
			get { return selectedObject; }
			set
			{
				try
				{
					// The array is replaced only when its first element differs, so an array
					// assigned through SelectedObjects is kept as given.
					if (selectedObjects[0] != value) selectedObjects = new object[] { value };
					selectedObject = value;

					Items.propObj = selectedObject;
					Items.eg = this;

					// Only when the rebuild moves the selection to a row with a different label is
					// the default event's row selected.
					var oldLabel = SelectedGridItem?.Label;
					Items.Clear();
					foreach (EventDescriptor ed in TypeDescriptor.GetEvents(selectedObject))
					{
						// Each event row starts with an empty string as its value.
						CustomProperty cp = new CustomProperty(ed.Name, "", ed.IsBrowsable, ed.Category, ed.Description, true);
						cp.CustomEditor = new EGEditor();
						cp.Attributes = ed.Attributes;
						Items.Add(cp);
					}
					Refresh();

					var newLabel = SelectedGridItem?.Label;
					if (newLabel != oldLabel)
					{
						var getAllGridEntries = gridViewField.GetValue(this).GetType().GetMethod("GetAllGridEntries", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null);
						var gridEntries = getAllGridEntries.Invoke(gridViewField.GetValue(this), new object[] { }) as GridItemCollection;

						// GetDefaultEvent returns null when there is no default event, so reading
						// Name throws and the catch below ends the setter.
						if (gridEntries[TypeDescriptor.GetDefaultEvent(selectedObject).Name] != null)
							SelectedGridItem = gridEntries[TypeDescriptor.GetDefaultEvent(selectedObject).Name];
					}
				}
				catch (NullReferenceException)
				{
					return;
				}
			}
		}

		public new object[] SelectedObjects
		{
			get { return selectedObjects; }
			set
			{
				selectedObjects = value;
				// Only the first element decides the events shown, and an empty array throws here.
				SelectedObject = value[0];
			}
		}

		public CustomProperty getEventByName(string name)
		{
			foreach (PropertyDescriptor pd in Items.Properties)
			{
				// The match ignores case, and only descriptors built by the last GetProperties
				// call are searched, so events hidden at that call are not found.
				if (pd.Name.ToUpper() == name.ToUpper()) return (pd as CustomProperty.CustomPropertyDescriptor).CustomProperty;
			}
			return null;
		}

		public void OnEventClick(EventClickEventArgs e)
		{
			if (EventClick != null) EventClick(this, e);
		}
	}
}
