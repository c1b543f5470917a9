/*
 * XmlSerializer model of a tile map document. The root map element carries the width, height and
 * tile-size attributes and holds tileset and layer elements. Each tileset names its image and may
 * list tiles with name/value properties. Each layer lists its tiles by gid. Parse reads the whole
 * text in one pass, and any attribute that is absent from the text keeps its default value.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("map")]
public class MapData
{
    /// <summary>
    /// XmlElement on a list reads the repeated tileset elements directly under map, with no
    /// wrapping element.
    /// </summary>
    [XmlElement("tileset")]
    public System.Collections.Generic.List<Tileset> tilesets { get; set; }

    [XmlElement("layer")]
    public System.Collections.Generic.List<Layer> layers { get; set; }

    [XmlAttribute("width")]
    public int width { get; set; }
    [XmlAttribute("height")]
    public int height { get; set; }
    [XmlAttribute("tilewidth")]
    public int tileWidth { get; set; }
    [XmlAttribute("tileheight")]
    public int tileHeight { get; set; }

    /// <summary>
    /// XmlSerializer throws InvalidOperationException when the text is not well-formed XML or its
    /// root element is not map.
    /// </summary>
    public static MapData Parse(string text) 
    {
       
        System.IO.StringReader textReader = new System.IO.StringReader(text); 
        System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(MapData));
        return (MapData)deserializer.Deserialize(textReader);
                	
    }

    public class Tileset 
    {
        [XmlAttribute("firstgid")]
        public int firstGid { get; set;}

        [XmlAttribute("name")]
        public string name { get; set;}

        [XmlAttribute("tilewidth")]
        public int tileWidth { get; set;}

        [XmlAttribute("tileheight")]
        public int tileHeight { get; set;}

        [XmlElement("image")]
        public Image image { get; set;}

        /// <summary>
        /// tile elements sit directly inside tileset, unlike the wrapped property and layer tile
        /// lists below.
        /// </summary>
        [XmlElement("tile")]
        public System.Collections.Generic.List<Tile> tiles { get; set; }

        public class Image 
        { 
            [XmlAttribute("source")]
            public string source { get; set; } 
        
            [XmlAttribute("width")]
            public int width { get; set; }
        
        [XmlAttribute("height")]
        public int height { get; set; }
        } 

        public class Tile 
        {
            [XmlAttribute("id")]
            public int id { get; set; }

            /// <summary>
            /// XmlArrayItem expects one wrapper element named properties, after this member,
            /// holding a property element for each entry.
            /// </summary>
            [XmlArrayItem("property")]
            public System.Collections.Generic.List<Property> properties { get; set; }

            public class Property 
            {
                [XmlAttribute("name")]
                public string name { get; set; } 
                
                [XmlAttribute("value")]
                public string value { get; set; }

            }
        }
    }

    public class Layer 
    {
        [XmlAttribute("name")]
        public string name { get; set;}

        [XmlAttribute("width")]
        public int width { get; set;}

        [XmlAttribute("height")]
        public int height { get; set;}

        /// <summary>
        /// Layer tiles are read from a wrapper element named data, with one tile element per entry;
        /// only its gid attribute is kept.
        /// </summary>
        [XmlArrayItem("tile")]	
        public System.Collections.Generic.List<Tile2>  data { get; set; }

        public class Tile2 
        {
            [XmlAttribute("gid")]	
            public int gid { get; set; }

        }

      

    }
}
