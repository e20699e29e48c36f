using System;
using System.Collections.Generic;
using System.IO;
using cz.ralnoria.telvator.file.io.headers;
using cz.ralnoria.telvator.file.operations;
using Org.BouncyCastle.Utilities.Zlib;

namespace cz.ralnoria.telvator.file.io
{
    /// <summary>
    /// Extracts a ZIP archive read from its start, entry by entry, up to the central directory.
    /// The sizes of an entry may follow its data (FLAGS_SIZE_UNKNOWN), so the inflater works on
    /// the extractor's own input buffer, stops at the end of the deflate stream and leaves the
    /// data descriptor there to be read.
    /// </summary>
    public class ZipExtractor : ZipIO, IDisposable
    {
        public delegate void BeginExtractingFileProc(string fileName, bool readingOnly);

        /// <summary>
        /// Called before each entry; readingOnly is true for an entry that is read through and
        /// not written.
        /// </summary>
        public BeginExtractingFileProc OnBeginExtractingFile { get; set; }

        private InputBuffer input;
        private bool closeInput;

        /// <param name="closeInput">Whether Dispose closes the input stream</param>
        public ZipExtractor(Stream input, bool closeInput)
        {
            this.input = new InputBuffer(input);
            this.closeInput = closeInput;
        }

        /// <summary>
        /// Extracts every entry under outputDir. An existing file is overwritten only when
        /// confirmOverwrite agrees. The full path of each file written is added to filesWritten.
        /// </summary>
        /// <param name="ignorePaths">Writes every file straight into outputDir, without the folders of the archive</param>
        public void ExtractTo(string outputDir, bool ignorePaths, ConfirmFileOverwriteProc confirmOverwrite, List<string> filesWritten)
        {
            while (true)
            {
                CheckCancel();
                uint signature = ZipFileHeader.ReadUInt(input);
                if (signature == ZipCentralDirFileHeader.Signature)
                    return;
                if (signature != ZipLocalFileHeader.Signature)
                    throw new HeaderDataCorruptException();

                ZipLocalFileHeader header = ZipLocalFileHeader.Read(input);
                string name = header.FileName.Replace('\\', '/');
                bool isDirectory = name.EndsWith("/");
                string path = Path.Combine(outputDir, ignorePaths ? Path.GetFileName(name) : name);
                if (isDirectory)
                {
                    if (!ignorePaths) Directory.CreateDirectory(path);
                }
                else
                    Directory.CreateDirectory(Path.GetDirectoryName(path));

                bool write = !isDirectory && (!File.Exists(path) || confirmOverwrite(path));
                if (OnBeginExtractingFile != null && !isDirectory)
                    OnBeginExtractingFile(name, !write);

                ZipLocalFileHeaderLengthInfo read;
                if (write)
                {
                    using (FileStream output = File.Create(path))
                    {
                        filesWritten.Add(Path.GetFullPath(path));
                        read = ReadData(header, output);
                    }
                    File.SetLastWriteTime(path, ZipDateTimeToDateTime(header.LastModificationDate, header.LastModificationTime));
                }
                else
                    read = ReadData(header, null);

                ZipCentralDirFileHeader expected = new ZipCentralDirFileHeader(header);
                if ((header.GeneralPurposeBitFlag & ZipFileHeader.FLAGS_SIZE_UNKNOWN) != 0)
                    expected.SetLengthInfo(ZipLocalFileHeaderLengthInfo.Read(input));
                if (expected.CRC32 != read.CRC32 || expected.UncompressedSize != read.UncompressedSize)
                    throw new HeaderDataCorruptException();
            }
        }

        /// <summary>
        /// Reads one entry's data, deflated or stored, into output (null: read through only).
        /// </summary>
        private ZipLocalFileHeaderLengthInfo ReadData(ZipLocalFileHeader header, Stream output)
        {
            ZipLocalFileHeaderLengthInfo read = new ZipLocalFileHeaderLengthInfo();
            byte[] buffer = new byte[512 * 1024];
            if (header.Method != ZipFileHeader.METHOD_DEFLATE)
            {
                // Stored data needs its size in the header.
                if (header.Method != 0 || (header.GeneralPurposeBitFlag & ZipFileHeader.FLAGS_SIZE_UNKNOWN) != 0)
                    throw new HeaderDataCorruptException();
                for (long left = header.CompressedSize; left > 0; )
                {
                    CheckCancel();
                    int count = input.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                    if (count == 0) throw new UnexpectedEndOfStreamException();
                    Consume(read, buffer, count, output);
                    left -= count;
                }
                return read;
            }

            ZStream z = new ZStream();
            z.inflateInit(true);
            try
            {
                int result;
                do
                {
                    CheckCancel();
                    if (!input.Fill()) throw new UnexpectedEndOfStreamException();
                    z.next_in = input.Buffer;
                    z.next_in_index = input.Start;
                    z.avail_in = input.Available;
                    z.next_out = buffer;
                    z.next_out_index = 0;
                    z.avail_out = buffer.Length;
                    result = z.inflate(JZlib.Z_NO_FLUSH);
                    if (result != JZlib.Z_OK && result != JZlib.Z_STREAM_END)
                        throw new HeaderDataCorruptException();
                    // The bytes the inflater did not take stay in the buffer for what follows.
                    input.Skip(z.next_in_index - input.Start);
                    Consume(read, buffer, buffer.Length - z.avail_out, output);
                }
                while (result != JZlib.Z_STREAM_END);
            }
            finally
            {
                z.inflateEnd();
            }
            return read;
        }

        private void Consume(ZipLocalFileHeaderLengthInfo read, byte[] buffer, int count, Stream output)
        {
            read.CRC32 = UpdateCrc32(read.CRC32, buffer, 0, count);
            read.UncompressedSize += (uint)count;
            if (output != null) output.Write(buffer, 0, count);
        }

        public void Dispose()
        {
            if (closeInput) input.Close();
        }

        /// <summary>
        /// Read-only buffer over the archive stream whose unread bytes the inflater can see.
        /// Read fills the whole request unless the stream ends.
        /// </summary>
        private class InputBuffer : Stream
        {
            private Stream stream;
            public byte[] Buffer = new byte[64 * 1024];
            public int Start;
            public int Available;

            public InputBuffer(Stream stream)
            {
                this.stream = stream;
            }

            /// <summary>
            /// Makes at least one byte available; false at the end of the stream.
            /// </summary>
            public bool Fill()
            {
                if (Available == 0)
                {
                    Start = 0;
                    Available = stream.Read(Buffer, 0, Buffer.Length);
                }
                return Available > 0;
            }

            public void Skip(int count)
            {
                Start += count;
                Available -= count;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int done = 0;
                while (done < count && Fill())
                {
                    int n = Math.Min(count - done, Available);
                    Array.Copy(Buffer, Start, buffer, offset + done, n);
                    Skip(n);
                    done += n;
                }
                return done;
            }

            public override void Close()
            {
                stream.Close();
            }

            public override bool CanRead { get { return true; } }

            public override bool CanSeek { get { return false; } }

            public override bool CanWrite { get { return false; } }

            public override long Length { get { throw new NotSupportedException(); } }

            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

            public override void Flush()
            {
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotSupportedException();
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException();
            }
        }
    }
}
