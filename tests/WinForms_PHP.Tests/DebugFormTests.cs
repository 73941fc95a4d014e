/*
 * Drives DebugForm without a user. The tests put PHP code into its private RichTextBox and invoke
 * private click handlers through reflection. They capture Console.Out and collect each box the
 * form shows. They cover plain output, message() boxes, quoting, thrown exceptions, opening and
 * saving a file, and the About box.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WinForms_PHP.Tests
{
    public class DebugFormTests
    {
        /// <summary>
        /// The editor box is a private field, so it is read through reflection.
        /// </summary>
        private static RichTextBox Box(DebugForm form) => (RichTextBox)Boxes.Private(form, "richTextBoxFixed1");

        /// <summary>
        /// The method returns the caption and text of each box in order, and it returns everything
        /// written to Console.Out through output.
        /// </summary>
        private static string[][] Run(string code, out string output)
        {
            var form = new DebugForm();
            Box(form).Text = code;
            // Plain output of the run goes to Console.Out, so it is swapped for a StringWriter.
            // The finally block restores it even if the run throws.
            TextWriter stdout = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                // The click runs inside Boxes.Shown so that each modal box it opens is closed and
                // does not block the test.
                return Boxes.Shown(() => Boxes.Call(form, "Button1_Click", form, EventArgs.Empty)).ToArray();
            }
            finally
            {
                Console.SetOut(stdout);
                output = captured.ToString();
                form.Dispose();
            }
        }

        [Fact]
        public void RunPrintsOutputAndShowsEachMessage()
        {
            // The echo gives "3". The first message uses print_r's array layout. The second
            // message has no caption, so its box caption is "".
            string[][] boxes = Run("<?php echo 1+2; message(['a' => 1], 'Hi'); message('two'); ?>", out string output);

            Assert.Equal("3", output);
            Assert.Equal(2, boxes.Length);
            Assert.Equal(new[] { "Hi", "Array\n(\n    [a] => 1\n)\n" }, boxes[0]);
            Assert.Equal(new[] { "", "two" }, boxes[1]);
        }

        [Fact]
        public void QuotesAndBackslashesReachPhpUnchanged()
        {
            // PHP reads \' as a quote and \\ as one backslash, so the box must show it's C:\dir.
            string[][] boxes = Run(@"<? message('it\'s C:\\dir', ""Q""); ?>", out _);

            Assert.Equal(new[] { "Q", @"it's C:\dir" }, Assert.Single(boxes));
        }

        [Fact]
        public void AThrowShowsTheCriticalErrorBox()
        {
            string[] box = Assert.Single(Run("throw new Exception('boom');", out _));

            Assert.Equal("PHP Critical Error", box[0]);
            Assert.Contains("[type] => Exception", box[1]);
            Assert.Contains("[text] => boom", box[1]);
            Assert.Contains("[line] => 1", box[1]);
        }

        [Fact]
        public void OpenFillsTheBoxAndSaveWritesIt()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".php");
            File.WriteAllText(path, "echo 5;");
            using (var form = new DebugForm())
            {
                // Setting the private OpenedFile property is expected to load the file into the
                // box and put its name in the title.
                typeof(DebugForm).GetProperty("OpenedFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, path);

                Assert.Equal("echo 5;", Box(form).Text);
                Assert.Equal("VoidCore — " + Path.GetFileName(path), form.Text);

                Box(form).Text = "echo 6;";
                // The save handler writes the box's current text back to the opened path.
                Boxes.Call(form, "MenuItem3_Click", form, EventArgs.Empty);

                Assert.Equal("echo 6;", File.ReadAllText(path));
            }
            File.Delete(path);
        }

        [Fact]
        public void AboutShowsItsBox()
        {
            using (var form = new DebugForm())
            {
                string[] box = Assert.Single(Boxes.Shown(() => Boxes.Call(form, "MenuItem5_Click", form, EventArgs.Empty)));

                Assert.Equal("О проекте", box[0]);
                Assert.StartsWith("WinForms PHP", box[1]);
            }
        }
    }
}
