/*
 * Contract for zipping a directory into a file and unzipping a file into a directory, each
 * reporting to an observer.
 */
using System;
using System.IO;

namespace Alnodor.Util
{
	public interface IZipUtils
	{
		void ZipFiles(IObserver observer, DirectoryInfo inputDirectory, FileInfo zipFile, string password, int compressionLevel);
        void UnZipFiles(IObserver observer, FileInfo zipFile, DirectoryInfo outputDirectory, string password, bool deleteZipFile);
	}
}
