/*
 * Helpers that read and change XML elements by local name, so a namespace prefix or URI never
 * affects a match. Lookups examine only an element's own attributes or its direct children, and
 * the single-result methods stop at the first match.
 */
using System;
using System.Collections;
using System.Xml;

namespace Alnodor.Util {

    public class XmlUtils
    {
		public XmlUtils() {}
		/// <summary>
        /// add a new attribute to an element
        /// </summary>
        /// <param name="element"></param>
        /// <param name="localAttributeName"></param>
        /// <param name="value"></param>
        public void AddNewAttribute(XmlElement element, String localAttributeName, String value)
		{
			// The attribute is created from the element's owner document with no namespace, so it
			// can be appended to that element.
			XmlDocument doc = element.OwnerDocument;
			XmlAttribute attribute = doc.CreateAttribute(localAttributeName);
			attribute.Value = value;
			XmlAttributeCollection attributes = element.Attributes;
			attributes.Append(attribute);
		}
		
        public String GetAttributeValue(XmlElement element, String localAttributeName)
        {
            XmlAttributeCollection attributeCollection =
                    element.Attributes;
            for (int i = 0; i < attributeCollection.Count; i++)
            {
                if (attributeCollection[i].LocalName.Equals(localAttributeName))
                {
                    // Returns the first matching attribute's text. A null result means no
                    // attribute has that local name.
                    return attributeCollection[i].InnerText;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Only changes an attribute that already exists. When none has that local name, it adds
        /// nothing and returns false.
        /// </summary>
        public bool SetAttributeValue(XmlElement element, String localAttributeName, String value)
        {
            XmlAttributeCollection attributeCollection =
                    element.Attributes;
            for (int i = 0; i < attributeCollection.Count; i++)
            {
                if (attributeCollection[i].LocalName.Equals(localAttributeName))
                {
                    attributeCollection[i].InnerText = value;
                    return true;
                }
            }
            return false;
        }
        
        public XmlElement GetNamedChildElement(XmlElement element, String localElementName)
        {
            XmlNodeList nodeList = element.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList[i];
                // Text, comment and whitespace nodes are skipped. Grandchildren are never
                // searched.
                if (node.NodeType == XmlNodeType.Element && 
                    node.LocalName.Equals(localElementName))
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }

        public XmlElement[] GetNamedChildElements(XmlElement element, String localElementName)
        {
            ArrayList arrayList = new ArrayList();
            XmlNodeList nodeList = element.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList[i];
                if (node.NodeType == XmlNodeType.Element && node.LocalName.Equals(localElementName))
                {
                    arrayList.Add(node);
                }
            }
            // Matches are kept in document order. When no child matches, the result is an empty
            // array, never null.
            return (XmlElement[])arrayList.ToArray(typeof(XmlElement));
        }
    }
}
