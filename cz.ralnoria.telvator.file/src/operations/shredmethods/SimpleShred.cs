/*
 * Overwrites with a single pass of random bytes: the first fill and every later update both draw
 * fresh bytes from the inherited rng, so step is ignored and no pattern repeats.
 */
using cz.ralnoria.telvator.file.Properties;

namespace cz.ralnoria.telvator.file.operations.shredmethods
{
    /// <summary>
    /// One pass of random data.
    /// </summary>
    class SimpleShred : ShredMethod
    {
        public override string Name
        {
            get { return Resources.shredMethodSimple; }
        }

        public override int NumberOfPasses
        {
            get { return 1; }
        }

        public override void FillShredPatternBuffer(byte[] buffer, int step)
        {
            rng.GetBytes(buffer);
        }

        public override void UpdateShredPatternBuffer(byte[] buffer, int step)
        {
            rng.GetBytes(buffer);
        }
    }
}
