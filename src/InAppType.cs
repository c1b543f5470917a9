/// <summary>
/// In-app offers; each name matches a PurchaseStoreController product id string, written in lower
/// case.
/// </summary>
public enum InAppType
{
    inApp500Gold,
    inApp1GoldKey,
    inApp1200Gold,
    inApp2000Gold,
    inApp3000Gold,
    inApp4500GoldAndKey
}
