/*
 * Snapshot of the objects placed on a map, each with a name, grid position, sorting order and door
 * state, converted to and from an XML string with XmlSerializer. Serialize and Deserialize use the
 * same type, so a string written by one can be read back by the other.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class MapState
{
    /// <summary>
    /// With no attribute, the list is written as an Objects element that wraps one Resource element
    /// per entry.
    /// </summary>
    public List<Resource> Objects { get; set; }


    [System.Serializable]
   public class Resource
    {
        [System.Xml.Serialization.XmlElement]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElement]
        public int PositionX { get; set; }

        [System.Xml.Serialization.XmlElement]
        public int PositionY { get; set; }

        [System.Xml.Serialization.XmlElement]
        public int SortingOrder { get; set; }

        [System.Xml.Serialization.XmlElement]
        public bool DoorOpened { get; set; }
    }

    public static MapState Deserialize(string text)
    {
        System.IO.StringReader textReader = new System.IO.StringReader(text);
        System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(MapState));
        return (MapState)deserializer.Deserialize(textReader);
    }

    public static string Serialize(MapState mapState) 
    {
        // Writing through a StringWriter makes XmlSerializer declare UTF-16 encoding in the output
        // string.
        TextWriter textWriter = new StringWriter();
        XmlSerializer serializer = new XmlSerializer(typeof(MapState));
        serializer.Serialize(textWriter, mapState);
        return textWriter.ToString();
	}
}
