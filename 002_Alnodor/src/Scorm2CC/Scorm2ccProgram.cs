/*
 * Converts every SCORM zip package in an input folder into a Common Cartridge zip in an output
 * folder, on a thread-pool thread. Callers set the folders, the two XSLT files and the log level,
 * either through the properties or through the five-argument StartConversion, and then start the
 * run. StartConversion checks the inputs and fills in defaults on the calling thread, then queues
 * DoWork. DoWork unzips each package to a temp folder, copies its resources, transforms its
 * imsmanifest.xml and zips the result. Progress is reported through four events, each delivered on
 * the subscriber's own UI thread where that applies.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Xsl;

using log4net;
using log4net.Config;
using log4net.Core;

using Alnodor.Util;

namespace Alnodor.Scorm2CC
{
	public class Scorm2ccProgram
	{
		// ------------------------------------------------------------------
		// Constants
		// ------------------------------------------------------------------
		private const string LOG_LEVEL_DEFAULT = "INFO";
		
		// ------------------------------------------------------------------
		// Variables 
		// Static State and Instance Data
		// ------------------------------------------------------------------
		private DirectoryInfo input = null;
		private DirectoryInfo output = null;
		private FileInfo xslFileForScorm1p2 = null;
		private FileInfo xslFileForScorm2004 = null;
		
		/// <summary>
		/// Both fields are static, so every instance shares them: a run started by any instance
		/// blocks property changes and new starts on all instances until DoWork's finally block
		/// resets the status.
		/// </summary>
		private static Scorm2ccStatus conversionStatus = Scorm2ccStatus.Stopped;
		private static bool cancelConversion = false;

		public Scorm2ccProgram()
		{
		}

		#region delegates and events
		public event ConversionStartEventHandler ConversionStart;
		/// <summary>
		/// Calls each subscriber separately rather than the multicast delegate as a whole. Where
		/// the subscriber's target object is an ISynchronizeInvoke, such as a form, and reports
		/// InvokeRequired, Invoke runs the handler on that object's thread and blocks the worker
		/// until it returns. Otherwise the handler runs on the calling thread.
		/// </summary>
		protected virtual void OnConversionStart(ConversionStartEventArgs e)
		{
		    // Copying the delegate to a local first means an unsubscribe on another thread between
		    // the null check and the loop cannot leave a null to call.
		    ConversionStartEventHandler handler = ConversionStart;
		    if (handler != null) 
		    {
		        foreach (ConversionStartEventHandler subscriber in handler.GetInvocationList()) 
		        {
		        	ISynchronizeInvoke syncer = subscriber.Target as ISynchronizeInvoke; // Winforms/WPF
		        	// Any exception from a handler is swallowed, so one failing subscriber neither
		        	// stops later subscribers nor reaches DoWork.
		        	try {
						if (syncer != null && syncer.InvokeRequired) 
						{
							syncer.Invoke(subscriber, new object[] { this, e }); 
						} else 
						{
							subscriber(this, e);		
						}
		        	} catch {	// continue to next handler
		        	}
		        }
		    }
		}
		
        public event ConversionCompleteEventHandler ConversionComplete;
		/// <summary>
		/// Uses the same per-subscriber, thread-marshalled and exception-swallowing dispatch as
		/// OnConversionStart.
		/// </summary>
		protected virtual void OnConversionComplete(ConversionCompleteEventArgs e)
		{
		    ConversionCompleteEventHandler handler = ConversionComplete;
		    if (handler != null) 
		    {
		        foreach (ConversionCompleteEventHandler subscriber in handler.GetInvocationList()) 
		        {
		        	ISynchronizeInvoke syncer = subscriber.Target as ISynchronizeInvoke; // Winforms/WPF
		        	try {
						if (syncer != null && syncer.InvokeRequired) 
						{
							syncer.Invoke(subscriber, new object[] { this, e }); 
						} else 
						{
							subscriber(this, e);		
						}
		        	} catch {	// continue to next handler
		        	}
		        }
		    }
		}
		
        public event ConversionErrorEventHandler ConversionError;
		/// <summary>
		/// Uses the same dispatch as OnConversionStart. The exception inside the event args reaches
		/// subscribers only, never the caller of StartConversion.
		/// </summary>
		protected virtual void OnConversionError(ConversionErrorEventArgs e)
		{
		    ConversionErrorEventHandler handler = ConversionError;
		    if (handler != null) 
		    {
		        foreach (ConversionErrorEventHandler subscriber in handler.GetInvocationList()) 
		        {
		        	ISynchronizeInvoke syncer = subscriber.Target as ISynchronizeInvoke; // Winforms/WPF
		        	try {
						if (syncer != null && syncer.InvokeRequired) 
						{
							syncer.Invoke(subscriber, new object[] { this, e }); 
						} else 
						{
							subscriber(this, e);		
						}
		        	} catch {	// continue to next handler
		        	}
		        }
		    }
		}
		
        public event ConversionLogEventHandler ConversionLog;
		/// <summary>
		/// Uses the same dispatch as OnConversionStart. DoWork calls it with Info entries for the
		/// start and end of each package and Debug entries for the steps in between.
		/// </summary>
		protected virtual void OnConversionLog(ConversionLogEventArgs e)
		{
		    ConversionLogEventHandler handler = ConversionLog;
		    if (handler != null) 
		    {
		        foreach (ConversionLogEventHandler subscriber in handler.GetInvocationList()) 
		        {
		        	ISynchronizeInvoke syncer = subscriber.Target as ISynchronizeInvoke; // Winforms/WPF
		        	try {
						if (syncer != null && syncer.InvokeRequired) 
						{
							syncer.Invoke(subscriber, new object[] { this, e }); 
						} else 
						{
							subscriber(this, e);		
						}
		        	} catch {	// continue to next handler
		        	}
		        }
		    }
		}
		#endregion
		
		public DirectoryInfo Input 
		{
			get { return input; }
			set 
			{
				// Because the status is shared by every instance, a run in any instance makes this
				// setter throw. The same guard appears in each setter below.
				if (conversionStatus != Scorm2ccStatus.Stopped) {
					throw new ApplicationException("Attempt to set property 'Input' while conversion status was not 'Stopped'");
				} else {
					input = value;
				}
			}
		}
		
		public DirectoryInfo Output 
		{
			get { return output; }
			set 
			{
				if (conversionStatus != Scorm2ccStatus.Stopped) {
					throw new ApplicationException("Attempt to set property 'Output' while conversion status was not 'Stopped'");
				} else {
					output = value;
				}
			}
		}
		
		public FileInfo XslFileForScorm1p2 
		{
			get { return xslFileForScorm1p2; }
			set 
			{
				if (conversionStatus != Scorm2ccStatus.Stopped) {
					throw new ApplicationException("Attempt to set property 'XslFileForScorm1p2' while conversion status was not 'Stopped'");
				} else {
					xslFileForScorm1p2 = value;
				}
			}
		}
		
		public FileInfo XslFileForScorm2004
		{
			get { return xslFileForScorm2004; }
			set 
			{
				if (conversionStatus != Scorm2ccStatus.Stopped) {
					throw new ApplicationException("Attempt to set property 'XslFileForScorm2004' while conversion status was not 'Stopped'");
				} else {
					xslFileForScorm2004 = value;
				}
			}
		}
		
		private string logLevel;
		public string LogLevel 
		{
			get { return logLevel; }
			set 
			{
				if (conversionStatus != Scorm2ccStatus.Stopped) {
					throw new ApplicationException("Attempt to set property 'LogLevel' while conversion status was not 'Stopped'");
				} else {
					logLevel = value;
				}
			}
		}

		/// <summary>
		/// These fields are assigned only while no conversion runs, so a running one keeps its
		/// settings; StartConversion() then refuses the start. Passing null for output, either XSLT
		/// file or logLevel selects the defaults chosen there.
		/// </summary>
		public void StartConversion(DirectoryInfo input,
									DirectoryInfo output,
									FileInfo xslFileForScorm1p2,
									FileInfo xslFileForScorm2004,
									string logLevel)
		{
			try {
				if (conversionStatus == Scorm2ccStatus.Stopped) {
					this.input = input;
					this.output = output;
					this.xslFileForScorm1p2 = xslFileForScorm1p2;
					this.xslFileForScorm2004 = xslFileForScorm2004;
					this.logLevel = logLevel;
				}

				StartConversion();
			} catch {
				throw;
			}
		}
		/// <summary>
		/// Runs its checks in order and stops at the first failure: the status must be Stopped, the
		/// input folder must be set and exist, a missing output folder is created, and each XSLT
		/// file, possibly defaulted, must exist. Defaults are written back into the fields, so they
		/// stay in place for later runs.
		/// </summary>
		public void StartConversion()
		{
			Alnodor.Util.IOUtils ioUtils = new Alnodor.Util.IOUtils();
			DirectoryInfo appDir = ioUtils.GetApplicationDirectory();
			
			try {
				if (conversionStatus != Scorm2ccStatus.Stopped) {
					throw new ApplicationException("Attempt to call StartConversion Failed - Status is not 'Stopped'");
				}
				// The cancel flag is cleared here on each start, and its value is what
				// ConversionComplete reports.
				cancelConversion = false;
				
				if (input == null) {
					throw new NullReferenceException(String.Format("Input directory not defined: {0}", input));
				}
				if (!input.Exists) {
					throw new IOException(String.Format("Input directory not found: {0}", input.FullName));
				}
				
				if (output == null) {
					// With no output folder given, a folder named cc under the application
					// directory is used.
					output = ioUtils.CombineParentAndChildDirectoryNames(appDir, "cc");
				}
				if (!output.Exists) {
					ioUtils.MakeDirectoriesInPath(output);
				}
				
				if (xslFileForScorm1p2 == null) {
					// The default stylesheets are looked up under a scorm2cc folder in the
					// application directory. The existence check that follows also applies to
					// files supplied by the caller.
					xslFileForScorm1p2 = ioUtils.CombineDirectoryNameAndFileName(appDir, @"scorm2cc/scorm1.2cc.xslt");
				}
				if (!xslFileForScorm1p2.Exists) {
					throw new IOException(String.Format("SCORM 1.2 XSLT file not found: {0}", xslFileForScorm1p2.FullName));
				}
				
				if (xslFileForScorm2004 == null) {
					xslFileForScorm2004 = ioUtils.CombineDirectoryNameAndFileName(appDir, @"scorm2cc/scorm2004cc.xslt");
				}
				if (!xslFileForScorm2004.Exists) {
					throw new IOException(String.Format("SCORM 2004 XSLT file not found: {0}", xslFileForScorm2004.FullName));
				}

				if (logLevel == null) {
					logLevel = LOG_LEVEL_DEFAULT;
				}

				// Validation errors above are thrown to the caller. Anything that fails after this
				// point is reported only through ConversionError on the worker thread. Started is
				// set before the work is queued, so a second call made meanwhile is refused.
				conversionStatus = Scorm2ccStatus.Started;
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DoWork));

			} catch {
				throw;
			}
		}
		
		/// <summary>
		/// Runs on a thread-pool thread. Packages are processed one after another, and the first
		/// exception from any step ends the whole loop. Packages already finished keep their
		/// output.
		/// </summary>
		private void DoWork(object StateInfo)
		{
			OnConversionStart(new ConversionStartEventArgs());
			
			try {
				// do the hard work here
				Alnodor.Util.IOUtils ioUtils = new Alnodor.Util.IOUtils();
				
				// Only zip files directly inside the input folder are taken. When there are none,
				// the loop never runs and only the start and complete events fire.
				FileInfo[] packageList = input.GetFiles("*.zip");
				DirectoryInfo tempDirectory = new DirectoryInfo(Environment.ExpandEnvironmentVariables(@"%TEMP%"));
				DirectoryInfo appDir = ioUtils.GetApplicationDirectory();
				DirectoryInfo unzipDirectory = null;
				DirectoryInfo outputDirectory = null;
				DirectoryInfo scorm2ccDirectory = ioUtils.CombineParentAndChildDirectoryNames(appDir, "scorm2cc");
				
				// assume the jsharp ZipUtils implementation is available in the local directory
				IZipUtils zipUtils = new ZipUtilsJSharp();
				
				// retrieve a package factory and create a package converter instance
				PackageConverterFactory pcFactory = PackageConverterFactory.Instance;
				// The converter type is named by a string, so it is chosen at run time by the
				// factory.
				IPackageConverter pconv = pcFactory.CreatePackageConverter( "Alnodor.Scorm2CC.PackageConverterImpl"); 
				
				//
				// for each zip file in the input directory
				// 
				foreach (FileInfo package in packageList)
				{	
					// start
					OnConversionLog(new ConversionLogEventArgs(Level.Info, String.Format("Scorm2CC conversion starting for SCORM package {0}, {1} bytes",
					               						package.Name, package.Length), null));
					
					// define directory names
					unzipDirectory = ioUtils.CombineParentAndChildDirectoryNames(tempDirectory, ioUtils.GetFileNameWithoutExtension(package));
					// For a package named course.zip whose name without extension is course, this
					// gives %TEMP%\course for unzipping and <output>\course for the converted
					// files.
					outputDirectory = ioUtils.CombineParentAndChildDirectoryNames(output, ioUtils.GetFileNameWithoutExtension(package));
					
					// unzip the package to a temp folder
					zipUtils.UnZipFiles(package, unzipDirectory, null, false);
					
					// test for the presense of an imsmanifest.xml file
					if (pconv.ContainsImsManifest(unzipDirectory))
					{
						// copy and transform theDirectory to the output directory
						
						OnConversionLog(new ConversionLogEventArgs(Level.Debug, 
						               	String.Format("Copying resources for {0}", package.Name),
						               	null));
						// Resources are copied into the output folder before the manifest is
						// transformed into it. Both stylesheets are passed, so the converter
						// itself picks which one applies.
						pconv.WrapAndCopyResourceFiles(unzipDirectory, outputDirectory, scorm2ccDirectory);

						
						OnConversionLog(new ConversionLogEventArgs(Level.Debug, 
						               	String.Format("Transforming {0}/imsmanifest", package.Name),
						               	null));
						pconv.TransformImsManifest(unzipDirectory, outputDirectory, xslFileForScorm1p2, xslFileForScorm2004);
					} else
					{
						// write error, skip
						OnConversionLog(new ConversionLogEventArgs(Level.Debug, 
						                String.Format("Package {0} does not contain an imsmanifest.xml file, skipping.", package.Name),
						                null));
						ioUtils.CombineParentAndChildDirectoryNames(outputDirectory, package.Name);
						// A package without a manifest leaves no output zip. Its unzipped files
						// are removed before the loop moves to the next package.
						if (Directory.Exists(unzipDirectory.FullName)) Directory.Delete(unzipDirectory.FullName, true);
						continue;
					}
					
					// finally, zip the output directory	
					OnConversionLog(new ConversionLogEventArgs(Level.Debug, 
					                String.Format("Zipping Common Cartridge {0}", package.Name),
					                null));
					// The zip is written beside the folder it packs, so <output>\course becomes
					// <output>\course.zip. The unpacked output folder is left in place.
					zipUtils.ZipFiles(outputDirectory, new FileInfo(outputDirectory.FullName + ".zip"), null, 1);
					
					// clear out the temp directory
					Directory.Delete(unzipDirectory.FullName, true);
					
						OnConversionLog(new ConversionLogEventArgs(Level.Info, String.Format("Scorm2CC conversion completed for SCORM package {0}",
						               						package.Name), null));
					
				}
			} catch (Exception ex) {
				// Reported only: a rethrow here would end the process from the thread-pool thread.
				OnConversionError(new ConversionErrorEventArgs(ex));
			} finally {
					// The status is reset to Stopped before ConversionComplete is raised, even
					// after an error, so a handler of that event can set properties or start
					// another run.
					conversionStatus = Scorm2ccStatus.Stopped;
					OnConversionComplete(new ConversionCompleteEventArgs(cancelConversion));
			}
		}
	}
}
