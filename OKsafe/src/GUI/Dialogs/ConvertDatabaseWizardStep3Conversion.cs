/*
 * Wizard page that collects a database name and, optionally, a database size for a conversion. The
 * name box is capped at MAX_DB_NAME_LENGTH characters. The size control can be hidden with
 * DisableDatabaseSize, and from then on DatabaseSize reads as -1 and ignores writes. To show a
 * size, call InitDatabaseSize before reading DatabaseSize so the control has its bounds and a
 * starting value. When the page becomes active, it enables only Back and Next.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.card.helpers;
using cz.ralnoria.telvator.utils.card.wizardpages;
using cz.ralnoria.telvator.utils.card;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    // System.Windows.Forms.DialogResult.OK == 1

    public partial class ConvertDatabaseWizardStep3Conversion : WizardPageWithBanner
    {
        /// <summary>
        /// Upper limit on the name length, applied to the text box's MaxLength.
        /// </summary>
        public static readonly int MAX_DB_NAME_LENGTH = 32;


        public ConvertDatabaseWizardStep3Conversion()
        {
            InitializeComponent();

            // MaxLength limits only what the user types; text assigned through DatabaseName is not
            // cut to this length.
            edName.MaxLength = MAX_DB_NAME_LENGTH;
        }


        public string DatabaseName
        {
            get
            {
                return edName.Text;
            }
            set
            {
                edName.Text = value;
            }
        }

        public int DatabaseSize
        {
            get
            {
                // A hidden size control means no size was asked for, so the caller gets -1 instead
                // of a byte count.
                if (dataObjFileSize1.Visible)
                {
                    Int32 bytesPossible;
                    dataObjFileSize1.ReadValidSize(out bytesPossible);
                    return bytesPossible;
                }
                else
                {
                    return -1;
                }
            }

            set
            {
                // Writes are dropped while the control is hidden, so a later read still returns
                // -1.
                if (dataObjFileSize1.Visible)
                {
                    dataObjFileSize1.SetSize(value);
                }
            }
        }

        public string BannerTitle
        {
            get { return wizardBanner1.Title; }
            set { wizardBanner1.Title = value; }
        }

        public string BannerSubtitle
        {
            get { return wizardBanner1.Subtitle; }
            set { wizardBanner1.Subtitle = value; }
        }

        /// <summary>
        /// Gives the size control its two figures, then starts the chosen size at freeSpace.
        /// </summary>
        public void InitDatabaseSize(Int32 dataSize, Int32 freeSpace)
        {
            dataObjFileSize1.Init(dataSize, freeSpace);
            dataObjFileSize1.SetSize(freeSpace);
        }

        /// <summary>
        /// After this call DatabaseSize always returns -1 and its setter does nothing.
        /// </summary>
        public void DisableDatabaseSize()
        {
            dataObjFileSize1.Visible = false;
        }


        private void ConvertDatabaseWizardStep3Conversion_setActive(object sender, CancelEventArgs e)
        {
            // Finish is not offered on this page.
            setWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }
    }
}
