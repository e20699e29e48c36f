/*
 * Read and write contracts for volume images, implemented both by files and by mounted drives.
 */
using System;

namespace cz.ralnoria.telvator.disk.core
{
    public interface ImageInput: IDisposable
    {
        long size { get; }
        byte[] read(long offset, int length);
    }

    public interface ImageOutput: IDisposable
    {
        void write(long offset, byte[] data);
        void truncate(long size);
    }
}
