/*
 * Carries a single message string, which ToString prefixes with its label.
 */
using System;

[Serializable]
public class Message
{
	public Message ()
	{
		
	}

	public string message { get; set; }
	
	public override string ToString()
	{
		return string.Format("message: {0}", message);
	}
}
