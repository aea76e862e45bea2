using System;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Threading;
using log4net;

namespace Alnodor.Scorm2CC.Console
{
	/// <summary>
	/// Command line interface for SCORM 2 CC.
	/// Run with a right click 'Set As Startup Project'
	/// and enter the command line arguments in the
	/// Debug tab of the project settings.
	/// </summary>
	public class MainConsole
	{
		private static ILog log;
		private static Scorm2ccConverter converter;
		/// <summary>
		/// Set when the conversion has ended, so that Program can return only then.
		/// </summary>
		private static ManualResetEvent conversionEnded = new ManualResetEvent(false);
		private static bool conversionStarted;

		public static void Program (DirectoryInfo input, DirectoryInfo output, FileInfo xslFileForScorm1p2, FileInfo xslFileForScorm2004) 
		{
			log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

			Assembly a = Assembly.GetExecutingAssembly();
			Version v = a.GetName().Version;
			// Version.MinorRevision is the low 16 bits of Revision, so the fourth part shown can
			// differ from the assembly's full revision number.
			string ver = string.Format ("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.MinorRevision);
			System.Console.WriteLine("SCORM 2 CC Version " + ver);

			// Only .zip files directly in the input folder are taken; subfolders are not searched,
			// and an empty folder yields an empty array.
			FileInfo[] packages = input.GetFiles("*.zip");

			// The conversion runs on a background thread and the converter events fire on that
			// thread; Program waits until the conversion has ended.
			BackgroundWorker bgw = new BackgroundWorker();
			bgw.DoWork += new DoWorkEventHandler(DoWork);

			converter = new Scorm2ccConverter();
			converter.InputFiles = packages;
			converter.Output = output;
			converter.XslFileForScorm1p2 = xslFileForScorm1p2;
			converter.XslFileForScorm2004 = xslFileForScorm2004;
			// Handlers are attached before the worker starts so the start event is not missed.
			converter.ConversionStart += new ConversionStartEventHandler(Monitor_ConversionStart);
			converter.ConversionComplete += new ConversionCompleteEventHandler(Monitor_ConversionComplete);
			converter.ConversionError += new ConversionErrorEventHandler(Monitor_ConversionError);
			converter.ConversionLog += new ConversionLogEventHandler(Monitor_ConversionLog);

			// Must come last: DoWork reads the static converter, which has to be fully set up
			// first.
			bgw.RunWorkerAsync();
			conversionEnded.WaitOne();
		}

		/// <summary>
		/// Reads the static converter field, so only one conversion can be driven at a time; a
		/// second Program call replaces it.
		/// </summary>
		private static void DoWork (Object sender, DoWorkEventArgs e)
		{
			converter.StartConversion();
		}

		private static void Monitor_ConversionStart (object sender, ConversionStartEventArgs e)
		{
			conversionStarted = true;
			System.Console.WriteLine("SCORM 2 CC conversion running...");
		}

		private static void Monitor_ConversionComplete (object sender, ConversionCompleteEventArgs e)
		{
			System.Console.WriteLine("SCORM 2 CC conversion completed.");
			conversionEnded.Set();
		}

		private static void Monitor_ConversionError (object sender, ConversionErrorEventArgs e)
		{
			System.Console.WriteLine("SCORM 2 CC conversion error: " + e.Exception.Message);
			log.Error(e.Exception.Message, e.Exception);
			// StartConversion's own checks raise no ConversionComplete: the run ends here.
			if (!conversionStarted) conversionEnded.Set();
		}

		/// <summary>
		/// Every message is written to the console whatever its level; only the levels Debug
		/// through Fatal reach the log, and any other level is printed only.
		/// </summary>
		private static void Monitor_ConversionLog (object sender, ConversionLogEventArgs e)
		{
			System.Console.WriteLine("SCORM 2 CC log: " + e.Message);

			if (e.LogLevel.Equals(log4net.Core.Level.Debug))
			{
				if (log.IsDebugEnabled) log.Debug(e.Message);
			}
			else if (e.LogLevel.Equals(log4net.Core.Level.Info))
			{
				if (log.IsInfoEnabled) log.Info(e.Message);
			}
			else if (e.LogLevel.Equals(log4net.Core.Level.Warn))
			{
				if (log.IsWarnEnabled) log.Warn(e.Message);
			}
			else if (e.LogLevel.Equals(log4net.Core.Level.Error))
			{
				if (log.IsErrorEnabled) log.Error(e.Message, e.Exception);
			}
			else if (e.LogLevel.Equals(log4net.Core.Level.Fatal))
			{
				if (log.IsFatalEnabled) log.Fatal(e.Message, e.Exception);
			}
		}
	}
}
