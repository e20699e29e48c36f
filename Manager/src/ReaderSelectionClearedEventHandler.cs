/*
 * Event handler signature for a cleared reader selection, carrying only EventArgs.
 */
using System;

namespace cz.ralnoria.telvator.manager
{
    public delegate void ReaderSelectionClearedEventHandler(object sender, EventArgs e);
}
