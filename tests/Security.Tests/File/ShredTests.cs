using System;
using System.IO;
using cz.ralnoria.telvator.file.operations;
using cz.ralnoria.telvator.file.operations.shredmethods;
using Xunit;

namespace Security.Tests.Files
{
    public class ShredTests : IDisposable
    {
        string dir = Path.Combine(Path.GetTempPath(), "i4shred-" + Guid.NewGuid().ToString("N"));

        public ShredTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "folder", "sub"));
            File.WriteAllBytes(Path.Combine(dir, "one.txt"), new byte[500000]);
            File.WriteAllText(Path.Combine(dir, "folder", "sub", "two.txt"), "two");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FilesAndFoldersAreOverwrittenAndRemoved()
        {
            ShredMethod[] methods = ShredMethod.GetMethods();
            Assert.Same(ShredMethod.Simple, methods[0]);
            Assert.All(methods, m => Assert.False(string.IsNullOrEmpty(m.ToString())));

            ShredOperation op = new ShredOperation();
            op.Files.Add(Path.Combine(dir, "one.txt"));
            op.Directories.Add(Path.Combine(dir, "folder"));
            op.Method = methods[3];
            op.OverwriteFileNames = true;
            long written = 0, total = 0;
            op.UpdateProgress += (s, name, pass, passes, w, t) => { written = w; total = t; Assert.True(t > 0); };

            Assert.True(op.Run());

            Assert.Empty(op.LastProblems);
            Assert.Empty(Directory.GetFileSystemEntries(dir));
            Assert.Equal((500000 + 3) * 35, total);
            Assert.Equal(total, written);
        }

        [Fact]
        public void AMissingPathIsReportedAndTheRestShredded()
        {
            ShredOperation op = new ShredOperation();
            op.Files.Add(Path.Combine(dir, "missing.txt"));
            op.Files.Add(Path.Combine(dir, "one.txt"));
            op.Method = ShredMethod.Simple;

            Assert.True(op.Run());

            Assert.Equal(Path.Combine(dir, "missing.txt"), Assert.Single(op.LastProblems).Path);
            Assert.False(File.Exists(Path.Combine(dir, "one.txt")));
        }
    }
}
