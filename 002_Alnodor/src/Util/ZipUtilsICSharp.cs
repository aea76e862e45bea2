using System;
using System.IO;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;

namespace Alnodor.Util
{
	/// <summary>
	/// Zip helper built on SharpZipLib; entry names are relative to the input directory, so its
	/// files lie at the archive's root.
	/// </summary>
	public sealed class ZipUtilsICSharp : IZipUtils
	{
		public void ZipFiles(IObserver observer, System.IO.DirectoryInfo inputDirectory, System.IO.FileInfo zipFile, string password, int compressionLevel)
		{
			string inputDirectoryPath = inputDirectory.FullName;
			string zipFilePath = zipFile.FullName;

			ArrayList fileNames = GenerateFileList(inputDirectoryPath); //generate file list

			// Length of the input path plus one separator, cut from each full path. For
			// C:\work\pkg\a.htm the input is C:\work\pkg, 12 characters are removed, and the
			// entry name is a.htm.
			int sourcePathLength = inputDirectoryPath.Length + 1;
			FileStream sourceFileStream = null;
			ZipEntry zipEntry = null;
			byte[] zipBuffer;
			ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(zipFilePath));
			// An empty password is treated like null, so no encryption is set.
			if(password != null && !password.Equals(String.Empty)) zipOutputStream.Password = password;
			zipOutputStream.SetLevel(compressionLevel); 	// 0 - store only to 9 - means best compression
			foreach(string file in fileNames)
			{
				zipEntry = new ZipEntry(file.Remove(0, sourcePathLength));
				zipOutputStream.PutNextEntry(zipEntry);
				// Paths ending in "/" stand for empty directories and get an entry but no data.
				if(!file.EndsWith(@"/"))
				{
					sourceFileStream = File.OpenRead(file);
							
					// The whole file is read into one buffer, so memory use grows with the largest
					// file.
					zipBuffer = new byte[sourceFileStream.Length];
					sourceFileStream.Read(zipBuffer, 0, zipBuffer.Length);
					sourceFileStream.Close();
					zipOutputStream.Write(zipBuffer, 0, zipBuffer.Length);
				}
			}
			zipOutputStream.Finish();
			zipOutputStream.Close();
		}

		/// <summary>
		/// Lists files depth first; a directory with no files and no subdirectories is added once,
		/// as its path plus "/".
		/// </summary>
		private ArrayList GenerateFileList(string Dir)
		{
			ArrayList fileList = new ArrayList();
			bool Empty = true;
			foreach (string file in System.IO.Directory.GetFiles(Dir)) // add each file in directory
			{
				fileList.Add(file);
				Empty = false;
			}        
			if (Empty)
				if (System.IO.Directory.GetDirectories(Dir).Length == 0 ) // if directory is completely empty, add it
					fileList.Add(Dir + @"/");
			foreach (string dirs in System.IO.Directory.GetDirectories(Dir)) // recursive
				foreach (object obj in GenerateFileList(dirs))
					fileList.Add(obj);
			return fileList; // return file list
		}

		public void UnZipFiles(IObserver observer, System.IO.FileInfo zipFile, System.IO.DirectoryInfo outputDirectory, string password, bool deleteZipFile)
		{
			string zipFilePath = zipFile.FullName;
			string outputDirectoryPath = outputDirectory.FullName;
			ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(zipFilePath));
			if(password != null && !password.Equals(String.Empty)) zipInputStream.Password = password;
			string temporaryDirectoryPath = string.Empty;
			ZipEntry zipEntry;
			// Entries are written under the output directory only; directory entries, whose file
			// name is empty, and names ending in ".ini" are skipped.
			while( (zipEntry = zipInputStream.GetNextEntry()) != null)
			{
				string directoryPath = outputDirectoryPath;
				string fileName = Path.GetFileName(zipEntry.Name);
				if(directoryPath != "") Directory.CreateDirectory(directoryPath);
                if(fileName!=String.Empty && !zipEntry.Name.EndsWith(".ini"))
				{
					string fullPath = directoryPath+"\\"+zipEntry.Name;
					// Drops a space that follows a backslash in the joined path.
					fullPath = fullPath.Replace("\\ ",@"\");
					// Entries whose resolved path falls outside the output directory are skipped
					// without error.
					if(!IsInsideDirectory(fullPath, outputDirectoryPath)) continue;
					string fullDirPath = Path.GetDirectoryName(fullPath);
					if(!Directory.Exists(fullDirPath)) Directory.CreateDirectory(fullDirPath);
					FileStream fileStream = File.Create(fullPath);
					int size = 2048;
					byte[] data = new byte[2048];
					while (true)
					{
						size = zipInputStream.Read(data, 0, data.Length);
						if (size > 0) fileStream.Write(data, 0, size);
						else break;
					}
					fileStream.Close();
                }
			}
			zipInputStream.Close();
            // The archive is deleted only after the input stream is closed, because an open handle
            // would block the delete.
            if(deleteZipFile) File.Delete(zipFilePath);
		}

		private static bool IsInsideDirectory(string path, string directoryPath)
		{
			// The trailing separator keeps a sibling such as "out2" from matching the base "out".
			string basePath = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}
	}
}
