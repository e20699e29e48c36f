/*
 * Collects the target files, expanding each directory into every file and subdirectory beneath it,
 * sums their sizes for progress, then shreds each file in turn and finally removes the
 * directories. Run and ShredFile share the byte counters and the cancelled flag, which Cancel sets
 * and the loops check after each written chunk and each file. Method must be set before Run, which
 * gives it the random generator through Init before any file is shredded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using cz.ralnoria.telvator.file.operations.shredmethods;

namespace cz.ralnoria.telvator.file.operations
{
    /// <summary>
    /// A file or directory that could not be shredded, with the reason.
    /// </summary>
    public class ShredOperationProblem
    {
        public string Path { get; private set; }
        public Exception Error { get; private set; }

        public ShredOperationProblem(string path, Exception error)
        {
            this.Path = path;
            this.Error = error;
        }

        /// <summary>
        /// Lists of problems therefore show the bare path.
        /// </summary>
        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>
    /// Overwrites files by the passes of Method, then deletes them; the directories are shredded
    /// with all files under them and removed last. A path that fails is recorded in LastProblems
    /// and the rest goes on.
    /// </summary>
    public class ShredOperation : OKFileOperation
    {
        public delegate void UpdateProgressEventHandler(object sender, string currentFileName, int pass, int totalPasses, long bytesWritten, long bytesTotal);
        public delegate void RemovingDirsEventHandler(object sender, EventArgs e);

        public List<string> Files { get; private set; }
        public List<string> Directories { get; private set; }
        public ShredMethod Method { get; set; }
        public bool OverwriteFileNames { get; set; }
        public ShredOperationProblem[] LastProblems { get; private set; }

        public event UpdateProgressEventHandler UpdateProgress;
        public event RemovingDirsEventHandler RemovingDirs;

        /// <summary>
        /// Volatile, so a change made on another thread is seen by the running loops.
        /// </summary>
        private volatile bool cancelled = false;
        private long bytesWritten;
        private long bytesTotal;

        public ShredOperation()
        {
            Files = new List<string>();
            Directories = new List<string>();
            LastProblems = new ShredOperationProblem[0];
        }

        public override bool Run()
        {
            List<ShredOperationProblem> problems = new List<ShredOperationProblem>();
            // A copy, so the Files list itself is not changed by the directory expansion.
            List<string> files = new List<string>(Files);
            List<string> dirs = new List<string>();
            foreach (string dir in Directories)
            {
                try
                {
                    // If listing fails, the directory is recorded as a problem and is not added to
                    // dirs, so it is never removed.
                    files.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                    dirs.AddRange(Directory.GetDirectories(dir, "*", SearchOption.AllDirectories));
                    dirs.Add(dir);
                }
                catch (Exception ex)
                {
                    problems.Add(new ShredOperationProblem(dir, ex));
                }
            }

            bytesWritten = 0;
            // Files missing now are left out of the total and fail later in ShredFile; for
            // example, files of 1000 and 500 bytes with 3 passes give 4500.
            bytesTotal = files.Where(File.Exists).Sum(f => new FileInfo(f).Length) * Method.NumberOfPasses;

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                Method.Init(rng);
                foreach (string file in files)
                {
                    try
                    {
                        ShredFile(file);
                    }
                    catch (Exception ex)
                    {
                        problems.Add(new ShredOperationProblem(file, ex));
                    }
                    // Cancellation stops after the current file, which ShredFile leaves partly
                    // overwritten and not deleted.
                    if (cancelled) break;
                }
            }

            if (!cancelled)
            {
                if (RemovingDirs != null) RemovingDirs.Invoke(this, EventArgs.Empty);
                // Deepest first, so each directory is empty when it is removed.
                foreach (string dir in dirs.OrderByDescending(d => d.Length))
                {
                    try
                    {
                        // Not recursive, so a directory still holding a file that failed to shred
                        // fails here and is recorded.
                        Directory.Delete(dir);
                    }
                    catch (Exception ex)
                    {
                        problems.Add(new ShredOperationProblem(dir, ex));
                    }
                }
            }

            LastProblems = problems.ToArray();
            return !cancelled;
        }

        private void ShredFile(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException(null, path);
            // Clears attributes such as read-only so the file can be opened for writing.
            File.SetAttributes(path, FileAttributes.Normal);

            // A multiple of 3, so the 3-byte patterns continue across chunks.
            byte[] buffer = new byte[3 * 128 * 1024];
            int passes = Method.NumberOfPasses;
            // Steps choose the pattern while pass counts the passes done; with RandomizePasses and
            // 3 passes, steps 2, 3, 1 are reported as passes 1, 2, 3.
            IEnumerable<int> steps = Enumerable.Range(1, passes);
            if (Method.RandomizePasses)
            {
                Random random = new Random();
                // ToList fixes the shuffled order once.
                steps = steps.OrderBy(s => random.Next()).ToList();
            }

            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.None))
            {
                long length = fs.Length;
                int pass = 0;
                foreach (int step in steps)
                {
                    pass++;
                    fs.Position = 0;
                    Method.FillShredPatternBuffer(buffer, step);
                    for (long done = 0; done < length; )
                    {
                        // The first chunk of each pass uses the freshly filled buffer; later
                        // chunks let the method advance the pattern.
                        if (done > 0) Method.UpdateShredPatternBuffer(buffer, step);
                        // For a 1,000,000-byte file, the chunks are 393,216, 393,216 and 213,568
                        // bytes.
                        int count = (int)Math.Min(buffer.Length, length - done);
                        fs.Write(buffer, 0, count);
                        done += count;
                        bytesWritten += count;
                        if (UpdateProgress != null)
                            UpdateProgress.Invoke(this, Path.GetFileName(path), pass, passes, bytesWritten, bytesTotal);
                        if (cancelled) return;
                    }
                    // Flush(true) pushes the pass to disk before the next pass overwrites it.
                    fs.Flush(true);
                }
                // After the last pass, the file is cut to zero length before it is renamed and
                // deleted.
                fs.SetLength(0);
            }

            if (OverwriteFileNames)
            {
                // The name is replaced by random letters of the same length before deletion.
                string name = Path.GetFileName(path);
                string newPath;
                Random random = new Random();
                // Retries until the random name matches no existing file or directory.
                do
                {
                    newPath = Path.Combine(Path.GetDirectoryName(path),
                        new string(name.Select(c => (char)('a' + random.Next(26))).ToArray()));
                }
                while (File.Exists(newPath) || Directory.Exists(newPath));
                File.Move(path, newPath);
                path = newPath;
            }
            File.Delete(path);
        }

        public override void Cancel()
        {
            // Only sets the flag; Run returns false once its loops notice it.
            cancelled = true;
        }
    }
}
