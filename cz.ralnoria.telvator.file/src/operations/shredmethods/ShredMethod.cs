using System.Security.Cryptography;

namespace cz.ralnoria.telvator.file.operations.shredmethods
{
    /// <summary>
    /// Base of the shred methods: a method fills the buffer for each pass (step 1 to
    /// NumberOfPasses) and refreshes it between the chunks of one pass.
    /// </summary>
    public abstract class ShredMethod
    {
        /// <summary>
        /// Random generator given by Init.
        /// </summary>
        protected RandomNumberGenerator rng;

        /// <summary>
        /// The method every caller may use without a choice; element 0 of GetMethods.
        /// </summary>
        public static ShredMethod Simple { get; } = new SimpleShred();

        public abstract string Name { get; }

        public abstract int NumberOfPasses { get; }

        /// <summary>
        /// True when the passes run in shuffled order.
        /// </summary>
        public virtual bool RandomizePasses { get { return false; } }

        /// <summary>
        /// Must be called before the first pass.
        /// </summary>
        public virtual void Init(RandomNumberGenerator rng)
        {
            this.rng = rng;
        }

        public abstract void FillShredPatternBuffer(byte[] buffer, int step);

        public abstract void UpdateShredPatternBuffer(byte[] buffer, int step);

        /// <summary>
        /// Repeats the pattern over the whole buffer.
        /// </summary>
        protected void FillBufferWithConst(byte[] buffer, byte[] pattern)
        {
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = pattern[i % pattern.Length];
        }

        public static ShredMethod[] GetMethods()
        {
            return new ShredMethod[] { Simple, new DoD_5220_22_M_E(), new DoD_5220_22_M_EcE(), new Gutmann() };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
