using System;
using System.IO;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// Image receiving write requests
    /// </summary>
    public class FileImageOutput : ImageOutput, IDisposable
    {
        /// <summary>
        /// Underlying stream for the image
        /// </summary>
        private FileStream _fileStream;

        /// <summary>
        /// Creates a new image output object for given file
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        public FileImageOutput(string fileName)
        {
            try {
                // FileMode.Open means the file must already exist; this class never creates it.
                _fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
            } catch (Exception ex) {
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
        }

        #region Interface for Volume

        /// <summary>
        /// Writes data to given position in the image
        /// </summary>
        /// <param name="offset">Offset of the request</param>
        /// <param name="data">The data to write</param>
        public void write(long offset, byte[] data)
        {
            try {
                // Each write seeks first, so callers may write at any offset in any order; writing
                // past the end grows the file.
                _fileStream.Seek(offset, SeekOrigin.Begin);
                _fileStream.Write(data, 0, data.Length);
            }
            catch (Exception ex)
            {
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
        }

        /// <summary>
        /// Truncates the image to given size
        /// </summary>
        /// <param name="size">The new size of the image</param>
        public void truncate(long size)
        {
            try
            {
                // SetLength can shrink or extend the file; extended space has no defined content
                // here.
                _fileStream.SetLength(size);
            }
            catch (Exception ex)
            {
                throw new OKdiskException(OKdiskException.Type.FILE, ex);
            }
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
