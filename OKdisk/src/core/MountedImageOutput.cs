using System;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// Image receiving write requests
    /// </summary>
    public class MountedImageOutput : ImageOutput, IDisposable
    {
        /// <summary>
        /// Drive of the mounted volume
        /// </summary>
        private char _drive;

        /// <summary>
        /// Creates a new image output object for given drive
        /// </summary>
        /// <param name="drive">Drive of the mounted volume</param>
        public MountedImageOutput(char drive)
        {
            // Holds only the drive letter; every request goes to the driver, so there is nothing
            // to release on Dispose.
            _drive = drive;
        }

        #region Interface for Volume

        /// <summary>
        /// Writes data to given position in the image
        /// </summary>
        /// <param name="offset">Offset of the request</param>
        /// <param name="data">The data to write</param>
        public void write(long offset, byte[] data)
        {
            Driver.instance.rawWrite(_drive, offset, data);
        }

        /// <summary>
        /// Truncates the image to given size
        /// </summary>
        /// <param name="size">The new size of the image</param>
        public void truncate(long size)
        {
            Driver.instance.rawTruncate(_drive, size);
        }

        #endregion
        #region Interface for System.IDisposable

        /// <summary>
        /// Nothing to release
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
