/*
 * Builds one window that shows the classes used elsewhere working together. An EventGrid lists
 * button1's events, and a PropertyGrid edits a CustomPropertyCollection in which one row is bound
 * to button1's Text and one row holds its own string. Clicking button1 runs TestClass.CallEvent.
 * That raises TestEvent, whose handler returns the value of the row at index 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ManagedPropertyGrid;
using WinForms_PHP;

// One window with the classes made for other programs: an EventGrid on button1's events, a
// PropertyGrid on a CustomPropertyCollection, and a TestClass that button1 calls.
public static class Example
{
    [STAThread]
    public static void Main()
    {
        Application.EnableVisualStyles();

        var form = new Form { Text = "Example", ClientSize = new Size(640, 420) };
        var button1 = new Button { Name = "button1", Text = "button1", Location = new Point(10, 10) };

        var events = new EventGrid { SelectedObject = button1, Location = new Point(10, 50), Size = new Size(300, 360) };
        // When an event row asks for a handler name, this answers "button1_" plus the row's name,
        // so the Click row gets "button1_Click".
        events.EventClick += (sender, e) => e.RetVal = "button1_" + e.CustomProp.Name;

        // The bound Add overload takes a ref object, so the button must sit in a variable of type
        // object.
        object bound = button1;
        var rows = new CustomPropertyCollection();
        // This row reads and writes button1.Text through reflection, so editing it in the grid
        // renames the button.
        rows.Add("Text", ref bound, "Text", false, "Button", "button1's text", true);
        rows.Add("Greeting", "Hello from the plain row", false, "Plain", "What button1 shows", true);
        var properties = new PropertyGrid { SelectedObject = rows, Location = new Point(330, 50), Size = new Size(300, 360) };

        var test = new TestClass();
        test.TestEvent += (sender, e) => (string)rows[1].Value;
        button1.Click += (sender, e) => test.CallEvent();

        form.Controls.AddRange(new Control[] { button1, events, properties });
        Application.Run(form);
    }
}
