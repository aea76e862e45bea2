/*
 * Zips and unzips with the J# java.util.zip classes. ZipFiles walks the input folder recursively
 * through ZipDirectory and names each entry by its path below that folder, so the folder's
 * contents sit at the archive root. UnZipFiles forwards to UnZipFile, which extracts file entries
 * under the target folder. The optional observer gets a callback per directory and per chunk,
 * always with id 10.
 */
using System;
using System.IO;
//add reference to vjslib if this does not resolve
using java.io;          //for java.io.FileOutputStream;
using java.util.zip;    //for ZipOutputStream

namespace Alnodor.Util
{
	public class ZipUtilsJSharp : IZipUtils
	{
		public void ZipFiles(IObserver observer, System.IO.DirectoryInfo inputDirectory, System.IO.FileInfo zipFile, string password, int compressionLevel)
		{
			// A failure while zipping reaches the caller; the zip is closed either way.
			ZipOutputStream zipOutputStream = null;
			try
			{
				// An empty folderPath marks the top level, so the input folder's own files become
				// entries with bare names.
				zipOutputStream= new ZipOutputStream(new FileOutputStream(zipFile.FullName)); 
				ZipDirectory(observer, inputDirectory.FullName, zipOutputStream, "");
			}
			finally
			{
				if(zipOutputStream!=null) zipOutputStream.close();
			}
		}

		public void UnZipFiles(IObserver observer, System.IO.FileInfo zipFile, System.IO.DirectoryInfo outputDirectory, string password, bool deleteZipFile)
		{
			UnZipFile(observer, new java.io.File(zipFile.FullName), new java.io.File(outputDirectory.FullName));
		}

		/// <summary>
		/// Recurses depth first: each subdirectory's name is joined to folderPath with
		/// java.io.File.separator. So file c.txt in sub\deep becomes entry "sub" + separator +
		/// "deep" + separator + "c.txt". Empty subdirectories add no entry.
		/// </summary>
		private void ZipDirectory(IObserver observer, string dir2zip, ZipOutputStream zos, string folderPath)
		{
			java.io.File dir = new java.io.File(dir2zip);
			int OBSERVER_ID = 10;
			if(observer!=null) observer.Callback(OBSERVER_ID, String.Format("Zipping {0}", dir.getName()));
			String[] dirlist = dir.list();
			sbyte[] readBuffer = new sbyte[2156];
			int bytesIn = 0;
			for (int i = 0; i < dirlist.Length; i++)
			{
				java.io.File f = new java.io.File(dir, dirlist[i]);
				if (f.isDirectory())
				{
					String filePath = f.getPath();
					if(String.IsNullOrEmpty(folderPath)) this.ZipDirectory(observer, filePath, zos, f.getName());
					else this.ZipDirectory(observer, filePath, zos, folderPath+java.io.File.separator+f.getName());
					continue;
				}
				FileInputStream fis = new FileInputStream(f);
				ZipEntry anEntry = null;
				if(String.IsNullOrEmpty(folderPath)) anEntry = new ZipEntry(f.getName());
				else anEntry = new ZipEntry(folderPath+java.io.File.separator+f.getName());
				zos.putNextEntry(anEntry);
				// read returns -1 at end of file. Each chunk of up to 2156 bytes is written and
				// reported, so a large file gives many callbacks.
				while((bytesIn = fis.read(readBuffer)) != -1)
				{
					zos.write(readBuffer, 0, bytesIn);
					if(observer!=null) observer.Callback(OBSERVER_ID, String.Format("Adding to zip: {0}, {1} bytes", anEntry.getName(), bytesIn));
				}
				fis.close();
			}    
		}
		
		/// <summary>
		/// Normalises both paths and appends exactly one separator to the base. Thus for C:\out,
		/// the path C:\out\a.htm passes, but C:\out2\a.htm and C:\out itself do not; letter case is
		/// ignored.
		/// </summary>
		private static bool IsInsideDirectory(string path, string directoryPath)
		{
			string basePath = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Creates the target folder and its parents, then streams the entries one by one. Each
		/// file's path is built under the canonical target folder, its missing parent folders are
		/// made, and its bytes are copied in reads of 512 bytes.
		/// </summary>
		private void UnZipFile(IObserver observer, java.io.File zipFile, java.io.File targetFolder)
		{
			IOUtils ioUtils = new IOUtils();
			targetFolder.mkdirs();
			java.io.BufferedInputStream bufferedInputStream = null;
			java.io.BufferedOutputStream bufferedOutputStream = null;
			ZipInputStream zipInputStream = null;
			ZipEntry zipEntry;

			int bytesIn;
			int readBuffer = 512;
			sbyte[] buffer = new sbyte[readBuffer];


			// The zip is opened before the try, so a missing or unreadable zip file throws before
			// any entry is read and before the catch below applies.
			bufferedInputStream = new java.io.BufferedInputStream(new FileInputStream(zipFile), readBuffer);
			zipInputStream = new ZipInputStream(bufferedInputStream);
			int OBSERVER_ID = 10;
			if(observer!=null) observer.Callback(OBSERVER_ID, String.Format("Unzipping {0}", zipFile.getName()));
			try
			{
				while((zipEntry = zipInputStream.getNextEntry()) != null)
				{
					if(!zipEntry.isDirectory())
					{
						// Directory entries are skipped above, and this substring match is
						// case-sensitive: it skips any name containing "tfs" anywhere, such as
						// "a/tfs/b.htm" or "stfs.txt".
						if(zipEntry.getName().Contains("tfs")) continue;
						string systemIndependentFileName = zipEntry.getName();
						string canonicalTargetFolderPath = targetFolder.getCanonicalPath();
						DirectoryInfo directoryInfo = new DirectoryInfo(canonicalTargetFolderPath);
						FileInfo fileInfo = ioUtils.CombineDirectoryNameAndFileName(directoryInfo, systemIndependentFileName);
						// An entry named ..\x.txt resolves outside the target folder and is
						// skipped, so nothing is written beyond it.
						if(!IsInsideDirectory(fileInfo.FullName, canonicalTargetFolderPath)) continue;
						ioUtils.MakeDirectoriesInPath(fileInfo);

						java.io.File fileTarget = new java.io.File(fileInfo.FullName);
						bufferedOutputStream = new java.io.BufferedOutputStream(new FileOutputStream(fileTarget), readBuffer);

						// The counter starts at zero for each file. The thread sleeps 1 ms on the
						// 41st chunk and after every 40 chunks from then on.
						int nConsecutiveSleeps = 0;
						while(((bytesIn = zipInputStream.read(buffer)) != -1))
						{
							bufferedOutputStream.write(buffer, 0, bytesIn);
							if(observer!=null) observer.Callback(OBSERVER_ID, String.Format("Extracting from zip: {0}, {1} bytes", systemIndependentFileName, bytesIn));

							if(nConsecutiveSleeps>=40)
							{
							try { java.lang.Thread.sleep(1); } catch(java.lang.InterruptedException ex) { ex.printStackTrace(); }
							nConsecutiveSleeps=0;
							}
							nConsecutiveSleeps++;
						}

						// Ensure that the file timestamp of the newly-created file is the same as it was in the zip.
						// The alternative is that many of the extracted files will have a very similar timestamp.
						fileTarget.setLastModified(zipEntry.getTime());

						bufferedOutputStream.flush();
						bufferedOutputStream.close();
					}
					zipInputStream.closeEntry();
				}
				zipInputStream.close();
			}
			catch(java.io.IOException ioEx)
			{
				// Only an IOException gets this cleanup: the zip stream and the last output stream
				// are closed, then the same exception is thrown again. Other exception types pass
				// straight through.
				zipInputStream.close();
				if(bufferedOutputStream!=null)
				{
					bufferedOutputStream.flush();
					bufferedOutputStream.close();
				}
				throw ioEx;
			}
		}
	}
}
