/*
 * Prints fixed help and about text for the command-line front end to standard output. Both methods
 * are static and share no state, so they can be called in any order.
 */
using System;
using System.IO;

namespace Alnodor.Scorm2CC.Console
{
	/// <summary>
	/// Current console provides minimal help only.
	/// </summary>
	public class ConsoleSupport
	{
		/// <summary>
		/// The value "console" matches the word the usage listing gives for the /gui: option.
		/// </summary>
		public const string UI_TYPE_CONSOLE = "console";
		public const string UI_TYPE_GUI = "gui";

		/// <summary>
		/// Writes a banner framed by blank lines and ends by pointing the user at the '?' argument,
		/// which PrintUsage describes.
		/// </summary>
		public static void PrintAbout ()
		{
			System.Console.WriteLine("");
			System.Console.WriteLine("*** SCORM 2 CC ***");
			System.Console.WriteLine("");
			System.Console.WriteLine("Alnodor Ltd:  http://www.alnodor.example");
			System.Console.WriteLine("SyneTor Ltd:   http://www.synetor.example/");
			System.Console.WriteLine("Project:      http://www.codeplex.com/scorm2cc");
			System.Console.WriteLine("");
			System.Console.WriteLine("For usage, enter 's2cc ?'");
			System.Console.WriteLine("");
		}

		/// <summary>
		/// Lists each option on its own line with the descriptions padded to one column; unlike
		/// PrintAbout, it prints no trailing blank line.
		/// </summary>
		public static void PrintUsage ()
		{
			System.Console.WriteLine("");
			System.Console.WriteLine("*** SCORM 2 CC Usage ***");
			System.Console.WriteLine("");
			System.Console.WriteLine("?         Show help.");
			System.Console.WriteLine("/about    Show version information.");
			System.Console.WriteLine("/help     Show help.");
			System.Console.WriteLine("/in:      Path to SCORM packages directory.");
			System.Console.WriteLine("/gui:     Use 'console' or none.");
			System.Console.WriteLine("/out:     Path to output directory.");
			System.Console.WriteLine("/quit:    Application exit.");
			System.Console.WriteLine("/xsl:     Path to transform stylesheet.");
			System.Console.WriteLine("");
			System.Console.WriteLine("Examples:");
			System.Console.WriteLine("");
			// The ${version} text is printed as written, because the literal has no $ prefix and
			// so is not interpolated.
			System.Console.WriteLine("'s2cc /in:scorm /xsl:scorm2cc/scorm${version}cc.xslt /out:cc /gui:console'");
			System.Console.WriteLine("'s2cc /in:c:/documents/scorm /xsl:scorm2cc/scorm${version}cc.xslt /out:c:/documents/cc'");
			System.Console.WriteLine("'s2cc ?'");
			System.Console.WriteLine("'s2cc about'");
		}
	}
}
