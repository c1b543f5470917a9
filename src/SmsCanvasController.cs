/*
 * Sells an offer paid by text message: UpdateSmsData shows an SmsInAppData's price and
 * instructions and clears the form, and CheckCode accepts a typed code. A code passes only if it
 * is one of the lines of the offer's codes text asset and not yet recorded in UsedCodes.dat under
 * persistentDataPath; it is then recorded and the offer's item is granted. UpdateSmsData must run
 * before CheckCode, which reads smsInAppData.
 */
using System.IO;
using System.Linq;
using Polenter.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class SmsCanvasController : MonoBehaviour
{
    public InAppPurchaseController inAppPurchaseController;
    public Text priceText;
    public Text informationText;
    public Text phoneNumberText;
    public Text smsBodyText;
    public Text messageText;
    public InputField codeInputField;

    private SmsInAppData smsInAppData;

    public void UpdateSmsData(SmsInAppData data)
    {
        smsInAppData = data;
        // No space goes before the currency: 9.99 shows as 9.99PLN.
        priceText.text = data.pricePLNText + "PLN";
        informationText.text = data.informationText;
        phoneNumberText.text = data.phoneNumber;
        smsBodyText.text = data.smsBodyText;
        codeInputField.text = string.Empty;
        messageText.text = string.Empty;
    }

    public void CheckCode()
    {
        // Trimmed so spaces around a pasted code don't make it fail.
        string code = codeInputField.text.Trim();
        UsedCodesData usedCodes = LoadUsedCodes();

        if (code == string.Empty || !IsOfferCode(code) || usedCodes.Codes.Contains(code))
        {
            messageText.text = "Wrong or already used code";
            return;
        }

        // Recorded before the item is granted, so the code stays used even if granting throws.
        usedCodes.Codes.Add(code);
        SaveUsedCodes(usedCodes);
        inAppPurchaseController.PurchaseItem(smsInAppData.GetInAppId());
        messageText.text = "Code accepted";
    }

    private bool IsOfferCode(string code)
    {
        // Lines are trimmed so a trailing carriage return can't stop a match; with no asset every
        // code is rejected.
        return smsInAppData.codesTextAsset != null && smsInAppData.codesTextAsset.text.Split('\n').Any(line => line.Trim() == code);
    }

    private UsedCodesData LoadUsedCodes()
    {
        if (File.Exists(Application.persistentDataPath + "/UsedCodes.dat"))
        {
            FileStream stream = File.Open(Application.persistentDataPath + "/UsedCodes.dat", FileMode.Open);
            SharpSerializer serializer = Global.CreateSharpSerializer();
            UsedCodesData usedCodes = (UsedCodesData)serializer.Deserialize(stream);
            stream.Close();
            return usedCodes;
        }
        // With no file yet, nothing counts as used.
        return new UsedCodesData();
    }

    private void SaveUsedCodes(UsedCodesData usedCodes)
    {
        // File.Create replaces the file, so the whole list is written each time.
        FileStream file = File.Create(Application.persistentDataPath + "/UsedCodes.dat");
        SharpSerializer serializer = Global.CreateSharpSerializer();
        serializer.Serialize(usedCodes, file);
        file.Close();
    }
}
