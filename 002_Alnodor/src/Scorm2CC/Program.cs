/*
 * Picks a user interface from the command line. It first scans every argument for the single-word
 * commands, then reads the in, out, xsl and gui options through ConsoleUtils. Any folder or file
 * left empty falls back to Scorm2ccDefaults. The four resolved paths then go to either
 * MainConsole.Program or MainWindow.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Alnodor.Scorm2CC.GUI;
using Alnodor.Scorm2CC.Console;	

namespace Alnodor.Scorm2CC
{
	/// <summary>
	/// With no arguments the window opens. Otherwise "?", "help", "about" or "quit" end the run
	/// early, and /gui:console runs without a window; without /gui: the window opens on the
	/// given folders.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args) 
		{
			System.Console.WriteLine(args.Length);
			if(args.Length!=0)
			{
				// Arguments are checked in order, so the first command word met decides the run;
				// "quit" ends the process with exit code 0 rather than returning.
				foreach(string arg in args)
				{
					if(arg.Equals("?"))
					{
						ConsoleSupport.PrintUsage();
						return;
					}

					if(arg.Equals("help"))
					{
						ConsoleSupport.PrintUsage();
						return;
					}

					if(arg.Equals("about"))
					{
						ConsoleSupport.PrintAbout();
						return;
					}
					
					if(arg.Equals("quit"))
					{
						System.Environment.Exit(0);
					}
				}

				Scorm2ccDefaults defaults = new Scorm2ccDefaults();
				Alnodor.Util.ConsoleUtils utils = new Alnodor.Util.ConsoleUtils(args);
				Alnodor.Util.IOUtils ioUtils = new Alnodor.Util.IOUtils();

				// An option that is absent or empty keeps the matching default from
				// Scorm2ccDefaults.
				string stringInputDirectory = utils["in"];
				string stringOutputDirectory = utils["out"];
				string xslPath = utils["xsl"];
				// With no gui option the window is used, and only a value equal to
				// ConsoleSupport.UI_TYPE_CONSOLE selects the console.
				string ui = utils["gui"] ?? ConsoleSupport.UI_TYPE_GUI;

				DirectoryInfo input = defaults.Input;
				if(!(string.IsNullOrEmpty(stringInputDirectory))) input = new DirectoryInfo(stringInputDirectory);

				DirectoryInfo output = defaults.Output;
				if(!(string.IsNullOrEmpty(stringOutputDirectory))) output = new DirectoryInfo(stringOutputDirectory);

				FileInfo xslFileForScorm1p2 = defaults.XslFileForScorm1p2;
				FileInfo xslFileForScorm2004 = defaults.XslFileForScorm2004;
				// One xsl option yields both stylesheet paths: IOUtils.ReplaceParameter is called
				// once with "1.2" and once with "2004". Without the option, both defaults stay in
				// place.
				if(!(string.IsNullOrEmpty(xslPath)))
				{
					string xslDirScorm1p2 = ioUtils.ReplaceParameter(xslPath, "1.2");
					xslFileForScorm1p2 = new FileInfo(xslDirScorm1p2);
					string xslDirScorm2004 = ioUtils.ReplaceParameter(xslPath, "2004");
					xslFileForScorm2004 = new FileInfo(xslDirScorm2004);
				}


				System.Console.WriteLine(ui);
				System.Console.WriteLine(ui + " " + ui.Equals(ConsoleSupport.UI_TYPE_CONSOLE) );
				if(ui.Equals(ConsoleSupport.UI_TYPE_CONSOLE))
				{
					RunConsoleUserInterface(input, output, xslFileForScorm1p2, xslFileForScorm2004);
					return;
				}
				RunGraphicalUserInterface(input, output, xslFileForScorm1p2, xslFileForScorm2004);
				return;
			}
			// With no arguments the parameterless MainWindow constructor is used, so no
			// Scorm2ccDefaults values are passed in here.
			RunGraphicalUserInterface();
		}

		private static void RunConsoleUserInterface(DirectoryInfo input, DirectoryInfo output, FileInfo xslFileForScorm1p2, FileInfo xslFileForScorm2004)
		{
			Alnodor.Scorm2CC.Console.MainConsole.Program(input, output, xslFileForScorm1p2, xslFileForScorm2004);
		}

		private static void RunGraphicalUserInterface(DirectoryInfo input, DirectoryInfo output, FileInfo xslFileForScorm1p2, FileInfo xslFileForScorm2004)
		{
			// Both settings must be applied before Application.Run creates the first window, or
			// WinForms throws for SetCompatibleTextRenderingDefault.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainWindow(input, output, xslFileForScorm1p2, xslFileForScorm2004));
		}

		private static void RunGraphicalUserInterface()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainWindow());
		}
	}
}
