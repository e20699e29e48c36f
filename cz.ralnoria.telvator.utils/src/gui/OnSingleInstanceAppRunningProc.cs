/*
 * Declares a callback with no parameters and no return value.
 */
namespace cz.ralnoria.telvator.utils.gui
{
    public delegate void OnSingleInstanceAppRunningProc();
}
