/*
 * Builds a three-entry archive in memory with ZipWriter and unpacks it with ZipExtractor into a
 * folder unique to the test, checking overwrite prompts, file contents, timestamps and checksum
 * failure. Both tests share Archive and Extract. Each Extract call opens a new extractor over the
 * same bytes, so one archive can be extracted twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cz.ralnoria.telvator.file.io;
using cz.ralnoria.telvator.file.operations;
using Xunit;

namespace Security.Tests.Files
{
    public class ZipTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, because xUnit creates a new instance for each test. Dispose
        /// deletes it with everything under it.
        /// </summary>
        string dir = Path.Combine(Path.GetTempPath(), "i4zip-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Large enough to cover more than a small buffer. The xor with i shifted right by 9 keeps
        /// the pattern from repeating every 256 bytes: i = 512 gives (byte)(512 ^ 1) = 1, where i =
        /// 0 gave 0.
        /// </summary>
        byte[] big = Enumerable.Range(0, 200000).Select(i => (byte)(i ^ (i >> 9))).ToArray();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        byte[] Archive()
        {
            MemoryStream zip = new MemoryStream();
            ZipWriter writer = new ZipWriter(zip);
            // ZIP's DOS time fields store seconds in steps of two, so an even-second timestamp can
            // come back exactly; the first test compares it after the second extraction.
            writer.AddFile("a.txt", new DateTime(2020, 5, 6, 7, 8, 10), new MemoryStream(new byte[] { 1, 2, 3 }));
            writer.AddFile("sub/big.bin", DateTime.Now, new MemoryStream(big));
            // An empty stream checks that a zero-length entry still produces a file.
            writer.AddFile("empty", DateTime.Now, new MemoryStream());
            // Finish runs before ToArray so that everything the writer produces is in the returned
            // bytes.
            writer.Finish();
            return zip.ToArray();
        }

        List<string> Extract(byte[] archive, ConfirmFileOverwriteProc confirm)
        {
            List<string> written = new List<string>();
            // The using block disposes the extractor after each call. written collects the paths
            // the extractor reports as written, and the first test counts them.
            using (ZipExtractor extractor = new ZipExtractor(new MemoryStream(archive), false))
                extractor.ExtractTo(dir, false, confirm, written);
            return written;
        }

        [Fact]
        public void EntriesWithDataDescriptorsExtractAndADeclinedOverwriteIsSkipped()
        {
            byte[] archive = Archive();
            // Offset 6 of the first local header holds the general purpose flags; bit 3 (value 8)
            // means the CRC and sizes follow the data in a descriptor.
            Assert.Equal(8, BitConverter.ToUInt16(archive, 6) & 8);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "mine");

            // Every overwrite is declined. Only a.txt exists beforehand, so the other two entries
            // are written and a.txt keeps its text, which gives two written paths.
            List<string> written = Extract(archive, path => false);

            Assert.Equal("mine", File.ReadAllText(Path.Combine(dir, "a.txt")));
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(dir, "sub", "big.bin")));
            Assert.Empty(File.ReadAllBytes(Path.Combine(dir, "empty")));
            Assert.Equal(2, written.Count);

            // Accepting overwrites replaces a.txt and restores the entry's timestamp on it.
            Extract(archive, path => true);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "a.txt")));
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 10), File.GetLastWriteTime(Path.Combine(dir, "a.txt")));
        }

        [Fact]
        public void AWrongChecksumStopsExtraction()
        {
            byte[] archive = Archive();
            // The first data descriptor: its signature, then the CRC.
            int descriptor = Enumerable.Range(0, archive.Length - 4).First(i => BitConverter.ToUInt32(archive, i) == 0x08074b50);
            // Flipping all bits of the CRC's first byte is sure to cause a mismatch for the first
            // entry.
            archive[descriptor + 4] ^= 0xFF;

            Assert.ThrowsAny<Exception>(() => Extract(archive, path => true));
        }
    }
}
