/*
 * Loads an XHTML file into an XmlDocument and wraps its root in a small frame view. Html requires
 * an html root and builds a Frameset from its frameset child. Frameset collects that element's
 * frame children, and Frame reads and writes src directly on its live XmlElement. So SetSrc
 * changes the loaded document, which Serialize then writes out. Load must run first; until then
 * RootElement is null.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Xml.Serialization; 
using Alnodor.Util;
using Alnodor.Xml;


namespace Alnodor.Xhtml
{
	/// <summary>
	///		Strict xhtml - ignores non-strict XHTML elements and attributes.
	/// </summary>
	public sealed class XhtmlDocumentStrict
	{
		private IHtml html;
		private XmlDocument document;

		public XhtmlDocumentStrict()
		{
		}
		
		/// <summary>
		/// Replaces any earlier document. A root in another namespace, or in none, throws
		/// ArgumentException after the file has been parsed.
		/// </summary>
		public void Load(FileInfo xhtmlFile)
		{
			document = new XmlDocument();
			document.Load(xhtmlFile.FullName);
			// The root element must be in the XHTML namespace.
			if(!document.DocumentElement.NamespaceURI.Equals("http://www.w3.org/1999/xhtml")) throw new System.ArgumentException("Namespace is not http://www.w3.org/1999/xhtml : "+document.DocumentElement.NamespaceURI);
			html = new Html(document.DocumentElement);     
		}

		public void Serialize(FileInfo xhtmlFile)
		{
			Serializer serializer = new Serializer();
			serializer.SerializeToFile(document, xhtmlFile, "http://www.w3.org/1999/xhtml");
		}

		public IHtml RootElement
		{
			get {return html;}
		}
	}

	public sealed class Html : IHtml
	{
		public Html(XmlElement element)
		{
			// Only the local name is compared, and case is ignored, so an element named HTML also
			// passes.
			if(element.LocalName.ToLower().Equals("html") == false) throw new System.ArgumentException("Element is not <html> : "+element.LocalName);
			xmlUtils = new XmlUtils();
			topLevelFrameSet = new Frameset(xmlUtils.GetNamedChildElement(element, "frameset"));
		}
	
		#region IHtml Members

		public IFrameset GetTopLevelFrameset()
		{
			return this.topLevelFrameSet;
		}

		#endregion

		#region Private Members

		private IFrameset topLevelFrameSet;
		private XmlUtils xmlUtils;
		#endregion
	}

	public sealed class Frameset : IFrameset
	{
		private IFrame[] frames;
		private XmlUtils xmlUtils;

		public Frameset(XmlElement element)
		{
			if(element.LocalName.ToLower().Equals("frameset") == false) throw new System.ArgumentException("Element is not <frameset> : "+element.LocalName);
			xmlUtils = new XmlUtils();
			// Only children named frame are taken, so a nested frameset is not visited. The frames
			// keep the order that GetNamedChildElements returns.
			XmlElement [] frameElements = xmlUtils.GetNamedChildElements(element, "frame");
			ArrayList frameList = new ArrayList();
			for(int i=0; i<frameElements.Length; i++)
			{
				frameList.Add(new Frame(frameElements[i]));
			}
			// Yields a typed IFrame array, which is empty rather than null when there are no
			// frames.
			frames = (IFrame[]) frameList.ToArray(typeof(IFrame));
		}
	
		#region IFrameset Members

		public IFrame[] GetFrames()
		{
			return this.frames;
		}

		#endregion
	}

	public sealed class Frame : IFrame
	{
		public Frame(XmlElement element)
		{
			if(element.LocalName.ToLower().Equals("frame") == false) throw new System.ArgumentException("Element is not <frame> : "+element.LocalName);
			this.element = element;
			xmlUtils = new XmlUtils();
		}

		#region IFrame Members

		public string GetSrc()
		{
			return xmlUtils.GetAttributeValue(element, "src");
		}

		public void SetSrc(string src)
		{
			xmlUtils.SetAttributeValue(element, "src", src);
		}

		#endregion

		#region Private Members
		private XmlUtils xmlUtils;
		private XmlElement element;
		#endregion
	}
}
