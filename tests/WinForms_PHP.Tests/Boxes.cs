using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// WinForms under Mono is driven from one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinForms_PHP.Tests
{
    /// <summary>
    /// Runs code that shows modal boxes, and reads and closes each box from a timer started
    /// before the call.
    /// </summary>
    internal static class Boxes
    {
        /// <summary>Caption and text of every box that action showed, in order.</summary>
        public static List<string[]> Shown(Action action)
        {
            var seen = new List<string[]>();
            var done = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && done.Add(f)).ToList())
                {
                    seen.Add(new[] { f.Text, Text(f) });
                    Find<Button>(f).First().PerformClick();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        // A FlexibleMessageBox holds its text in a RichTextBox; Mono's MessageBox keeps it in a field.
        private static string Text(Form f)
        {
            RichTextBox rtb = Find<RichTextBox>(f).FirstOrDefault();
            return rtb != null ? rtb.Text : (string)Private(f, "msgbox_text");
        }

        public static IEnumerable<T> Find<T>(Control c) where T : Control
        {
            foreach (Control child in c.Controls)
            {
                if (child is T t) yield return t;
                foreach (T inner in Find<T>(child)) yield return inner;
            }
        }

        public static object Private(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        public static void Call(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }
    }
}
