/*
 * Stand-ins for two plug-ins: AppMetrica (event reporting, which only prints here) and
 * Polenter's SharpSerializer, which the registry does not serve: Serialize and Deserialize
 * round-trip the game's save classes as XML that records the root object's type.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class AppMetrica
{
	public static AppMetrica Instance { get; } = new AppMetrica();

	public void ReportEvent(string message)
	{
		Debug.Log("AppMetrica event: " + message);
	}
}

namespace Polenter.Serialization
{
	public class SharpSerializer
	{
		public void Serialize(object data, Stream stream)
		{
			using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false }))
			{
				writer.WriteStartElement("SharpSerializer");
				writer.WriteAttributeString("type", data.GetType().AssemblyQualifiedName);
				new XmlSerializer(data.GetType()).Serialize(writer, data);
				writer.WriteEndElement();
			}
		}

		public object Deserialize(Stream stream)
		{
			using (var reader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null, CloseInput = false }))
			{
				reader.MoveToContent();
				Type type = Type.GetType(reader.GetAttribute("type"), true);
				reader.ReadStartElement("SharpSerializer");
				return new XmlSerializer(type).Deserialize(reader);
			}
		}
	}
}
