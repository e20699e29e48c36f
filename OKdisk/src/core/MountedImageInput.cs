using System;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// Image receiving read requests
    /// </summary>
    public class MountedImageInput : ImageInput, IDisposable
    {
        /// <summary>
        /// Drive of the mounted volume
        /// </summary>
        private char _drive;
        /// <summary>
        /// Size of the volume
        /// </summary>
        private long _size;

        /// <summary>
        /// Creates a new image input object for given drive
        /// </summary>
        /// <param name="drive">Drive of the mounted volume</param>
        public MountedImageInput(char drive)
        {
            // The size is taken from the driver once when constructed and cached for the lifetime
            // of this object.
            Driver.MountedVolumeInfo vi = Driver.instance.getMountedVolumeInfo(drive);

            _drive = drive;
            _size = vi.imageSize;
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
            // Reads go straight to the driver by drive letter, with no local buffering or length
            // check.
            return Driver.instance.rawRead(_drive, offset, length);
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
