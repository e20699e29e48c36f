using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.manager
{
    static class Program
    {
        /// <summary>
        /// Titulek oken se zpravami manazeru.
        /// </summary>
        public static string AppName
        {
            get { return TelvaTorApplication.AppTitle; }
        }

        public static void ShowError(IWin32Window owner, string message)
        {
            TelvaTorApplication.ShowError(owner, message);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and text rendering must be set before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TelvaTorApplication.Run(typeof(ManagerMain));
        }
    }
}
