/*
 * Driver: stand-in for the OKdisk virtual-disk kernel driver and its control interface, which
 * cannot be had here. Built into OKdisk (005) with the members its code calls: the algorithm table
 * (1 = 3DES, 2 = AES), key data (key, IV, 3-byte check value: the first bytes of the key's
 * encryption of a zero block), mount and unmount per drive letter, raw access to a mounted image
 * file, and the one conversion at a time.
 * A drive letter is only a name here. A mounted volume's body is decrypted into the plain file
 * $SECURITY_STUBS_DIR/okdisk/<letter>.img (default ~/.security-stubs/okdisk), which stands for the
 * drive: read and write it there. Unmounting encrypts it back into the image (unless mounted
 * read-only) and deletes it; while a process holds the drive's file open, the drive is busy as
 * a kernel's would be and only a forced unmount goes on. <letter>.mount beside it records the image file, body size,
 * algorithm, key data and read-only flag, so mounts outlive the program as a kernel's would.
 * The body cipher is the algorithm's block cipher in counter mode (Image.keystream) over the whole
 * body, with the key and IV of the key data.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using cz.ralnoria.telvator.utils;

namespace cz.ralnoria.telvator.disk.core
{
    public class Driver
    {
        public class AlgorithmInfo
        {
            public string name;
            public byte algId;
            public int keyLen;
            public int keyDataLen;
            public int genMatLen;
            public int recommended;
        }

        public struct ConvertStatus
        {
            public int percent;
            public bool working;
            public Win32Exception error;
        }

        public struct MountedVolumeInfo
        {
            public long imageSize;
        }

        /// <summary>
        /// A mounted volume as recorded in its .mount file
        /// </summary>
        private class Mount
        {
            internal string fileName;
            internal long size;
            internal byte algId;
            internal byte[] keyData;
            internal bool readOnly;
        }

        private const int CHUNK = 1 << 20;

        private static Driver _instance;
        public static Driver instance { get { return _instance; } }

        /// <summary>
        /// Opens the driver and publishes its algorithms
        /// </summary>
        public static void initialize(Version appVersion)
        {
            try
            {
                Directory.CreateDirectory(stateDir());
            }
            catch (Exception ex)
            {
                throw new OKdiskException(OKdiskException.Type.DRIVER, ex);
            }
            _instance = new Driver();
            Algorithm.init(new AlgorithmInfo[] {
                new AlgorithmInfo { name = "3DES", algId = 1, keyLen = 168, keyDataLen = 24 + 8 + 3, genMatLen = 24 + 8, recommended = 0 },
                new AlgorithmInfo { name = "AES", algId = 2, keyLen = 256, keyDataLen = 32 + 16 + 3, genMatLen = 32 + 16, recommended = 1 }
            });
        }

        /// <summary>
        /// Closes the driver; mounted volumes stay mounted
        /// </summary>
        public static void finalize()
        {
            _instance = null;
        }

        private static string stateDir()
        {
            string dir = Environment.GetEnvironmentVariable("SECURITY_STUBS_DIR");
            if (String.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".security-stubs");
            }
            return Path.Combine(dir, "okdisk");
        }

        private static string bodyFile(char drive)
        {
            return Path.Combine(stateDir(), drive + ".img");
        }

        private static string mountFile(char drive)
        {
            return Path.Combine(stateDir(), drive + ".mount");
        }

        /// <summary>
        /// The block cipher of an algorithm with the key and IV of key data
        /// </summary>
        private static SymmetricAlgorithm cipher(byte algId, byte[] keyData, out byte[] iv)
        {
            SymmetricAlgorithm c;
            switch (algId)
            {
                case 1: c = new TripleDESCryptoServiceProvider(); break;
                case 2: c = new RijndaelManaged(); break;
                default: throw new OKdiskException(OKdiskException.Type.UNSUPPORTED_ALGORITHM);
            }
            iv = new byte[c.BlockSize / 8];
            int keyLen = keyData.Length - iv.Length - 3;
            if (keyLen <= 0)
            {
                c.Clear();
                throw new CryptographicException();
            }
            byte[] key = new byte[keyLen];
            Buffer.BlockCopy(keyData, 0, key, 0, keyLen);
            Buffer.BlockCopy(keyData, keyLen, iv, 0, iv.Length);
            try
            {
                c.Key = key;
            }
            catch
            {
                c.Clear();
                throw;
            }
            finally
            {
                Image.clearArray(key);
            }
            return c;
        }

        private static byte[] checkValue(SymmetricAlgorithm c, int blockSize)
        {
            byte[] block = new byte[blockSize];
            Image.keystream(c, new byte[blockSize], block, 0, blockSize, 0);
            byte[] kcv = new byte[3];
            Buffer.BlockCopy(block, 0, kcv, 0, 3);
            return kcv;
        }

        /// <summary>
        /// Makes key data from random material: key and IV from the material, then the check value
        /// </summary>
        public byte[] generateKeyData(byte algId, byte[] material, int keyDataLen)
        {
            byte[] keyData = new byte[keyDataLen];
            Buffer.BlockCopy(material, 0, keyData, 0, keyDataLen - 3);
            try
            {
                byte[] iv;
                using (SymmetricAlgorithm c = cipher(algId, keyData, out iv))
                {
                    Buffer.BlockCopy(checkValue(c, iv.Length), 0, keyData, keyDataLen - 3, 3);
                }
            }
            catch (CryptographicException ex)
            {
                throw new OKdiskException(OKdiskException.Type.CRYPTO, ex);
            }
            return keyData;
        }

        /// <summary>
        /// Whether key data fit the algorithm and carry the check value of their key
        /// </summary>
        public bool checkKeyData(byte algId, byte[] keyData)
        {
            try
            {
                byte[] iv;
                using (SymmetricAlgorithm c = cipher(algId, keyData, out iv))
                {
                    byte[] kcv = new byte[3];
                    Buffer.BlockCopy(keyData, keyData.Length - 3, kcv, 0, 3);
                    return ArrayUtil.CompareEquals(checkValue(c, iv.Length), kcv);
                }
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies length bytes of a body from one stream to another, decrypting with the first
        /// cipher and encrypting with the second (either may be null; in counter mode both are
        /// the same XOR), while goOn (given the position) says so
        /// </summary>
        private static void transfer(Stream src, Stream dst, long length, SymmetricAlgorithm from, byte[] fromIv,
            SymmetricAlgorithm to, byte[] toIv, Func<long, bool> goOn)
        {
            byte[] buf = new byte[CHUNK];
            for (long pos = 0; pos < length && goOn(pos); pos += CHUNK)
            {
                int n = (int)Math.Min(CHUNK, length - pos);
                if (readFully(src, buf, n) != n)
                {
                    throw new EndOfStreamException();
                }
                if (from != null)
                {
                    Image.keystream(from, fromIv, buf, 0, n, pos / fromIv.Length);
                }
                if (to != null)
                {
                    Image.keystream(to, toIv, buf, 0, n, pos / toIv.Length);
                }
                dst.Write(buf, 0, n);
            }
        }

        private static int readFully(Stream s, byte[] buf, int n)
        {
            int done = 0, r;
            while (done < n && (r = s.Read(buf, done, n - done)) > 0)
            {
                done += r;
            }
            return done;
        }

        private static Mount readMount(char drive)
        {
            string path = mountFile(drive);
            if (!File.Exists(path))
            {
                return null;
            }
            string[] lines = File.ReadAllLines(path);
            Mount m = new Mount();
            m.fileName = lines[0];
            m.size = long.Parse(lines[1], CultureInfo.InvariantCulture);
            m.algId = byte.Parse(lines[2], CultureInfo.InvariantCulture);
            m.keyData = Convert.FromBase64String(lines[3]);
            m.readOnly = bool.Parse(lines[4]);
            return m;
        }

        private static Mount mounted(char drive)
        {
            Mount m = readMount(drive);
            if (m == null)
            {
                throw new OKdiskException(OKdiskException.Type.DRIVER);
            }
            return m;
        }

        /// <summary>
        /// Whether a volume is mounted on the drive
        /// </summary>
        public bool isMounted(char drive)
        {
            return File.Exists(mountFile(drive));
        }

        /// <summary>
        /// Mounts the body of an image file on a drive: decrypts it into the drive's file
        /// </summary>
        public void mount(char drive, string fileName, long size, byte algId, byte[] keyData, bool readOnly)
        {
            if (isMounted(drive))
            {
                throw new OKdiskException(OKdiskException.Type.DRIVER);
            }
            string body = bodyFile(drive);
            try
            {
                byte[] iv;
                using (SymmetricAlgorithm c = cipher(algId, keyData, out iv))
                using (FileStream src = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (FileStream dst = new FileStream(body, FileMode.Create, FileAccess.Write))
                {
                    src.Seek(Image.HEADER_SIZE, SeekOrigin.Begin);
                    transfer(src, dst, size, c, iv, null, null, pos => true);
                }
                if (readOnly)
                {
                    File.SetAttributes(body, FileAttributes.ReadOnly);
                }
                File.WriteAllLines(mountFile(drive), new string[] {
                    fileName, size.ToString(CultureInfo.InvariantCulture), algId.ToString(CultureInfo.InvariantCulture),
                    Convert.ToBase64String(keyData), readOnly.ToString() });
            }
            catch (Exception ex)
            {
                deleteBody(body);
                if (ex is OKdiskException)
                {
                    throw;
                }
                if (ex is CryptographicException)
                {
                    throw new OKdiskException(OKdiskException.Type.CRYPTO, ex);
                }
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
        }

        private static void deleteBody(string body)
        {
            if (File.Exists(body))
            {
                File.SetAttributes(body, FileAttributes.Normal);
                File.Delete(body);
            }
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>
        /// Whether a process has the file open, read from its descriptors in /proc
        /// </summary>
        private static bool inUse(string file)
        {
            string full = Path.GetFullPath(file);
            byte[] buffer = new byte[4096];
            try
            {
                foreach (string fdDir in Directory.GetDirectories("/proc", "*"))
                {
                    string[] fds;
                    try
                    {
                        fds = Directory.GetFileSystemEntries(Path.Combine(fdDir, "fd"));
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    foreach (string fd in fds)
                    {
                        int n = readlink(fd, buffer, buffer.Length);
                        if (n > 0 && Encoding.UTF8.GetString(buffer, 0, n) == full)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // no /proc: nothing is known to be busy
            }
            return false;
        }

        /// <summary>
        /// Unmounts a drive: encrypts the drive's file back into the image unless it was mounted
        /// read-only
        /// </summary>
        /// <param name="force">unmount even while a process has the drive's file open</param>
        /// <returns>false when the drive is busy and force is not set, else true</returns>
        public bool unmount(char drive, bool force)
        {
            Mount m = readMount(drive);
            if (m == null)
            {
                return true;
            }
            string body = bodyFile(drive);
            if (!force && inUse(body))
            {
                return false;
            }
            try
            {
                if (!m.readOnly)
                {
                    byte[] iv;
                    using (SymmetricAlgorithm c = cipher(m.algId, m.keyData, out iv))
                    using (FileStream src = new FileStream(body, FileMode.Open, FileAccess.Read))
                    using (FileStream dst = new FileStream(m.fileName, FileMode.Open, FileAccess.Write))
                    {
                        dst.Seek(Image.HEADER_SIZE, SeekOrigin.Begin);
                        transfer(src, dst, Math.Min(m.size, src.Length), null, null, c, iv, pos => true);
                    }
                }
                deleteBody(body);
                File.Delete(mountFile(drive));
            }
            catch (Exception ex)
            {
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
            Image.clearArray(m.keyData);
            return true;
        }

        public MountedVolumeInfo getMountedVolumeInfo(char drive)
        {
            MountedVolumeInfo vi = new MountedVolumeInfo();
            try
            {
                vi.imageSize = new FileInfo(mounted(drive).fileName).Length;
            }
            catch (IOException ex)
            {
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
            return vi;
        }

        /// <summary>
        /// Opens the image file behind a mounted drive
        /// </summary>
        private static FileStream image(char drive, FileAccess access)
        {
            string fileName = mounted(drive).fileName;
            try
            {
                return new FileStream(fileName, FileMode.Open, access);
            }
            catch (Exception ex)
            {
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
        }

        public byte[] rawRead(char drive, long offset, int length)
        {
            byte[] data = new byte[length];
            using (FileStream fs = image(drive, FileAccess.Read))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                if (readFully(fs, data, length) != length)
                {
                    throw new OKdiskException(OKdiskException.Type.FILE);
                }
            }
            return data;
        }

        public void rawWrite(char drive, long offset, byte[] data)
        {
            using (FileStream fs = image(drive, FileAccess.Write))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Write(data, 0, data.Length);
            }
        }

        public void rawTruncate(char drive, long size)
        {
            using (FileStream fs = image(drive, FileAccess.Write))
            {
                fs.SetLength(size);
            }
        }

        #region Conversion

        private readonly object convertLock = new object();
        private ConvertStatus _convert;
        private bool _cancel;

        /// <summary>
        /// Starts copying the body of one image file into another on a thread of its own,
        /// re-encrypting it from the source's key data to the destination's (both are copied)
        /// </summary>
        public void convertStart(string srcFile, byte srcAlgId, byte[] srcKeyData, string dstFile, byte dstAlgId, byte[] dstKeyData, long size)
        {
            lock (convertLock)
            {
                if (_convert.working)
                {
                    throw new OKdiskException(OKdiskException.Type.DRIVER);
                }
                _convert = new ConvertStatus();
                _convert.working = true;
                _cancel = false;
            }
            byte[] srcKey = (byte[])srcKeyData.Clone();
            byte[] dstKey = (byte[])dstKeyData.Clone();
            Thread t = new Thread(() => convert(srcFile, srcAlgId, srcKey, dstFile, dstAlgId, dstKey, size));
            t.IsBackground = true;
            t.Start();
        }

        private void convert(string srcFile, byte srcAlgId, byte[] srcKey, string dstFile, byte dstAlgId, byte[] dstKey, long size)
        {
            Win32Exception error = null;
            try
            {
                byte[] srcIv, dstIv;
                using (SymmetricAlgorithm sc = cipher(srcAlgId, srcKey, out srcIv))
                using (SymmetricAlgorithm dc = cipher(dstAlgId, dstKey, out dstIv))
                using (FileStream src = new FileStream(srcFile, FileMode.Open, FileAccess.Read))
                using (FileStream dst = new FileStream(dstFile, FileMode.Open, FileAccess.Write))
                {
                    src.Seek(Image.HEADER_SIZE, SeekOrigin.Begin);
                    dst.Seek(Image.HEADER_SIZE, SeekOrigin.Begin);
                    transfer(src, dst, size, sc, srcIv, dc, dstIv, pos =>
                    {
                        lock (convertLock)
                        {
                            _convert.percent = (int)(pos * 100 / size);
                            return !_cancel;
                        }
                    });
                }
                lock (convertLock)
                {
                    if (_cancel)
                    {
                        error = new Win32Exception(1223); // ERROR_CANCELLED
                    }
                }
            }
            catch (Exception ex)
            {
                error = new Win32Exception(1359, ex.Message); // ERROR_INTERNAL_ERROR
            }
            Image.clearArray(srcKey);
            Image.clearArray(dstKey);
            lock (convertLock)
            {
                _convert.error = error;
                if (error == null)
                {
                    _convert.percent = 100;
                }
                _convert.working = false;
            }
        }

        public ConvertStatus convertQuery()
        {
            lock (convertLock)
            {
                return _convert;
            }
        }

        public void convertCancel()
        {
            lock (convertLock)
            {
                _cancel = true;
            }
        }

        #endregion
    }
}
