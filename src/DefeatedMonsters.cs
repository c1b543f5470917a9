/*
 * Holds the names of defeated monsters as a plain list of strings. Under XmlSerializer each name
 * is read from or written to a MonsterName element. The constructor creates an empty list, so a
 * new instance can be added to straight away.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class DefeatedMonsters
{
    public DefeatedMonsters()
    {
        MonsterData = new List<string>();

    }

    [System.Xml.Serialization.XmlElement(ElementName = "MonsterName")]
    public List<string> MonsterData { get; set; }

    public static DefeatedMonsters Deserialize(string text)
    {
        System.IO.StringReader textReader = new System.IO.StringReader(text);
        System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(DefeatedMonsters));
        return (DefeatedMonsters)deserializer.Deserialize(textReader);
    }
}
