/*
 * Draws an etched horizontal rule made of a one-pixel dark line followed by a one-pixel light
 * line. The pair is placed along the top or bottom edge of the control, depending on Edge.
 * Changing either colour or the edge repaints at once, and so does resizing, because the line
 * length and the bottom position depend on the control's size. The control cannot take focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Jednoduchý grafický prek.
    /// </summary>
    public class HorizontalRule : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Defaults are the system shadow and highlight colours, which give the usual sunken 3D
        /// separator look.
        /// </summary>
        private Color _darkColor = SystemColors.ControlDark;
        private Color _lightColor = SystemColors.ControlLightLight;
        private RuleEdge _edge;


        /// <summary>
        /// Konstruktor
        /// </summary>
        public HorizontalRule()
        {
            InitializeComponent();
            // Clearing Selectable keeps the rule out of focus handling, so tabbing and clicking do
            // not stop on it.
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Uklid komponenty
        /// </summary>
        /// <param name="disposing"></param>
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
            // HorizontalRule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HorizontalRule";
            this.Size = new System.Drawing.Size(150, 8);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Barva tmavé èáry
        /// </summary>
        [Category("Appearance")]
        public Color DarkColor
        {
            get { return _darkColor; }
            set
            {
                _darkColor = value;
                // Refresh repaints synchronously, so a colour change set from code or the designer
                // shows immediately.
                Refresh();
            }
        }

        /// <summary>
        /// Barva svìtlé èáry
        /// </summary>
        [Category("Appearance")]
        public Color LightColor
        {
            get { return _lightColor; }
            set
            {
                _lightColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// Umístìní hrany (nahoøe nebo dole)
        /// </summary>
        [Category("Appearance")]
        public RuleEdge Edge
        {
            get { return _edge; }
            set
            {
                _edge = value;
                Refresh();
            }
        }

        /// <summary>
        /// Vykreslení èar
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Brushes and pens are created on every paint and disposed at the end of the method.
            Brush lightBrush = new SolidBrush(_lightColor);
            Brush darkBrush = new SolidBrush(_darkColor);

            Pen lightPen = new Pen(lightBrush, 1);
            Pen darkPen = new Pen(darkBrush, 1);

            // For Top, the dark line is at y=0 and the light line at y=1, spanning the full width.
            // Any Edge value other than Top or Bottom paints nothing.
            if (Edge == RuleEdge.Top)
            {
                e.Graphics.DrawLine(darkPen,
                    0, 0, Width, 0);
                e.Graphics.DrawLine(lightPen,
                    0, 1, Width, 1);
            }
            else if (Edge == RuleEdge.Bottom)
            {
                // For Bottom, the lines sit at Height-2 and Height-1; with the default height of 8
                // that is rows 6 and 7.
                e.Graphics.DrawLine(darkPen,
                    0, Height - 2, Width, Height - 2);
                e.Graphics.DrawLine(lightPen,
                    0, Height - 1, Width, Height - 1);
            }
            darkPen.Dispose();
            lightPen.Dispose();
            darkBrush.Dispose();
            lightBrush.Dispose();
        }

        /// <summary>
        /// Pøekreslení pøi zmìnì velikosti
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Repainting on resize is needed because the Bottom lines move with Height and every
            // line's length follows Width, so stale lines would otherwise remain.
            Refresh();
        }
    } /* endClass:HorizontalRule */
}
