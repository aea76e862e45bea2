/*
 * Writes an object to a file as XML through XmlSerializer and reads one back, with the given
 * default namespace used in both directions.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Alnodor.Xml
{
	public sealed class Serializer
	{
		public void SerializeToFile(object instance, FileInfo file, string defaultNameSpace) 
		{
			XmlTextWriter xmlTextWriter = null;
			// A failure is held here until the writer and its stream are flushed and closed. It is
			// then thrown again from finally, so the file is released even when serialization
			// fails.
			Exception rethrow = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(instance.GetType(), defaultNameSpace);
				// Utf8 encoding with no BOM.
				const bool emitUTFByteOrderMark = false;
				// Characters that cannot be encoded throw rather than being silently replaced.
				const bool encodeThrowsExceptionsOnInvalidBytes = true;
				xmlTextWriter = new XmlTextWriter(file.FullName, new System.Text.UTF8Encoding(emitUTFByteOrderMark, encodeThrowsExceptionsOnInvalidBytes));
				serializer.Serialize(xmlTextWriter, instance);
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

		public object DeserializeFromFile(Type type, FileInfo file, string defaultNameSpace) 
		{
			XmlSerializer serializer = new XmlSerializer(type, defaultNameSpace);
			// Opened for reading only, and closed even if Deserialize throws.
			using (FileStream fileStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
			{
				return serializer.Deserialize(fileStream);
			}
		}
	}
}
