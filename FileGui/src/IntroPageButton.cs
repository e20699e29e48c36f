/*
 * A user control drawn as a clickable-looking tile, with a 64x64 image on the left and a
 * single-line caption to its right. Mouse enter and leave set a border flag and switch the
 * background between the control colour and the colour saved at construction. OnPaint reads that
 * flag to draw the border and shifts the image and text down one pixel while it shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace cz.ralnoria.telvator.@file {
	public class IntroPageButton : UserControl
	{
		Color oriBackColor;
		StringFormat strFormat;
		bool showBorder;
		
		public IntroPageButton()
		{
			this.BackColor = oriBackColor = SystemColors.Window;
			this.Size = new Size(348, 70);
			this.MouseLeave += new EventHandler(IntroPageButton_MouseLeave);
			this.MouseEnter += new EventHandler(IntroPageButton_MouseEnter);
			oriBackColor = this.BackColor;
			strFormat = new StringFormat();
			strFormat.LineAlignment = StringAlignment.Center;
			strFormat.Alignment = StringAlignment.Near;
			// The caption stays on one line and is cut with an ellipsis when it does not fit.
			strFormat.FormatFlags |= StringFormatFlags.NoWrap;
			strFormat.Trimming = StringTrimming.EllipsisCharacter;
			showBorder = false;
		}
		
		void IntroPageButton_MouseEnter(object sender, EventArgs e)
		{
			showBorder = true;
			this.BackColor = SystemColors.Control;
		}
		
		void IntroPageButton_MouseLeave(object sender, EventArgs e)
		{
			showBorder = false;
			this.BackColor = oriBackColor;
		}
		
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(""), Localizable(true)]
		public override string Text {
			get;
			set;
		}
		
		[Localizable(true)]
		public Image Image {
			get;
			set;
		}
		
		protected override void OnPaint(PaintEventArgs e) {
			int yOffset = 0;
			if (showBorder) {
				// Width and height are reduced by one because a one-pixel pen draws the
				// rectangle's far edges just outside the given size.
				e.Graphics.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
				yOffset ++;
			}
			if (Image != null) {
				e.Graphics.DrawImage(Image, 3, yOffset + 3, 64, 64);
			}
			using (Brush foreBrush = new SolidBrush(this.ForeColor)) {
				e.Graphics.DrawString(Text, this.Font, foreBrush, new Rectangle(83, 3 + yOffset, 272, 64), strFormat);
			}
		}
	}
	
}
