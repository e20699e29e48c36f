using cz.ralnoria.telvator.file.Properties;
using System.Collections.Generic;

namespace cz.ralnoria.telvator.file.operations.shredmethods
{
    /// <summary>
    /// The Gutmann Method (35 passes).
    /// </summary>
    internal class Gutmann : ShredMethod
    {
        public override string Name => Resources.shredMethodGutmann;
        public override int NumberOfPasses => 35;
        /// <summary>
        /// Passes run in shuffled order, so FillShredPatternBuffer must work from the step number
        /// alone and not from the order of calls.
        /// </summary>
        public override bool RandomizePasses => true;

        /// <summary>
        /// The constant steps of this shred method (5-9; 10-25; 26-31).
        /// </summary>
        private static readonly Dictionary<int, byte[]> constantSteps = new Dictionary<int, byte[]>
        {
            { 5, new byte[]{ 0x55 } },
            { 6, new byte[]{ 0xAA } },
            { 7, new byte[]{ 0x92, 0x49, 0x24 } },
            { 8, new byte[]{ 0x49, 0x24, 0x92 } },
            { 9, new byte[]{ 0x24, 0x92, 0x49 } },
            { 10, new byte[]{ 0 } },
            { 11, new byte[]{ 0x11 } },
            { 12, new byte[]{ 0x22 } },
            { 13, new byte[]{ 0x33 } },
            { 14, new byte[]{ 0x44 } },
            { 15, new byte[]{ 0x55 } },
            { 16, new byte[]{ 0x66 } },
            { 17, new byte[]{ 0x77 } },
            { 18, new byte[]{ 0x88 } },
            { 19, new byte[]{ 0x99 } },
            { 20, new byte[]{ 0xAA } },
            { 21, new byte[]{ 0xBB } },
            { 22, new byte[]{ 0xCC } },
            { 23, new byte[]{ 0xDD } },
            { 24, new byte[]{ 0xEE } },
            { 25, new byte[]{ 0xFF } },
            { 26, new byte[]{ 0x92, 0x49, 0x24 } },
            { 27, new byte[]{ 0x49, 0x24, 0x92 } },
            { 28, new byte[]{ 0x24, 0x92, 0x49 } },
            { 29, new byte[]{ 0x6D, 0xB6, 0xDB } },
            { 30, new byte[]{ 0xB6, 0xDB, 0x6D } },
            { 31, new byte[]{ 0xDB, 0x6D, 0xB6 } }
        };

        /// <summary>
        /// Fill the shred pattern buffers either through the constant method or random method depending on the step (0-34).
        /// Random (0-4); constants (5-9; 10-25; 26-31); random (32-34).
        /// </summary>
        /// <param name="buffer">The buffer containing the shredding pattern to be [over]written.</param>
        /// <param name="step">The step of shredding.</param>
        public override void FillShredPatternBuffer(byte[] buffer, int step)
        {
            // Steps 0-4 and 32-34 are random. Each step number keeps its own pattern, so the order
            // still holds when RandomizePasses shuffles the passes.
            if (step < 5 || step > 31)
            {
                // Random
                rng.GetBytes(buffer);
                // Return here so the random bytes are not overwritten by a constant pattern.
                return;
            }
            // Any step in 5-31 has a table entry, so this lookup cannot miss. A step outside 0-34
            // never gets here because the range check above sends it to the random branch.
            FillBufferWithConst(buffer, constantSteps[step]);
        }
        /// <summary>
        /// Update the shred pattern buffers with random bytes or keep them constant depending on the step (0-34).
        /// Random (0-4); fixed (5-31); random (32-34).
        /// </summary>
        /// <param name="buffer">The buffer containing the shredding pattern to be [over]written.</param>
        /// <param name="step">The step of shredding.</param>
        public override void UpdateShredPatternBuffer(byte[] buffer, int step)
        {
            // Constant passes (5-31) leave the buffer as filled, so only random passes draw fresh
            // bytes between writes; without this a random pass would rewrite the same bytes every
            // time.
            if (step < 5 || step > 31) rng.GetBytes(buffer);
        }
    }
}
