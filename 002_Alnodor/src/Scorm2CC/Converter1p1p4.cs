using System;

using System.Xml;
using System.IO;

using Alnodor.Xml;
using Alnodor.Xhtml;
using Alnodor.Util;
using Alnodor.Scorm2CC.Exceptions;

namespace Alnodor.Scorm2CC
{
    /// <summary>
    /// Converts a SCORM 1.2 or SCORM 2004 package to a Common Cartridge.
    /// </summary>
    public class Converter1p1p4 : IPackageConverter
    {
        private XsltTransformer xsltTransformer;
        private IOUtils ioUtils;
        private ScormUtils scormUtils;
        private XmlUtils xmlUtils; 

        public Converter1p1p4()
        {
            this.xsltTransformer = new XsltTransformer();
            this.ioUtils = new IOUtils();
            this.scormUtils = new ScormUtils();
            this.xmlUtils = new XmlUtils();
        }

        public bool ContainsImsManifest(DirectoryInfo scormPackageDirectory, IObserver observer)
        {
            FileInfo inputFile = ioUtils.CombineDirectoryNameAndFileName(scormPackageDirectory, "imsmanifest.xml");

            return inputFile.Exists;
        }

        /// <summary>
        /// Both stylesheets must exist, even though only one is used. A missing one throws
        /// Scorm2CCException before the manifest is read.
        /// </summary>
        public void TransformImsManifest(DirectoryInfo scormPackageDirectory, DirectoryInfo commonCartridgeDirectory, FileInfo xslFileForScorm1p2, FileInfo xslFileForScorm2004, IObserver observer)
        {
            if (!xslFileForScorm1p2.Exists)
            {
                throw new Scorm2CCException("Cannot find transform file: " + xslFileForScorm1p2.FullName);
            }

            if (!xslFileForScorm2004.Exists)
            {
                throw new Scorm2CCException("Cannot find transform file: " + xslFileForScorm2004.FullName);
            }

            FileInfo inputFile = ioUtils.CombineDirectoryNameAndFileName(scormPackageDirectory, "imsmanifest.xml");
            FileInfo outputFile = ioUtils.CombineDirectoryNameAndFileName(commonCartridgeDirectory, "imsmanifest.xml");
            
            // Load the XML data from the manifest to determine SCORM version
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading the manifest never fetches the external DTDs or entities
            // it references.
            xmldoc.XmlResolver = null;
            xmldoc.Load(inputFile.FullName);

            // Get the root element (manifest)
            XmlElement rootElement = xmldoc.DocumentElement;

            // Determine the SCORM Version and then transform manifest appropriately
            ScormVersion scormVersion = scormUtils.GetScormVersion(rootElement);
            // Any version other than SCORM 1.2, including one that was not recognised, goes
            // through the 2004 stylesheet.
            if (scormVersion == ScormVersion.scorm1p2)
            {
                xsltTransformer.Transform(inputFile, xslFileForScorm1p2, outputFile);
            }
            else
            {
                xsltTransformer.Transform(inputFile, xslFileForScorm2004, outputFile);
            }

        }

        public void WrapAndCopyResourceFiles(DirectoryInfo scormPackageDirectory, 
                                            DirectoryInfo commonCartridgeDirectory,
                                            DirectoryInfo scorm2ccResourceDirectory,
                                            IObserver observer)
        {
            // Check that the outbound Directory exists if not create it
            if (! commonCartridgeDirectory.Exists)
            {
                Directory.CreateDirectory(commonCartridgeDirectory.FullName);
            }

            // Load the SCORM manifest
            FileInfo inputFile = ioUtils.CombineDirectoryNameAndFileName(scormPackageDirectory, "imsmanifest.xml");
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading never fetches the external DTDs or entities the manifest
            // references.
            xmldoc.XmlResolver = null;
            xmldoc.Load(inputFile.FullName);

            // The root element (manifest)
            XmlElement manifest = xmldoc.DocumentElement;

            // Get the resources
            XmlElement resources = this.GetResources(manifest);

            // Get resource elements            
            XmlElement[] resourceElements = this.GetResourceElements(resources);

            // Loop through resources
            for (int i = 0; i < resourceElements.Length; i++)
            {
                // Get the url to file containing the resource
                string hrefToFile =  xmlUtils.GetAttributeValue(resourceElements[i], "href");
                
                // Remove the url parameter
                string fileFullNameWithoutParams = ioUtils.RemoveUrlParameterString(hrefToFile);

                // Get a file object for the source resource
                FileInfo hrefFile = PackageConverterImpl.CombineWithinDirectory(scormPackageDirectory, fileFullNameWithoutParams);
                // The output keeps the same relative path as the source, so the cartridge mirrors
                // the package layout.
                FileInfo newHrefFile = PackageConverterImpl.CombineWithinDirectory(commonCartridgeDirectory, fileFullNameWithoutParams);

                    // Make directories that maybe need to be created.
	                ioUtils.MakeDirectoriesInPath(newHrefFile);
                    
                // Copy the file
                File.Copy(hrefFile.FullName, newHrefFile.FullName, true);

                // Determine the SCORM Version
                ScormVersion scormVersion = this.GetScormVersion(manifest);

                // Get the Scorm Type for the resource tag
                ScormType resourceScormType = scormUtils.GetScormType(resourceElements[i], scormVersion);

                // This stays null for anything that is not a SCO. The file loop only reads it when
                // the resource is a SCO.
                string resourceNewHref = null;
                if (resourceScormType == ScormType.sco)
                {
                    // Check the version of scorm we need to wrap the content in the correct wrapper
                    FileInfo wrapperFile = null;
                    if (scormVersion == ScormVersion.scorm1p2)
	                {
                        wrapperFile = ioUtils.CombineDirectoryNameAndFileName(scorm2ccResourceDirectory, "wrapper_1p2.html");
	                }
                    else
                    {
                        wrapperFile = ioUtils.CombineDirectoryNameAndFileName(scorm2ccResourceDirectory, "wrapper_2004.html");
                    }
                    Alnodor.Xhtml.XhtmlDocumentStrict wrapper = new Alnodor.Xhtml.XhtmlDocumentStrict();
                    wrapper.Load(wrapperFile);

                    // Load the frames file
                    Alnodor.Xhtml.IHtml wrapperRootElement = wrapper.RootElement;
                    Alnodor.Xhtml.IFrameset frames = wrapperRootElement.GetTopLevelFrameset();
                    IFrame[] frameArray = frames.GetFrames();
                    // The first frame of the top-level frameset loads the content. It gets the
                    // href with its query string, so the parameters still reach the content.
                    IFrame bodyFrame = frameArray[0];
                    bodyFrame.SetSrc(hrefToFile);
                    
                    // Write the modified frame
                    resourceNewHref ="sco_wrapper_" + Path.ChangeExtension(fileFullNameWithoutParams, null).Replace('/', '_') + ".html";
                    newHrefFile = ioUtils.CombineDirectoryNameAndFileName(commonCartridgeDirectory, resourceNewHref);
                    // The original launch file was already copied above and stays in the
                    // cartridge, where the wrapper's frame loads it.
                    wrapper.Serialize(newHrefFile);
                        
                    // Change the href attribute in the resource tagset
                    xmlUtils.SetAttributeValue(resourceElements[i], "href", resourceNewHref);

                    // Copy the other files (these should be in every package)

                    // RTE JS Framework file
                    FileInfo rteFile = ioUtils.CombineDirectoryNameAndFileName(scorm2ccResourceDirectory, "alnodor.rte.js");
                    // These shared scripts are copied again for every SCO. Overwrite is on, so
                    // repeated copies leave one file.
                    newHrefFile = ioUtils.CombineDirectoryNameAndFileName(commonCartridgeDirectory, "alnodor.rte.js");
                    // Copy the file
                    File.Copy(rteFile.FullName, newHrefFile.FullName, true);

                    // XML JS File
                    rteFile = ioUtils.CombineDirectoryNameAndFileName(scorm2ccResourceDirectory, "alnodor.xml.js");
                    newHrefFile = ioUtils.CombineDirectoryNameAndFileName(commonCartridgeDirectory, "alnodor.xml.js");
                    // Copy the file
                    File.Copy(rteFile.FullName, newHrefFile.FullName, true);

                    // COCD JS File
                    rteFile = ioUtils.CombineDirectoryNameAndFileName(scorm2ccResourceDirectory, "alnodor.cocd.js");
                    newHrefFile = ioUtils.CombineDirectoryNameAndFileName(commonCartridgeDirectory, "alnodor.cocd.js");
                    // Copy the file
                    File.Copy(rteFile.FullName, newHrefFile.FullName, true);
                }

                    // Get all the file references in the resource tagset
                    XmlElement[] fileElements = this.GetFileElements(resourceElements[i]);

	                // Copy all slave files to the new location
	                for (int j = 0; j < fileElements.Length; j++)
	                {		                
		                // Get the url to file containing the resource
		                
		                string fileHref =  xmlUtils.GetAttributeValue(fileElements[j], "href");

                        // Check to see if this file is the same as the master resource file
                        if (ioUtils.RemoveUrlParameterString(fileHref) == fileFullNameWithoutParams && resourceScormType  == ScormType.sco)
                        {
                            // A file entry that points at the SCO's launch file is redirected to
                            // the wrapper. The copy below still uses fileHref, which was read
                            // before the attribute changed, so the original file is copied.
                            xmlUtils.SetAttributeValue(fileElements[j], "href", resourceNewHref);
                        }

		                // Remove the url parameter string
		                fileHref = ioUtils.RemoveUrlParameterString(fileHref);

		                // Get a file object for the source resource
		                hrefFile = PackageConverterImpl.CombineWithinDirectory(scormPackageDirectory, fileHref);
	                    // Overwrite is on because the launch file may already have been copied by
	                    // the resource step above.
	                    newHrefFile = PackageConverterImpl.CombineWithinDirectory(commonCartridgeDirectory, fileHref);

		                // Make directories that maybe need to be created.
		                ioUtils.MakeDirectoriesInPath(newHrefFile);

		                // Copy the file
		                File.Copy(hrefFile.FullName, newHrefFile.FullName, true);
	                }
	            
            }

            // The updated hrefs are written back to the package's own imsmanifest.xml, not the
            // cartridge's. A manifest transform run after this method sees the wrapper hrefs.
            Serializer s = new Serializer();
            s.SerializeToFile(manifest, inputFile, manifest.NamespaceURI);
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
