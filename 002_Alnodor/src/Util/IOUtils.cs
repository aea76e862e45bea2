using System;
using System.IO;
using System.Configuration;
using System.Text;
using System.Xml;
using System.Reflection;
using log4net;
using log4net.Config;

namespace Alnodor.Util
{
	public class IOUtils
	{
		// Returns a new string made by replacing current token with argument, 
		// looking for the form ${__token__}
		public string ReplaceParameter(String parameterizedString, String parameterValue )
		{
			// Only the first "${" and the first "}" after it are used, e.g. ("a${x}b", "V") gives "aVb".
			// Without "${", IndexOf returns -1 and Substring throws.
			int startToken = parameterizedString.IndexOf("${");
			String firstPart = parameterizedString.Substring(0, startToken);
							
			int endToken = parameterizedString.IndexOf("}", startToken);
			endToken ++;
			String lastPart = parameterizedString.Substring(endToken, parameterizedString.Length - endToken);
			
			StringBuilder sb = new StringBuilder();				
			sb.Append(firstPart);
			sb.Append(parameterValue);
			sb.Append(lastPart);
			return sb.ToString();
		}
		
		/// <summary>
		/// BaseDirectory ends with a separator, so GetDirectoryName only trims it. C:\app\ gives
		/// C:\app, not its parent.
		/// </summary>
		public DirectoryInfo GetApplicationDirectory()
		{
			string assemblyDir = 
				System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory); 
			return new DirectoryInfo(assemblyDir);
		}
		
		/// <summary>
		/// Drops everything from the first '?', e.g. "page.html?x=1" gives "page.html".
		/// </summary>
		public String RemoveUrlParameterString(String relativePath)
		{
			if(relativePath.IndexOf("?") != -1 ) {
				relativePath = relativePath.Substring(0,
					relativePath.IndexOf("?"));
			  }
			  return relativePath;
		}
		
		/// <summary>
		/// If the child name is rooted, Path.Combine returns the child alone and the parent is
		/// ignored.
		/// </summary>
		public DirectoryInfo CombineParentAndChildDirectoryNames(
			DirectoryInfo parentDirectoryInfo, string childDirectoryName)
		{
			return new DirectoryInfo(
					Path.Combine(parentDirectoryInfo.FullName,
								 childDirectoryName));
		}
		
		public FileInfo CombineDirectoryNameAndFileName(
			DirectoryInfo parentDirectoryInfo, string fileName)
		{
			return new FileInfo(
					Path.Combine(parentDirectoryInfo.FullName,
								 fileName));
		}
		
		public string GetFileNameWithoutExtension(FileInfo fi)
		{
			return Path.GetFileNameWithoutExtension(fi.Name);
		}
		
		/// <summary>
		/// Create Directories not already in path
		/// i.e. if "x:/a/b/c/d" and /a/b exists /a/b/c and /a/b/c/d will be created
		/// </summary>
		/// <param name="directoryInfo">
		/// A <see cref="DirectoryInfo"/>
		/// </param>
		public void MakeDirectoriesInPath (DirectoryInfo directoryInfo)
		{
			String fullName = directoryInfo.FullName;
			MakeDirectoriesInPath(fullName, false);
		}
		
		public void MakeDirectoriesInPath (FileInfo fileInfo)
		{
			String fullName = fileInfo.FullName;
			MakeDirectoriesInPath(fullName, true);
		}
		
		/// <summary>
		/// Splits only on DirectorySeparatorChar. The root segment at index 0 is never created. For
		/// a file path the last segment is skipped: C:\a\b\f.txt creates C:\a and C:\a\b if they
		/// are missing.
		/// </summary>
		private void MakeDirectoriesInPath(string fullName, bool isFilePath)
		{
			char[] delimiters = { Path.DirectorySeparatorChar };
			String[] directoryNames = fullName.Split(delimiters);
		    int directoryCount = directoryNames.Length;
		    if (isFilePath) 
		    {
		    	directoryCount--;
		    }
		    String firstDirectoryName = directoryNames[0];
		    
		    for (int i = 1; i < directoryCount; i++) 
		    {
		    	firstDirectoryName += Path.DirectorySeparatorChar;
		    	firstDirectoryName += directoryNames[i];
			    DirectoryInfo directoryInfo = new DirectoryInfo(firstDirectoryName);
			    if (! directoryInfo.Exists) {
			    	Directory.CreateDirectory(directoryInfo.FullName);
			    }
			}
		}

        /// <summary>
        /// Returns null for a missing key.
        /// </summary>
        public static string ReadSetting(string key)
        {

            return ConfigurationSettings.AppSettings[key];

        }//ReadSetting

        /// <summary>
        /// Edits the .config file beside the executing assembly. Values already read through the
        /// configuration classes in this process are not reloaded by it.
        /// </summary>
        public static void WriteSetting(string key, string value)
        {
            // load config document for current assembly
            XmlDocument doc = loadConfigDocument();

            // retrieve appSettings node
            XmlNode node = doc.SelectSingleNode("//appSettings");

            // Thrown before the try, so it reaches the caller unwrapped.
            if (node == null) throw new InvalidOperationException("appSettings section not found in config file.");

            try
            {
                // select the 'add' element that contains the key
                XmlElement elem = findSettingElement(node, key);

                if (elem != null)
                {
                    // if it exists, modify it
                    elem.SetAttribute("value", value);
                }
                else
                {
                    // if not add an element
                    elem = doc.CreateElement("add");
                    elem.SetAttribute("key", key);
                    elem.SetAttribute("value", value);
                    node.AppendChild(elem);
                }
                // save it
                doc.Save(getConfigFilePath());
            }
            catch
            {
                throw;
            }

        }//WriteSetting

        public static void RemoveSetting(string key)
        {
            // load config document for current assembly
            XmlDocument doc = loadConfigDocument();

            // retrieve appSettings node
            XmlNode node = doc.SelectSingleNode("//appSettings");

            // A missing key makes findSettingElement return null, and RemoveChild then throws
            // NullReferenceException, which the catch rewraps. A missing appSettings node escapes
            // as InvalidOperationException instead.
            try
            {
                if (node == null)
                    throw new InvalidOperationException("appSettings section not found in config file.");

                // remove 'add' element with coresponding key
                node.RemoveChild(findSettingElement(node, key));
                // save it
                doc.Save(getConfigFilePath());
            }
            catch (NullReferenceException e)
            {
                throw new Exception(string.Format("The key {0} does not exist.", key),e);
            }

        }//RemoveSetting

        // finds the 'add' element whose key attribute equals the key
        private static XmlElement findSettingElement(XmlNode node, string key)
        {
            // Only the add elements directly under the given node are searched. The first
            // case-sensitive key match is returned.
            foreach (XmlNode candidate in node.SelectNodes("add"))
            {
                XmlElement candidateElement = candidate as XmlElement;
                if (candidateElement != null && candidateElement.GetAttribute("key") == key)
                {
                    return candidateElement;
                }
            }
            return null;

        }//findSettingElement

        private static XmlDocument loadConfigDocument()
        {
            // load config document for current assembly
            XmlDocument doc = null;
            try
            {
                doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(getConfigFilePath());
                return doc;
            }

            catch (System.IO.FileNotFoundException e)
            {
                throw new Exception("No configuration file found.", e);
            }

        }//loadConfigDocument

        private static string getConfigFilePath()
        {
            // For app.exe this is app.exe.config in the same folder.
            return Assembly.GetExecutingAssembly().Location + ".config";

        }//getConfigFilePath
    }
}
