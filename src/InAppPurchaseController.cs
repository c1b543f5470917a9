/*
 * Runs the shop's purchase buttons in two modes. In normal mode a button sends its product ID to
 * PurchaseStoreController. In SMS mode it opens the SMS window through the game's window
 * controller and hands that window the button's SmsInAppData. PurchaseItem applies a completed
 * purchase by ID: it raises the player's gold, keys, attack or defence, shows a popup at the
 * button, refreshes the stats texts and saves the game. SwitchInAppMode flips the mode and
 * relabels the mode button and every price.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class InAppPurchaseController : MonoBehaviour
{
    public GameController gameController;
    public CharacterStatsInformationDisplayer characterStatsInformationDisplayer;
    public InAppButton Button500Gold;
    public InAppButton ButtonGoldKey;
    public InAppButton Button1200Gold;
    public InAppButton Button2000Gold;
    public InAppButton Button3000Gold;
    public InAppButton Button4500GoldAndKey;
    public InAppButton Button100Defense;
    public InAppButton Button100Attack;
    public InAppButton Button5000GoldAndKeyAnd100DefenseAnd100Attack;
    public Text inAppModeText;
    public GameWindow smsWindow;
    public GameObject buyWithSmsButton;
    /// <summary>
    /// False by default, so purchases go to the store until SwitchInAppMode is called, and prices
    /// keep their scene text until then.
    /// </summary>
    private bool isSMSMode;

    void Start()
    {
        // The SMS purchase button is offered only when the device language is Polish.
        if(Application.systemLanguage != SystemLanguage.Polish)
        {
            buyWithSmsButton.SetActive(false);
        }
    }

    public void SwitchInAppMode()
    {
        isSMSMode = !isSMSMode;
        UpdateInAppWindow();
    }

    private void UpdateInAppWindow()
    {
        // The mode button's label is chosen from the same flag that all nine price buttons receive
        // below, so the label and the prices always change together.
        if (isSMSMode == false)
        {
            inAppModeText.text = "Kup SMS-em";
        }
        else
        {
            inAppModeText.text = "Normalne zakupy";
        }
        ButtonGoldKey.ChangePrice(isSMSMode);
        Button1200Gold.ChangePrice(isSMSMode);
        Button2000Gold.ChangePrice(isSMSMode);
        Button3000Gold.ChangePrice(isSMSMode);
        Button4500GoldAndKey.ChangePrice(isSMSMode);
        Button500Gold.ChangePrice(isSMSMode);
        Button100Defense.ChangePrice(isSMSMode);
        Button100Attack.ChangePrice(isSMSMode);
        Button5000GoldAndKeyAnd100DefenseAnd100Attack.ChangePrice(isSMSMode);
    }

    /// <summary>
    /// Each wrapper pairs a product ID with its button; the button matters only in SMS mode, where
    /// its SMS data is passed on.
    /// </summary>
    public void BuyInApp500Gold()
    {
        BuyInApp(PurchaseStoreController.inApp500Gold, Button500Gold);
    }

    public void BuyInApp1200Gold()
    {
        BuyInApp(PurchaseStoreController.inApp1200Gold, Button1200Gold);
    }
    public void BuyInAppGoldKey()
    {
        BuyInApp(PurchaseStoreController.inApp1GoldKey, ButtonGoldKey);
    }
    public void BuyInApp2000Gold()
    {
        BuyInApp(PurchaseStoreController.inApp2000Gold, Button2000Gold);
    }

    public void BuyInApp3000Gold()
    {
        BuyInApp(PurchaseStoreController.inApp3000Gold, Button3000Gold);
    }

    public void BuyInApp4500GoldAndKey()
    {
        BuyInApp(PurchaseStoreController.inApp4500GoldAndKey, Button4500GoldAndKey);
    }

    public void BuyInApp100Defense()
    {
        BuyInApp(PurchaseStoreController.inApp100Defense, Button100Defense);
    }

    public void BuyInApp100Attack()
    {
        BuyInApp(PurchaseStoreController.inApp100Attack, Button100Attack);
    }

    public void BuyInApp5000GoldAndKeyAnd100AttackAnd100Defense()
    {
        BuyInApp(PurchaseStoreController.inApp5000GoldAndKeyAnd100DefenseAnd100Attack, Button5000GoldAndKeyAnd100DefenseAnd100Attack);
    }

    /// <summary>
    /// In SMS mode nothing is bought here. The SMS window starts its fade-in, and its
    /// SmsCanvasController gets the button's data at once, before the fade has finished.
    /// </summary>
    private void BuyInApp(string productID, InAppButton inAppButton)
    {
        if (isSMSMode == false)
        {
            PurchaseStoreController.BuyProductID(productID);
        }
        else
        {
            gameController.gameWindowsController.ShowWindow(smsWindow);
            smsWindow.GetComponent<SmsCanvasController>().UpdateSmsData(inAppButton.GetSMSData());
        }
    }

    /// <summary>
    /// Compares the ID ordinally (exact, case-sensitive) against each product constant and applies
    /// the first match. An unknown ID returns false, and nothing changes or is saved.
    /// </summary>
    public bool PurchaseItem(string purchaseId)
    {
        if (string.Equals(purchaseId, PurchaseStoreController.inApp500Gold, System.StringComparison.Ordinal))
        {
            gameController.player.gold += 500;
            gameController.popupController.ShowPopup(Button500Gold.transform.position, 500, Items.Gold);
            // Texts are refreshed before the save, and every branch below repeats this order.
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp1200Gold, System.StringComparison.Ordinal))
        {
            gameController.player.gold += 1200;
            gameController.popupController.ShowPopup(Button1200Gold.transform.position, 1200, Items.Gold);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp1GoldKey, System.StringComparison.Ordinal))
        {
            // The gold-key product gives one blue, one green and one silver key, while the popup
            // shows a single gold key.
            gameController.player.BlueKeys++;
            gameController.player.GreenKeys++;
            gameController.player.SilverKeys++;
            gameController.popupController.ShowPopups(ButtonGoldKey.transform.position, Key.Type.Gold, 1);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp2000Gold, System.StringComparison.Ordinal))
        {
            gameController.player.gold += 2000;
            gameController.popupController.ShowPopup(Button2000Gold.transform.position, 2000, Items.Gold);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp3000Gold, System.StringComparison.Ordinal))
        {
            gameController.player.gold += 3000;
            gameController.popupController.ShowPopup(Button3000Gold.transform.position, 3000, Items.Gold);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp4500GoldAndKey, System.StringComparison.Ordinal))
        {
            // Gives 4500 gold plus one key of each of the three colours; this popup overload takes
            // the gold amount and the key count.
            gameController.player.BlueKeys++;
            gameController.player.GreenKeys++;
            gameController.player.SilverKeys++;
            gameController.player.gold += 4500;
            gameController.popupController.ShowPopups(Button4500GoldAndKey.transform.position, 4500, 1);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp100Attack, System.StringComparison.Ordinal))
        {
            gameController.player.attack += 100;
            gameController.popupController.ShowPopup(Button100Attack.transform.position, 100, Items.Attack);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp100Defense, System.StringComparison.Ordinal))
        {
            gameController.player.defense += 100;
            gameController.popupController.ShowPopup(Button100Defense.transform.position, 100, Items.Defence);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else if (string.Equals(purchaseId, PurchaseStoreController.inApp5000GoldAndKeyAnd100DefenseAnd100Attack, System.StringComparison.Ordinal))
        {
            // The bundle gives one key of each colour, 5000 gold, 100 defence and 100 attack, all
            // shown in a single popup call.
            gameController.player.BlueKeys++;
            gameController.player.GreenKeys++;
            gameController.player.SilverKeys++;
            gameController.player.gold += 5000;
            gameController.player.defense += 100;
            gameController.player.attack += 100;
            gameController.popupController.ShowPopups(Button5000GoldAndKeyAnd100DefenseAnd100Attack.transform.position, 5000, 1, 100, 100);
            characterStatsInformationDisplayer.UpdateTexts();
            gameController.SaveGame();
            return true;
        }
        else
        return false;
    }

   
}
