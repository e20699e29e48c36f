/*
 * Declares callbacks reporting a reader's new card state, or an exception instead.
 */
using System;
using CTLLayer;

namespace cz.ralnoria.telvator.utils
{
	public delegate void CardStatusChangedErrorHandler(Exception exception);
	public delegate void CardStatusChangedHandler(string readerName, CardState cardState);
}
