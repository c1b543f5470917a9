/*
 * Holds a list of used code strings for serialization, and the constructor makes Codes an empty
 * list rather than null.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

/*
 * Klasa zawiera dane o użytych kodach
 */
[Serializable]
public class UsedCodesData
{
	public UsedCodesData ()
	{
		Codes = new List<string> ();
	}

	public List<string> Codes { get; set; }
}
