using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WinForms_PHP
{
    /// <summary>
    /// Starts the program and runs PHP code in the php command-line interpreter.
    /// </summary>
    public static class ZendProgram
    {
        // message() marks each call in the output with three NUL bytes: before the caption,
        // between caption and text, and after the text.
        private const string Prelude = "function message($message, $caption = '') { echo \"\\0\" . $caption . \"\\0\" . print_r($message, true) . \"\\0\"; } ";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new DebugForm());
        }

        /// <summary>
        /// Runs the code with php. Plain output goes to Console.Out; each message() call is shown
        /// in a FlexibleMessageBox, in call order.
        /// </summary>
        public static void eval(string code)
        {
            ProcessStartInfo psi = new ProcessStartInfo("php")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            MemoryStream output = new MemoryStream();

            using (Process php = Process.Start(psi))
            {
                byte[] input = Encoding.Default.GetBytes("<?php " + Prelude + code);
                php.StandardInput.BaseStream.Write(input, 0, input.Length);
                php.StandardInput.Close();
                php.StandardOutput.BaseStream.CopyTo(output);
                php.WaitForExit();
            }

            string[] parts = Encoding.Default.GetString(output.ToArray()).Split('\0');
            for (int i = 0; i < parts.Length; i += 3)
            {
                Console.Out.Write(parts[i]);
                if (i + 2 < parts.Length)
                    FlexibleMessageBox.Show(parts[i + 2], parts[i + 1]);
            }
        }
    }
}
