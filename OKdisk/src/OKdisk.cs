using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.disk.gui;

namespace cz.ralnoria.telvator.disk
{
    /// <summary>informace o aplikaci</summary>    
    static class OKdisk
    {
        /// <summary>
        /// klíč v registry pro uložení dat
        /// </summary>
        public const string REGKEY = @"Software\RalnoRia\TelvaTor\OKdisk";

        /// <summary>tady bude uložen PKCS#11 modul pro celou dobu existence aplikace</summary>
        internal static Pkcs11Module PkcsModule;
        /// <summary>tady bude uložen PKCS#11 monitor pro celou dobu existence aplikace</summary>
        internal static SlotEventMonitor SlotMonitor;

        /// <summary>Aktivuje běžici instanci aplikace</summary>
        private static void ActivateAlreadyRunningInstance()
        {
            // Called when another copy is already running, to bring the existing window forward
            // instead of starting a second one.
            MainWindow.openPreviousInstance();
        }

        /// <summary>
        /// hlavní metoda aplikace OKdisk
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and text rendering must be set before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            // Spuštění a inicializace aplikace, ověření že není zapnutá již jiná instance...
            TelvaTorApplication.RunSingleInstanceApplication(typeof(MainWindow), new OnSingleInstanceAppRunningProc(ActivateAlreadyRunningInstance));
        }
    }
}
