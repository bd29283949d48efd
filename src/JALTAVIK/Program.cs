using System;
using System.Windows.Forms;

namespace JALTAVIK
{
    static class Program
    {
        /// <summary>
        /// The program's start: opens the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Blocks until frMain closes; clipboard and drag-drop need the STA thread.
            Application.Run(new frMain());
        }
    }
}
