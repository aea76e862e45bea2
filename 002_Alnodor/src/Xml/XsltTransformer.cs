/*
 * Applies an XSL stylesheet file to an XML file and writes the result as UTF-8 without a byte
 * order mark. A failure is thrown again only after the output writer is closed.
 */
using System;
using System.Xml.Xsl;
using System.IO;
using System.Xml;
using System.Text;     

namespace Alnodor.Xml
{
	public class XsltTransformer
	{
		public void Transform(FileInfo xmlPath, FileInfo xslPath, FileInfo outPath)
		{
			XmlTextWriter xmlTextWriter = null;
			Exception rethrow = null;
			try
			{
				XslCompiledTransform xslCompiler = new XslCompiledTransform();
				XsltSettings xsltSettings = new XsltSettings();
				// Enabling document() lets the stylesheet read other XML files. The null resolver
				// passed to Load keeps external stylesheet resources, such as xsl:include, from
				// being resolved.
				xsltSettings.EnableDocumentFunction = true; 
				xslCompiler.Load(xslPath.FullName, xsltSettings, null);   
				xmlTextWriter = new XmlTextWriter(outPath.FullName, new System.Text.UTF8Encoding(false));
				xslCompiler.Transform(xmlPath.FullName, xmlTextWriter);
			}
			catch(Exception e)
			{
				rethrow = e;
			}
			finally
			{
				if(xmlTextWriter!=null)
				{
					xmlTextWriter.Flush();
					xmlTextWriter.Close();
					if(xmlTextWriter.BaseStream!=null)
					{
						xmlTextWriter.BaseStream.Flush();
						xmlTextWriter.BaseStream.Close();
					}
				}
				if(rethrow!=null) throw rethrow;
			}
		}
	}
}
