using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe
{
    static class Program
    {
        /// <summary>
        /// One OKsafe per user: a second start says that it is running already.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TelvaTorApplication.RunSingleInstanceApplication(typeof(MainForm), null);
        }
    }
}
