namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    /// <summary>
    /// Asks for the password of a database backup file; the password is given in PIN.
    /// </summary>
    public class LoginFileStorageDlg : CommandEditTextDlg
    {
        public LoginFileStorageDlg()
        {
            this.lblText.Text = "Password of the database file:";
            this.edText.PasswordChar = '●';
            this.Name = "LoginFileStorageDlg";
            this.Text = "Open the database file";
        }

        public string PIN
        {
            get { return InsertedText; }
        }
    }
}
