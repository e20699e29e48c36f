using System.Drawing;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Paticka informacni stranky: oddelovaci cara a nazev aplikace s jeji verzi a copyrightem.
    /// </summary>
    public class ManagerInfoFooter : UserControl
    {
        public ManagerInfoFooter()
        {
            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.ForeColor = SystemColors.GrayText;
            text.TextAlign = ContentAlignment.MiddleCenter;
            text.Text = TelvaTorApplication.AppTitle + " " + Application.ProductVersion + "\n" + CopyrightText;
            HorizontalRule rule = new HorizontalRule();
            rule.Dock = DockStyle.Top;
            Controls.Add(text);
            Controls.Add(rule);
        }

        private static string CopyrightText
        {
            get
            {
                object[] cr = typeof(ManagerInfoFooter).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
                return cr.Length > 0 ? ((System.Reflection.AssemblyCopyrightAttribute)cr[0]).Copyright : "";
            }
        }
    }
}
