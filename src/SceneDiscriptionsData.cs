/*
 * Reads and writes the list of cut-scene description texts as XML rooted at a CutSceneDiscriptions
 * element, using the same XmlSerializer round trip as PlayerState.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/*
 * Klasa do serializacja danych opisujących fimki odpalane od konretnego poziomu
 */
[XmlRoot(ElementName="CutSceneDiscriptions")]
public class SceneDiscriptionsData
{
	/// <summary>
	/// Each description element becomes one list entry, and entries keep their document order, so
	/// an entry's position in the file is its index in the list.
	/// </summary>
	[XmlElement(ElementName="description")]
	public List<string> Description { get; set; }
	
	public static SceneDiscriptionsData Deserialize(string text)
	{
		TextReader tr = new StringReader(text);
		XmlSerializer serializer = new XmlSerializer(typeof(SceneDiscriptionsData));
		return (SceneDiscriptionsData)serializer.Deserialize(XmlReader.Create(tr, new XmlReaderSettings { XmlResolver = null }));
		
	}
	
	public static string  Serialize(SceneDiscriptionsData sceneDiscriptionsData)
	{
		TextWriter textWriter = new StringWriter();
		XmlSerializer serializer = new XmlSerializer(typeof(SceneDiscriptionsData));
		serializer.Serialize(textWriter, sceneDiscriptionsData);
		return textWriter.ToString();
	}
}
