/*
 * Describes key slots on a card by modulus size and occupancy. KeySlots keeps the slot array and
 * groups it into per-size counts of total, used and free slots.
 */
using System.Collections.Generic;

namespace cz.ralnoria.telvator.pkcs11
{
    public struct KeySlot
    {
        public readonly uint ModulusBitSize;

        public readonly bool Occupied;
        
        public KeySlot(uint ModulusBitSize, bool Occupied)
        {
            this.ModulusBitSize = ModulusBitSize;
            this.Occupied = Occupied;
        }
    }

    public class KeySizeStat
    {
        internal int free;
        internal int used;
        internal int total;

        public int Total { get { return total; } }
        public int Used { get { return used; } }
        public int Free { get { return free; } }
    }

    public struct KeySlots
    {

        private KeySlot[] slots;

        // klice o modulu daneho bitoveho poctu na karte
        public readonly Dictionary<uint, KeySizeStat> DifferentSizes;

        public KeySlot this[int i]
        {
            get { return slots[i]; }
        }

        /// <summary>
        /// Builds the statistics in one pass: a new size gets a fresh KeySizeStat, which is then
        /// stored or replaced under its key. For slots of 2048 used, 2048 free and 1024 free, 2048
        /// gets total 2, used 1 and free 1, while 1024 gets total 1 and free 1.
        /// </summary>
        public KeySlots(KeySlot[] slots)
        {
            this.slots = slots;

            DifferentSizes = new Dictionary<uint, KeySizeStat>();

            foreach (KeySlot s in slots)
            {
                KeySizeStat stat = null;
                if (!DifferentSizes.ContainsKey(s.ModulusBitSize))
                    stat = new KeySizeStat();
                else
                    stat = DifferentSizes[s.ModulusBitSize];
                stat.total++;
                if (s.Occupied)
                    stat.used++;
                else
                    stat.free++;
                DifferentSizes[s.ModulusBitSize] = stat;
            }
        }
    }

}
