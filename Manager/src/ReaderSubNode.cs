using System;
using System.Windows.Forms;
using System.Drawing;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Draws a second-level menu entry under a ReaderNode for one of the four menu item types. It
    /// has no slot of its own: Slot reads and writes go to the parent node, so setting it changes
    /// the parent's slot and name. It paints only its text, indented 20 px with no top padding and
    /// no icon.
    /// </summary>
    class ReaderSubNode : ReaderMenuNode
    {
        ReaderMenuItem itemType;
        ReaderNode parentNode;
        
        public ReaderSubNode(ReaderNode parentNode, string text, ReaderMenuItem itemType)
            : base(parentNode.Menu)
        {
            this.Text = text;
            this.parentNode = parentNode;
            this.itemType = itemType;

            // All four accepted types give the same size: the menu's client width minus 40 px, and
            // 30 px high. Any other type throws ArgumentException. Because the width is taken once
            // from the menu here, it does not follow later changes to the menu's size.
            switch (itemType)
            {
                case ReaderMenuItem.PKI:
                    Width = parentNode.Menu.ClientRectangle.Width - 40;
                    Height = 30;
                    break;
                case ReaderMenuItem.DATA:
                    Width = parentNode.Menu.ClientRectangle.Width - 40;
                    Height = 30;
                    break;
                case ReaderMenuItem.MEMORY:
                    Width = parentNode.Menu.ClientRectangle.Width - 40;
                    Height = 30;
                    break;
                case ReaderMenuItem.PINPUK:
                    Width = parentNode.Menu.ClientRectangle.Width - 40;
                    Height = 30;
                    break;
                default:
                    throw new ArgumentException("itemType");
            }
        }

        public override Slot Slot
        {
            get
            {
                return parentNode.Slot;
            }
            set
            {
                // This assigns through the parent's setter, which also updates the parent's Text.
                parentNode.Slot = value;
            }
        }

        public override ReaderMenuItem MenuItemType
        {
            get
            {
                return itemType;
            }
        }

        protected override void PaintNodeContent(PaintEventArgs e)
        {
            Rectangle rc = ClientRectangle;
            int ldelta = 20;

            rc.Y += TopPadding;
            rc.X += ldelta;
            rc.Width -= ldelta;
            rc.Height -= TopPadding;
            e.Graphics.DrawString(Text, Menu.Font, Brushes.Black, rc, this.itemFmt);
        }

        protected override int TopPadding
        {
            get { return 0; }
        }
    }
}
