/*
 * Models the ZIP records as mutable objects: local file header, central directory header, data
 * descriptor and end-of-central-directory record. Each Write emits the fixed fields in order with
 * BitConverter, whose host byte order matches the little-endian ZIP layout on little-endian
 * machines. Variable-length name, extra field and comment bytes follow the fixed fields. The read
 * helpers throw UnexpectedEndOfStreamException on short input. The UTF-8 flag bit selects how
 * names are encoded both when writing and when reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace cz.ralnoria.telvator.file.io.headers
{
    abstract class ZipFileHeader
    {
        /// <summary>
        /// Bit 11 marks UTF-8 names and comments. Bit 3 marks that CRC and sizes follow the data in
        /// a descriptor record.
        /// </summary>
        public const ushort FLAGS_ENCODE_UTF8 = (1 << 11);
        public const ushort FLAGS_SIZE_UNKNOWN = (1 << 3);

        /// <summary>
        /// Compression method 8 is deflate.
        /// </summary>
        public const UInt16 METHOD_DEFLATE = 0x0008;

        public abstract List<ZipExtraFieldChunk> ExtraField { get; protected set; }

        /// <summary>
        /// Each chunk is written as a 2-byte ID, a 2-byte length, then the data.
        /// </summary>
        protected byte[] EncodeExtraField()
        {
            MemoryStream ms = new MemoryStream();
            foreach (ZipExtraFieldChunk ch in ExtraField)
            {
                ms.Write(BitConverter.GetBytes(ch.ID), 0, 2);
                ms.Write(BitConverter.GetBytes(ch.Length), 0, 2);
                ms.Write(ch.Data, 0, ch.Data.Length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Walks the chunks while a 4-byte chunk header still fits. A chunk that declares more data
        /// than remains ends decoding, and any tail is dropped. Ten bytes holding one chunk of
        /// length 4 yield that chunk and leave 2 ignored bytes.
        /// </summary>
        protected static List<ZipExtraFieldChunk> DecodeExtraField(byte[] contents)
        {
            List<ZipExtraFieldChunk> fields = new List<ZipExtraFieldChunk>();

            int ptr = 0;
            while (contents.Length - ptr >= 4)
            {
                UInt16 id = BitConverter.ToUInt16(contents, ptr);
                UInt16 len = BitConverter.ToUInt16(contents, ptr + 2);

                if (len + ptr + 4 > contents.Length)
                    break;

                byte[] data = new byte[len];
                Array.Copy(contents, ptr + 4, data, 0, len);

                fields.Add(new ZipExtraFieldChunk(id, data));
                ptr += 4 + len;
            }

            return fields;
        }

        /// <summary>
        /// A single Read call must return all four bytes. Any shorter result throws, whether or not
        /// the stream has ended.
        /// </summary>
        internal static uint ReadUInt(Stream input)
        {
            byte[] dword = new byte[4];
            int c = input.Read(dword, 0, 4);
            if (c != 4) throw new UnexpectedEndOfStreamException();
            return BitConverter.ToUInt32(dword, 0);
        }

        internal static ushort ReadUShort(Stream input)
        {
            byte[] word = new byte[2];
            int c = input.Read(word, 0, 2);
            if (c != 2) throw new UnexpectedEndOfStreamException();
            return BitConverter.ToUInt16(word, 0);
        }

        /// <summary>
        /// A count of 0 returns an empty array without failing.
        /// </summary>
        internal static byte[] ReadBytes(Stream input, int count)
        {
            byte[] bytes = new byte[count];
            if (input.Read(bytes, 0, count) != count) throw new UnexpectedEndOfStreamException();
            return bytes;
        }
    }

    /// <summary>
    /// Central directory entry. Offset is the position of the entry's local header and must be set
    /// by the caller.
    /// </summary>
    class ZipCentralDirFileHeader : ZipFileHeader
    {
        public const uint Signature = 0x02014b50;
        public ushort MadeByVersion = 0x0B17;
        public ushort MinimumVersion = 0x0014;

        public ushort GeneralPurposeBitFlag;
        public ushort Method;
        public ushort LastModificationTime;
        public ushort LastModificationDate;
        public uint CRC32;
        public uint CompressedSize;
        public uint UncompressedSize;
        public ushort DiskNumber = 0;
        public ushort InternalAttributes = 0;
        public uint ExternalAttributes = 0;
        public uint Offset;
        public string FileName;
        public string Comment = null;
        public override List<ZipExtraFieldChunk> ExtraField { get; protected set; }

        public ZipCentralDirFileHeader()
        {
            ExtraField = new List<ZipExtraFieldChunk>();
        }

        /// <summary>
        /// Copies the local header's fields. The ExtraField list object is shared, not copied, so
        /// changes through one header show in the other. Offset stays 0.
        /// </summary>
        public ZipCentralDirFileHeader(ZipLocalFileHeader fileHeader)
        {
            this.CompressedSize = fileHeader.CompressedSize;
            this.CRC32 = fileHeader.CRC32;
            this.FileName = fileHeader.FileName;
            this.GeneralPurposeBitFlag = fileHeader.GeneralPurposeBitFlag;
            this.LastModificationDate = fileHeader.LastModificationDate;
            this.LastModificationTime = fileHeader.LastModificationTime;
            this.Method = fileHeader.Method;
            this.MinimumVersion = fileHeader.MinimumVersion;
            this.UncompressedSize = fileHeader.UncompressedSize;
            this.ExtraField = fileHeader.ExtraField;
        }

        /// <summary>
        /// Takes CRC and sizes from the data descriptor, for entries whose local header was written
        /// with bit 3 set.
        /// </summary>
        public void SetLengthInfo(ZipLocalFileHeaderLengthInfo i)
        {
            this.CRC32 = i.CRC32;
            this.CompressedSize = i.CompressedSize;
            this.UncompressedSize = i.UncompressedSize;
        }

        public void Write(Stream output)
        {
            // A null comment is written as an empty one, with length 0.
            string comment = (Comment == null) ? "" : Comment;

            byte[] fn, com;

            if ((GeneralPurposeBitFlag & FLAGS_ENCODE_UTF8) == FLAGS_ENCODE_UTF8)
            {
                fn = Encoding.UTF8.GetBytes(FileName);
                com = Encoding.UTF8.GetBytes(comment);
            }
            else
            {
                fn = Encoding.Default.GetBytes(FileName);
                com = Encoding.Default.GetBytes(comment);
            }

            // Name, comment and extra field lengths are stored in 16 bits, so longer encodings are
            // rejected before anything is written.
            if (fn.Length > 65535) throw new ArgumentOutOfRangeException("FileName");
            UInt16 fnLen = (UInt16)fn.Length;

            if (com.Length > 65535) throw new ArgumentOutOfRangeException("EncodedComment");
            UInt16 comLen = (UInt16)com.Length;

            byte[] ef = EncodeExtraField();
            if (ef.Length > 65535) throw new ArgumentOutOfRangeException("ExtraField");
            UInt16 efLen = (UInt16)ef.Length;

            // Fixed part of 46 bytes, from the signature through Offset, in central directory
            // order.
            output.Write(BitConverter.GetBytes(Signature), 0, 4);
            output.Write(BitConverter.GetBytes(MadeByVersion), 0, 2);
            output.Write(BitConverter.GetBytes(MinimumVersion), 0, 2);
            output.Write(BitConverter.GetBytes(GeneralPurposeBitFlag), 0, 2);
            output.Write(BitConverter.GetBytes(Method), 0, 2);
            output.Write(BitConverter.GetBytes(LastModificationTime), 0, 2);
            output.Write(BitConverter.GetBytes(LastModificationDate), 0, 2);
            output.Write(BitConverter.GetBytes(CRC32), 0, 4);
            output.Write(BitConverter.GetBytes(CompressedSize), 0, 4);
            output.Write(BitConverter.GetBytes(UncompressedSize), 0, 4);
            output.Write(BitConverter.GetBytes(fnLen), 0, 2);
            output.Write(BitConverter.GetBytes(efLen), 0, 2);
            output.Write(BitConverter.GetBytes(comLen), 0, 2);
            output.Write(BitConverter.GetBytes(DiskNumber), 0, 2);
            output.Write(BitConverter.GetBytes(InternalAttributes), 0, 2);
            output.Write(BitConverter.GetBytes(ExternalAttributes), 0, 4);
            output.Write(BitConverter.GetBytes(Offset), 0, 4);
            // The variable parts follow in the same order as their lengths above: name, extra
            // field, comment.
            output.Write(fn, 0, fn.Length);
            output.Write(ef, 0, ef.Length);
            output.Write(com, 0, com.Length);
        }
    }

    /// <summary>
    /// One chunk of a header's extra field.
    /// </summary>
    class ZipExtraFieldChunk
    {
        public ushort ID;
        public byte[] Data;

        /// <summary>
        /// Derived from Data, so it always matches the bytes written. It is truncated to 16 bits.
        /// </summary>
        public ushort Length { get { return (ushort)Data.Length; } }

        public ZipExtraFieldChunk(UInt16 id, byte[] data)
        {
            this.ID = id;
            this.Data = data;
        }
    }

    /// <summary>
    /// Local file header before each entry's data. The field order in Write and Read follows the
    /// ZIP local header layout.
    /// </summary>
    class ZipLocalFileHeader : ZipFileHeader
    {
        public const uint Signature = 0x04034b50;
        public ushort MinimumVersion = 0x0014;

        public ushort GeneralPurposeBitFlag;
        public ushort Method;
        public ushort LastModificationTime;
        public ushort LastModificationDate;
        public uint CRC32;
        public uint CompressedSize;
        public uint UncompressedSize;
        public string FileName;
        public override List<ZipExtraFieldChunk> ExtraField { get; protected set; }

        public ZipLocalFileHeader()
        {
            ExtraField = new List<ZipExtraFieldChunk>();
        }

        /// <summary>
        /// Both Write and Read use this property, so a name round-trips only when the flag bit is
        /// the same on both sides.
        /// </summary>
        private Encoding NameEncoding
        {
            get { return (GeneralPurposeBitFlag & FLAGS_ENCODE_UTF8) == FLAGS_ENCODE_UTF8 ? Encoding.UTF8 : Encoding.Default; }
        }

        public void Write(Stream output)
        {
            byte[] fn = NameEncoding.GetBytes(FileName);
            if (fn.Length > 65535) throw new ArgumentOutOfRangeException("FileName");
            byte[] ef = EncodeExtraField();
            if (ef.Length > 65535) throw new ArgumentOutOfRangeException("ExtraField");

            // Fixed part of 30 bytes. Unlike the central entry, there are no comment, disk,
            // attribute or offset fields.
            output.Write(BitConverter.GetBytes(Signature), 0, 4);
            output.Write(BitConverter.GetBytes(MinimumVersion), 0, 2);
            output.Write(BitConverter.GetBytes(GeneralPurposeBitFlag), 0, 2);
            output.Write(BitConverter.GetBytes(Method), 0, 2);
            output.Write(BitConverter.GetBytes(LastModificationTime), 0, 2);
            output.Write(BitConverter.GetBytes(LastModificationDate), 0, 2);
            output.Write(BitConverter.GetBytes(CRC32), 0, 4);
            output.Write(BitConverter.GetBytes(CompressedSize), 0, 4);
            output.Write(BitConverter.GetBytes(UncompressedSize), 0, 4);
            output.Write(BitConverter.GetBytes((UInt16)fn.Length), 0, 2);
            output.Write(BitConverter.GetBytes((UInt16)ef.Length), 0, 2);
            output.Write(fn, 0, fn.Length);
            output.Write(ef, 0, ef.Length);
        }

        /// <summary>
        /// Reads the header that follows its signature.
        /// </summary>
        public static ZipLocalFileHeader Read(Stream input)
        {
            ZipLocalFileHeader h = new ZipLocalFileHeader();
            h.MinimumVersion = ReadUShort(input);
            h.GeneralPurposeBitFlag = ReadUShort(input);
            h.Method = ReadUShort(input);
            h.LastModificationTime = ReadUShort(input);
            h.LastModificationDate = ReadUShort(input);
            h.CRC32 = ReadUInt(input);
            h.CompressedSize = ReadUInt(input);
            h.UncompressedSize = ReadUInt(input);
            ushort fnLen = ReadUShort(input);
            ushort efLen = ReadUShort(input);
            // The name is decoded only after the flags are read, because the flags choose
            // NameEncoding.
            h.FileName = h.NameEncoding.GetString(ReadBytes(input, fnLen));
            h.ExtraField = DecodeExtraField(ReadBytes(input, efLen));
            return h;
        }
    }

    /// <summary>
    /// Data descriptor after an entry's data, used when FLAGS_SIZE_UNKNOWN is set.
    /// </summary>
    class ZipLocalFileHeaderLengthInfo
    {
        /// <summary>
        /// Signature, CRC and both sizes, 16 bytes in all when written.
        /// </summary>
        public const uint Signature = 0x08074b50;

        public uint CRC32;
        public uint CompressedSize;
        public uint UncompressedSize;

        public void Write(Stream output)
        {
            output.Write(BitConverter.GetBytes(Signature), 0, 4);
            output.Write(BitConverter.GetBytes(CRC32), 0, 4);
            output.Write(BitConverter.GetBytes(CompressedSize), 0, 4);
            output.Write(BitConverter.GetBytes(UncompressedSize), 0, 4);
        }

        /// <summary>
        /// The signature is optional in the format: a first value other than it is the CRC.
        /// </summary>
        public static ZipLocalFileHeaderLengthInfo Read(Stream input)
        {
            ZipLocalFileHeaderLengthInfo i = new ZipLocalFileHeaderLengthInfo();
            i.CRC32 = ZipFileHeader.ReadUInt(input);
            // When the first value equals the signature, the real CRC is read from the next four
            // bytes.
            if (i.CRC32 == Signature) i.CRC32 = ZipFileHeader.ReadUInt(input);
            i.CompressedSize = ZipFileHeader.ReadUInt(input);
            i.UncompressedSize = ZipFileHeader.ReadUInt(input);
            return i;
        }
    }

    /// <summary>
    /// End of central directory record, for a single-disk archive without a comment.
    /// </summary>
    class ZipEndOfCentralDirRecord
    {
        /// <summary>
        /// Disk numbers are written as 0, EntryCount fills both the on-disk and the total count,
        /// and the comment length is 0, giving 22 bytes.
        /// </summary>
        public const uint Signature = 0x06054b50;

        public ushort EntryCount;
        public uint Size;
        public uint Offset;

        public void Write(Stream output)
        {
            output.Write(BitConverter.GetBytes(Signature), 0, 4);
            output.Write(BitConverter.GetBytes((UInt16)0), 0, 2);
            output.Write(BitConverter.GetBytes((UInt16)0), 0, 2);
            output.Write(BitConverter.GetBytes(EntryCount), 0, 2);
            output.Write(BitConverter.GetBytes(EntryCount), 0, 2);
            output.Write(BitConverter.GetBytes(Size), 0, 4);
            output.Write(BitConverter.GetBytes(Offset), 0, 4);
            output.Write(BitConverter.GetBytes((UInt16)0), 0, 2);
        }
    }

    /// <summary>
    /// Base of the header-reading errors, so one catch handles both truncated and corrupt input.
    /// </summary>
    class HeaderReadingException : Exception
    {
        public HeaderReadingException()
            : base()
        {
        }
    }

    class UnexpectedEndOfStreamException : HeaderReadingException
    {
        public UnexpectedEndOfStreamException()
            : base()
        {
        }
    }

    class HeaderDataCorruptException : HeaderReadingException
    {
        public HeaderDataCorruptException()
            : base()
        {
        }
    }
}
