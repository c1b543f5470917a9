/*
 * Reads a monster list from XML: a MonstersInformations root holding repeated MonsterData
 * elements, each mapped to string properties by element name. Deserialize ignores any DTD and sets
 * no XmlResolver, so no external entities or files are loaded while parsing.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class MonstersInformations
{
    [XmlElementAttribute(ElementName = "MonsterData")]
    public List<MonsterData> MonsterData { get; set; }

    public static MonstersInformations Deserialize(string text)
    {
        var reader = new StringReader(text);
        var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
        var serializer = new XmlSerializer(typeof(MonstersInformations));
        return (MonstersInformations)serializer.Deserialize(xmlReader);
    }
}

[System.Serializable]
public class MonsterData
{
    /// <summary>
    /// Every stat stays a string and reaches the UI as text.
    /// </summary>
    public string Name { get; set; }
    public string Health { get; set; }
    public string Defence { get; set; }
    public string Attack { get; set; }
    public string Gold { get; set; }
    public string Experience { get; set; }
    public string Description { get; set; }
}
