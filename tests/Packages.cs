/*
 * Helpers that create test input: NewFolder makes a new, uniquely named folder under the system
 * temp path, and Write builds a zip in a folder from a manifest string and a list of entry names.
 * Manifest1p2 and Manifest2004 are small SCORM manifests, and Write1p2 and Write2004 pair each one
 * with the files its resources name. Tests change the manifests by string replacement, so their
 * exact text matters.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Alnodor.Tests
{
	/// <summary>
	/// Builds SCORM packages (.zip) in a fresh temporary folder for the tests.
	/// </summary>
	public static class Packages
	{
		/// <summary>
		/// Two resources: res1 is a SCO whose href carries a query string and depends on res2, an
		/// asset, and item2 nests inside item1. Tests edit this text by exact substring, such as
		/// href='notes.html'&gt;, so changing its quoting or spacing breaks them.
		/// </summary>
		public const string Manifest1p2 =
			"<manifest identifier='course12' xmlns='http://www.imsproject.org/xsd/imscp_rootv1p1p2' xmlns:adlcp='http://www.adlnet.org/xsd/adlcp_rootv1p2'>" +
			"<metadata><schema>ADL SCORM</schema><schemaversion>1.2</schemaversion></metadata>" +
			"<organizations default='org1'><organization identifier='org1'><title>Course</title>" +
			"<item identifier='item1' identifierref='res1'><title>Lesson</title>" +
			"<item identifier='item2' identifierref='res2'><title>Notes</title></item></item>" +
			"</organization></organizations><resources>" +
			"<resource identifier='res1' type='webcontent' adlcp:scormtype='sco' href='lesson/page.html?mode=review'>" +
			"<file href='lesson/page.html'/><file href='lesson/style.css'/><dependency identifierref='res2'/></resource>" +
			"<resource identifier='res2' type='webcontent' adlcp:scormtype='asset' href='notes.html'><file href='notes.html'/></resource>" +
			"</resources></manifest>";

		/// <summary>
		/// One SCO resource using the 2004 attribute spelling scormType, with an empty sequencing
		/// element on its item.
		/// </summary>
		public const string Manifest2004 =
			"<manifest identifier='course2004' xmlns='http://www.imsglobal.org/xsd/imscp_v1p1' xmlns:adlcp='http://www.adlnet.org/xsd/adlcp_v1p3' xmlns:imsss='http://www.imsglobal.org/xsd/imsss'>" +
			"<metadata><schema>ADL SCORM</schema><schemaversion>2004 3rd Edition</schemaversion></metadata>" +
			"<organizations default='org1'><organization identifier='org1'><title>Course</title>" +
			"<item identifier='item1' identifierref='res1'><title>Unit</title><imsss:sequencing/></item>" +
			"</organization></organizations><resources>" +
			"<resource identifier='res1' type='webcontent' adlcp:scormType='sco' href='unit.html'><file href='unit.html'/></resource>" +
			"</resources></manifest>";

		public static DirectoryInfo NewFolder()
		{
			// A GUID in N format, 32 hex digits without dashes, keeps folders from different tests
			// and runs apart.
			DirectoryInfo folder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "s2cc-" + Guid.NewGuid().ToString("N")));
			folder.Create();
			return folder;
		}

		/// <summary>
		/// Writes a zip with the manifest (when given) and a small page for every other entry name.
		/// </summary>
		public static FileInfo Write(DirectoryInfo folder, string name, string manifest, params string[] files)
		{
			FileInfo zip = new FileInfo(Path.Combine(folder.FullName, name));
			// Disposing the archive writes the zip's central directory and closes the file before
			// the FileInfo is returned.
			using (ZipArchive archive = new ZipArchive(File.Create(zip.FullName), ZipArchiveMode.Create))
			{
				// A null manifest gives a zip without imsmanifest.xml.
				if (manifest != null) Add(archive, "imsmanifest.xml", manifest);
				// Each entry holds a tiny HTML page naming itself; names are stored as given, so
				// ../escaped.html or lesson/page.html keep their path parts.
				foreach (string file in files) Add(archive, file, "<html><body>" + file + "</body></html>");
			}
			return zip;
		}

		public static FileInfo Write1p2(DirectoryInfo folder, string name)
		{
			return Write(folder, name, Manifest1p2, "lesson/page.html", "lesson/style.css", "notes.html");
		}

		public static FileInfo Write2004(DirectoryInfo folder, string name)
		{
			return Write(folder, name, Manifest2004, "unit.html");
		}

		private static void Add(ZipArchive archive, string entryName, string text)
		{
			// Disposing the writer flushes the text into the entry and closes its stream; an
			// archive in Create mode allows only one open entry at a time.
			using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entryName).Open()))
			{
				writer.Write(text);
			}
		}
	}
}
