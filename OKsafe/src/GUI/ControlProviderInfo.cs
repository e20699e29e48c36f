/*
 * Builds a fixed grid of caption and value labels, one row per CAPTIONS entry, and LoadData fills
 * the values from the provider and its database. The value labels are created at the same indexes
 * as their captions, so LoadData writes them by position; reordering CAPTIONS means changing those
 * indexes too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI
{
    /// <summary>
    /// Shows an open database: its name, where it is kept, its format, when it was created, its
    /// records and the space it takes.
    /// </summary>
    public class ControlProviderInfo : UserControl
    {
        private static readonly string[] CAPTIONS = { "Database:", "Stored:", "Format:", "Created:",
            "Records:", "Size:", "Reserved on the card:", "Free on the card:" };

        private Label[] values = new Label[CAPTIONS.Length];

        internal ControlProviderInfo(IDataProvider provider) : this()
        {
            LoadData(provider, null, null);
        }

        public ControlProviderInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Same shape as IRecordGUI.LoadData; the record and the updater are not used.
        /// </summary>
        public void LoadData(IDataProvider provider, ICustomRecord record, IRecordGUIUpdater updaterGUI)
        {
            IDatabase db = provider.Database;
            values[0].Text = provider.Name;
            // A provider that is not an ISmartCard is cast to FileStorage, so any other kind of
            // provider throws InvalidCastException here.
            values[1].Text = provider is ISmartCard ? "Smart card in " + ((ISmartCard)provider).CardSlot.Name
                : "File " + ((FileStorage)provider).DatabaseFile;
            values[2].Text = (db is SCsafeDatabase ? "SCsafe" : "OKsafe") + ", version " + db.Version
                + (provider.IsReadOnly ? ", read-only" : "");
            values[3].Text = db.CreatedDateTime.HasValue ? db.CreatedDateTime.Value.ToLocalTime().ToString() : "-";
            values[4].Text = String.Format("{0} applications, {1} web pages, {2} notes",
                db.Applications.Length, db.WebPages.Length, db.Notes.Length);
            // The size is that of the whole database serialized by ToByteArray.
            values[5].Text = Bytes(db.ToByteArray().Length);
            values[6].Text = Bytes(provider.ReservedSize);
            values[7].Text = Bytes(provider.FreeTokenSize);
        }

        private static string Bytes(int size)
        {
            // Negative sizes show as "-": -1 gives "-", 2048 gives "2048 bytes".
            return size < 0 ? "-" : size + " bytes";
        }

        /// <summary>
        /// Row i sits at y = 20 + 25i, so the eighth row is at 195; value labels stretch with the
        /// control's width and cut long text with an ellipsis.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            for (int i = 0; i < CAPTIONS.Length; i++)
            {
                Label caption = new Label();
                caption.Location = new Point(15, 20 + 25 * i);
                caption.Size = new Size(135, 20);
                caption.Text = CAPTIONS[i];
                values[i] = new Label();
                values[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                values[i].AutoEllipsis = true;
                values[i].Location = new Point(155, 20 + 25 * i);
                values[i].Size = new Size(230, 20);
                this.Controls.Add(caption);
                this.Controls.Add(values[i]);
            }
            values[0].Font = new Font(this.Font, FontStyle.Bold);
            // 
            // ControlProviderInfo
            // 
            this.Name = "ControlProviderInfo";
            this.Size = new Size(400, 240);
            this.ResumeLayout(false);
        }
    }
}
