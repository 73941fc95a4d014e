/*
 * A window for editing PHP code and running it. The button strips the PHP open and close tags from
 * the text box's contents and passes the code to ZendProgram.eval, escaped into a single-quoted
 * PHP eval inside a try/catch. The File menu opens a file into the text box or saves the text box.
 * The OpenedFile setter remembers the path and sets the window title, and Save falls back to Save
 * As until a path is known.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace WinForms_PHP
{
    public class DebugForm : Form
    {
        private string openedFile;
        private IContainer components;
        private FlexibleMessageBox.RichTextBoxFixed richTextBoxFixed1;
        private Button button1;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private MenuItem menuItem5;

        public DebugForm()
        {
            InitializeComponent();
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            string code = richTextBoxFixed1.Text.Trim();

            // The "<?php" check runs before the "<?" check, since "<?" first would leave "php"
            // behind; e.g. "<?php echo 1; ?>" ends up as " echo 1; ".
            if (code.StartsWith("<?php"))
                code = code.Substring(5);

            if (code.StartsWith("<?"))
                code = code.Substring(2);

            if (code.EndsWith("?>"))
                code = code.Substring(0, code.Length - 2);

            // Backslashes are doubled before quotes are escaped, so the backslash added before
            // each quote is not doubled again: a\'b becomes a\\\'b inside the quoted eval string.
            // Any Throwable is caught, and its class, message, file, line and trace go to
            // message() as one array.
            ZendProgram.eval("try { eval('" + Encoding.Default.GetString(Encoding.UTF8.GetBytes(code)).Replace("\\", "\\\\").Replace("'", "\\'") + @"'); } catch (Throwable $e)
                {
	                message(
	                [
		                'type' => get_class($e),
		                'text' => $e->getMessage(),
		                'file' => $e->getFile(),
		                'line' => $e->getLine(),
		                'trace' => $e->getTraceAsString()
	                ], 'PHP Critical Error');
                }");
        }

        private string OpenedFile
        {
            set
            {
                // The path is kept even if the file can't be read, so a later Save writes to it.
                openedFile = value;

                // A missing file leaves the text box unchanged, but the field and the title still
                // update.
                if (File.Exists(value))
                {
                    StreamReader sr = new StreamReader(value);
                    richTextBoxFixed1.Text = sr.ReadToEnd();
                    sr.Close();
                }

                Text = "VoidCore — " + Path.GetFileName(value);
            }
        }

        private void MenuItem2_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            if (dlg.ShowDialog() == DialogResult.OK)
                OpenedFile = dlg.FileName;

            dlg.Dispose();
        }

        private void MenuItem4_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                StreamWriter sw = new StreamWriter(dlg.FileName, false);
                sw.Write(richTextBoxFixed1.Text);
                sw.Close();

                // Setting OpenedFile after writing reads the just-saved file back into the box and
                // shows its name in the title.
                OpenedFile = dlg.FileName;
            }

            dlg.Dispose();
        }

        private void MenuItem3_Click(object sender, EventArgs e)
        {
            // Until a file has been opened or saved, Save behaves as Save As.
            if (openedFile == null)
            {
                MenuItem4_Click(sender, e);
                return;
            }

            StreamWriter sw = new StreamWriter(openedFile, false);
            sw.Write(richTextBoxFixed1.Text);
            sw.Close();
        }

        private void MenuItem5_Click(object sender, EventArgs e)
        {
MessageBox.Show(@"WinForms PHP - проект, созданный командой энтузиастов для взаимосвязи PHP и .NET Framework.

Разработчики: Иван Петров, Сергей Смирнов

Выражаем благодарность Олегу Иванову за помощь в разработке.

Copyright © 2018 - 2019", "О проекте");

        }

        protected override void Dispose(bool disposing)
        {
            // components owns mainMenu1, so the menu is disposed together with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            button1 = new Button();
            mainMenu1 = new MainMenu(components);
            menuItem1 = new MenuItem();
            menuItem2 = new MenuItem();
            menuItem3 = new MenuItem();
            menuItem4 = new MenuItem();
            menuItem5 = new MenuItem();
            richTextBoxFixed1 = new FlexibleMessageBox.RichTextBoxFixed();
            SuspendLayout();
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1.FlatStyle = FlatStyle.System;
            button1.Location = new Point(351, 462);
            button1.Name = "button1";
            button1.Size = new Size(111, 31);
            button1.TabIndex = 0;
            button1.Text = "Выполнить";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(Button1_Click);
            // 
            // mainMenu1
            // 
            mainMenu1.MenuItems.AddRange(new MenuItem[] {
            menuItem1,
            menuItem5});
            // 
            // menuItem1
            // 
            menuItem1.Index = 0;
            menuItem1.MenuItems.AddRange(new MenuItem[] {
            menuItem2,
            menuItem3,
            menuItem4});
            menuItem1.Text = "Файл";
            // 
            // menuItem2
            // 
            menuItem2.DefaultItem = true;
            menuItem2.Index = 0;
            menuItem2.Shortcut = Shortcut.CtrlO;
            menuItem2.Text = "Открыть";
            menuItem2.Click += new EventHandler(MenuItem2_Click);
            // 
            // menuItem3
            // 
            menuItem3.Index = 1;
            menuItem3.Shortcut = Shortcut.CtrlS;
            menuItem3.Text = "Сохранить";
            menuItem3.Click += new EventHandler(MenuItem3_Click);
            // 
            // menuItem4
            // 
            menuItem4.Index = 2;
            menuItem4.Shortcut = Shortcut.CtrlShiftS;
            menuItem4.Text = "Сохранить как...";
            menuItem4.Click += new EventHandler(MenuItem4_Click);
            // 
            // menuItem5
            // 
            menuItem5.Index = 1;
            menuItem5.Text = "О проекте";
            menuItem5.Click += MenuItem5_Click;
            // 
            // richTextBoxFixed1
            // 
            richTextBoxFixed1.AcceptsTab = true;
            richTextBoxFixed1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            richTextBoxFixed1.BorderStyle = BorderStyle.None;
            richTextBoxFixed1.Font = new Font("Calibri", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            richTextBoxFixed1.Location = new Point(1, 0);
            richTextBoxFixed1.Name = "richTextBoxFixed1";
            richTextBoxFixed1.Size = new Size(475, 452);
            richTextBoxFixed1.TabIndex = 1;
            richTextBoxFixed1.Text = "";
            // 
            // DebugForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(476, 501);
            Controls.Add(button1);
            Controls.Add(richTextBoxFixed1);
            Menu = mainMenu1;
            Name = "DebugForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "VoidCore";
            ResumeLayout(false);
        }
    }
}
