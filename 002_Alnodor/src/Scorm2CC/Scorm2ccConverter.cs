/*
 * Converts a batch of SCORM zip packages into Common Cartridge zips on a thread-pool thread, and
 * reports back to callers only through events. Callers set the input files, the output directory
 * and two XSLT files, either through the properties or through the four-argument StartConversion.
 * The parameterless StartConversion checks those settings, marks the shared status Started and
 * queues DoWork. For each package, DoWork unzips it into a temp folder. If the package has an IMS
 * manifest, DoWork copies its resources, transforms the manifest into a folder under the output
 * directory, and zips that folder. The status and cancel flags are static, so every instance
 * shares them: while one converter runs, no instance can start or change its settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Configuration;
using System.Resources;
using System.Threading;
using Alnodor.Util;
using Alnodor.Scorm2CC.Exceptions;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Core;
using log4net.Config;
using System.Windows.Forms;

namespace Alnodor.Scorm2CC
{		
	/// <summary>
	/// SCORM 1.2 | 2004 to Common Cartridge Converter
	/// 
	/// </summary>
	public class Scorm2ccConverter
	{
		private FileInfo[] inputFiles;
		private DirectoryInfo output;
		private FileInfo xslFileForScorm1p2;
		private FileInfo xslFileForScorm2004;
		/// <summary>
		/// DoWork sets these for the package it is working on, and Update reads them, so each
		/// progress event pairs the overall position with the package-level values.
		/// </summary>
		private int overallProgress;
		private string overallStatus;
		/// <summary>
		/// Static, so one value is shared by all instances. StartConversion sets it to Started, and
		/// the finally block in DoWork sets it back to Stopped.
		/// </summary>
		private static Scorm2ccStatus conversionStatus = Scorm2ccStatus.Stopped; // Flag indicating conversion status: 
        /// <summary>
        /// StartConversion resets this flag, and DoWork hands its value to ConversionComplete as
        /// Cancelled.
        /// </summary>
        private static bool cancelConversion = false;							  // Stop flag
        #region Event Members
		// -- Start
		public event ConversionStartEventHandler ConversionStart;
		/// <summary>
		/// Calls each subscriber separately. A subscriber whose target is an ISynchronizeInvoke
		/// needing invoke, such as a Windows Forms control, is called synchronously on its own
		/// thread. An exception from any subscriber is swallowed, so later subscribers still run
		/// and the worker thread is not torn down.
		/// </summary>
		protected virtual void OnConversionStart(ConversionStartEventArgs e)
		{
			if (ConversionStart != null)
			{
				foreach (ConversionStartEventHandler del in ConversionStart.GetInvocationList())
				{
					try
					{
						if ((del.Target is ISynchronizeInvoke) && ((ISynchronizeInvoke)del.Target).InvokeRequired)
						{
							ISynchronizeInvoke syn = (ISynchronizeInvoke)del.Target;
							syn.Invoke(del, new object[] { this, e });
						}
						else
						{
							del(this, e);
						}
					} catch {}
				}
			}
		}
		
		// -- Progress
		public event ConversionProgressEventHandler ConversionProgress;
		/// <summary>
		/// Same per-subscriber dispatch as OnConversionStart.
		/// </summary>
		protected virtual void OnConversionProgress(ConversionProgressEventArgs e)
		{
			if (ConversionProgress != null)
			{
				foreach (ConversionProgressEventHandler del in ConversionProgress.GetInvocationList())
				{
					try
					{
						if ((del.Target is ISynchronizeInvoke) && ((ISynchronizeInvoke)del.Target).InvokeRequired)
						{
							ISynchronizeInvoke syn = (ISynchronizeInvoke)del.Target;
							syn.Invoke(del, new object[] { this, e });
						}
						else
						{
							del(this, e);
						}
					} catch {}
				}
			}
		}

		// -- Complete
		public event ConversionCompleteEventHandler ConversionComplete;
		/// <summary>
		/// Same per-subscriber dispatch as OnConversionStart.
		/// </summary>
		protected virtual void OnConversionComplete(ConversionCompleteEventArgs e)
		{
			if (ConversionComplete != null)
			{
				foreach (ConversionCompleteEventHandler del in ConversionComplete.GetInvocationList())
				{
					try
					{
						if ((del.Target is ISynchronizeInvoke) && ((ISynchronizeInvoke)del.Target).InvokeRequired)
						{
							ISynchronizeInvoke syn = (ISynchronizeInvoke)del.Target;
							syn.Invoke(del, new object[] { this, e });
						}
						else
						{
							del(this, e);
						}
					} catch {}
				}
			}
		}
		
		// -- Error
		public event ConversionErrorEventHandler ConversionError;
		/// <summary>
		/// Same per-subscriber dispatch as OnConversionStart. Validation and conversion failures
		/// reach callers only through this event.
		/// </summary>
		protected virtual void OnConversionError(ConversionErrorEventArgs e)
		{
			if (ConversionError != null)
			{
				foreach (ConversionErrorEventHandler del in ConversionError.GetInvocationList())
				{
					try
					{
						if ((del.Target is ISynchronizeInvoke) && ((ISynchronizeInvoke)del.Target).InvokeRequired)
						{
							ISynchronizeInvoke syn = (ISynchronizeInvoke)del.Target;
							syn.Invoke(del, new object[] { this, e });
						}
						else
						{
							del(this, e);
						}
					} catch {}
				}
			}
		}
		
		// -- Log
		public event ConversionLogEventHandler ConversionLog;
		/// <summary>
		/// Same per-subscriber dispatch as OnConversionStart.
		/// </summary>
		protected virtual void OnConversionLog(ConversionLogEventArgs e)
		{
			if (ConversionLog != null)
			{
				foreach (ConversionLogEventHandler del in ConversionLog.GetInvocationList())
				{
					try
					{
						if ((del.Target is ISynchronizeInvoke) && ((ISynchronizeInvoke)del.Target).InvokeRequired)
						{
							ISynchronizeInvoke syn = (ISynchronizeInvoke)del.Target;
							syn.Invoke(del, new object[] { this, e });
						}
						else
						{
							del(this, e);
						}
					} catch {}
				}
			}
		}
		#endregion //Event Members	
		
		#region Properties
		
		// -- InputFile
		public FileInfo[] InputFiles
		{		
			get
			{
				return inputFiles;
			}
			set
			{
				// The status is static, so this refuses while any instance is converting, not just
				// this one. The same check guards each setter below.
				if (conversionStatus != Scorm2ccStatus.Stopped)
				{
					throw new ApplicationException("Attempt to set property 'inputFiles' while conversion status was not 'Stopped'");
				}

				inputFiles = value;
			}
		}
		
		// -- Output
		public DirectoryInfo Output
		{		
			get
			{
				return output;
			}
			set
			{
				if (conversionStatus != Scorm2ccStatus.Stopped)
				{
					throw new ApplicationException("Attempt to set property 'Output' while conversion status was not 'Stopped'");
				}

				output = value;
			}
		}
		
		// -- XslFileForScorm1p2
		public FileInfo XslFileForScorm1p2
		{                               
			get
			{
				return xslFileForScorm1p2;
			}
			set
			{
				if (conversionStatus != Scorm2ccStatus.Stopped)
				{
					throw new ApplicationException("Attempt to set property 'XslFileForScorm1p2' while conversion status was not 'Stopped'");
				}

				xslFileForScorm1p2 = value;
			}
		}
		
		// -- XslFileForScorm2004
		public FileInfo XslFileForScorm2004
		{                               
			get
			{
				return xslFileForScorm2004;
			}
			set
			{
				if (conversionStatus != Scorm2ccStatus.Stopped)
				{
					throw new ApplicationException("Attempt to set property 'XslFileForScorm2004' while conversion status was not 'Stopped'");
				}

				xslFileForScorm2004 = value;
			}
		}
		#endregion Properties
		
		
		#region Global Vars
		#endregion Global Vars
			
		#region Methods
		/// <summary>
		/// Assigns the fields only while no conversion runs, so a running batch keeps its settings.
		/// The parameterless overload then does the status check and reports a refused start.
		/// </summary>
		public void StartConversion(FileInfo[] inputFiles, DirectoryInfo output,
				FileInfo xslFileForScorm1p2, FileInfo xslFileForScorm2004)
		{
			try
			{
				if (conversionStatus == Scorm2ccStatus.Stopped)
				{
					this.inputFiles = inputFiles;
					this.output = output;
					this.xslFileForScorm1p2 = xslFileForScorm1p2;
					this.xslFileForScorm2004 = xslFileForScorm2004;
				}
				StartConversion();
			}
			catch
			{
				throw;
			}
		}
		               
		public void StartConversion()
		{
			IOUtils ioUtils = new IOUtils();	
			DirectoryInfo appDirInfo = ioUtils.GetApplicationDirectory();
			try
			{
				// Any exception in this block, this one included, is raised as ConversionError on
				// the caller's thread instead of being thrown, and the status stays Stopped.
				if (conversionStatus != Scorm2ccStatus.Stopped)
				{
					throw new ApplicationException("Attempt to call 'StartConversion' Failed - Status is not 'Stopped'");
				}

				cancelConversion = false;
				
				// A null array and an empty array are both rejected. Each file is then checked for
				// existence before any work is queued.
				if (inputFiles == null || inputFiles.Length == 0 )
				{
					throw new System.NullReferenceException(String.Format("Input files not defined: {0}", (object)inputFiles));	
				}
				foreach(FileInfo fi in inputFiles)
				{
					if (! fi.Exists)
					{
						throw new IOException(String.Format("Input file not found: {0}", fi.FullName));	
					}
				}
				if (output == null )
				{
					throw new System.NullReferenceException(String.Format("Output directory not defined: {0}", output));	
				}
				// A missing output directory is created together with any missing parents, rather
				// than being treated as an error.
				if (! output.Exists)
				{
					ioUtils.MakeDirectoriesInPath(output);
				}
				if (xslFileForScorm1p2 == null )
				{
					throw new IOException(String.Format("SCORM 1.2 XSLT file not defined: {0}", xslFileForScorm1p2));
				}
				if (! xslFileForScorm1p2.Exists )
				{
					throw new IOException(String.Format("SCORM 1.2 XSLT file not found: {0}", xslFileForScorm1p2.FullName));
				}
				if (xslFileForScorm2004 == null )
				{
					throw new IOException(String.Format("SCORM 2004 XSLT file not defined: {0}", xslFileForScorm2004));
				}
				if (! xslFileForScorm2004.Exists )
				{
					throw new IOException(String.Format("SCORM 2004 XSLT file not found: {0}", xslFileForScorm2004.FullName));
				}
				// Started before the work is queued, so a second call made before the worker runs
				// is refused. From here on, every event is raised on a thread-pool thread, which is
				// why the handlers marshal through ISynchronizeInvoke.
				conversionStatus = Scorm2ccStatus.Started;
				ThreadPool.QueueUserWorkItem(new WaitCallback(DoWork));

			}
			catch ( Exception exception )
			{
				OnConversionError(new ConversionErrorEventArgs(exception));
			}
		}
        		
		/// <summary>
		/// Raises ConversionProgress on the calling thread, combining the overall values DoWork
		/// last set with the package values passed in.
		/// </summary>
		public void Update(int progressPackage, String statusPackage)
		{
			OnConversionProgress(new ConversionProgressEventArgs(
				overallProgress, overallStatus, progressPackage, statusPackage));
		}
		
		/// <summary>
		/// Status is Started from StartConversion on. The finally block always resets
		/// it to Stopped and raises ConversionComplete, whether the run succeeds, fails or returns
		/// early.
		/// </summary>
		private void DoWork(Object StateInfo)
		{
			OnConversionStart(new ConversionStartEventArgs());
			try
			{
				IObserver observer = new PackageObserverImpl(this);
				IOUtils ioUtils = new IOUtils();
				
				int totalFiles = inputFiles.Length; // Progress metric
				if (totalFiles == 0) {
					throw new Scorm2CCException("Input folder does not contain any.zip files.");
				}
				DirectoryInfo tempDirectory = new DirectoryInfo(
					System.Environment.ExpandEnvironmentVariables("%TEMP%"));
				DirectoryInfo appDirInfo = ioUtils.GetApplicationDirectory();
				DirectoryInfo scorm2ccAssets = null;
				DirectoryInfo packageTarget = null;
				DirectoryInfo s2ccTarget = 
					ioUtils.CombineParentAndChildDirectoryNames(appDirInfo, "scorm2cc");

                // Both implementation class names come from appSettings, are logged at Info, and
                // are then handed to the factory.
                string zipUtilsImplementation = ConfigurationManager.AppSettings[PackageConverterFactory.ZIP_UTILS_IMPL_KEY];
                OnConversionLog(new ConversionLogEventArgs(Level.Info, String.Format(
                        "Using IZipUtils implementation class name: {0}",
                        zipUtilsImplementation
                        ), null));
                String packageConverterImplementation = ConfigurationManager.AppSettings[PackageConverterFactory.PACKAGE_CONVERTER_IMPL_KEY];
                OnConversionLog(new ConversionLogEventArgs(Level.Info, String.Format(
                        "Using IPackageConverter implementation class name: {0}",
                        packageConverterImplementation
                        ), null));

                PackageConverterFactory factory = PackageConverterFactory.Instance;
                IZipUtils zipUtils = null;
				IPackageConverter converter = null;
                // If the factory fails, the error is raised and the method returns. The finally
                // block still runs, so subscribers see ConversionError followed by
                // ConversionComplete.
                try
                {
                    zipUtils = factory.CreateZipUtils(zipUtilsImplementation);
                    converter = factory.CreatePackageConverter(packageConverterImplementation);
                }
                catch(Exception ex)
                {
                    OnConversionError(new ConversionErrorEventArgs(ex));
                    conversionStatus = Scorm2ccStatus.Stopped;
                    return;
                }

				int packageCount = 0;
                foreach (FileInfo fi in this.inputFiles)
                {
                    packageCount++;
                    // The overall value is computed before the package is processed. For 3 files,
                    // package 1 gives 100*(1/3)=33.33, rounded to 33; package 2 gives 66.67,
                    // rounded to 67; package 3 gives 100 while it is still being converted.
                    overallProgress = Convert.ToInt32(100 * 
                        (Convert.ToDecimal(packageCount) / Convert.ToDecimal(totalFiles)));
                    // For example "Package: a.zip (2048 bytes) 1 of 3".
                    overallStatus = String.Format(
                        "Package: {0} ({1} bytes) {2} of {3}", fi.Name, fi.Length, packageCount, totalFiles);
                    OnConversionLog(new ConversionLogEventArgs(Level.Info, String.Format(
                        "Scorm2CC conversion starting for SCORM package {0}, {1} bytes",
                        fi.Name, fi.Length), null));
                    // For course.zip, the package is unpacked into %TEMP%\course, and the
                    // cartridge folder is built as <output>\course.
                    scorm2ccAssets = ioUtils.CombineParentAndChildDirectoryNames(tempDirectory, ioUtils.GetFileNameWithoutExtension(fi));
					packageTarget =  ioUtils.CombineParentAndChildDirectoryNames(output, ioUtils.GetFileNameWithoutExtension(fi));

                    //UNZIP
                    zipUtils.UnZipFiles(observer, fi, scorm2ccAssets, null, false);
										
					// If no Manifest exists, ignore dir.
					if (converter.ContainsImsManifest(scorm2ccAssets, null)) {
                        //COPY
						OnConversionLog(new ConversionLogEventArgs(Level.Debug,
							String.Format("Copying resources for {0}", fi.Name), null));
						// Resources are copied into packageTarget before the manifest is
						// transformed into the same folder. The application's scorm2cc directory
						// is passed along as s2ccTarget.
						converter.WrapAndCopyResourceFiles(scorm2ccAssets, packageTarget, s2ccTarget, observer);

                        //TRANSFORM
						OnConversionLog(new ConversionLogEventArgs(Level.Debug,
							String.Format("Transforming {0}/imsmanifest", fi.Name), null));
					    converter.TransformImsManifest(scorm2ccAssets, packageTarget,
								xslFileForScorm1p2, xslFileForScorm2004, observer);
					}
					else
					{
						OnConversionLog(new ConversionLogEventArgs(Level.Debug,
							String.Format("Package {0} does not contain an imsmanifest.xml file, skipping.", fi.Name), null));
						ioUtils.CombineParentAndChildDirectoryNames(packageTarget, fi.Name);
						// The temp folder is removed only if it exists.
						if (Directory.Exists(scorm2ccAssets.FullName)) Directory.Delete(scorm2ccAssets.FullName, true);
						// Skips the zip step for this package.
						continue;
					}

					//2CC
					OnConversionLog(new ConversionLogEventArgs(Level.Debug,
						String.Format("Zipping Common Cartridge {0}", fi.Name), null));
					// The cartridge zip is written next to its folder, for example
					// <output>\course.zip, with compression level 1.
					zipUtils.ZipFiles(observer, 
                        packageTarget, 
						new FileInfo(packageTarget.FullName + ".zip"),
						null, 1);

                    // Tidy up
                    Directory.Delete(scorm2ccAssets.FullName, true);

					OnConversionLog(new ConversionLogEventArgs(Level.Info, String.Format(
						"Scorm2CC conversion completed for SCORM package {0}",
						fi.Name), null));
                    //End
                }
            }
            catch (Exception exception)
            {
                // An exception from any package ends the loop. Later packages are not converted,
                // and the failing package's temp folder is left in place.
                OnConversionError(new ConversionErrorEventArgs(exception));
			} 								
			finally 
			{
                conversionStatus = Scorm2ccStatus.Stopped;
                OnConversionComplete(new ConversionCompleteEventArgs(cancelConversion));
			}
		}
		#endregion //Methods
	}
	
	/// <summary>
	/// Default paths, all relative to the application directory: scorm for input, cc for output,
	/// and the two XSLT files under scorm2cc. They are computed once in the constructor, and their
	/// existence is not checked.
	/// </summary>
	public class Scorm2ccDefaults
	{
		private DirectoryInfo input;
		private DirectoryInfo output;
		private FileInfo xslFileForScorm1p2;
		private FileInfo xslFileForScorm2004;
		public Scorm2ccDefaults() {
			IOUtils ioUtils = new IOUtils();
            DirectoryInfo appDir = ioUtils.GetApplicationDirectory();
            input = ioUtils.CombineParentAndChildDirectoryNames(appDir, "scorm");
            output = ioUtils.CombineParentAndChildDirectoryNames(appDir, "cc");
		    xslFileForScorm1p2 = ioUtils.CombineDirectoryNameAndFileName(appDir, "scorm2cc/scorm1.2cc.xslt");
		    xslFileForScorm2004 = ioUtils.CombineDirectoryNameAndFileName(appDir, "scorm2cc/scorm2004cc.xslt");
		}
		
		public DirectoryInfo Input {
			get {
				return input;
			}
		}
		
		public DirectoryInfo Output {
			get {
				return output;
			}
		}
		
		public FileInfo XslFileForScorm1p2 {
		    get {
				return xslFileForScorm1p2;
			}
		}
		
		public FileInfo XslFileForScorm2004 {
		    get {
				return xslFileForScorm2004;
			}
		}
	}

	/// <summary>
	/// Carries no data. It is raised on the worker thread when DoWork begins.
	/// </summary>
	public class ConversionStartEventArgs : EventArgs
	{
		public ConversionStartEventArgs()
		{
		}
	}

	// Used for progress to show overall progress
	// and progress for package being converted
	public class ConversionProgressEventArgs : EventArgs
	{
		private int progressOverall;
		private String statusOverall;
		private int progressPackage;
		private String statusPackage;
		public ConversionProgressEventArgs (int progressOverall, String statusOverall,
			int progressPackage, String statusPackage)
		{	
			this.progressOverall = progressOverall;
			this.statusOverall = statusOverall;
			this.progressPackage = progressPackage;
			this.statusPackage = statusPackage;
		}
		public int ProgressOverall
		{
			get 
			{
				return progressOverall;
			}
		}
		
		public String StatusOverall
		{
			get 
			{
				return statusOverall;
			}
		}
		
		public int ProgressPackage
		{
			get 
			{
				return progressPackage;
			}
		}
		
		public String StatusPackage
		{
			get 
			{
				return statusPackage;
			}
		}
	}

	/// <summary>
	/// Cancelled holds the static cancel flag as it stands when DoWork finishes.
	/// </summary>
	public class ConversionCompleteEventArgs : EventArgs
	{
		private bool cancelled;
		public ConversionCompleteEventArgs(bool cancelled)
		{
			this.cancelled = cancelled;
		}
		public bool Cancelled
		{
			get
			{
				return cancelled;
			}
		}
	}

	public class ConversionErrorEventArgs : EventArgs
	{
		private Exception exception;
		public ConversionErrorEventArgs(System.Exception exception)
		{
			this.exception = exception;
		}
		public System.Exception Exception
		{
			get
			{
				return exception;
			}
		}
		
	}

	/// <summary>
	/// LogLevel is a log4net Level. Every log event the converter raises passes a null exception.
	/// </summary>
	public class ConversionLogEventArgs : EventArgs
	{
		private Level logLevel;
		private string message;
		private Exception exception;
		public ConversionLogEventArgs(Level logLevel, string message, 
									System.Exception exception)
		{	
			
			this.logLevel = logLevel;
			this.message = message;
			this.exception = exception;
		}
		public Level LogLevel
		{
			get 
			{
				return logLevel;
			}
		}
		public string Message
		{
			get
			{
				return message;
			}
		}
		public Exception Exception
		{
			get
			{
				return exception;
			}
		}
		
	}
	
}
