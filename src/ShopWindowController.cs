/*
 * Sells potions and keys for gold from the shop window. Each Buy method is wired to a shop button
 * and follows the same path: it checks gameController.player's gold against its price, deducts the
 * price, applies the item's effect to that same player, and shows a popup at the item's scene
 * object through popupController. Every method ends by refreshing the stats texts, whether or not
 * the purchase went through. Prices and popup anchors are inspector fields, so each Buy method
 * needs its price set and its GameObject assigned.
 */
using UnityEngine;

public class ShopWindowController : MonoBehaviour {

	public GameController gameController;
	public CharacterStatsInformationDisplayer characterStatsInformationDisplayer;
	public PopupController popupController;

	//Cena elementów w sklepie
	public int smallHealthPotionPrice;
	public int HealthPotionPrice;
	public int largeHealthPotionPrice;
	public int frenzyPotionPrice;
	public int ironSkinPotionPrice;
	public int wisdomPotionPrice;
	
	public int greenKeyPrice;
	public int blueKeyPrice;
	public int silverKeyPrice;

	//Obiekty na scenie do których będą wyświetlane popup po kupieniu czegoś
	public GameObject smallHealthPotion;
	public GameObject HealthPotion;
	public GameObject largeHealthPotion;
	public GameObject frenzyPotion;
	public GameObject ironSkinPotion;
	public GameObject wisdomPotion;

	public GameObject greenKey;
	public GameObject blueKey;
	public GameObject silverKey;
	
	/**
	 * Funkcje do kupowania wszystkich elementów w sklepie
	 */
	public void BuySmallHealthPotion()
	{
		// The check allows a purchase with exactly the price left, which leaves zero gold, and a
		// price of zero always succeeds. When gold is short, nothing is deducted and no popup is
		// shown.
		if (gameController.player.gold >= smallHealthPotionPrice) {
			gameController.player.gold -= smallHealthPotionPrice;

			var health = 250;
			gameController.player.health += health;
			popupController.ShowPopup (this.gameObject.transform, smallHealthPotion.transform.position, health, Items.Health);
		} 

		// This runs outside the if, so the displayed stats always match the player even when
		// nothing was bought.
		characterStatsInformationDisplayer.UpdateTexts ();
	}

	public void BuyHealthPotion()
	{
		if (gameController.player.gold >= HealthPotionPrice) {
			gameController.player.gold -= HealthPotionPrice;

			var health = 500;
			gameController.player.health += health;
			popupController.ShowPopup (this.gameObject.transform, HealthPotion.transform.position, health, Items.Health);
		}

		characterStatsInformationDisplayer.UpdateTexts ();
	}

	public void BuyLargeHealthPotion()
	{
		if (gameController.player.gold >= largeHealthPotionPrice) {
			// The smaller potions heal a fixed 250 or 500, but this one heals a quarter of the
			// current health, read before the gold is deducted. For example, 1000 health gives 250
			// more, for 1250 in total.
			var health = (int) Mathf.Round (gameController.player.health / 4);
			gameController.player.gold -= largeHealthPotionPrice;
			gameController.player.health += health;
			popupController.ShowPopup (this.gameObject.transform, largeHealthPotion.transform.position, 
                                    health, Items.Health);
		}

		characterStatsInformationDisplayer.UpdateTexts ();
	}

	public void BuyFrenzyPotion()
	{
		if (gameController.player.gold >= frenzyPotionPrice) {
			gameController.player.gold -= frenzyPotionPrice;

			// Frenzy and iron skin each add a flat 5 to attack or defence per purchase, and this
			// code sets no cap.
			var amount = 5;
			gameController.player.attack += amount;
			popupController.ShowPopup (this.gameObject.transform, frenzyPotion.transform.position, amount, Items.Attack);
		}

		characterStatsInformationDisplayer.UpdateTexts ();
	}

	public void BuyIronSkinPotion()
	{
		if (gameController.player.gold >= ironSkinPotionPrice) {
			gameController.player.gold -= ironSkinPotionPrice;
			
			var amount = 5;
			gameController.player.defense += amount;
			popupController.ShowPopup (this.gameObject.transform, ironSkinPotion.transform.position, amount, Items.Defence);
		}
		
		characterStatsInformationDisplayer.UpdateTexts ();
	}

	public void BuyWisdomPotion()
	{
		if (gameController.player.gold >= wisdomPotionPrice) {
			gameController.player.gold -= wisdomPotionPrice;

			var amount = 250;
			gameController.player.experience += amount;
			popupController.ShowPopup (this.gameObject.transform, wisdomPotion.transform.position, amount, Items.Experience);
		}
		characterStatsInformationDisplayer.UpdateTexts ();
	}


	public void BuyGreenKey()
	{
		if (gameController.player.gold >= greenKeyPrice) {
			gameController.player.gold -= greenKeyPrice;
			gameController.player.GreenKeys ++;
			// Each key adds one to its counter and shows a popup of 1 two units below the key
			// object, while potions use the object's own position.
			popupController.ShowPopup (this.gameObject.transform, greenKey.transform.position + Vector3.down * 2f, 1, Items.GreenKey);
		}

		characterStatsInformationDisplayer.UpdateTexts ();
	}

	public void BuyBlueKey()
	{
		if (gameController.player.gold >= blueKeyPrice) {
			gameController.player.gold -= blueKeyPrice;
			gameController.player.BlueKeys ++;
			popupController.ShowPopup (this.gameObject.transform, blueKey.transform.position + Vector3.down * 2f, 1, Items.BlueKey);
		}

		characterStatsInformationDisplayer.UpdateTexts ();
	}

	public void BuySilverKey()
	{
		if (gameController.player.gold >= silverKeyPrice) {
			gameController.player.gold -= silverKeyPrice;
			gameController.player.SilverKeys ++;
			popupController.ShowPopup (this.gameObject.transform, silverKey.transform.position + Vector3.down * 2f, 1, Items.SilverKey);
		}

		characterStatsInformationDisplayer.UpdateTexts ();
	}
}
