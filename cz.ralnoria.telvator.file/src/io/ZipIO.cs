/*
 * Provides thread-safe cancellation and the CRC-32 and DOS date/time helpers used by ZIP readers
 * and writers. CancellableIO keeps a locked flag: another thread calls CancelOperation, and work
 * loops call CheckCancel, which throws ZipOperationCancelled. ZipIO adds the table-driven checksum
 * and packs and unpacks the 16-bit date and time fields.
 */
using System;
using System.Linq;

namespace cz.ralnoria.telvator.file.io
{
    public class CancellableIO
    {
        /// <summary>
        /// The lock makes the flag set from a cancelling thread visible to the worker thread.
        /// </summary>
        private object SyncLock = new object();
        private bool cancelRequested = false;

        protected bool CancelRequested
        {
            get
            {
                lock (SyncLock) return cancelRequested;
            }
            private set { lock (SyncLock) cancelRequested = value; }
        }

        public void CancelOperation()
        {
            this.CancelRequested = true;
        }

        protected void CheckCancel()
        {
            if (CancelRequested) throw new ZipOperationCancelled();
        }
    }

    public abstract class ZipIO : CancellableIO
    {
        /// <summary>
        /// Entry n is n shifted right eight times, XORed with the polynomial whenever the low bit
        /// is set.
        /// </summary>
        private static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n =>
            Enumerable.Range(0, 8).Aggregate((uint)n, (c, k) => (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1)).ToArray();

        /// <summary>
        /// CRC-32 of the ZIP format (reflected polynomial 0xEDB88320), continued from crc over the
        /// given bytes; the CRC of no data is 0.
        /// </summary>
        protected static uint UpdateCrc32(uint crc, byte[] buffer, int offset, int count)
        {
            // Inverting on entry and exit lets calls chain: feeding "12345" and then "6789" from
            // crc 0 gives the well-known check value 0xCBF43926 of "123456789".
            crc = ~crc;
            for (int i = offset; i < offset + count; i++)
                crc = crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }

        /// <summary>
        /// The date packs year-1980 into bits 9-15, month into 5-8 and day into 0-4, so month 3 and
        /// day 15 contribute (3&lt;&lt;5)|15 = 111. Time 14:30:45 packs to
        /// (14&lt;&lt;11)|(30&lt;&lt;5)|22 = 29654. Only years 1980-2107 fit the seven year bits.
        /// </summary>
        protected void DateTimeToZipDateTime(DateTime dt, out UInt16 date, out UInt16 time)
        {
            byte day = (byte)dt.Day;
            byte month = (byte)dt.Month;
            UInt16 year = (UInt16)(dt.Year - 1980);
            byte hour = (byte)dt.Hour;
            byte minute = (byte)dt.Minute;
            byte second = (byte)(dt.Second / 2);

            date = (UInt16)((year << 9) | (month << 5) | day);
            time = (UInt16)((hour << 11) | (minute << 5) | second);
        }

        /// <summary>
        /// The inverse unpacking restores odd seconds one lower, so 14:30:45 comes back as
        /// 14:30:44. A zero month or day makes the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected DateTime ZipDateTimeToDateTime(UInt16 date, UInt16 time)
        {
            return new DateTime(
                (date >> 9) + 1980,
                (date >> 5) & 0b1111,
                date & 0b11111,
                (time >> 11) & 0b11111,
                (time >> 5) & 0b111111,
                (time & 0b11111) * 2);
        }
    }
}
