/*
 * Pairs an authentication token string with the User it belongs to.
 */
namespace Unity3dAzure.MobileServices
{
		public class MobileServiceUser
		{
				public MobileServiceUser()
				{
				}
				
				public string authenticationToken { get; set; }
				public User user { get; set; }
		}
}
