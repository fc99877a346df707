/*
 * Reads file metadata through System.IO, returning a path's local last-write time and its size in
 * bytes.
 */
using System;
using System.IO;
using QuasaDex.Data.Core.FileSystem;

namespace QuasaDex.Data.Droid.FileSystem
{
	public class NMFileSystemService : INMFileSystemService
	{
		public DateTime GetLastWriteTime(string fileName)
		{
			return File.GetLastWriteTime(fileName);
		}

		public long GetFileSizeInBytes(string fileName)
		{
			var info = new FileInfo(fileName);
			// Length throws FileNotFoundException when the path does not exist.
			return info.Length;
		}
	}
}
