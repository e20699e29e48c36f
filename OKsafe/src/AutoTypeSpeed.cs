/*
 * Defines three auto-typing speed levels, numbered from SLOW (0) to FAST (2).
 */
using cz.ralnoria.util.Localization;

namespace cz.ralnoria.telvator.safe
{
	public enum AutoTypeSpeed
    {
        SLOW = 0,
        NORMAL = 1,
        FAST = 2
    };
}
