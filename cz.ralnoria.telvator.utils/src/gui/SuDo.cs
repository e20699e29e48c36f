/*
 * Password dialog that runs Command through sudo and closes with OK only when sudo exits with 0.
 * The typed password is written to sudo's standard input; a wrong password or a failing command
 * leaves the dialog open.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.gui
{
  public partial class SuDo : Form
  {
    public SuDo()
    {
      InitializeComponent();

      txtPass.PasswordChar = '●';
    }

    public String Command { get; set; }

    private bool RunCommand()
    {
      try
      {
        Process p = new Process();
        p.StartInfo.FileName = "sudo";
        // -k discards cached credentials so sudo always asks for a password, and -S makes it read
        // that password from standard input.
        p.StartInfo.Arguments = "-kS " + Command;
        p.StartInfo.UseShellExecute = false;
        p.StartInfo.RedirectStandardInput = true;

        p.Start();

        p.StandardInput.WriteLine(txtPass.Text);
        // Closing the input after the password gives sudo end-of-file if it prompts again.
        p.StandardInput.Close();

        p.WaitForExit();
        // True means sudo exited with 0: the password was right and the command succeeded.
        bool ok = p.ExitCode == 0;
        p.Dispose();
        return ok;
      }
      catch (System.Exception e)
      {
        TelvaTorApplication.ShowError(this, e.Message);
        return false;
      }
    }

    private void bOK_Click(object sender, EventArgs e)
    {
      if (RunCommand())
      {
        this.DialogResult = DialogResult.OK;
      }
    }

    private void txtPass_TextChanged(object sender, EventArgs e)
    {
      bOK.Enabled = txtPass.Text.Length > 0;
    }
  }

}
