/*
 * Counts the bytes that pass through a stream and reports running totals through events. The base
 * class seals Read and Write so that every transfer goes through DoRead or DoWrite, then updates
 * the matching count and raises its event with the new total. BasicCountingStream forwards all I/O
 * and stream properties to a wrapped stream. Only reads and writes change the counts. Seeking,
 * position changes and SetLength do not.
 */
using System.IO;

namespace cz.ralnoria.telvator.file.io
{
    public abstract class CountingStream : Stream
    {
        public delegate void CountChangedEventHandler(object sender, int count);

        public int WriteCount { get; private set; }
        public int ReadCount { get; private set; }

        public event CountChangedEventHandler WriteCountChanged;
        public event CountChangedEventHandler ReadCountChanged;

        protected abstract void DoWrite(byte[] buffer, int offset, int count);
        protected abstract int DoRead(byte[] buffer, int offset, int count);

        protected CountingStream()
        {
            WriteCount = ReadCount = 0;
        }

        /// <summary>
        /// Both events fire with 0, so listeners can reset their display.
        /// </summary>
        public void ResetCount()
        {
            WriteCount = ReadCount = 0;
            if (WriteCountChanged != null) WriteCountChanged.Invoke(this, WriteCount);
            if (ReadCountChanged != null) ReadCountChanged.Invoke(this, ReadCount);
        }

        public sealed override void Write(byte[] buffer, int offset, int count)
        {
            DoWrite(buffer, offset, count);
            // The requested count is added only after DoWrite returns. A write that throws leaves
            // WriteCount unchanged.
            WriteCount += count;
            if (WriteCountChanged != null) WriteCountChanged.Invoke(this, WriteCount);
        }

        public sealed override int Read(byte[] buffer, int offset, int count)
        {
            int bytesRead = DoRead(buffer, offset, count);
            // The bytes actually returned are added, not the requested count. A read at end of
            // stream adds 0 but still raises the event.
            ReadCount += bytesRead;
            if (ReadCountChanged != null) ReadCountChanged.Invoke(this, ReadCount);
            return bytesRead;
        }
    }

    /// <summary>
    /// Decorator over another stream. Closing it closes the wrapped stream as well.
    /// </summary>
    public class BasicCountingStream : CountingStream
    {
        private Stream str;

        public BasicCountingStream(Stream str)
            : base()
        {
            this.str = str;
        }

        public Stream UnderlyingStream { get { return str; } }

        protected override void DoWrite(byte[] buffer, int offset, int count)
        {
            str.Write(buffer, offset, count);
        }

        protected override int DoRead(byte[] buffer, int offset, int count)
        {
            return str.Read(buffer, offset, count);
        }

        public override bool CanRead { get { return str.CanRead; } }

        public override bool CanSeek { get { return str.CanSeek; } }

        public override bool CanWrite { get { return str.CanWrite; } }

        public override void Flush()
        {
            str.Flush();
        }

        public override long Length { get { return str.Length; } }

        public override long Position { get { return str.Position; } set { str.Position = value; } }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return str.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            str.SetLength(value);
        }

        public override void Close()
        {
            str.Close();
        }


    }
}
