using System;
using System.Windows.Forms;

namespace sc_license
{
    static class Program
    {
        /// <summary>
        /// Windows Forms dialogs such as the file browser need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form1 form = new Form1();

            // Form1 closes itself when l8-config.exe could not be run
            if(!form.IsDisposed)
            {
                Application.Run(form);
            }
        }
    }
}
