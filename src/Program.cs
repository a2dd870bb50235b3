using System;
using System.Windows.Forms;

namespace PowerGuard
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Runs the form's message loop on this thread; Main returns only after the PowerGuard
            // form closes.
            Application.Run(new PowerGuard());
        }
    }
}
