/*
 * End-to-end tests that build SCORM packages with Packages, run the program as a separate mono
 * process in console mode, and check both its log text and the files it writes. RunConsole builds
 * the command line, redirects standard output and gives the child its own TEMP folder; the short
 * overload uses the build folder and a fresh temp folder. AssertCartridge opens a produced zip and
 * checks the cartridge manifest, the wrapper page's frame and API variable, and the expected
 * entries plus three script files. WriteTwoScos and AssertTwoScosKeepTheirWrappers are used as a
 * pair by two tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Xunit;

namespace Alnodor.Tests
{
	/// <summary>
	/// Runs s2cc.exe /gui:console as a child process, so it reads its own s2cc.exe.config.
	/// </summary>
	public class ConsoleConversionTests
	{
		/// <summary>
		/// Namespace the cartridge manifest's elements are expected in; AssertCartridge binds it to
		/// the prefix cc for its XPath queries.
		/// </summary>
		private const string CC = "http://www.imsglobal.org/xsd/imscc/imscp_v1p1";
		/// <summary>
		/// Folder of the built program assembly, used as the child's working directory and copied
		/// whole in OlderConverterFromTheConfigConvertsToo.
		/// </summary>
		private static readonly string BuiltFolder = Path.GetDirectoryName(typeof(Alnodor.Scorm2CC.Program).Assembly.Location);

		private static string RunConsole(string exeFolder, DirectoryInfo temp, params string[] args)
		{
			// Each argument is wrapped in double quotes so a path with spaces stays one argument,
			// and /gui:console goes last; for example /in:X and /out:Y give mono s2cc.exe "/in:X"
			// "/out:Y" /gui:console.
			ProcessStartInfo start = new ProcessStartInfo("mono", "s2cc.exe " + string.Join(" ", args.Select(a => "\"" + a + "\"")) + " /gui:console");
			start.WorkingDirectory = exeFolder;
			// UseShellExecute must be false for standard output to be redirected and for the
			// environment changes below to reach the child.
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			// Pointing TEMP at a given folder lets ArchiveEntryOutsideTheUnzipFolderIsSkipped look
			// at what the program writes there.
			start.EnvironmentVariables["TEMP"] = temp.FullName;
			// Asks Mono to map file paths case-insensitively and to accept backslashes as
			// separators.
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process process = Process.Start(start))
			{
				// Output is read to the end before waiting, so a child that fills the pipe buffer
				// cannot stall while the test waits on it.
				string output = process.StandardOutput.ReadToEnd();
				// Allows two minutes; on timeout the assertion fails with the output gathered so
				// far as its message.
				Assert.True(process.WaitForExit(120000), output);
				return output;
			}
		}

		private static string RunConsole(params string[] args)
		{
			// Shorthand used by most tests: the built program with a new, empty temp folder.
			return RunConsole(BuiltFolder, Packages.NewFolder(), args);
		}

		/// <summary>
		/// GetEntry returns null for a missing name, so an absent entry ends in an exception here
		/// instead of a failed assertion.
		/// </summary>
		private static XmlDocument ReadEntry(ZipArchive archive, string name)
		{
			XmlDocument document = new XmlDocument();
			using (Stream stream = archive.GetEntry(name).Open()) document.Load(stream);
			return document;
		}

		/// <summary>
		/// Checks a cartridge .zip: manifest at the root, the SCO launching its wrapper page, and the files.
		/// </summary>
		private static void AssertCartridge(FileInfo zip, string identifier, string wrapper, string frameSrc, string api, params string[] files)
		{
			// Besides the zip, the conversion leaves a folder of the same name without the
			// extension, e.g. course12 beside course12.zip.
			Assert.True(Directory.Exists(Path.ChangeExtension(zip.FullName, null)));
			using (ZipArchive archive = ZipFile.OpenRead(zip.FullName))
			{
				XmlDocument manifest = ReadEntry(archive, "imsmanifest.xml");
				XmlNamespaceManager ns = new XmlNamespaceManager(manifest.NameTable);
				ns.AddNamespace("cc", CC);
				// The cartridge keeps the source manifest's identifier, course12 or course2004 in
				// these tests.
				Assert.Equal(identifier, manifest.SelectSingleNode("/cc:manifest/@identifier", ns).Value);
				Assert.Equal("1.0.0", manifest.SelectSingleNode("//cc:metadata/cc:schemaversion", ns).InnerText);
				// Resource res1 must be reached from an item nested inside the top item of a
				// rooted-hierarchy organization, and that item must have a title.
				Assert.NotNull(manifest.SelectSingleNode("//cc:organization[@structure='rooted-hierarchy']/cc:item/cc:item[@identifierref='res1']/cc:title", ns));
				Assert.Equal(wrapper, manifest.SelectSingleNode("//cc:resource[@identifier='res1']/@href", ns).Value);
				// No SCORM type attribute may remain, in either the 1.2 spelling scormtype or the
				// 2004 spelling scormType; local-name() matches it in any namespace.
				Assert.Null(manifest.SelectSingleNode("//@*[local-name()='scormtype' or local-name()='scormType']"));

				XmlDocument page = ReadEntry(archive, wrapper);
				// The first frame element must load frameSrc; for the 1.2 package this keeps the
				// launch query string, as in lesson/page.html?mode=review.
				Assert.Equal(frameSrc, ((XmlElement)page.GetElementsByTagName("frame")[0]).GetAttribute("src"));
				// The page's script text must declare the runtime object: API for the 1.2 packages
				// and API_1484_11 for the 2004 one in the calls below.
				Assert.Contains("var " + api + " =", page.InnerText);
				// Every cartridge must also carry the three script files named here, whatever the
				// package.
				foreach (string file in files.Concat(new[] { "alnodor.xml.js", "alnodor.cocd.js", "alnodor.rte.js" }))
				{
					Assert.NotNull(archive.GetEntry(file));
				}
			}
		}

		/// <summary>
		/// Two SCOs whose launch files share a name in different folders each keep a wrapper of their own.
		/// </summary>
		private static void WriteTwoScos(DirectoryInfo input)
		{
			// Starting from Manifest1p2, the notes resource becomes a SCO launching
			// notes/page.html, so two SCOs launch a file called page.html in different folders.
			Packages.Write(input, "twoscos.zip", Packages.Manifest1p2.Replace("adlcp:scormtype='asset' href='notes.html'><file href='notes.html'/>",
				"adlcp:scormtype='sco' href='notes/page.html'><file href='notes/page.html'/>"), "lesson/page.html", "lesson/style.css", "notes/page.html");
		}

		private static void AssertTwoScosKeepTheirWrappers(DirectoryInfo output)
		{
			using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(output.FullName, "twoscos.zip")))
			{
				foreach (string sco in new[] { "lesson/page.html", "notes/page.html" })
				{
					// Wrapper names come from the launch path without extension, slashes turned
					// into underscores: notes/page.html gives sco_wrapper_notes_page.html.
					XmlDocument page = ReadEntry(archive, "sco_wrapper_" + Path.ChangeExtension(sco, null).Replace('/', '_') + ".html");
					// StartsWith rather than Equal because the lesson SCO's frame source carries
					// the ?mode=review query.
					Assert.StartsWith(sco, ((XmlElement)page.GetElementsByTagName("frame")[0]).GetAttribute("src"));
				}
			}
		}

		[Fact]
		public void ConvertsScorm1p2And2004PackagesAndSkipsOneWithoutManifest()
		{
			DirectoryInfo input = Packages.NewFolder();
			DirectoryInfo output = Packages.NewFolder();
			Packages.Write1p2(input, "course12.zip");
			Packages.Write2004(input, "course2004.zip");
			// A zip with only page.html and no imsmanifest.xml; the listing at the end shows it
			// produces no output.
			Packages.Write(input, "nomanifest.zip", null, "page.html");
			WriteTwoScos(input);

			string log = RunConsole("/in:" + input.FullName, "/out:" + output.FullName);

			// The run must reach its completion message even though one package has no manifest.
			Assert.Contains("SCORM 2 CC conversion completed.", log);
			AssertTwoScosKeepTheirWrappers(output);
			// The 1.2 cartridge's wrapper is named after lesson/page.html and must hold every file
			// of the source package.
			AssertCartridge(new FileInfo(Path.Combine(output.FullName, "course12.zip")), "course12", "sco_wrapper_lesson_page.html",
				"lesson/page.html?mode=review", "API", "lesson/page.html", "lesson/style.css", "notes.html");
			// The 2004 wrapper declares API_1484_11 and its frame loads unit.html unchanged.
			AssertCartridge(new FileInfo(Path.Combine(output.FullName, "course2004.zip")), "course2004", "sco_wrapper_unit.html",
				"unit.html", "API_1484_11", "unit.html");
			// Ordinal sorting gives a fixed order to compare; one folder and one zip per converted
			// package, and nothing for nomanifest.zip.
			Assert.Equal(new[] { "course12", "course12.zip", "course2004", "course2004.zip", "twoscos", "twoscos.zip" },
				output.GetFileSystemInfos().Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray());
		}

		[Fact]
		public void OlderConverterFromTheConfigConvertsToo()
		{
			DirectoryInfo copy = Packages.NewFolder();
			// Copies the built program and its scorm2cc folder so the config can be edited without
			// touching the build output.
			foreach (string file in Directory.GetFiles(BuiltFolder)) File.Copy(file, Path.Combine(copy.FullName, Path.GetFileName(file)));
			Directory.CreateDirectory(Path.Combine(copy.FullName, "scorm2cc"));
			foreach (string file in Directory.GetFiles(Path.Combine(BuiltFolder, "scorm2cc"))) File.Copy(file, Path.Combine(copy.FullName, "scorm2cc", Path.GetFileName(file)));
			string config = Path.Combine(copy.FullName, "s2cc.exe.config");
			// Swaps the converter class named in the copied config, so the child loads
			// Converter1p1p4 instead of PackageConverterImpl.
			File.WriteAllText(config, File.ReadAllText(config).Replace("Alnodor.Scorm2CC.PackageConverterImpl", "Alnodor.Scorm2CC.Converter1p1p4"));
			DirectoryInfo input = Packages.NewFolder();
			DirectoryInfo output = Packages.NewFolder();
			Packages.Write1p2(input, "course12.zip");
			WriteTwoScos(input);

			// Runs from the copy so the child reads the edited config.
			string log = RunConsole(copy.FullName, Packages.NewFolder(), "/in:" + input.FullName, "/out:" + output.FullName);

			// The log names the class it loaded, which shows the config change took effect.
			Assert.Contains("IPackageConverter implementation class name: Alnodor.Scorm2CC.Converter1p1p4", log);
			AssertCartridge(new FileInfo(Path.Combine(output.FullName, "course12.zip")), "course12", "sco_wrapper_lesson_page.html",
				"lesson/page.html?mode=review", "API", "lesson/style.css", "notes.html");
			AssertTwoScosKeepTheirWrappers(output);

			DirectoryInfo leaving = Packages.NewFolder();
			// A resource href of ../notes.html points outside the package; this converter must
			// report it with the same message as the default one.
			Packages.Write(leaving, "leaving.zip", Packages.Manifest1p2.Replace("href='notes.html'>", "href='../notes.html'>"), "lesson/page.html", "lesson/style.css", "notes.html");
			Assert.Contains("SCORM 2 CC conversion error: Resource file is outside the package directory: ../notes.html",
				RunConsole(copy.FullName, Packages.NewFolder(), "/in:" + leaving.FullName, "/out:" + Packages.NewFolder().FullName));
		}

		[Fact]
		public void ErrorsEndTheRunWithTheConverterMessage()
		{
			// An empty input folder leaves nothing to convert, and the run reports that no input
			// files were defined.
			Assert.Contains("SCORM 2 CC conversion error: Input files not defined", RunConsole("/in:" + Packages.NewFolder().FullName));

			DirectoryInfo input = Packages.NewFolder();
			Packages.Write1p2(input, "course12.zip");
			// The ${version} placeholder in /xsl is filled per SCORM version, so for this 1.2
			// package it names missing1.2.xslt, which does not exist.
			Assert.Contains("SCORM 2 CC conversion error: SCORM 1.2 XSLT file not found", RunConsole("/in:" + input.FullName, "/xsl:" + input.FullName + "/missing${version}.xslt"));

			DirectoryInfo leaving = Packages.NewFolder();
			Packages.Write(leaving, "leaving.zip", Packages.Manifest1p2.Replace("href='notes.html'>", "href='../notes.html'>"), "lesson/page.html", "lesson/style.css", "notes.html");
			string log = RunConsole("/in:" + leaving.FullName, "/out:" + Packages.NewFolder().FullName);
			// Both messages appear: an error in one package is logged and the run still reaches
			// its completion message.
			Assert.Contains("SCORM 2 CC conversion error: Resource file is outside the package directory: ../notes.html", log);
			Assert.Contains("SCORM 2 CC conversion completed.", log);
		}

		[Fact]
		public void ArchiveEntryOutsideTheUnzipFolderIsSkipped()
		{
			DirectoryInfo input = Packages.NewFolder();
			DirectoryInfo output = Packages.NewFolder();
			DirectoryInfo temp = Packages.NewFolder();
			// The entry name ../escaped.html would land one level above the unzip folder if
			// extracted as written.
			Packages.Write(input, "course12.zip", Packages.Manifest1p2, "lesson/page.html", "lesson/style.css", "notes.html", "../escaped.html");

			// A dedicated temp folder gives the check below a known place to look.
			string log = RunConsole(BuiltFolder, temp, "/in:" + input.FullName, "/out:" + output.FullName);

			// The package as a whole still converts; only the escaping entry is left out.
			Assert.Contains("Scorm2CC conversion completed for SCORM package course12.zip", log);
			Assert.False(File.Exists(Path.Combine(temp.FullName, "escaped.html")));
		}
	}
}
