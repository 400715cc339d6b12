using System;
using System.Windows.Forms;

namespace SingleAgentAutoDialer
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // As .NET Framework does, an exception a window's handler leaves shows the exception
            // dialog and the program goes on; Mono would print it and end the program.
            Application.ThreadException += (sender, e) =>
            {
                using (ThreadExceptionDialog dialog = new ThreadExceptionDialog(e.Exception))
                    if (dialog.ShowDialog() == DialogResult.Abort)
                        Application.Exit();
            };
            Form1 form = new Form1();
            // The message loop ends with the main window, even when a handler goes on after Close().
            form.FormClosed += (sender, e) => Application.Exit();
            Application.Run(form);
        }
    }
}
