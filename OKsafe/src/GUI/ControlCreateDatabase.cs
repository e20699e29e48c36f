/*
 * Shows a fixed message and one button; the button opens CreateDatabaseDlg modally over the parent
 * form for the provider given at construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.GUI.Dialogs;
using cz.ralnoria.telvator.safe.Properties;

namespace cz.ralnoria.telvator.safe.GUI
{
    /// <summary>
    /// Shown for a provider that is logged in but holds no database: offers to create one.
    /// </summary>
    public class ControlCreateDatabase : UserControl
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and is then passed to the dialog
        /// as null.
        /// </summary>
        private IDataProvider provider;

        internal ControlCreateDatabase(IDataProvider provider) : this()
        {
            this.provider = provider;
        }

        public ControlCreateDatabase()
        {
            InitializeComponent();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            new CreateDatabaseDlg(provider).ShowDialog(this.ParentForm);
        }

        private void InitializeComponent()
        {
            Label lblMessage = new Label();
            Button btnCreate = new Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            lblMessage.Location = new Point(20, 20);
            lblMessage.Size = new Size(360, 40);
            lblMessage.Text = "There is no database on this smart card yet.";
            // 
            // btnCreate
            // 
            btnCreate.Location = new Point(20, 70);
            btnCreate.Size = new Size(180, 27);
            btnCreate.Text = Resources.ControlCreateDatabase_CreateDatabase;
            btnCreate.UseVisualStyleBackColor = true;
            btnCreate.Click += new EventHandler(this.btnCreate_Click);
            // 
            // ControlCreateDatabase
            // 
            this.Controls.Add(lblMessage);
            this.Controls.Add(btnCreate);
            this.Name = "ControlCreateDatabase";
            this.Size = new Size(400, 300);
            this.ResumeLayout(false);
        }
    }
}
