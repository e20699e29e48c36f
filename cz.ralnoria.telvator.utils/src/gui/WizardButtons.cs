using System;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Values are bit flags and may be combined, for example Back | Next.
    /// </summary>
    [Flags]
    public enum WizardButtons
    {
        None = 0,
        Back = 1,
        Next = 2,
        Finish = 4,
        FinishDisabled = 8,
        CancelDisabled = 16,
        /// <summary>
        /// Returns to the first page.
        /// </summary>
        Home = 32
    }
}
