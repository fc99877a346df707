/*
 * Gives file write times and byte sizes, used to order and total cache files.
 */
using System;

namespace QuasaDex.Data.Core.FileSystem
{
    public interface INMFileSystemService
    {
        DateTime GetLastWriteTime(string filePath);

        long GetFileSizeInBytes(string filePath);
    }
}
