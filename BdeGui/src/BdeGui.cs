/*
 * Command-line entry point that takes a drive and an action (unlock, lock, add or remove), runs it
 * through BDEManager, and reports through message boxes and the process exit code. The drive is
 * validated and normalized before BDEManager.forDrive is called. The static helpers below are
 * passed to BDEManager as its delegates for picking a certificate, retrying when none match and
 * asking for a PIN. Exceptions raised inside the chosen action are caught in Main and turned into
 * localized error messages.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Management;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;

namespace cz.ralnoria.telvator
{
    static class BdeGui
    {
        /// <summary>
        /// Exit codes returned by Main; success is zero and every failure is negative.
        /// </summary>
        const int EC_OK = 0;
        const int EC_ARGUMENTS = -1;
        const int EC_UNSUPPORTED_DRIVE = -2;
        const int EC_FAILED = -3;
        const int EC_CANCELLED_BY_USER = -4;

        /// <summary>
        /// Set once in Main and read by the dialog helpers, which pass it as the format argument of
        /// their messages.
        /// </summary>
        static string drive;

        static void displayFeedback(string msg)
        {
            MessageBox.Show( msg , Properties.Resources.messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        static void displayError(string msg)
        {
            MessageBox.Show(msg, Properties.Resources.messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        static void displayUsage(string msg)
        {
            displayError(msg + "\n\n" + Properties.Resources.usage );
        }

        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Must run before any resource string is read, so that every message uses the
            // configured UI culture.
            RegTools.setLanguage();

            // Argument checks come before any WMI access, so a bad command line never touches the
            // volume.
            if (args.Length < 1)
            {
                displayUsage(Properties.Resources.missingDrive);
                return EC_ARGUMENTS;
            }
            if (args.Length < 2)
            {
                displayUsage(Properties.Resources.missingAction);
                return EC_ARGUMENTS;
            }

            drive = args[0];
            // Accepts "D:" or "D:\"; for example "e:\" passes because its third character is a
            // backslash, while "e:x" or "ee:" fails.
            if ((drive.Length != 2 && args[0].Length != 3) || !(Char.IsLetter(drive, 0) && drive[1] == ':') ||
                (drive.Length == 3 && drive[2] != '\\'))
            {
                displayUsage(Properties.Resources.invalidDrive);
                return EC_ARGUMENTS;
            }
            if (drive.Length == 3)
            {
                // BDEWrapper.forDrive accepts only two characters, so "e:\" becomes "e:".
                drive = drive.Substring(0, 2);
            }

            string action = args[1];

            BDEManager bdeMgr = BDEManager.forDrive(drive);

            if (bdeMgr == null)
            {
                displayError(String.Format(Properties.Resources.unsupportedDrive, drive));
                return EC_UNSUPPORTED_DRIVE;
            }

            // Stays EC_FAILED when an exception is caught below, because no branch gets to assign
            // it after a throw.
            int rv = EC_FAILED;

            try
            {
                // Action names are matched case-sensitively, so "Unlock" falls to the default
                // branch.
                switch (action)
                {
                    case "unlock":
                        if (bdeMgr.unlockDrive(selectCertUnlock, noMatchUnlock, EnterPINDialog.askForPIN))
                        {
                            rv = EC_OK;
                        }
                        else
                        {
                            // unlockDrive also returns false when the key provider is unavailable,
                            // so that case is reported with this code too.
                            rv = EC_CANCELLED_BY_USER;
                        }
                        break;
                    case "lock":
                        // As with unlock, success is silent here; only add and remove show
                        // feedback.
                        bdeMgr.lockDrive();
                        rv = EC_OK;
                        break;
                    case "add":
                        if (bdeMgr.addCard(selectCertAdd, noMatchAdd))
                        {
                            displayFeedback(String.Format(Properties.Resources.addOK, drive));
                            rv = EC_OK;
                        }
                        else
                        {
                            rv = EC_CANCELLED_BY_USER;
                        }
                        break;
                    case "remove":
                        if (bdeMgr.removeCard(selectCertRemove))
                        {
                            displayFeedback(String.Format(Properties.Resources.removeOK, drive));
                            rv = EC_OK;
                        }
                        else
                        {
                            rv = EC_CANCELLED_BY_USER;
                        }
                        break;
                    default:
                        displayUsage(Properties.Resources.invalidAction);
                        rv = EC_ARGUMENTS;
                        break;
                }
            }
            catch (Win32Exception wex)
            {
                // Win32Exception comes from non-zero WMI statuses and from failed native calls in
                // CertTools and CngTools.
                displayError( String.Format(Properties.Resources.win32Error, wex.Message));
            }
            catch (IncompatibleException)
            {
                displayError(Properties.Resources.incompatibleBitLocker);
            }
            catch (Exception)
            {
                // Any other exception inside the action gets a generic message and leaves the exit
                // code at EC_FAILED.
                displayError(Properties.Resources.genericError);
            }

            return rv;
        }

        static bool noMatchAdd()
        {
            return noMatch(Properties.Resources.noMatchAdd);
        }

        static bool noMatchUnlock()
        {
            return noMatch(Properties.Resources.noMatchUnlock);
        }

        static X509Certificate2 selectCertAdd( X509Certificate2Collection certificates)
        {
            return selectCert(Properties.Resources.selectCertAdd, certificates);
        }

        static X509Certificate2 selectCertUnlock(X509Certificate2Collection certificates)
        {
            return selectCert(Properties.Resources.selectCertUnlock, certificates);
        }

        static X509Certificate2 selectCertRemove(X509Certificate2Collection certificates)
        {
            // An empty collection means no enrolled certificate was found in the user's store;
            // returning null makes removeCard return false, so Main exits with
            // EC_CANCELLED_BY_USER after this notice.
            if (certificates.Count == 0)
            {
                string msg = String.Format(Properties.Resources.nothingToRemove, drive);
                MessageBox.Show(msg, Properties.Resources.messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }

            return selectCert(Properties.Resources.selectCertRemove, certificates);
        }


        static bool noMatch(string msgResource)
        {
            string message = String.Format(msgResource, drive);

            DialogResult res = MessageBox.Show(
                message,
                Properties.Resources.messageCaption,
                MessageBoxButtons.RetryCancel,
                MessageBoxIcon.Question);

            // Retry makes BDEManager search for matching certificates again; Cancel or closing the
            // box ends the operation.
            return res == DialogResult.Retry;
        }

        static X509Certificate2 selectCert(string msgResource, X509Certificate2Collection certificates)
        {
            string message = String.Format(msgResource, drive);
            // The picker returns an empty collection when the user cancels, which becomes null and
            // stops the calling BDEManager method.
            X509Certificate2Collection selected = X509Certificate2UI.SelectFromCollection(certificates, Properties.Resources.messageCaption, message, X509SelectionFlag.SingleSelection);

            if (selected.Count != 1) return null;
            return selected[0];
        }
    }
}
