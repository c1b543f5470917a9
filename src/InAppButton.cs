/*
 * Shows one in-app product's price on its button, in USD or PLN, reading both prices from the
 * SmsInAppData on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppButton : MonoBehaviour
{
    private SmsInAppData smsInAppData;
    public Text priceText;

    public void Awake()
    {
        smsInAppData = gameObject.GetComponent<SmsInAppData>();
    }

    /// <summary>
    /// False picks the USD text with a "$" suffix; true picks the PLN text with "PLN".
    /// </summary>
    public void ChangePrice(bool showSMSPrice)
    {
        if (showSMSPrice == false)
        {
            priceText.text = smsInAppData.priceUSDText + "$";
        }
        else
        {
            priceText.text = smsInAppData.pricePLNText + "PLN";
        }
    }

    public SmsInAppData GetSMSData()
    {
        return smsInAppData;
    }
}
