/*
 * Runs the VersionManager tool on the built program assembly and checks it writes the assembly
 * version followed by a newline.
 */
using System.IO;
using Xunit;

namespace Alnodor.Tests
{
	public class VersionManagerTests
	{
		[Fact]
		public void WritesTheVersionLineOfABuiltAssembly()
		{
			string file = Path.Combine(Packages.NewFolder().FullName, "version.inf");
			VersionManager.Program.Main(new[] { typeof(Alnodor.Scorm2CC.Program).Assembly.Location, file });
			Assert.Equal("1.0.0.0" + System.Environment.NewLine, File.ReadAllText(file));
		}
	}
}
