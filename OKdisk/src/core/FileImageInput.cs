using System;
using System.IO;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// Image receiving read requests
    /// </summary>
    public class FileImageInput : ImageInput, IDisposable
    {
        /// <summary>
        /// Underlying stream for the image
        /// </summary>
        private FileStream _fileStream;
        /// <summary>
        /// Size of the image
        /// </summary>
        private long _size;

        /// <summary>
        /// Creates a new image input object for given file
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        public FileImageInput(string fileName)
        {
            try
            {
                // The length is read once here and cached, so later growth or truncation of the
                // file is not seen by size.
                _fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                _size = _fileStream.Length;
            } catch (Exception ex) {
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
        }

        #region Interface for Volume

        /// <summary>
        /// Size of the image
        /// </summary>
        public long size { get { return _size; } }

        /// <summary>
        /// Reads given part of the image
        /// </summary>
        /// <param name="offset">Offset of the request</param>
        /// <param name="length">Length of the request</param>
        /// <returns>The requested data</returns>
        public byte[] read(long offset, int length)
        {
            byte[] ret = new byte[length];
            
            try {
                _fileStream.Seek(offset, SeekOrigin.Begin);
                // A short read (for example past the end of the file) counts as a failure rather
                // than returning a partly filled buffer.
                if (_fileStream.Read(ret, 0, length) != length)
                {
                    throw new OKdiskException(OKdiskException.Type.FILE);
                }
            }
            catch (Exception ex)
            {
                // Any seek or read error, including the short-read exception above, is rethrown as
                // a FILE error.
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }

            return ret;
        }

        #endregion
        #region Interface for System.IDisposable

        /// <summary>
        /// Closes the underlying stream
        /// </summary>
        public void Dispose()
        {
            _fileStream.Close();
        }

        #endregion
    }
}
