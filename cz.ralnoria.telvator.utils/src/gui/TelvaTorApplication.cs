using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Runs the main form of a program of the suite and shows its message boxes.
    /// </summary>
    public static class TelvaTorApplication
    {
        /// <summary>
        /// The running program's title, from its assembly, else its product name.
        /// </summary>
        public static string AppTitle
        {
            get
            {
                Assembly program = Assembly.GetEntryAssembly();
                if (program != null)
                {
                    object[] title = program.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                    if (title.Length > 0 && !string.IsNullOrEmpty(((AssemblyTitleAttribute)title[0]).Title))
                        return ((AssemblyTitleAttribute)title[0]).Title;
                }
                return Application.ProductName;
            }
        }

        /// <summary>
        /// Two-letter code of the user interface language, as Run chose it. The neutral texts are
        /// English, so the invariant culture reads as "en".
        /// </summary>
        public static string Language
        {
            get
            {
                CultureInfo culture = Resources.Culture ?? Thread.CurrentThread.CurrentUICulture;
                return culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// Sets the user's language, creates the form, hands it the activation state, and runs it
        /// unless its OnBeforeRun says no; OnAfterRun follows the message loop. Errors in the
        /// message loop are shown and the program goes on; an error that ends it is shown too.
        /// </summary>
        public static void Run(Type formType)
        {
            Application.ThreadException -= ShowUnhandledError;
            Application.ThreadException += ShowUnhandledError;
            TelvaTorCommon.setLanguage();
            try
            {
                Form form = (Form)Activator.CreateInstance(formType);

                IFormWithActivationState withActivation = form as IFormWithActivationState;
                if (withActivation != null)
                {
                    TelvaTorLicensing licensing = TelvaTorLicensing.CreateInstance();
                    withActivation.ActivationInfo = licensing == null ? null : licensing.CheckActivation();
                }

                IFormWithOnRun withOnRun = form as IFormWithOnRun;
                if (withOnRun != null && !withOnRun.OnBeforeRun())
                {
                    form.Dispose();
                    return;
                }
                Application.Run(form);
                if (withOnRun != null)
                    withOnRun.OnAfterRun();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                ShowError(null, string.Format(Resources.exApplicationErrorTerminating, e.Message));
            }
        }

        static void ShowUnhandledError(object sender, ThreadExceptionEventArgs e)
        {
            ShowError(null, string.Format(Resources.exApplicationError, e.Exception.Message));
        }

        /// <summary>
        /// Runs the form as Run does unless another instance of it runs already; then calls
        /// whenRunning, or without one says so.
        /// </summary>
        public static void RunSingleInstanceApplication(Type formType, OnSingleInstanceAppRunningProc whenRunning)
        {
            TelvaTorCommon.setLanguage();
            object instanceLock = TakeInstanceLock(formType.FullName);
            if (instanceLock == null)
            {
                if (whenRunning != null)
                    whenRunning();
                else
                    ShowMessage(null, Resources.msgAppRunning);
                return;
            }
            try
            {
                Run(formType);
            }
            finally
            {
                if (instanceLock is Mutex)
                    ((Mutex)instanceLock).Close();
                else
                    close((int)instanceLock);
            }
        }

        [DllImport("libc")]
        static extern int open(string path, int flags);

        [DllImport("libc")]
        static extern int flock(int fd, int operation);

        [DllImport("libc")]
        static extern int close(int fd);

        const int O_RDONLY = 0, LOCK_EX = 2, LOCK_NB = 4;

        /// <summary>
        /// Null when another holder has it. A named mutex on Windows; elsewhere, where Mono does
        /// not share named mutexes between processes, an flock on a file in the temp folder, which
        /// the system drops when the process ends.
        /// </summary>
        static object TakeInstanceLock(string name)
        {
            if (TelvaTorEnvironment.Platform == TelvaTorPlatform.WINDOWS)
            {
                bool created;
                Mutex mutex = new Mutex(true, @"Local\TelvaTor." + name, out created);
                if (created)
                    return mutex;
                mutex.Close();
                return null;
            }

            string path = Path.Combine(Path.GetTempPath(), "telvator-" + Environment.UserName + "-" + name + ".lock");
            using (File.Open(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite)) { }
            int fd = open(path, O_RDONLY);
            if (fd < 0)
                return null;
            if (flock(fd, LOCK_EX | LOCK_NB) != 0)
            {
                close(fd);
                return null;
            }
            return fd;
        }

        /// <summary>
        /// The owner may be null.
        /// </summary>
        public static void ShowError(IWin32Window owner, string text)
        {
            MessageBox.Show(owner, text, Resources.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text)
        {
            return ShowMessage(owner, text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, AppTitle, buttons, icon);
        }
    }
}
