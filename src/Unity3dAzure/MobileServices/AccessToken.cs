/*
 * Wraps one access token string, set through the constructor or the property.
 */
namespace Unity3dAzure.MobileServices
{
		public class AccessToken
		{
				public AccessToken(string accessTokenValue)
				{
						access_token = accessTokenValue;
				}
				
				public AccessToken()
				{
				}
				
				public string access_token { get; set; }
		}
}
