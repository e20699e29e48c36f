using System.Windows.Forms;
using System.Drawing;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Draws one top-level menu entry for a Slot, showing a state icon and the slot name, with four
    /// sub-entries beneath it. The constructor creates the PKI, DATA, MEMORY and PINPUK sub-nodes
    /// hidden. ShowSubnodes and HideNodes change which of them are visible and then ask the owning
    /// menu to re-arrange its nodes. Setting State invalidates the node, and the next paint fetches
    /// the icon for that state.
    /// </summary>
    class ReaderNode : ReaderMenuNode
    {
        private ReaderNodeState state;

        /// <summary>
        /// The icon is cached together with the state it was fetched for, so a repaint reuses it
        /// until State changes.
        /// </summary>
        private ReaderNodeState _state_cached;
        private Image _icon_cached;
        public readonly ReaderSubNode[] SubNodes;

        Slot slot;
        public override Slot Slot
        {
            get
            {
                return slot;
            }
            set
            {
                // Setting the slot also renames the node to the new slot's name, so sub-nodes that
                // forward their Slot setter here rename this node too.
                slot = value;
                this.Text = slot.Name;
                Update();
            }
        }

        public override ReaderMenuItem MenuItemType
        {
            get
            {
                return ReaderMenuItem.GENERAL;
            }
        }

        public ReaderNode(ReaderMenu menu, Slot slot)
            : base(menu)
        {
            this.slot = slot;
            Text = slot.Name;
            state = ReaderNodeState.NO_CARD;
            _state_cached = state;

            //submenu
            ReaderSubNode nPKI = new ReaderSubNode(this, Properties.Resources.menuRdrPki, ReaderMenuItem.PKI);
            ReaderSubNode nDATA = new ReaderSubNode(this, Properties.Resources.menuRdrData, ReaderMenuItem.DATA);
            ReaderSubNode nMEMORY = new ReaderSubNode(this, Properties.Resources.menuRdrMemory, ReaderMenuItem.MEMORY);
            ReaderSubNode nPINPUK = new ReaderSubNode(this, Properties.Resources.menuRdrPinPuk, ReaderMenuItem.PINPUK);

            SubNodes = new ReaderSubNode[] { nPKI, nDATA, nMEMORY, nPINPUK };
            foreach (ReaderSubNode n in SubNodes)
            {
                n.Visible = false;
            }
            Width = menu.ClientRectangle.Width;
            Height = 55;
        }

        protected override void PaintNodeContent(PaintEventArgs e)
        {
            Image icon;

            // A new icon is requested when none is cached or the state differs. If
            // GetReaderStateImage returns null, nothing is cached and the icon is requested again
            // on every paint.
            if (_icon_cached != null && _state_cached == this.state)
                icon = _icon_cached;
            else
                icon = _icon_cached = Menu.GetReaderStateImage(state);

            _state_cached = this.state;

            if (icon != null)
                e.Graphics.DrawImage(icon, 0, TopPadding + 3);

            // The text box starts 45 px from the left, clear of the icon, and 15 px down. The icon
            // itself is drawn at y = 18.
            Rectangle rc = ClientRectangle;
            int ldelta = 45;

            rc.Y += TopPadding;
            rc.X += ldelta;
            rc.Width -= ldelta;
            rc.Height -= TopPadding;

            e.Graphics.DrawString(Text, Menu.Font, Brushes.Black, rc, this.itemFmt);
        }

        public void ShowSubnodes(ReaderMenuItem items)
        {
            foreach (ReaderSubNode n in this.SubNodes)
            {
                // A sub-node is shown only when every bit of its type is set in items. For
                // example, PKI | DATA shows those two sub-nodes and hides MEMORY and PINPUK.
                n.Visible = ((items & n.MenuItemType) == n.MenuItemType);
            }
            Menu.ArrangeNodes();
        }

        public void HideNodes()
        {
            foreach (ReaderSubNode n in this.SubNodes)
            {
                n.Visible = false;
            }
            Menu.ArrangeNodes();
        }

        protected override int TopPadding
        {
            get
            {
                return 15;
            }
        }

        public ReaderNodeState State
        {
            get { return state; }
            set { state = value; this.Invalidate(); }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // This matches Ctrl+C only, with Alt and Shift up. Handled is set before the base
            // call, and the node's text is copied.
            if (e.Alt == false && e.Shift == false && e.Control == true && e.KeyCode == Keys.C)
            {
                e.Handled = true;
                Clipboard.SetText(Text);
            }

            base.OnKeyUp(e);
        }
    }
}
