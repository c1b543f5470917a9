/*
 * Holds an error response's numeric code and its error text.
 */
namespace Unity3dAzure.MobileServices
{
		public class ResponseError
		{
				public ResponseError ()
				{
				}
				
				public int code { get; set; }
				
				public string error { get; set; }
		}
}
