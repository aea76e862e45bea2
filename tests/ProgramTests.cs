/*
 * Calls the program's Main in-process with console output captured, and opens the main window to
 * inspect its package grid. The assembly attribute turns off parallel runs for the whole test
 * assembly, as these tests change process-wide state such as Console.Out and the current
 * directory.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Alnodor.Scorm2CC;
using Alnodor.Scorm2CC.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alnodor.Tests
{
	public class ProgramTests
	{
		private static string RunMain(params string[] args)
		{
			// Console output is swapped and restored in finally, so a throwing Main does not leave
			// later tests writing into this StringWriter.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Program.Main(args);
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void HelpAndAboutPrintTheirTexts()
		{
			Assert.Contains("*** SCORM 2 CC Usage ***", RunMain("?"));
			Assert.Contains("/gui:     Use 'console' or none.", RunMain("help"));
			string about = RunMain("about");
			Assert.Contains("*** SCORM 2 CC ***", about);
			// about prints only the banner, without the usage text.
			Assert.DoesNotContain("Usage", about);
		}

		[Fact]
		public void WindowListsTheZipFilesOfTheInputFolderTicked()
		{
			DirectoryInfo input = Packages.NewFolder();
			Packages.Write1p2(input, "first.zip");
			Packages.Write2004(input, "second.zip");
			string folder = Environment.CurrentDirectory;
			// Started from another folder, the window still finds its images beside the program.
			Environment.CurrentDirectory = Packages.NewFolder().FullName;
			try
			{
				// This first window only has to open without error from the other folder; it is
				// disposed at once.
				WindowTests.ShowWindow(input, Packages.NewFolder()).Dispose();
			}
			finally
			{
				Environment.CurrentDirectory = folder;
			}
			using (MainWindow window = WindowTests.ShowWindow(input, Packages.NewFolder()))
			{
				DataGridView grid = WindowTests.Find<DataGridView>(window, "dataGridView1");
				DataTable table = ((DataView)grid.DataSource).Table;
				Assert.Equal(2, grid.Rows.Count);
				// Both packages start ticked; sorting by Name fixes the order compared below.
				DataRow[] ticked = table.Select("Convert = true", "Name");
				Assert.Equal(new object[] { "first.zip", "second.zip" }, new object[] { ticked[0]["Name"], ticked[1]["Name"] });
				window.Close();
			}
		}
	}
}
