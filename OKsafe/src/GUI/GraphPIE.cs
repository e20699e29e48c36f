/*
 * An empty user control: only the designer setup runs, which gives it a name and font-based
 * scaling, and it has no drawing or data of its own.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI
{
    public class GraphPIE : UserControl
    {
        public GraphPIE()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GraphPIE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GraphPIE";
            this.ResumeLayout(false);
        }
    }
}
