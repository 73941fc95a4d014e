/*
 * Checks that a FlexibleMessageBox returns OK when closed by its button, and that TestClass shows
 * a box with whatever its event handler returned. It uses Boxes.Shown to read and close each modal
 * box.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace WinForms_PHP.Tests
{
    public class BoxTests
    {
        [Fact]
        public void FlexibleMessageBoxReturnsOkWhenItsButtonIsPressed()
        {
            DialogResult result = DialogResult.None;

            // Assert.Single also fails if the call showed no box or more than one.
            string[] box = Assert.Single(Boxes.Shown(() => result = FlexibleMessageBox.Show("line 1\nline 2", "Caption")));

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "Caption", "line 1\nline 2" }, box);
        }

        [Fact]
        public void TestClassShowsWhatItsEventReturned()
        {
            var test = new TestClass();
            test.TestEvent += (s, e) => "from handler";

            string[] box = Assert.Single(Boxes.Shown(test.CallEvent));

            Assert.Equal("from handler", box[1]);

            // A TestClass with no handler attached still shows exactly one box.
            Assert.Single(Boxes.Shown(new TestClass().CallEvent));
        }
    }
}
