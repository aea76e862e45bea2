/*
 * Unit tests of the helpers the converter relies on: reading the SCORM version and type from
 * manifest XML, parsing command-line arguments, refusing a second start of a running conversion,
 * and path utilities. Manifest parses a string and returns its root element, which the version and
 * type helpers take directly.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Xml;
using Alnodor.Scorm2CC;
using Alnodor.Util;
using Xunit;

namespace Alnodor.Tests
{
	public class RulesTests
	{
		private static XmlElement Manifest(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			return document.DocumentElement;
		}

		/// <summary>
		/// An unknown schemaversion such as 2004 5th Edition falls back to scorm1p2, the same value
		/// given for a manifest with no schemaversion.
		/// </summary>
		[Theory]
		[InlineData("1.2", ScormVersion.scorm1p2)]
		[InlineData("CAM 1.3", ScormVersion.scorm2004_2ed)]
		[InlineData("2004 3rd Edition", ScormVersion.scorm2004_3ed)]
		[InlineData("2004 4th Edition", ScormVersion.scorm2004_4ed)]
		[InlineData("2004 5th Edition", ScormVersion.scorm1p2)]
		public void ScormVersionComesFromSchemaversion(string schemaversion, ScormVersion expected)
		{
			// The manifest sits in an arbitrary namespace, so the version lookup must not depend
			// on a SCORM namespace.
			XmlElement manifest = Manifest("<manifest xmlns='urn:x'><metadata><schemaversion>" + schemaversion + "</schemaversion></metadata></manifest>");
			Assert.Equal(expected, new ScormUtils().GetScormVersion(manifest));
		}

		[Fact]
		public void ScormTypeAttributeIsReadByVersion()
		{
			ScormUtils utils = new ScormUtils();
			// Both spellings on one element: the 1.2 reading takes scormtype (sco), the 2004
			// reading takes scormType (asset).
			XmlElement resource = Manifest("<resource xmlns:a='urn:a' a:scormtype='sco' a:scormType='asset'/>");
			Assert.Equal(ScormType.sco, utils.GetScormType(resource, ScormVersion.scorm1p2));
			Assert.Equal(ScormType.asset, utils.GetScormType(resource, ScormVersion.scorm2004_3ed));
			// An unprefixed attribute counts too, and a resource without one is read as asset.
			Assert.Equal(ScormType.sco, utils.GetScormType(Manifest("<resource scormType='sco'/>"), ScormVersion.scorm2004_4ed));
			Assert.Equal(ScormType.asset, utils.GetScormType(Manifest("<resource/>"), ScormVersion.scorm1p2));
			Assert.Equal(ScormVersion.scorm1p2, utils.GetScormVersion(Manifest("<manifest/>")));
		}

		[Fact]
		public void ConsoleUtilsTakesTheArgumentFormsItsCommentsList()
		{
			// Accepted forms are -name value, --name alone (read as "true"), /name:"value" with
			// quotes stripped, and /name=value; lookup ignores case (PARAM2) and an absent name
			// gives null.
			ConsoleUtils utils = new ConsoleUtils(new[] { "-param1", "value1", "--param2", "/param3:\"Test-:-work\"", "/param4=happy", "/in:c:/documents/scorm" });
			Assert.Equal(new[] { "value1", "true", "Test-:-work", "happy", "c:/documents/scorm", null },
				new[] { utils["param1"], utils["PARAM2"], utils["param3"], utils["param4"], utils["in"], utils["out"] });

			// Values after a space that look like names: a drive-letter path, a rooted path, a negative number.
			utils = new ConsoleUtils(new[] { "-in", "C:\\scorm", "/out", "/tmp/cc", "-level", "-5", "/gui", "/xsl:a.xslt" });
			// /gui followed by another name is a bare flag and reads as "true".
			Assert.Equal(new[] { "C:\\scorm", "/tmp/cc", "-5", "true", "a.xslt" },
				new[] { utils["in"], utils["out"], utils["level"], utils["gui"], utils["xsl"] });
		}

		[Fact]
		public void ASecondStartWhileAConversionRunsIsRefusedAndKeepsTheSettings()
		{
			// A zip without a manifest is enough input for the run to start and complete.
			FileInfo zip = Packages.Write(Packages.NewFolder(), "nomanifest.zip", null, "page.html");
			// The 1.2 stylesheet from the built scorm2cc folder is passed for both versions.
			FileInfo xsl = new FileInfo(Path.Combine(Path.GetDirectoryName(typeof(Scorm2ccConverter).Assembly.Location), "scorm2cc/scorm1.2cc.xslt"));
			DirectoryInfo output = Packages.NewFolder();
			Scorm2ccConverter converter = new Scorm2ccConverter();
			// The handlers may run on another thread, hence the concurrent queue and the wait
			// handle.
			ConcurrentQueue<string> errors = new ConcurrentQueue<string>();
			ManualResetEvent complete = new ManualResetEvent(false);
			converter.ConversionError += (sender, e) => errors.Enqueue(e.Exception.Message);
			converter.ConversionComplete += (sender, e) => complete.Set();

			converter.StartConversion(new[] { zip }, output, xsl, xsl);
			// Issued at once, while the first run is not yet Stopped; it must raise exactly one
			// error and leave Output pointing at the first run's folder.
			converter.StartConversion(new[] { zip }, Packages.NewFolder(), xsl, xsl);

			Assert.True(complete.WaitOne(60000));
			Assert.Same(output, converter.Output);
			Assert.Equal(new[] { "Attempt to call 'StartConversion' Failed - Status is not 'Stopped'" }, errors.ToArray());
		}

		[Fact]
		public void IOUtilsRewritesPathsAndMakesFolders()
		{
			IOUtils utils = new IOUtils();
			Assert.Equal("scorm2cc/scorm1.2cc.xslt", utils.ReplaceParameter("scorm2cc/scorm${version}cc.xslt", "1.2"));
			// Everything from the first ? on is dropped; a path without one comes back unchanged.
			Assert.Equal("lesson/page.html", utils.RemoveUrlParameterString("lesson/page.html?mode=review&x=1"));
			Assert.Equal("notes.html", utils.RemoveUrlParameterString("notes.html"));

			DirectoryInfo folder = Packages.NewFolder();
			FileInfo file = new FileInfo(Path.Combine(folder.FullName, "a/b/page.html"));
			// Given a file, only its parent folders are made, not a folder of the file's name;
			// given a directory, the directory itself is made.
			utils.MakeDirectoriesInPath(file);
			Assert.True(Directory.Exists(Path.Combine(folder.FullName, "a/b")));
			Assert.False(Directory.Exists(file.FullName));
			utils.MakeDirectoriesInPath(new DirectoryInfo(Path.Combine(folder.FullName, "c/d")));
			Assert.True(Directory.Exists(Path.Combine(folder.FullName, "c/d")));
		}
	}
}
