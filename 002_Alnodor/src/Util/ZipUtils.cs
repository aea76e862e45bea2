using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Alnodor.Util
{
    public sealed class ZipUtils
    {
        public void ZipFiles(DirectoryInfo inputDirectory, FileInfo zipFile, string password, int compressionLevel)
        {
            // Get in/out names
            string inputParentDirectory = inputDirectory.FullName;
            string zipFileName = zipFile.FullName;

            // Get all the files within the directory
            ArrayList fileList = this.GenerateFileList(inputParentDirectory);
            
            // Get last full dir name
            int parentLength = Directory.GetParent(inputParentDirectory).ToString().Length;
            parentLength++;

		    // Open new zip file
            ZipOutputStream stream = new ZipOutputStream(File.Create(zipFileName));
            // Set the password
            if (password != null && password != string.Empty)            
            {
                 // A null or empty password leaves the archive unencrypted.
                 stream.Password = password;
            }

            // Set the compression ratio
            stream.SetLevel(compressionLevel);

            // Loop through the file list
            foreach (string eachFileName in fileList)
            {
                // An empty directory is listed with a trailing "/", so it becomes a directory
                // entry with no data.
                ZipEntry newEntry = new ZipEntry(eachFileName.Remove(0, parentLength));
                stream.PutNextEntry(newEntry);

                // Make sure we're not zipping a directory
                if (! eachFileName.EndsWith(@"/"))
                {
                    // Read the file into the zip stream
                    FileStream fs = File.OpenRead(eachFileName);
                    // The whole file is held in memory at once.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    stream.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }

		    // Close and release the stream
		    stream.Finish();
		    stream.Close();
        }

        /// <summary>
        /// Lists every file under Dir, depth first. A directory with no files and no subdirectories
        /// is added with a trailing "/" so it survives in the archive. A directory holding only
        /// subdirectories is not listed itself.
        /// </summary>
        private ArrayList GenerateFileList(string Dir) 
        {
            ArrayList fileList = new ArrayList();
            bool Empty = true;
            foreach (string file in Directory.GetFiles(Dir)) // add the files
            { 
                fileList.Add(file);
                Empty = false;    
            }
            
            if (Empty)
            {
                if (Directory.GetDirectories(Dir).Length == 0)
                {
                  // if directory is completely empty, add it
                    fileList.Add(Dir + @"/" );
                }
            }
            
            foreach (string dirs in Directory.GetDirectories(Dir))  // recursive
            {
                foreach (object obj in GenerateFileList(dirs))
                {
                    fileList.Add(obj);
                }    
            }
            return fileList;  // return file list
        }

        public void UnZipFiles(FileInfo zipFile, DirectoryInfo outputDirectory, string password, bool deleteZipFile)
        {

            // Get in/out filenames
            string inputFileName = zipFile.FullName;
            string outputParentDirectoryName = outputDirectory.FullName;

            // Open the file for read and initialise decompressor
            ZipInputStream inputStream = new ZipInputStream(File.OpenRead(inputFileName));

            // Set the password if required
            if (password != null && password != string.Empty)
            {
                inputStream.Password = password;
                
            }

            ZipEntry theEntry;
            while ((theEntry = inputStream.GetNextEntry()) != null)
            {
                // Every entry is placed under the output root. Subdirectories come from the entry
                // name.
                string directoryName = outputParentDirectoryName;
                string fName = Path.GetFileName(theEntry.Name);
                if (directoryName != "")
                {
                    Directory.CreateDirectory(directoryName);
                }

                // Create the file if needed
                if (fName != String.Empty && !theEntry.Name.EndsWith(".ini"))
                {
                    // Build the filename counting for directory spaces
                    string fullNameWithSpaceFix = directoryName + @"\" + theEntry.Name; 
                    // A space right after a backslash is removed, so "out\ a.txt" becomes
                    // "out\a.txt".
                    fullNameWithSpaceFix = fullNameWithSpaceFix.Replace(@"\ ",@"\");

                    // Only write entries that stay inside the output directory
                    if (! IsInsideDirectory(directoryName, fullNameWithSpaceFix))
                    {
                        continue;
                    }
                    
                    // Create any directories if required
                    string parentDirectoryName = Path.GetDirectoryName(fullNameWithSpaceFix);
                    if (! Directory.Exists(parentDirectoryName))
                    {
                        Directory.CreateDirectory(parentDirectoryName);
                    }

                    FileStream streamWriter = File.Create(fullNameWithSpaceFix);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        // Read returns 0 at the end of the current entry, not the end of the
                        // archive.
                        size = inputStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }                 
                    streamWriter.Close();
                }
            }

            inputStream.Close();

            // Delete the zip file if requried
            if (deleteZipFile)
            {
                // The zip is deleted only after the input stream is closed.
                File.Delete(inputFileName);
            }

        }

        /// <summary>
        /// A separator is appended so that "C:\out" does not match "C:\output\x". Paths are
        /// compared without regard to case.
        /// </summary>
        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            string basePath = Path.GetFullPath(baseDirectory);
            if (! basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
