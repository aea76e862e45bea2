using System;
using System.IO;
using System.IO.Compression;

namespace Alnodor.Util
{
    /// <summary>
    /// Writes and reads a single GZip stream, not a multi-file zip archive. The observer, password,
    /// compression level and delete flag are not used.
    /// </summary>
    public sealed class GZipUtils : IZipUtils
    {
        /// <summary>
        /// Zip Files
        /// </summary>
        /// <param name="observer">
        /// Observer tracks progress of zip and unzip operations
        /// </param>
        /// <param name="inputDirectory">directory containing files to zip</param>
        /// <param name="zipFile">output .zip file</param>
        /// <param name="password">password to apply to zip file</param>
        /// <param name="compressionLevel">
        /// value 0 to 9: 9 is maximum compression, 0 is minimum 
        /// </param>
        public void ZipFiles(IObserver observer, DirectoryInfo inputDirectory, FileInfo zipFile,
            String password, int compressionLevel)
        {
			ZipFile(inputDirectory.FullName, zipFile.FullName);
        }

        /// <summary>
        /// UnZip Files
        /// </summary>
        /// <param name="observer">
        /// Observer tracks progress of zip and unzip operations
        /// </param>
        /// <param name="zipFile">zip file to unzip</param>
        /// <param name="outputDirectory">output directory to place unzipped content</param>
        /// <param name="password">password of zip file</param>
        /// <param name="deleteZipFile">
        /// <code>true</code> if zip file should be deleted, otherwise
        /// <code>false</code>
        /// </param>
        public void UnZipFiles(IObserver observer, FileInfo zipFile, DirectoryInfo outputDirectory,
            String password, bool deleteZipFile)
        {
            // Decompresses into a single file created at the output directory's full path.
            UnZipFile(zipFile.FullName, outputDirectory.FullName);
        }
        #region Private methods
        private void ZipFile(string sourceFile, string destinationFile)
        {
            using (FileStream fileStreamIn = File.OpenRead(sourceFile))
            {
                using (FileStream fileStreamOut = File.Create(destinationFile))
                {
                    using (GZipStream GZipStreamOut = new GZipStream(fileStreamOut, CompressionMode.Compress))
                    {
                        // Copies in 1024-byte chunks. Read returning 0 marks the end of the input.
                        byte[] bytes = new byte[1024];
                        int numReadBytes = fileStreamIn.Read(bytes, 0, bytes.Length);
                        while (numReadBytes > 0)
                        {
                            GZipStreamOut.Write(bytes, 0, numReadBytes);
                            numReadBytes = fileStreamIn.Read(bytes, 0, bytes.Length);
                        }
                        // Closing here writes the GZip footer. The using blocks then dispose
                        // again, which has no further effect.
                        GZipStreamOut.Close();
                    }
                }
            }
        }
            
        private void UnZipFile(string sourceFile, string destinationFile)
		{
		    using (FileStream fileStreamIn = File.Open(sourceFile, FileMode.Open))
		    {
	            // destination
	            using (FileStream fileStreamOut = File.Create(destinationFile))
	            {
                    using (GZipStream zipStream = new GZipStream(fileStreamIn, CompressionMode.Decompress))
                    {
                        // Copies one byte at a time. ReadByte returns -1 at the end of the stream.
                        int numReadBytes = zipStream.ReadByte();
                        while (numReadBytes != -1)
                        {
                            fileStreamOut.WriteByte((Byte)numReadBytes);
                            numReadBytes = zipStream.ReadByte();
                        }
                        zipStream.Close();
                    }
                }
            }
		}
		#endregion         
    }
}
