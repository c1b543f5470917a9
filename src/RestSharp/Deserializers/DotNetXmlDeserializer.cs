/*
 * Turns a REST response's XML body into an object of the requested type, using the .NET
 * XmlSerializer.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RestSharp.Deserializers
{
	public class DotNetXmlDeserializer : IDeserializer
	{
		public string DateFormat { get; set; }
		public string Namespace { get; set; }
		public string RootElement { get; set; }

		public T Deserialize<T>(IRestResponse response)
		{
			// An empty or null body yields default(T), which is null for classes, instead of
			// throwing an error.
			if (string.IsNullOrEmpty(response.Content))
				return default(T);

			var xmlSerializer = new XmlSerializer(typeof(T));

			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(response.Content)))
			{
				return (T)xmlSerializer.Deserialize(XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null }));
			}
		}
	

    }
}
