/*
 * Turns an unpacked SCORM package into a Common Cartridge directory. WrapAndCopyResourceFiles
 * copies each resource's files into the cartridge directory and gives every SCO its own HTML
 * wrapper, built from a version-specific template, plus three script files. It then writes the
 * changed manifest back over the SCORM package's imsmanifest.xml. TransformImsManifest runs the
 * version-specific XSLT over that SCORM manifest to produce the cartridge manifest, so running it
 * before the wrapping leaves the wrapper entries out. The shared packageProgress values (10, then
 * 10 plus up to 80 while copying, then 90 and 100) fit calling ContainsImsManifest,
 * WrapAndCopyResourceFiles and TransformImsManifest in that order.
 */
using System;
using System.IO;
using System.Xml;

using Alnodor.Scorm2CC.Exceptions;
using Alnodor.Util;
using Alnodor.Xhtml;
using Alnodor.Xml;

using log4net;

namespace Alnodor.Scorm2CC
{
    /// <summary>
    /// Converts a SCORM package to a Common Cartridge package.
    /// </summary>
    public class PackageConverterImpl : IPackageConverter
    {
		private XsltTransformer xsltTransformer;
        private IOUtils ioUtils;
        private ScormUtils scormUtils;
        private XmlUtils xmlUtils;

        /// <summary>
        /// Base progress value reported to the observer. It is set by the constructor,
        /// ContainsImsManifest and TransformImsManifest; the other methods only read it.
        /// </summary>
        private int packageProgress;
        private string packageStatus;

		public PackageConverterImpl()
		{
			xsltTransformer = new XsltTransformer();
            ioUtils = new IOUtils();
            scormUtils = new ScormUtils();
            xmlUtils = new XmlUtils();

            packageProgress = 0;
		}

        public bool ContainsImsManifest(DirectoryInfo scormPackageDirectory, 
            IObserver observer)
        {
            string status;

            // Progress is reported before the check, so the observer hears of it even when the
            // manifest is missing.
            if (observer != null) {
                packageProgress = 10;
                status = string.Format("Package {0} check manifest ...",
                    scormPackageDirectory.Name);
                observer.Callback(packageProgress, status);
            }

            FileInfo ims = ioUtils.CombineDirectoryNameAndFileName(
                scormPackageDirectory, "imsmanifest.xml");

            return ims.Exists;
        }

        public void TransformImsManifest(
            DirectoryInfo scormPackageDirectory,
            DirectoryInfo commonCartridgeDirectory,
            FileInfo xslFileForScorm1p2,
            FileInfo xslFileForScorm2004,
            IObserver observer)
        {
            // Both stylesheets must exist even though only one is used. The check runs before any
            // progress report or file read.
            if (!xslFileForScorm1p2.Exists) {
                throw new Scorm2CCException(
                    "Cannot find transform file: " + xslFileForScorm1p2.FullName);
            }

            if (!xslFileForScorm2004.Exists) {
                throw new Scorm2CCException(
                    "Cannot find transform file: " + xslFileForScorm2004.FullName);
            }

            string status;

            if (observer != null) {
                packageProgress = 90;
                status = string.Format("Package {0} transform ...",
                    scormPackageDirectory.Name);
                observer.Callback(packageProgress, status);
            }

            FileInfo scormManifest = ioUtils.CombineDirectoryNameAndFileName(
                scormPackageDirectory, "imsmanifest.xml");

            FileInfo ccManifest = ioUtils.CombineDirectoryNameAndFileName(
                commonCartridgeDirectory, "imsmanifest.xml");

            XmlDocument scormDoc = new XmlDocument();
            // A null resolver stops the loader from fetching external DTDs or entities that the
            // manifest refers to.
            scormDoc.XmlResolver = null;
            scormDoc.Load(scormManifest.FullName);
            XmlElement manifestElement = scormDoc.DocumentElement;

            ScormVersion scoVersion
                = scormUtils.GetScormVersion(manifestElement);

            // Only SCORM 1.2 picks the 1.2 stylesheet; every other version value uses the 2004
            // one.
            if (scoVersion == ScormVersion.scorm1p2)
            {
                xsltTransformer.Transform(scormManifest, xslFileForScorm1p2,
                    ccManifest);
            } else {
                xsltTransformer.Transform(scormManifest, xslFileForScorm2004,
                    ccManifest);
            }

            if (observer != null) {
                packageProgress = 100;
                status = string.Format("Package {0} converted.",
                    scormPackageDirectory.Name, scoVersion);
                observer.Callback(packageProgress, status);
            }
        }

        public void WrapAndCopyResourceFiles(
            DirectoryInfo scormPackageDirectory,
            DirectoryInfo commonCartridgeDirectory,
            DirectoryInfo scorm2ccResourceDirectory,
            IObserver observer)
        {
            // Need to create the common cartridge dir if it does not exist.
            if (!commonCartridgeDirectory.Exists) {
                Directory.CreateDirectory(commonCartridgeDirectory.FullName);
            }

            FileInfo scormManifest = ioUtils.CombineDirectoryNameAndFileName(
                scormPackageDirectory, "imsmanifest.xml");

            FileInfo ccManifest = ioUtils.CombineDirectoryNameAndFileName(
                commonCartridgeDirectory, "imsmanifest.xml");

            XmlDocument scormDoc = new XmlDocument();
            scormDoc.XmlResolver = null;
            scormDoc.Load(scormManifest.FullName);

            // GetResources takes the manifest's resources child, and GetResourceElements takes
            // that child's resource children. An empty array skips the loop, but the manifest is
            // still written back at the end.
            XmlElement manifest = scormDoc.DocumentElement;
            XmlElement resources = GetResources(manifest);
            XmlElement[] scoresources = GetResourceElements(resources);

            ScormVersion scoVersion
                = scormUtils.GetScormVersion(manifest);

            // Choose the right wrapper based on the version.
            FileInfo wrapper = ioUtils.CombineDirectoryNameAndFileName(
                scorm2ccResourceDirectory, "wrapper_2004.html");

            // The 2004 wrapper is the default; only a SCORM 1.2 manifest switches to the 1.2
            // wrapper.
            if (scoVersion == ScormVersion.scorm1p2)
            {
                wrapper = ioUtils.CombineDirectoryNameAndFileName(
                    scorm2ccResourceDirectory, "wrapper_1p2.html");
            }

            // Load the wrapper document.
            XhtmlDocumentStrict wrapperDoc = new XhtmlDocumentStrict();
            wrapperDoc.Load(wrapper);

            string status;

            if (observer != null) {
                status = string.Format("Reading {0} ...", wrapper.Name);
                observer.Callback(packageProgress, status);
            }

            IHtml htmlElement = wrapperDoc.RootElement;
            IFrameset toplevelFrameset = htmlElement.GetTopLevelFrameset();
            IFrame[] frames = toplevelFrameset.GetFrames();
            // The first frame of the top-level frameset holds the SCO. Its src is rewritten for
            // each SCO and the one loaded document is serialized again each time, so a single
            // template serves every wrapper.
            IFrame scoFrame = frames[0];

            FileInfo scoFile = null;
            FileInfo wrappedScoFile = null;

            ScormType theScoType = ScormType.asset;
            string wrappedScoFileName = null;

            for (int i=0; i<scoresources.Length; i++)
            {
                // Reset for each resource. A resource without an href skips the block below, and
                // the reset keeps it from being treated as the previous SCO when file entries are
                // added after the file loop.
                theScoType = ScormType.asset;

                string hrefValue = xmlUtils.GetAttributeValue(scoresources[i],
                    "href");

                if (hrefValue != null && hrefValue != string.Empty)
                {
                    // Query parameters are removed for the file path, while the frame src below
                    // keeps the full href value with them.
                    string filename = RemoveUrlParameterString(hrefValue);

                    scoFile = CombineWithinDirectory(
                        scormPackageDirectory, filename);

                    wrappedScoFile = CombineWithinDirectory(
                        commonCartridgeDirectory, filename);
                    ioUtils.MakeDirectoriesInPath(wrappedScoFile);

                    if (observer != null) {
                        // Share of the resource loop done, scaled to 80. With 5 resources and i =
                        // 2, 80 × 2/5 = 32, which is reported as packageProgress + 32, for example
                        // 42 after ContainsImsManifest set 10. Convert.ToInt32 rounds a decimal to
                        // the nearest integer, with halves going to even.
                        int progressCT = Convert.ToInt32(80 * 
                            (Convert.ToDecimal(i) / Convert.ToDecimal(scoresources.Length))
                        );
                        status = string.Format("Copy {0} ...", scoFile.Name);
                        observer.Callback(packageProgress + progressCT, status);
                    }

                    File.Copy(scoFile.FullName, wrappedScoFile.FullName, true);

                    // Get the SCO_TYPE.
                    theScoType = scormUtils.GetScormType(scoresources[i],
                        scoVersion);

                    wrappedScoFileName = null;
                    if (theScoType == ScormType.sco)
                    {
                        scoFrame.SetSrc(hrefValue);
                        // Named from the launch file's path, so SCOs whose launch files share a
                        // name in different folders get wrappers of their own.
                        wrappedScoFileName = "sco_wrapper_" +
                            Path.ChangeExtension(filename, null).Replace('/', '_') +
                            ".html";

                        // For a launch file lessons/intro.html the wrapper is
                        // sco_wrapper_lessons_intro.html. It is written at the top of the
                        // cartridge directory, not beside the launch file.
                        wrappedScoFile = ioUtils.CombineDirectoryNameAndFileName(
                            commonCartridgeDirectory, wrappedScoFileName);

                        wrapperDoc.Serialize(wrappedScoFile);

                        if (observer != null) {
                            status = string.Format("Serialize {0} ...",
                                wrappedScoFileName);
                            observer.Callback(packageProgress, status);
                        }
                        // The resource now launches the wrapper instead of the SCO file, and the
                        // wrapper loads the SCO file through its frame.
                        xmlUtils.SetAttributeValue(scoresources[i], "href",
                            wrappedScoFileName);
                        
                        // These script files are copied again for every SCO into the top of the
                        // cartridge directory, each copy overwriting the last.
                        string[] filenames = { "alnodor.xml.js", "alnodor.rte.js",
                                 "alnodor.cocd.js" };

                        CopyScorm2CCFiles(filenames, scorm2ccResourceDirectory,
                            commonCartridgeDirectory, observer);
                    }
                }

                // Every resource's file entries are copied, whether or not it is a SCO and even
                // when it has no href.
                XmlElement[] fileElements = GetFileElements(scoresources[i]);
                for (int f=0; f<fileElements.Length; f++)
                {
                    string fileHref = xmlUtils.GetAttributeValue(fileElements[f],
                        "href");

                    fileHref = RemoveUrlParameterString(fileHref);

                    scoFile = CombineWithinDirectory(
                        scormPackageDirectory, fileHref);

                    wrappedScoFile = CombineWithinDirectory(
                        commonCartridgeDirectory, fileHref);
                    ioUtils.MakeDirectoriesInPath(wrappedScoFile);

                    if (observer != null) {
                        status = string.Format("Copy {0} ...", scoFile.Name);
                        observer.Callback(packageProgress, status);
                    }

                    File.Copy(
                        scoFile.FullName, wrappedScoFile.FullName, true);
                }

                // Added only after the file loop. The wrapper and script files are not in the
                // SCORM package directory, so copying them as listed files would fail.
                if (theScoType == ScormType.sco) {

                    AddNewFileElementToResource(scoresources[i],
                        wrappedScoFileName, manifest.NamespaceURI);
                    AddNewFileElementToResource(scoresources[i], "alnodor.xml.js",
                        manifest.NamespaceURI);
                    AddNewFileElementToResource(scoresources[i], "alnodor.cocd.js",
                        manifest.NamespaceURI);
                    AddNewFileElementToResource(scoresources[i], "alnodor.rte.js",
                        manifest.NamespaceURI);
                }
            }

            // Writes the changed manifest back over the SCORM package's own imsmanifest.xml, not
            // into the cartridge directory; TransformImsManifest reads it from there.
            Serializer serializer = new Serializer();
            serializer.SerializeToFile(manifest, scormManifest,
            manifest.NamespaceURI);
        }

        /// <summary>
        /// Copies each named file from the converter's resource directory to the top of the
        /// cartridge directory, overwriting any copy already there. Each copy is reported at the
        /// current packageProgress.
        /// </summary>
        private void CopyScorm2CCFiles(string[] filenames, 
            DirectoryInfo scorm2ccResourceDirectory,
            DirectoryInfo commonCartridgeDirectory,
            IObserver observer)
        {
            for (int i=0; i<filenames.Length; i++) {
                string filename = filenames[i];

                FileInfo scoFile = ioUtils.CombineDirectoryNameAndFileName(
                    scorm2ccResourceDirectory, filename);

                FileInfo wrappedScoFile = ioUtils.CombineDirectoryNameAndFileName(
                    commonCartridgeDirectory, filename);

                if (observer != null) {
                    string status = string.Format("Copy {0} ...",
                        scoFile.Name);

                    observer.Callback(packageProgress, status);
                }

                File.Copy(scoFile.FullName, wrappedScoFile.FullName, true);
            }
        }

        private void AddNewFileElementToResource(XmlElement resource, 
            string hrefAttributeValue, string namespaceUri)
        {
            XmlDocument doc = resource.OwnerDocument;
            // The element is created in the given namespace, the manifest's, so it matches the
            // existing file entries on output.
            XmlElement newFile = doc.CreateElement("file", namespaceUri);
            xmlUtils.AddNewAttribute(newFile, "href", hrefAttributeValue);
            resource.AppendChild(newFile);
            // Removes any explicit xmlns attribute from the new element, leaving its namespace to
            // come only from namespaceUri.
            newFile.RemoveAttribute("xmlns");
        }

        /// <summary>
        /// Combines a relative name with a directory and rejects any result whose normalized full
        /// path does not start with that directory plus a separator. The separator keeps a sibling
        /// such as C:\pkg2\a.html from passing as inside C:\pkg. The comparison ignores case.
        /// </summary>
        internal static FileInfo CombineWithinDirectory(DirectoryInfo directory,
            string fileName)
        {
            FileInfo file = new IOUtils().CombineDirectoryNameAndFileName(
                directory, fileName);
            // Trailing separators are trimmed first so exactly one is added, whether or not
            // FullName ended with one.
            string basePath = directory.FullName.TrimEnd(
                Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            if (!file.FullName.StartsWith(basePath,
                StringComparison.OrdinalIgnoreCase)) {
                throw new Scorm2CCException(
                    "Resource file is outside the package directory: " + fileName);
            }
            return file;
        }

        private ScormVersion GetScormVersion(XmlElement manifest)
        {
            return scormUtils.GetScormVersion(manifest);
        }

        private string RemoveUrlParameterString(string url)
        {
            return ioUtils.RemoveUrlParameterString(url);
        }

        private XmlElement GetResources(XmlElement manifest)
        {
            return xmlUtils.GetNamedChildElement(manifest, "resources");
        }

        private XmlElement[] GetResourceElements(XmlElement resources)
        {
            return xmlUtils.GetNamedChildElements(resources, "resource");
        }

        private XmlElement[] GetFileElements(XmlElement resource)
        {
            return xmlUtils.GetNamedChildElements(resource, "file");
        }
    }
}
