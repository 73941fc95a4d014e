/*
 * Checks EventGrid, EGEditor and CustomPropertyCollection through real PropertyGrid items. Rows
 * walks the item tree to find the property rows. GridOf builds an EventGrid on a button, attaches
 * an EventClick handler and selects the Click row. The tests then drive the double-click and the
 * editor button, changing what the handler returns, and check the row's value. They also check
 * which rows a plain PropertyGrid shows, that a bound row writes through, and which row Remove
 * takes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ManagedPropertyGrid;
using Xunit;

namespace WinForms_PHP.Tests
{
    public class GridTests
    {
        // Every row below the grid's root, categories left out.
        private static List<GridItem> Rows(PropertyGrid grid)
        {
            // The walk climbs from the selected item to the root, so the whole tree is covered
            // whatever row is selected.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            var rows = new List<GridItem>();
            void Walk(GridItem item)
            {
                foreach (GridItem child in item.GridItems)
                {
                    // Only Property items are kept, so category headers are left out, though their
                    // children are still walked.
                    if (child.GridItemType == GridItemType.Property) rows.Add(child);
                    Walk(child);
                }
            }
            Walk(root);
            return rows;
        }

        private static EventGrid GridOf(Button button, EventGrid.EventClickEventHandler handler)
        {
            var grid = new EventGrid { SelectedObject = button };
            grid.EventClick += handler;
            // Selecting the Click row makes the double-click and editor tests act on that event.
            grid.SelectedGridItem = Rows(grid).Single(r => r.Label == "Click");
            return grid;
        }

        [Fact]
        public void EventGridListsTheObjectsEvents()
        {
            var first = new Button();
            var grid = new EventGrid();
            // With two selected objects, SelectedObject is expected to be the first, and its
            // events are listed.
            grid.SelectedObjects = new object[] { first, new TextBox() };

            Assert.Same(first, grid.SelectedObject);
            // The lookup matches "click" to the row named Click.
            Assert.Equal("Click", grid.getEventByName("click").Name);
            Assert.Contains("MouseDown", Rows(grid).Select(r => r.Label));
            Assert.Null(grid.getEventByName("NoSuchEvent"));
        }

        [Fact]
        public void DoubleClickSetsTheHandlerNameOnlyWhenOneIsReturned()
        {
            string answer = "button1_Click";
            EventGrid grid = GridOf(new Button(), (s, e) => e.RetVal = answer);
            // The grid's third child control is the one the test double-clicks.
            Control view = grid.Controls[2];

            // OnDoubleClick is protected, so it is invoked through reflection.
            Boxes.Call(view, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal("button1_Click", grid.getEventByName("Click").Value);

            answer = null;
            // A null RetVal must leave the earlier name in place.
            Boxes.Call(view, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal("button1_Click", grid.getEventByName("Click").Value);

            // A category header is no event row: the double-click does nothing.
            answer = "header";
            // The Click row's parent is its category header, which is not an event row.
            grid.SelectedGridItem = grid.SelectedGridItem.Parent;
            Boxes.Call(view, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal("button1_Click", grid.getEventByName("Click").Value);
        }

        [Fact]
        public void EditorButtonSetsTheHandlerNameOnlyWhenOneIsReturned()
        {
            string answer = "button1_Click";
            CustomProperty clicked = null;
            EventGrid grid = GridOf(new Button(), (s, e) => { clicked = e.CustomProp; e.RetVal = answer; });
            // The selected grid item serves as both the descriptor context and the service
            // provider for EditValue.
            var context = (ITypeDescriptorContext)grid.SelectedGridItem;
            var editor = (EGEditor)context.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));

            // The passed value "" is replaced by the handler's answer. The handler also receives
            // the grid's Click row.
            Assert.Equal("button1_Click", editor.EditValue(context, context, ""));
            Assert.Same(grid.getEventByName("Click"), clicked);

            answer = null;
            // With a null answer, EditValue returns the row's existing name.
            Assert.Equal("button1_Click", editor.EditValue(context, context, "button1_Click"));
            Assert.Equal("button1_Click", clicked.Value);
        }

        [Fact]
        public void CustomPropertyCollectionListsVisibleRowsAndSetsBoundOnes()
        {
            // The button is typed as object so it can be passed by ref to the bound Add.
            object button = new Button { Text = "old" };
            var rows = new CustomPropertyCollection();
            rows.Add("Plain", "value", false, "Cat", "Desc", true);
            // A row added with visible false is expected not to appear in the grid.
            rows.Add("Hidden", 1, false, "Cat", "", false);
            rows.Add("Caption", ref button, "Text", false, "Bound", "The button's text", true);
            var grid = new PropertyGrid { SelectedObject = rows };

            // Sorting by label puts Caption at index 0 and Plain at index 1.
            GridItem[] shown = Rows(grid).OrderBy(r => r.Label).ToArray();
            Assert.Equal(new[] { "Caption", "Plain" }, shown.Select(r => r.Label));
            Assert.Equal("old", shown[0].Value);
            Assert.Equal("Cat", shown[1].PropertyDescriptor.Category);
            Assert.Equal("Desc", shown[1].PropertyDescriptor.Description);

            // Setting the value through the descriptor must change the button's Text itself.
            shown[0].PropertyDescriptor.SetValue(rows, "new");
            Assert.Equal("new", ((Button)button).Text);
        }

        [Fact]
        public void RemoveTakesTheFirstRowOfThatName()
        {
            var rows = new CustomPropertyCollection();
            rows.Add("A", 1, false, "", "", true);
            rows.Add("A", 2, false, "", "", true);
            // Duplicate names are accepted, and "a" differs from "A" in case.
            rows.Add("a", 3, false, "", "", true);

            // Only the first "A" goes, which leaves the values 2 and 3.
            rows.Remove("A");

            Assert.Equal(new object[] { 2, 3 }, rows.Cast<CustomProperty>().Select(p => p.Value));
        }
    }
}
