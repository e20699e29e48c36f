/*
 * Declares a callback that takes one untyped state object and returns nothing.
 */
namespace cz.ralnoria.telvator.utils.card
{
    public delegate void CardOperationProc(object state);
}
