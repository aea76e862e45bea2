/*
 * Declares what a package converter must do: check a SCORM package folder for an IMS manifest,
 * copy resource files into a cartridge folder, and transform the manifest with one XSL file per
 * SCORM version, each step reporting to an IObserver.
 */
using System;
using System.IO;
using Alnodor.Util;

namespace Alnodor.Scorm2CC
{
	public interface IPackageConverter
	{
		bool ContainsImsManifest(DirectoryInfo scormPackageDirectory, IObserver observer);
		void WrapAndCopyResourceFiles(DirectoryInfo scormPackageDirectory, DirectoryInfo commonCartridgeDirectory, DirectoryInfo scorm2ccResourceDirectory, IObserver observer);
		void TransformImsManifest(DirectoryInfo scormPackageDirectory, DirectoryInfo commonCartridgeDirectory,  FileInfo xslFileForScorm1p2, FileInfo xslFileForScorm2004, IObserver observer);
	}	
	
	/// <summary>
	/// Handler signatures for the conversion's log, error, start, progress and completion
	/// notifications.
	/// </summary>
	public delegate void ConversionLogEventHandler(object sender, ConversionLogEventArgs e);
	public delegate void ConversionErrorEventHandler(object sender, ConversionErrorEventArgs e);
	public delegate void ConversionStartEventHandler(object sender, ConversionStartEventArgs e);
	public delegate void ConversionProgressEventHandler(object sender, ConversionProgressEventArgs e);
	public delegate void ConversionCompleteEventHandler(object sender, ConversionCompleteEventArgs e);
	public enum Scorm2ccStatus { Started, Stopped }

}
