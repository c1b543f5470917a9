/*
 * Base data model carrying a string id, which GetId returns to satisfy IAzureDataModel.
 */
namespace Unity3dAzure.MobileServices
{
		public class AzureDataModel : IAzureDataModel
		{

				public AzureDataModel ()
				{
				}
				
				public string id { get; set; }
				
				public string GetId()
				{
						return id;
				}
		}
}
