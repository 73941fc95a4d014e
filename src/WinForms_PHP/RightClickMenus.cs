/*
 * Defines event data that pairs a designer menu CommandID with X and Y coordinates, plus a class
 * that raises a string-returning event and shows values in message boxes.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WinForms_PHP
{
    public class RightClickEventArgs : EventArgs
    {
        public CommandID menuID { get; }
        public int X { get; }
        public int Y { get; }
        public RightClickEventArgs(CommandID menuID, int x, int y)
        {
            this.menuID = menuID;
            this.X = x;
            this.Y = y;
        }
    }
    public class TestClass
    {
        public delegate String TestEventHandler(Object sender, EventArgs e);
        public event TestEventHandler TestEvent;
        public void CallEvent()
        {
            // With several handlers attached, only the last handler's return value is kept; with
            // none, retVal is null.
            String retVal = TestEvent?.Invoke(this, EventArgs.Empty);
            MessageBox.Show(retVal);
        }
        public void test(long val)
        {
            MessageBox.Show(val.ToString());
        }
    }
}
