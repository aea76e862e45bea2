/*
 * Checks whether a newer version of the running application exists. It downloads a version file
 * from a web address into the temp folder, reads its first line as a version number and compares
 * that with the executing assembly's version. It then tells the user in a message box whether an
 * upgrade is available. TestConnection resolves the host name on its own and is not called by
 * DownloadVersionInfo.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace Alnodor.Update
{
    class UpdateManager
    {
        public UpdateManager()
        {
        }

        public void TestConnection(string url) { 
            Dns.GetHostEntry(url.Replace("http://", String.Empty));
        }

        public void DownloadVersionInfo(string urlBase, string versionInfoFile)
        {
            string url = urlBase + "/" + versionInfoFile;
            WebClient client = new System.Net.WebClient();

            // The file is saved under its own name in %TEMP%, and the path is built again below
            // with the same format.
            client.DownloadFile(url, String.Format("{0}\\{1}", Environment.ExpandEnvironmentVariables("%TEMP%"), versionInfoFile));

            string file = String.Format("{0}\\{1}", Environment.ExpandEnvironmentVariables("%TEMP%"), versionInfoFile);

            if (File.Exists(file))
            {
                TextReader reader = new StreamReader(file);
                string remoteVersion = reader.ReadLine();
                reader.Close();

                // Only the first line was read; the copy is deleted before parsing, so a parse
                // failure leaves no file behind.
                File.Delete(file);

                // Compared part by part, so 1.0.0.10 is newer than 1.0.0.9; a line that is no
                // version number throws FormatException.
                Version remoteVersionNumber = new Version(remoteVersion);

                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                // The fourth part is MinorRevision, the low 16 bits of Revision, so a revision of
                // 65536 or more yields a smaller number here.
                string localVersion = String.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.MinorRevision);
                Version localVersionNumber = new Version(localVersion);

                // Equal versions take the "no upgrade" branch.
                if(localVersionNumber < remoteVersionNumber){
                    DialogResult dlgResult =
                        MessageBox.Show(String.Format("Upgrade from version {0} to {1} is now available! Upgrade now?", localVersion, remoteVersion),
                            "Upgrade available",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);

                    if (dlgResult == DialogResult.Yes)
                    {
                        return;
                    }

                }
                else {
                    MessageBox.Show("There are no upgrades currently available. You have the latest version of SCORM 2 CC.",
                           "No upgrade available",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Information);

                    return;
                }
            }
            else {
                // Reached only if the download left no file at that path.
                throw new ApplicationException("File not found: " + file);
            }

        }
                
    }
}
