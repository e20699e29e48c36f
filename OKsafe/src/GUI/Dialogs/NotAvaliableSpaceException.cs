/*
 * Exception that carries the required size and the available size so a caller can report the
 * shortfall; it sets no message text.
 */
using System;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    class NotAvaliableSpaceException : Exception
    {
        public NotAvaliableSpaceException(int requiredSize, int avaliableSize)
        {
            RequiredSize = requiredSize;
            AvaliableSize = avaliableSize;
        }

        public int RequiredSize { get; private set; }
        public int AvaliableSize { get; private set; }
    }
}
