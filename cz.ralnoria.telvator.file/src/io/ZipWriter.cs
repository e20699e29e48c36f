using System;
using System.Collections.Generic;
using System.IO;
using cz.ralnoria.telvator.file.io.headers;
using Org.BouncyCastle.Utilities.Zlib;

namespace cz.ralnoria.telvator.file.io
{
    /// <summary>
    /// Writes a ZIP archive to a stream that need not seek: each entry is a local header with
    /// FLAGS_SIZE_UNKNOWN, the deflated data and a data descriptor; Finish adds the central
    /// directory. Names are stored as UTF-8. The output stream is left open.
    /// </summary>
    public class ZipWriter : ZipIO
    {
        private BasicCountingStream output;
        private List<ZipCentralDirFileHeader> centralDirectory = new List<ZipCentralDirFileHeader>();

        public ZipWriter(Stream output)
        {
            this.output = new BasicCountingStream(output);
        }

        /// <summary>
        /// Adds an entry with the data read from input to its end.
        /// </summary>
        /// <param name="fileName">Name in the archive, folders separated by '/'</param>
        public void AddFile(string fileName, DateTime lastModified, Stream input)
        {
            ZipLocalFileHeader header = new ZipLocalFileHeader();
            header.FileName = fileName;
            header.GeneralPurposeBitFlag = ZipFileHeader.FLAGS_SIZE_UNKNOWN | ZipFileHeader.FLAGS_ENCODE_UTF8;
            header.Method = ZipFileHeader.METHOD_DEFLATE;
            DateTimeToZipDateTime(lastModified, out header.LastModificationDate, out header.LastModificationTime);

            ZipCentralDirFileHeader central = new ZipCentralDirFileHeader(header);
            central.Offset = (uint)output.WriteCount;
            header.Write(output);
            int dataStart = output.WriteCount;

            ZipLocalFileHeaderLengthInfo lengthInfo = new ZipLocalFileHeaderLengthInfo();
            ZStream z = new ZStream();
            z.deflateInit(JZlib.Z_DEFAULT_COMPRESSION, true);
            byte[] buffer = new byte[512 * 1024];
            byte[] deflated = new byte[64 * 1024];
            int count;
            do
            {
                CheckCancel();
                count = input.Read(buffer, 0, buffer.Length);
                lengthInfo.CRC32 = UpdateCrc32(lengthInfo.CRC32, buffer, 0, count);
                lengthInfo.UncompressedSize += (uint)count;

                z.next_in = buffer;
                z.next_in_index = 0;
                z.avail_in = count;
                // At the end of the input the stream is finished; until then output is taken
                // while the deflater fills the whole output buffer.
                do
                {
                    z.next_out = deflated;
                    z.next_out_index = 0;
                    z.avail_out = deflated.Length;
                    z.deflate(count > 0 ? JZlib.Z_NO_FLUSH : JZlib.Z_FINISH);
                    output.Write(deflated, 0, deflated.Length - z.avail_out);
                }
                while (z.avail_out == 0);
            }
            while (count > 0);
            z.deflateEnd();

            lengthInfo.CompressedSize = (uint)(output.WriteCount - dataStart);
            lengthInfo.Write(output);
            central.SetLengthInfo(lengthInfo);
            centralDirectory.Add(central);
        }

        /// <summary>
        /// Writes the central directory and its end record.
        /// </summary>
        public void Finish()
        {
            ZipEndOfCentralDirRecord end = new ZipEndOfCentralDirRecord();
            end.Offset = (uint)output.WriteCount;
            foreach (ZipCentralDirFileHeader header in centralDirectory)
                header.Write(output);
            end.Size = (uint)output.WriteCount - end.Offset;
            end.EntryCount = (ushort)centralDirectory.Count;
            end.Write(output);
            output.Flush();
        }
    }
}
