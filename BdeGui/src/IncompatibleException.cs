/*
 * Signals a WMI result or output of missing or unexpected type.
 */
using System;

namespace cz.ralnoria.telvator
{
    [Serializable]
    class IncompatibleException : ApplicationException
    {
        public IncompatibleException()
        {
        }
    }
}
