/*
 * Holds a player's checkpoint snapshot and converts it to and from an XML string with
 * XmlSerializer. The snapshot covers keys, stats, tutorial flags, level progress, loading-screen
 * position, cut-scene flags and play time. Only public read-write properties are written, each as
 * an element named after the property, and the nested CutSceneData becomes a child element.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/*
 * Klasa do serializacja stanu Playera
 */
[Serializable]
public class PlayerState
{
	// Klucze do drzwi na danym checkpoincie
	public int GreenKeys { get; set; }
	public int BlueKeys { get; set; }
	public int SilverKeys { get; set; }

	// Statystyki na danym checkpoincie
	public int Health { get; set; }
	public int Defense { get; set; }
	public int Attack { get; set; }
	public int Gold { get; set; }
	public int Experience { get; set; }

	// Tutoriale do sklepu
	public bool MovementTutorialOpened { get; set; }
	public bool HeroOptionsTutorialOpened { get; set; }
	public bool GoToAlchemyTutorialOpened { get; set; }
	public bool BuyAttributeTutorialOpened { get; set; }
	public bool BuyItemTutorialOpened { get; set; }

	// Indeks najwyzszego poziomu jaki gracz osiąglgąl, przydatne na przykład gdyby chciał wczytac poziom wczesniejszy niz ukonczony
	public int MapLevelReached { get; set; }
	// Pokój na którym ostatnio znajduje się gracz
	public int ActualMapLevel { get; set; }
	// Pozycja na ekranie LoadingScreena
	public int PositionX { get; set; }
	public int PositionY { get; set; }

	/// <summary>
	/// This is null on a fresh PlayerState and after reading XML that lacks this element, so
	/// callers must create it before setting any flag.
	/// </summary>
	public CutSceneData cutSceneData { get; set; }

	public int PlayTimeInSeconds { get; set ; }


	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to build the object while reading.
	/// </summary>
	public PlayerState () {


	}



	/*
	 * Przydane przy serializacji dla granych fimków od konkretnego poziomu 
	 */
	public class CutSceneData 
	{
		public bool IntroScenePlayed { get; set; }

		public bool Scene1Played { get; set; }

		public bool Scene2Played { get; set; }
		
		public bool Scene3Played { get; set; }

		public bool Scene4Played { get; set; }

		public bool Scene5Played { get; set; }
	}

	public static PlayerState Deserialize(string text)
	{
		TextReader tr = new StringReader(text);
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerState));
		// Setting XmlResolver to null stops the reader from fetching any external resource named
		// in the text. Malformed XML makes Deserialize throw InvalidOperationException.
		return (PlayerState)serializer.Deserialize(XmlReader.Create(tr, new XmlReaderSettings { XmlResolver = null }));

	}

	public static string  Serialize(PlayerState playerState)
	{
		TextWriter textWriter = new StringWriter();
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerState));
		serializer.Serialize(textWriter, playerState);
		return textWriter.ToString();
	}

}
