using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Seznam ctecek pod sebou, pod kazdou ctectou stranky jeji karty. Ohlasuje vyber radku a jeho
    /// zruseni (kliknuti mimo radky).
    /// </summary>
    public class ReaderMenu : Panel
    {
        private readonly List<ReaderNode> readers = new List<ReaderNode>();

        public event ReaderMenuItemSelectedEventHandler ItemSelected;
        public event ReaderSelectionClearedEventHandler SelectionCleared;

        public ReaderMenu()
        {
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        internal ReaderMenuNode SelectedNode { get; private set; }

        internal ReaderNode AddReader(Slot slot)
        {
            ReaderNode node = new ReaderNode(this, slot);
            readers.Add(node);
            Controls.Add(node);
            Controls.AddRange(node.SubNodes);
            ArrangeNodes();
            return node;
        }

        internal ReaderNode FindReader(Slot slot)
        {
            return readers.Find(n => n.Slot == slot);
        }

        internal Image GetReaderStateImage(ReaderNodeState state)
        {
            switch (state)
            {
                case ReaderNodeState.READING_CARD:
                    return Resources.rdrReadingCard;
                case ReaderNodeState.CARD_READY:
                    return Resources.rdrCardReady;
                case ReaderNodeState.CARD_UNKOWN:
                    return Resources.rdrCardUnknown;
                case ReaderNodeState.CARD_ERROR:
                    return Resources.rdrCardError;
                default:
                    return Resources.rdrNoCard;
            }
        }

        /// <summary>
        /// The visible rows in order, each reader followed by its pages.
        /// </summary>
        private List<ReaderMenuNode> VisibleNodes
        {
            get
            {
                List<ReaderMenuNode> nodes = new List<ReaderMenuNode>();
                foreach (ReaderNode reader in readers)
                {
                    nodes.Add(reader);
                    foreach (ReaderSubNode sub in reader.SubNodes)
                        if (sub.InMenu)
                            nodes.Add(sub);
                }
                return nodes;
            }
        }

        /// <summary>
        /// Stacks the visible rows from the top, the pages indented under their reader, and
        /// clears the selection when it was a row that is hidden now.
        /// </summary>
        public void ArrangeNodes()
        {
            int top = AutoScrollPosition.Y;
            foreach (ReaderMenuNode node in VisibleNodes)
            {
                int indent = node is ReaderSubNode ? 40 : 0;
                node.SetBounds(indent, top, ClientRectangle.Width - indent, node.Height);
                top += node.Height;
            }
            if (SelectedNode != null && !SelectedNode.InMenu)
                SelectNode(null);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            ArrangeNodes();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click below the rows takes the selection away.
            SelectNode(null);
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Selects a row (null: none) and reports it, also when it was selected already.
        /// </summary>
        internal void SelectNode(ReaderMenuNode node)
        {
            ReaderMenuNode old = SelectedNode;
            SelectedNode = node;
            if (old != null)
                old.Invalidate();
            if (node == null)
            {
                if (SelectionCleared != null)
                    SelectionCleared(this, EventArgs.Empty);
                return;
            }
            node.Invalidate();
            ScrollControlIntoView(node);
            if (ItemSelected != null)
                ItemSelected(this, new ReaderMenuItemSelectedEventArgs(node.Slot, node.MenuItemType));
        }

        internal void SelectNext(ReaderMenuNode node, bool down)
        {
            List<ReaderMenuNode> nodes = VisibleNodes;
            int i = nodes.IndexOf(node) + (down ? 1 : -1);
            if (i >= 0 && i < nodes.Count)
            {
                nodes[i].Focus();
                SelectNode(nodes[i]);
            }
        }
    }
}
