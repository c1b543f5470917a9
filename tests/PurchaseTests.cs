/*
 * Checks that store purchases give their reward only once paid: with the game's own store
 * controller the purchase ends unpaid, while PayingStore, passed in through OnInitialized,
 * confirms each purchase at once. Also covers the SMS offers shown for Polish: the extra
 * full-version button and codes read from a text list.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests
{
	// A store that takes the money: only tests may hand the game one.
	private class PayingStore : IStoreController
	{
		private readonly IStoreListener listener;

		public PayingStore(IStoreListener listener) { this.listener = listener; }

		/// <summary>
		/// Lists the gold pack and the full version, the two products the tests buy.
		/// </summary>
		public ProductCollection products { get; } = new ProductCollection(new[] { new Product(PurchaseStoreController.inApp500Gold, ProductType.Consumable), new Product(PurchaseStoreController.inAppFullVersionID, ProductType.NonConsumable) });

		/// <summary>
		/// Reports the purchase as processed straight away, with no payment step, which is what
		/// makes this store pay.
		/// </summary>
		public void InitiatePurchase(Product product) { listener.ProcessPurchase(new PurchaseEventArgs(product)); }
	}

	[Fact]
	public void PacksAreGrantedOnlyWhenPaid()
	{
		using (var play = new Play())
		{
			play.NewStory();
			int gold = play.Hero.gold;
			var log = play.Run("menu", "click Alchemy", "click Buy500Gold");

			Assert.Contains("was not paid", log);
			Assert.Equal(gold, play.Hero.gold);

			var store = Object.FindObjectOfType<PurchaseStoreController>();
			// Hands the game the paying store; the second argument is passed as null.
			store.OnInitialized(new PayingStore(store), null);
			Assert.Contains("popup: 500 Gold", play.Run("click Buy500Gold"));
			Assert.Equal(gold + 500, play.Hero.gold);
			// The grant reaches the slot file at once, without a save command.
			Assert.Contains("<Gold>" + (gold + 500) + "</Gold>", System.IO.File.ReadAllText(play.Saves + "/SLOT1_PLAYER.dat"));
		}
	}

	[Fact]
	public void FullVersionHidesItsButtonsOnlyWhenPaid()
	{
		using (var play = new Play(SystemLanguage.Polish))
		{
			// In Polish, both the SMS and the store full-version buttons show; without payment,
			// clicking FullVersion leaves its button in place.
			Assert.Contains("<FullVersionBySms>", play.Run("show"));
			Assert.Contains("<FullVersion>", play.Run("click FullVersion"));

			var store = Object.FindObjectOfType<PurchaseStoreController>();
			store.OnInitialized(new PayingStore(store), null);
			Assert.DoesNotContain("<FullVersion", play.Run("click FullVersion"));
		}
		using (var play = new Play())
		{
			// In English the SMS button is not offered.
			Assert.DoesNotContain("FullVersionBySms", play.Run("show"));
		}
	}

	[Fact]
	public void SmsCodeIsAcceptedOnceFromTheOffersList()
	{
		using (var play = new Play(SystemLanguage.Polish))
		{
			play.NewStory();
			int gold = play.Hero.gold;
			play.Run("menu", "click Alchemy", "click SwitchMode");
			// Swaps in a two-code list so the test knows a valid code.
			GameObject.Find("Buy500Gold").GetComponent<SmsInAppData>().codesTextAsset = new TextAsset("AB12CD\nQW34ER\n");
			var screen = play.Run("click Buy500Gold");
			// The SMS window shows the offer's price in PLN.
			Assert.Contains("[SmsWindow] 4.92PLN", screen);

			Assert.Contains("Code accepted", play.Run("type Code QW34ER", "click SendCode"));
			Assert.Equal(gold + 500, play.Hero.gold);
			// The field still holds QW34ER, so a second send is refused as used; an unknown code
			// is refused as well, and gold stays at +500.
			Assert.Contains("Wrong or already used code", play.Run("click SendCode"));
			Assert.Contains("Wrong or already used code", play.Run("type Code ZZ99ZZ", "click SendCode"));
			Assert.Equal(gold + 500, play.Hero.gold);
		}
	}
}
