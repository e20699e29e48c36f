/*
 * Draws a wizard page header by itself. Each property setter stores its value and calls
 * Invalidate, so the next OnPaint lays out the parts again: an optional image at the right, scaled
 * to imageWidth, then the word-wrapped title and an indented subtitle in the space left over, and
 * an etched line along the bottom.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Header band of a wizard page: the title in TitleFont, the subtitle below it in the
    /// control's font, and an image at the right, imageWidth wide. An edge closes it at the bottom.
    /// </summary>
    public class WizardBanner : UserControl
    {
        private string title = "";
        private string subtitle = "";
        private Font titleFont;
        private Image img;
        private int imgWidth;

        public WizardBanner()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            // The default title font is a bold copy of the control's font at construction time, so
            // later changes to Font do not reach it.
            titleFont = new Font(Font, FontStyle.Bold);
        }

        [Category("Appearance"), Localizable(true)]
        public string Title
        {
            get { return title; }
            set { title = value; Invalidate(); }
        }

        [Category("Appearance"), Localizable(true)]
        public string Subtitle
        {
            get { return subtitle; }
            set { subtitle = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; Invalidate(); }
        }

        [Category("Appearance"), Localizable(true)]
        public Image image
        {
            get { return img; }
            set { img = value; Invalidate(); }
        }

        [Category("Appearance")]
        public int imageWidth
        {
            get { return imgWidth; }
            set { imgWidth = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int right = ClientSize.Width - 10;
            if (img != null && imgWidth > 0)
            {
                // The height keeps the image's aspect ratio, and the image is centred vertically.
                // For example, a 64×48 image with imageWidth 32 is drawn 48*32/64 = 24 pixels
                // high. A zero-width image gets height 0 instead of causing a division by zero.
                int height = img.Width > 0 ? img.Height * imgWidth / img.Width : 0;
                right -= imgWidth;
                e.Graphics.DrawImage(img, right, (ClientSize.Height - height) / 2, imgWidth, height);
                right -= 10;
            }
            // The title is measured first, wrapped to the width between the 15-pixel left margin
            // and right. The subtitle can then start 5 pixels below it, indented to x 30.
            Size titleSize = TextRenderer.MeasureText(e.Graphics, title, titleFont, new Size(right - 15, 0), TextFormatFlags.WordBreak);
            TextRenderer.DrawText(e.Graphics, title, titleFont, new Rectangle(15, 10, right - 15, titleSize.Height), ForeColor, TextFormatFlags.WordBreak);
            TextRenderer.DrawText(e.Graphics, subtitle, Font, new Rectangle(30, 15 + titleSize.Height, right - 30, ClientSize.Height - 17 - titleSize.Height), ForeColor, TextFormatFlags.WordBreak);
            ControlPaint.DrawBorder3D(e.Graphics, 0, ClientSize.Height - 2, ClientSize.Width, 2, Border3DStyle.Etched, Border3DSide.Top);
        }
    }
}
