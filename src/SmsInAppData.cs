/*
 * Holds the inspector data for one paid offer: its price texts, information text, SMS number and
 * body, and a codes text asset. It also maps its InAppType to the product id string kept on
 * PurchaseStoreController.
 */
using UnityEngine;

public class SmsInAppData : MonoBehaviour {

	public string pricePLNText;
	public string priceUSDText;
	public string informationText;
	public string phoneNumber;
	public string smsBodyText;
	public InAppType inAppType;
	public TextAsset codesTextAsset;

	public string GetInAppId()
	{
		switch (inAppType) 
		{
		case InAppType.inApp500Gold:
			return PurchaseStoreController.inApp500Gold;
		case InAppType.inApp1GoldKey:
			return PurchaseStoreController.inApp1GoldKey;
		case InAppType.inApp1200Gold:
			return PurchaseStoreController.inApp1200Gold;
		case InAppType.inApp2000Gold:
			return PurchaseStoreController.inApp2000Gold;
		case InAppType.inApp3000Gold:
			return PurchaseStoreController.inApp3000Gold;
		case InAppType.inApp4500GoldAndKey:
			return PurchaseStoreController.inApp4500GoldAndKey;

		}
		// Any InAppType value without a case above yields null, so callers must handle a missing
		// id.
		return null;
	}

}
