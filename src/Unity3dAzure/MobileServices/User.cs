/*
 * Holds a single user id string, referenced by MobileServiceUser.
 */
namespace Unity3dAzure.MobileServices
{
		public class User
		{
				public User()
				{
				}
				
				public string userId { get; set; }
		}
}
