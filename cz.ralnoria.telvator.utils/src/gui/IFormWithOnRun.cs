/*
 * Declares a boolean-returning hook for before a run and a void hook for after it.
 */
namespace cz.ralnoria.telvator.utils.gui
{
    public interface IFormWithOnRun
    {
        bool OnBeforeRun();
        void OnAfterRun();
    }
}
