using System;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Threading;

namespace cz.ralnoria.telvator.utils
{
    public static class TelvaTorCommon
    {

        /// <summary>
        /// key access point for showing notify to user windows with splash screen.
        /// </summary>
        public static uint F_SPLASH_DOWN = 0x1;

        /// <summary>
        /// don't hide splash screen after showing.
        /// </summary>
        public static uint F_SPLASH_SHIFT_ONEND = 0x2;

        /// <summary>
        /// move splash screen animation time modificator to animation time
        /// acceps bit mask in upper WORD 0xXXXX0000
        /// </summary>
        public static uint F_SPLASH_CHANGE_ANIMATION_TIME = 0x4;

        /// <summary>
        /// splash screen is shown statically
        /// </summary>
        public static uint F_SPLASH_NO_ANIMATION = 0x8;

        /// <summary>
        /// function is waiting until user removes splash screen
        /// </summary>
        public static uint F_SPLASH_WAIT = 0x10;

        /// <summary>
        /// dwFlags is a bitwise OR of the F_SPLASH_* values above.
        /// </summary>
        [DllImport("okscui.dll", EntryPoint = "lShowNoActivated")]
        public static extern long lShowNoActivated([In] IntPtr hParent, [In] uint dwFlags);

        /// <summary>
        /// Sets language based on preferred language from user settings.
        /// </summary>
        public static void setLanguage()
        {            
            // Any failure, such as an unknown culture name, leaves both cultures unchanged and is
            // swallowed.
            try
            {
                string lang = TelvaTorUserSettings.CreateInstance().Language;
                // A null language keeps the current defaults.
                if (lang != null)
                {
                    // Resources.Culture drives this library's string lookups. The UI culture is
                    // set only on the calling thread, so call this before forms are created.
                    Properties.Resources.Culture = CultureInfo.GetCultureInfo(lang);
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(lang);
                }
            }
            catch (Exception)
            {
                //ignore                
            }
        }
    }
}
