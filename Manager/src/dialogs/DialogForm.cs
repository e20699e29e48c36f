using System.ComponentModel;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager.dialogs
{
    /// <summary>
    /// Builds the small dialogs of the manager as the designer lays them out: each control takes the
    /// resources of its name from the dialog's .resx, the dialog its own ("$this") and a fixed
    /// frame, and OK and Cancel answer Enter and Escape.
    /// </summary>
    internal static class DialogForm
    {
        internal static void Build(Form form, Button ok, Button cancel, params Control[] controls)
        {
            ComponentResourceManager resources = new ComponentResourceManager(form.GetType());
            form.SuspendLayout();
            foreach (Control control in controls)
            {
                resources.ApplyResources(control, control.Name);
                if (control is ButtonBase)
                    ((ButtonBase)control).UseVisualStyleBackColor = true;
                form.Controls.Add(control);
            }
            cancel.DialogResult = DialogResult.Cancel;
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            resources.ApplyResources(form, "$this");
            form.AutoScaleMode = AutoScaleMode.Font;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.Name = form.GetType().Name;
            form.ShowInTaskbar = false;
            form.ResumeLayout(false);
            form.PerformLayout();
        }
    }
}
