/*
 * A form that shows a document in a read-only rich text box. Setting DocumentPath loads a file
 * ending in .rtf as rich text and any other file as plain text. If EscapeClosesWindow is true,
 * which the constructor sets, Escape closes the form. Clicked links go to Process.Start.
 */
using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Rich text format reader. Displays RTF text in new window.
    /// </summary>
    public partial class RtfView : Form
    {

        private string docPath;

        public RtfView()
        {
            InitializeComponent();
            this.EscapeClosesWindow = true;
        }

        /// <summary>
        /// The reader splits the text into lines and this joins them again with "\n". Every line
        /// reassigns the whole Text.
        /// </summary>
        private void LoadUtfText(string path)
        {
            this.rtfBox.Clear();
            using (System.IO.StreamReader sr = System.IO.File.OpenText(path))
            {
                String input;
                while ((input = sr.ReadLine()) != null)
                {
                    this.rtfBox.Text = this.rtfBox.Text + input + "\n";
                }
            }
        }

        public string DocumentPath {
            get
            {
                return docPath;
            }
            set
            {
                // Cleared first, so if loading throws, DocumentPath returns null, not the previous
                // path.
                docPath = null;

                // ToLower makes the check ignore case, so ".RTF" also loads as rich text.
                if (System.IO.Path.GetExtension(value).ToLower() != ".rtf")
                {
                    LoadUtfText(value);
                } 
                else
                {
                    rtfBox.LoadFile(value);
                }
                docPath = value;                
            }
        }

        public bool EscapeClosesWindow
        {
            get;
            set;
        }

        private void closeToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }

        private void RtfView_KeyUp(object sender, KeyEventArgs e)
        {
            if (EscapeClosesWindow && (e.KeyCode == Keys.Escape))
            {
                this.Close();
            }
        }

        /// <summary>
        /// This repeats the form's Escape check for keys released in the rich text box.
        /// </summary>
        private void rtfBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (EscapeClosesWindow && (e.KeyCode == Keys.Escape))
            {
                this.Close();
            }
        }

        private void rtfBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }
    }
}
