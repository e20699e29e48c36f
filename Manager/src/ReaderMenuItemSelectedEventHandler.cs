/*
 * Event handler signature that passes a sender and ReaderMenuItemSelectedEventArgs.
 */
namespace cz.ralnoria.telvator.manager
{
    public delegate void ReaderMenuItemSelectedEventHandler(object sender, ReaderMenuItemSelectedEventArgs e);
}
