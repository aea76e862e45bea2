/*
 * Reads the SCORM version from a manifest element and the SCORM type from a resource element,
 * matching by local name so namespace prefixes don't matter. Both methods throw ArgumentException
 * when given an element of the wrong local name.
 */
using System;
using Alnodor.Scorm2CC.Exceptions;

namespace Alnodor.Util
{
	public class ScormUtils
	{
	    private XmlUtils xmlUtils;
	    
		public ScormUtils (){
		   	xmlUtils = new XmlUtils();
		}

		public ScormVersion GetScormVersion(System.Xml.XmlElement manifest) {
		    if (! manifest.LocalName.Equals("manifest")) {
		    	throw new ArgumentException("XmlElement must be a manifest: " + manifest.LocalName);
		    }
		    // get schema version
		    ScormVersion scormVersion = ScormVersion.scorm1p2;
            System.Xml.XmlElement metadataElement =
                xmlUtils.GetNamedChildElement(manifest, "metadata");
            if (metadataElement != null)
            {
                System.Xml.XmlElement schemaVersionElement =
                    xmlUtils.GetNamedChildElement(metadataElement, "schemaversion");
                if (schemaVersionElement != null)
                {
                    // This is an exact, case-sensitive match on the text of
                    // manifest/metadata/schemaversion. Any other text, or a missing metadata or
                    // schemaversion element, gives scorm1p2.
                    switch (schemaVersionElement.InnerText) {
			        case "CAM 1.3":
			        	scormVersion = ScormVersion.scorm2004_2ed;
			        	break;
			        case "2004 3rd Edition":
			        	scormVersion = ScormVersion.scorm2004_3ed;
			        	break;
			        case "2004 4th Edition":
			        	scormVersion = ScormVersion.scorm2004_4ed;
			        	break;
			        default:
			        	scormVersion = ScormVersion.scorm1p2;
			        	break;
			        }
					return scormVersion;
                }
            }
            return scormVersion;
		}
		
		public ScormType GetScormType(System.Xml.XmlElement resource, ScormVersion scormVersion) {
		    if (! resource.LocalName.Equals("resource")) {
		    	throw new ArgumentException("XmlElement must be a resource: " + resource.LocalName);
		    }
		    // SCORM 1.2 resources use the lowercase attribute name, and every other version uses
		    // camel case.
		    string scormTypeTarget = "scormtype";
		    if (scormVersion != ScormVersion.scorm1p2) {
		    	scormTypeTarget = "scormType";
		    }
		    
		    string scormTypeString = xmlUtils.GetAttributeValue(resource, scormTypeTarget);
	    	// A missing attribute gives null, which falls to default. Only the exact value "sco"
	    	// yields sco.
	    	switch (scormTypeString) {
	    	case "asset":
		    	return ScormType.asset;
		    case "sco":
		    	return ScormType.sco;
		    default:
		    	return ScormType.asset;
		    }
		}
	}
}
