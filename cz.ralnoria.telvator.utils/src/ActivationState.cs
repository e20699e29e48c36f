/*
 * Enumerates three activation states: activated, trial, and not activated or expired.
 */
namespace cz.ralnoria.telvator.utils
{
	public enum ActivationState
	{
		ACTIVATED = 0,
		TRIAL = 1,
		NOT_ACTIVATED_OR_EXPIRED = 2
	}
}
