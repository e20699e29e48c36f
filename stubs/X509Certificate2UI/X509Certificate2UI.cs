// Stand-in for X509Certificate2UI.SelectFromCollection (the Windows CryptUI certificate picker),
// which Mono does not implement: a list dialog of the certificates; OK returns the chosen one,
// Cancel none. It is compiled as source into the program that calls it (BdeGui), where it hides
// the framework's class on Linux.
using System.Windows.Forms;

namespace System.Security.Cryptography.X509Certificates
{
    static partial class X509Certificate2UI
    {
        public static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title, string message, X509SelectionFlag selectionFlag)
        {
            X509Certificate2Collection selected = new X509Certificate2Collection();
            using (Form form = new Form())
            {
                ListView list = new ListView();
                list.View = View.Details;
                list.FullRowSelect = true;
                list.HideSelection = false;
                list.MultiSelect = selectionFlag == X509SelectionFlag.MultiSelection;
                list.Dock = DockStyle.Fill;
                list.Columns.Add("Issued to", 180);
                list.Columns.Add("Issued by", 180);
                list.Columns.Add("Expiration date", 100);
                list.Columns.Add("Thumbprint", 300);
                foreach (X509Certificate2 cert in certificates)
                {
                    ListViewItem item = new ListViewItem(new string[] {
                        cert.GetNameInfo(X509NameType.SimpleName, false), cert.GetNameInfo(X509NameType.SimpleName, true),
                        cert.NotAfter.ToShortDateString(), cert.Thumbprint });
                    item.Tag = cert;
                    list.Items.Add(item);
                }
                if (list.Items.Count > 0) list.Items[0].Selected = true;

                Label label = new Label();
                label.Text = message;
                label.Dock = DockStyle.Top;
                label.Height = 48;
                label.Padding = new Padding(8);

                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                // Only OK and Cancel are offered in this stub; the Windows certificate picker also
                // has a button that opens the chosen certificate's details.
                FlowLayoutPanel buttons = new FlowLayoutPanel();
                buttons.FlowDirection = FlowDirection.RightToLeft;
                buttons.Dock = DockStyle.Bottom;
                buttons.Height = 36;
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                list.DoubleClick += delegate { form.DialogResult = DialogResult.OK; };

                // The list is added first so that it fills what the label and the buttons leave.
                form.Controls.Add(list);
                form.Controls.Add(label);
                form.Controls.Add(buttons);
                form.Text = title;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Drawing.Size(780, 300);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    foreach (ListViewItem item in list.SelectedItems) selected.Add((X509Certificate2)item.Tag);
                }
            }
            return selected;
        }
    }
}
