using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// Builds a plain Form on each call and sizes it to the text, but never beyond 70% by 90% of the
/// working area.
/// </summary>
public static class FlexibleMessageBox // Do not inherit from Form because there were some unsolvable placing and sizing issues.
{
    /// <summary>
    /// A RichTextBox that uses the RichEdit50W window class when MsftEdit.dll can be loaded, and
    /// keeps the base class otherwise.
    /// </summary>
    public class RichTextBoxFixed : RichTextBox
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "LoadLibraryW", SetLastError = true)]
        private static extern IntPtr LoadLibraryW(string s_File);

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                try
                {
                    // LoadLibraryW returns IntPtr.Zero on failure. The class name is swapped only
                    // when the DLL is loaded, because creating a window with an unregistered class
                    // fails.
                    if (LoadLibraryW("MsftEdit.dll") != IntPtr.Zero)
                    {
                        cp.ClassName = "RichEdit50W";
                    }
                }
                // Doesn't fit to the question, but good to know, because EntryPointNotFoundException is the most useless exception I've ever seen:
                // It is thrown in case of specified dll has been found, but not the specified function.
                catch (EntryPointNotFoundException)
                {
                }
                return cp;
            }
        }
    }

    /// <summary>
    /// Opens a clicked link with the shell. Any failure is swallowed so a bad link cannot take down
    /// the dialog.
    /// </summary>
    private static void richTextBoxMessage_LinkClicked(object sender, LinkClickedEventArgs e)
    {
        try
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }
        catch
        { }
    }

    public static DialogResult Show(string text)
    {
        return (Show(text, ""));
    }
    // Creates a flexible message box that can handle long texts and can be resized.
    public static DialogResult Show(string text, string caption)
    {
        Form form = new Form();
        RichTextBoxFixed richTextBoxMessage = new RichTextBoxFixed();
        Panel panel1 = new Panel();
        Button button = new Button();

        panel1.SuspendLayout();
        form.SuspendLayout();
        // 
        // richTextBoxMessage
        // 
        richTextBoxMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        richTextBoxMessage.BackColor = Color.White;
        richTextBoxMessage.BorderStyle = BorderStyle.None;
        richTextBoxMessage.Location = new Point(50, 26);
        richTextBoxMessage.Margin = new Padding(0);
        richTextBoxMessage.ReadOnly = true;
        richTextBoxMessage.ScrollBars = RichTextBoxScrollBars.Vertical;
        richTextBoxMessage.Size = new Size(200, 20);
        richTextBoxMessage.TabIndex = 0;
        richTextBoxMessage.TabStop = false;
        richTextBoxMessage.LinkClicked += new LinkClickedEventHandler(richTextBoxMessage_LinkClicked);

        // Net effect: the box starts at x = 18 and is 232 wide, so its right edge stays at 250.
        richTextBoxMessage.Left -= 32;
        richTextBoxMessage.Width += 32;

        // 
        // panel1
        // 
        panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        panel1.BackColor = Color.White;
        panel1.Controls.Add(richTextBoxMessage);
        panel1.Location = new Point(-3, -4);
        panel1.Size = new Size(268, 59);
        panel1.TabIndex = 1;
        // 
        // button
        // 
        button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        button.AutoSize = true;
        button.Location = new Point(173, 67);
        button.MinimumSize = new Size(0, 24);
        button.Size = new Size(75, 24);
        button.TabIndex = 0;
        button.Text = "OK";
        button.UseVisualStyleBackColor = true;
        button.FlatStyle = FlatStyle.System;
        button.DialogResult = DialogResult.OK;
        // 
        // FlexibleMessageBoxForm
        // 
        form.Font = SystemFonts.MessageBoxFont;
        // The hard-coded sizes are given in 6×13 font units and are scaled from there to
        // MessageBoxFont when layout resumes.
        form.AutoScaleDimensions = new SizeF(6F, 13F);
        form.AutoScaleMode = AutoScaleMode.Font;
        form.ClientSize = new Size(260, 102);
        form.Controls.Add(button);
        form.Controls.Add(panel1);
        // The one button is both Accept and Cancel, so Enter and Esc both close the box with OK.
        form.CancelButton = button;
        form.AcceptButton = button;
        form.MinimizeBox = form.ShowIcon = form.MaximizeBox = false;
        form.MinimumSize = new Size(276, 140);
        form.SizeGripStyle = SizeGripStyle.Show;
        form.StartPosition = FormStartPosition.CenterScreen;
        form.KeyPreview = true;
        panel1.ResumeLayout(false);
        form.ResumeLayout(false);
        // Layout must be finished here, because the sizing below reads the laid-out form and text
        // box sizes to get the frame around the text.
        form.PerformLayout();

        // Fill in complex properties.
        form.Text = caption;
        richTextBoxMessage.Text = text;

        // Text could be too long or too large, then the message box must be adapted. 
        // Set the size of the message box and form according to the size of the RichTextBox.
        form.MaximumSize = new Size(Convert.ToInt32(SystemInformation.WorkingArea.Width * 0.7),
                                    Convert.ToInt32(SystemInformation.WorkingArea.Height * 0.9));
        // Find out how big the texbox needs to be
        // Grow according to the height of the text and to the width of the longest row.
        int currentHeight = TextRenderer.MeasureText(text, SystemFonts.MessageBoxFont).Height;
        // text must not be null, since Split would throw. Rows are split on '\n' only. An empty
        // text still gives one empty row, so Max always has an element.
        var textArr = text.Split('\n');

        int textWidth = textArr.Max(textForRow => TextRenderer.MeasureText(textForRow, SystemFonts.MessageBoxFont).Width);

        int captionWidth = TextRenderer.MeasureText(caption, SystemFonts.CaptionFont).Width;
        // Adds 15 pixels of slack beyond the longest row. A caption wider than the text wins, so
        // the title is not cut off.
        int titleWidth = Math.Max(textWidth + 15, captionWidth);

        // Add width and height to fit the Form as well as left and right gap between RichTextBox and Form.
        titleWidth += form.Width - richTextBoxMessage.Width;
        // Both differences are the space around the text box, taken from the current sizes so the
        // borders and the button row are counted.
        currentHeight += form.Height - richTextBoxMessage.Height;

        // This size is clamped to the temporary MaximumSize. For a 1920×1040 working area, the box
        // grows to at most 1344×936.
        form.Size = new Size(titleWidth, currentHeight);

        // After the form was created one can unset the MaximumSize again. Otherwise one could not maximize that message box.
        form.MaximumSize = Size.Empty;
        
        // Finally show the FlexibleMessageBox.
        form.ShowInTaskbar = Application.OpenForms.Count == 0; // If there are no open forms yet, then this is the main message box. Then we want the taskbar to be shown.
        // ShowDialog does not dispose the form on close, so the form and its controls are disposed
        // here after the result is read.
        DialogResult ret = form.ShowDialog();
        form.Dispose();
        button.Dispose();
        richTextBoxMessage.Dispose();
        panel1.Dispose();
        return ret;
    }
}
