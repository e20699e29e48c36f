/*
 * Names one of two edges, Top or Bottom.
 */
namespace cz.ralnoria.telvator.utils.gui
{
    public enum RuleEdge
    {
        Top,
        Bottom
    }
}
