/*
 * Tab control that paints its tabs itself with its own back and fore colors when visual styles are
 * unavailable. The constructor switches to owner drawing only in that case. Each DrawItem event
 * then creates brushes, covers the strips around the tab with the back color and draws the tab
 * title centered, in bold for the selected tab.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using cz.ralnoria.telvator.utils.gui.commonres;

namespace cz.ralnoria.telvator.utils.gui
{
  public class TabControlWithColor : TabControl
    {
      private Color backColor = SystemColors.Control;
      private Color foreColor = SystemColors.ControlText;
      private StringFormat strFormat;

      [Category("Appearance"), Browsable(true)]
      public override Color BackColor
      {
        // Both colors are kept only in these fields and used only by the owner-draw path, so with
        // visual styles they change nothing here.
        get { return backColor; }
        set { backColor = value; }
      }

      [Category("Appearance"), Browsable(true)]
      public override Color ForeColor
      {
        get { return foreColor; }
        set { foreColor = value; }
      }

      public TabControlWithColor()
      {
        strFormat = new StringFormat();
        strFormat.Alignment = StringAlignment.Center;

        if (!System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
        {
          DrawMode = TabDrawMode.OwnerDrawFixed;
          DrawItem += new DrawItemEventHandler(TabControlWithColor_DrawItem);
        }
      }

      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          strFormat.Dispose();
        }
        base.Dispose(disposing);
      }

      private void PaintTabText(DrawItemEventArgs e, Brush foreBrush)
      {
        TabPage tabPage = TabPages[e.Index];
        Font font;

        if (e.Index == SelectedIndex)
        {
          // Only this bold font is created here, so only it is disposed below; e.Font belongs to
          // the event.
          font = new Font(e.Font, FontStyle.Bold);
        }
        else
        {
          font = e.Font;
        }

        Rectangle rect = e.Bounds;
        // Example: bounds (10,2,60,20) become (10,5,60,17), moving the text down 3 pixels.
        rect = new Rectangle(rect.X, rect.Y + 3, rect.Width, rect.Height - 3);
        e.Graphics.DrawString(tabPage.Text, font, foreBrush, rect, strFormat);

        if (e.Index == SelectedIndex)
        {
          font.Dispose();
        }
      }

      // We need to redraw the line that leads to the previous tab.
      // The line drawn cause 4 pixels overlapping to the left and we need to cover it.
      // Also when drawing the first tab, its vertical line should not be drawn.
      private void RedrawLineLeftToATab(DrawItemEventArgs e, Brush backBrush)
      {
        int aRight, aLeft, left, top, bottom;
        aRight = e.Bounds.Right;
        aLeft = e.Bounds.Left;
        // The strip ends 2 pixels left of the tab; e.g. Left 62 gives aRight 60 and a 1-pixel
        // strip at x 59.
        aRight = aLeft - 2;
        left = aRight - 1;

        if (e.Index == 0)
        {
          // For the first tab the strip is 2 pixels wide, e.g. Left 2 gives the rectangle from x
          // -2 to 0.
          left--;
        }

        // The strip runs 2 pixels below the tab's bottom.
        bottom = e.Bounds.Bottom + 2;
        top = e.Bounds.Top;
        e.Graphics.FillRectangle(backBrush, new Rectangle(left, top, aRight - left, bottom - top));
      }

      private void DrawItemNoVisualStyle(DrawItemEventArgs e, Brush backBrush, Brush foreBrush)
      {
        Rectangle r;
        RectangleF rest;

        // Tabs not touching the top get the strip above them, from y 0 down to their Top, filled
        // with the back color.
        if (e.Bounds.Top > 0)
        {
          r = e.Bounds;
          r.Height = r.Y;
          r.Y = 0;

          // Unless the previous tab is selected, the strip is widened 4 pixels to the left to
          // cover the overlap.
          if (SelectedIndex != e.Index - 1)
          {
            r.X = r.X - 4;
            r.Width = r.Width + 4;

            if (e.Index == 0)
            {
              RedrawLineLeftToATab(e, backBrush);
            }
          }

          e.Graphics.FillRectangle(backBrush, r);
        }

        // Only the last tab fills the rest of the header to the right; e.g. rect X 120, W 60, Y 2,
        // H 20 in a 300-wide control fills (180,-3,120,25).
        if (e.Index == TabPages.Count - 1)
        {
          r = GetTabRect(TabPages.Count - 1);
          rest = new RectangleF(r.X + r.Width, r.Y - 5, Width - (r.X + r.Width), r.Height + 5);
          e.Graphics.FillRectangle(backBrush, rest);
        }

        PaintTabText(e, foreBrush);
        e.DrawFocusRectangle();
      }

      private void DrawItemNoVisualStyle(DrawItemEventArgs e)
      {
        // New brushes are made on every paint so that color changes take effect, and they are
        // disposed right after.
        Brush backBrush = new SolidBrush(backColor);
        Brush foreBrush = new SolidBrush(foreColor);

        DrawItemNoVisualStyle(e, backBrush, foreBrush);

        backBrush.Dispose();
        foreBrush.Dispose();
      }

      private void TabControlWithColor_DrawItem(object sender, DrawItemEventArgs e)
      {
        TabPage myTabPage = TabPages[e.Index];

        // The check repeats the constructor's condition.
        if (!System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
        {
          DrawItemNoVisualStyle(e);
        }
      }
    }
}
