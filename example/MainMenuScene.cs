/*
 * The persistent Global object and the "MainMenu" scene, built from the game's components with
 * their inspector values and with each button wired to its handler, as the scene would hold them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the persistent Global object and the main menu and ads example scenes, wiring each button
/// to its handler. CreateGlobal has to run before Build, which reads Global.instance.leaderboard.
/// </summary>
public static class MainMenuScene
{
	public static Global CreateGlobal(string leaderboardUrl)
	{
		// One object carries the fader, music, leaderboard and store components.
		var go = new GameObject("Global", typeof(Global), typeof(FadeInOut), typeof(AudioSource), typeof(MusicController), typeof(Leaderboard), typeof(PurchaseStoreController));
		var global = go.GetComponent<Global>();
		global.fader = go.GetComponent<FadeInOut>();
		global.fader.fadeTimeInSeconds = 0.3f;
		global.fader.canvasGroup = Ui.Make("Fade", go.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
		// The fade group starts transparent. Fade time is 0.3 seconds.
		global.fader.canvasGroup.alpha = 0f;
		global.musicController = go.GetComponent<MusicController>();
		global.musicController.fadeTimeInSeconds = 1f;
		// One track per level set, named "Gameplay Music" followed by each suffix, up to "Gameplay
		// Music 4".
		global.musicController.backgroundMusics = Assets.LevelSetSuffixes.Select(s => new AudioClip("Gameplay Music" + s)).ToArray();
		global.leaderboard = go.GetComponent<Leaderboard>();
		// The leaderboard gets the URL passed to Host.Start and the table name "highscores".
		Ui.Set(global.leaderboard, "_appUrl", leaderboardUrl);
		Ui.Set(global.leaderboard, "_tableName", "highscores");
		return global;
	}

	public static void Build()
	{
		var canvas = Ui.Make("Canvas", null).transform;
		var menu = Ui.Make("MenuController", canvas, typeof(AudioSource), typeof(MenuController)).GetComponent<MenuController>();

		var menuWindow = Ui.Make("Menu", canvas, typeof(MenuWindow)).GetComponent<MenuWindow>();
		// These four windows start hidden through Window. The main menu window is made directly
		// and stays as made.
		var nameWindow = Window("EnterYourName", canvas);
		var loadWindow = Window("LoadStory", canvas);
		var leaderboardWindow = Window("Leaderboard", canvas);
		var creditsWindow = Window("Credits", canvas);
		// The starting window and the menu window are the same object.
		menu.startingWindow = menu.menuWindow = menuWindow;
		menu.creditsWindow = creditsWindow;

		Ui.Label("Title", menuWindow.transform, "Menu");
		// New and load play the button sound before changing window. Leaderboard and credits do
		// not.
		Ui.Button("NewStory", menuWindow.transform, () => { menu.PlayButtonSound(); menu.ChangeWindow(nameWindow); });
		Ui.Button("LoadStory", menuWindow.transform, () => { menu.PlayButtonSound(); menu.ChangeWindow(loadWindow); });
		// Opening the leaderboard also queries it by highscore.
		Ui.Button("Leaderboard", menuWindow.transform, () => { menu.ChangeWindow(leaderboardWindow); Global.instance.leaderboard.QueryItemsByHighscore(); });
		Ui.Button("Credits", menuWindow.transform, () => menu.ChangeWindow(creditsWindow));
		Ui.Button("Rate", menuWindow.transform, menu.OpenRate);
		Ui.Button("Like", menuWindow.transform, menu.OpenLike);
		Ui.Button("Youtube", menuWindow.transform, menu.OpenYoutube);
		menu.buyFullVersionButton = Ui.Button("FullVersion", menuWindow.transform, menu.PurchaseFullVersion).gameObject;
		// Both purchase buttons call PurchaseFullVersion, and each button's GameObject is kept.
		menu.buySMSButton = Ui.Button("FullVersionBySms", menuWindow.transform, menu.PurchaseFullVersion).gameObject;

		Ui.Label("Prompt", nameWindow.transform, "Enter your name");
		menu.nickImpuField = Ui.Field("Nick", nameWindow.transform);
		Ui.Button("Start", nameWindow.transform, menu.StartBtn_Click);
		Ui.Button("Back", nameWindow.transform, () => menu.ChangeWindow(menuWindow));

		var slots = Ui.Make("Slots", loadWindow.transform, typeof(LoadGameController)).GetComponent<LoadGameController>();
		menu.loadGameController = slots;
		slots.loadGameButtonPrefab = Engine.Asset(LoadGameButtonPrefab);
		// The delete-save screen starts inactive. Yes deletes the slot and then hides it, and No
		// only hides it.
		slots.DeleteSaveScreen = Ui.Make("DeleteSaveScreen", loadWindow.transform);
		Ui.Label("Question", slots.DeleteSaveScreen.transform, "Delete this story?");
		Ui.Button("Yes", slots.DeleteSaveScreen.transform, () => { slots.DeleteSlot(); slots.DeleteSaveScreen.SetActive(false); });
		Ui.Button("No", slots.DeleteSaveScreen.transform, () => slots.DeleteSaveScreen.SetActive(false));
		slots.DeleteSaveScreen.SetActive(false);
		Ui.Button("Back", loadWindow.transform, () => menu.ChangeWindow(menuWindow));

		// Global.instance exists here because Host.Start runs CreateGlobal before loading any
		// scene.
		var leaderboard = Global.instance.leaderboard;
		Ui.Button("ByScore", leaderboardWindow.transform, leaderboard.QueryItemsByHighscore);
		Ui.Button("ByTime", leaderboardWindow.transform, leaderboard.QueryItemsByTime);
		Ui.Make("Ranks", leaderboardWindow.transform, typeof(RankListGenerator)).GetComponent<RankListGenerator>().rankPlayerPrefab = Engine.Asset(RankPlayerPrefab);
		Ui.Button("Back", leaderboardWindow.transform, () => menu.ChangeWindow(menuWindow));
		var test = Ui.Make("TestLeaderboard", leaderboardWindow.transform, typeof(TestLeaderboard)).GetComponent<TestLeaderboard>();
		test.leaderboard = leaderboard;
		Ui.Button("NewRecord", test.transform, test.NewRecordButton);
		Ui.Button("LowRecord", test.transform, test.LowRecordButton);
		// The new-record window hangs on the canvas, not inside the leaderboard window.
		// Host.Screen treats it as off screen when its x is 20 or more.
		test.newRecordWindow = Ui.Make("NewRecordWindow", canvas, typeof(NewRecordWindow));
		Ui.Label("Title", test.newRecordWindow.transform, "New record! Enter your name");
		var nick = Ui.Field("RecordNick", test.newRecordWindow.transform);
		// SetNick reads the field's text at click time, not at build time.
		Ui.Button("SetNick", test.newRecordWindow.transform, () => leaderboard.SetNewNick(nick.text));
		Ui.Button("Insert", test.newRecordWindow.transform, test.InsertNewRecord);
		Ui.Button("Hide", test.newRecordWindow.transform, test.HideNewRecordWindow);

		Ui.Label("Thanks", creditsWindow.transform, "Thank you for playing! Made by the tower's builders.");
		Ui.Button("Back", creditsWindow.transform, () => menu.ChangeWindow(menuWindow));

		Ui.Make("CrossPromotion", menuWindow.transform, typeof(CrossPromotionButton)).GetComponent<CrossPromotionButton>().actualGame = Games.dark_tower;
		var ad = Ui.Make("LocalizedAd", menuWindow.transform, typeof(Image), typeof(LotteryLocalizedAdsScript)).GetComponent<LotteryLocalizedAdsScript>();
		ad.LocalizedAds = Assets.Sprites("localized ad", 5);
		// The ad shows one of five localized sprites and calls OnClickInAd when clicked.
		ad.gameObject.AddComponent<Button>().onClick.AddListener(ad.OnClickInAd);
	}

	// The ads plug-in's example scene: a level that shows an ad after some plays, the play button
	// that counts them, and the panel that rates and likes.
	public static void BuildAdsExample()
	{
		// This canvas holds the play button and the rate-and-like panel. The level controller
		// stays outside it.
		var canvas = Ui.Make("Canvas", null).transform;
		new GameObject("ExampleLevel", typeof(ExampleLevelController));
		var buttons = Ui.Make("ExampleButtons", canvas, typeof(ExampleButtonsController)).GetComponent<ExampleButtonsController>();
		buttons.PlayButton = Ui.Button("Play", canvas, buttons.onPlayButtonPressed);
		var remover = Ui.Make("ExampleAdsRemover", canvas, typeof(ExampleAdsRemover)).GetComponent<ExampleAdsRemover>();
		remover.actualGame = Games.dark_tower;
		remover.textField = Ui.Label("Text", remover.transform, "Rate and like the game to play without ads.");
		remover.rateButton = Ui.Button("Rate", remover.transform, remover.RateGame).gameObject;
		remover.likeButton = Ui.Button("Like", remover.transform, remover.LikeGame).gameObject;
	}

	/// <summary>
	/// Registered as the "Ads" resource by Assets.Register. Its Ad button's Image becomes adImage,
	/// and CloseAd calls closeAd.
	/// </summary>
	public static GameObject AdsPrefab()
	{
		var ads = Ui.Make("Ads", null, typeof(Marketing.CrossPromotion));
		var promotion = ads.GetComponent<Marketing.CrossPromotion>();
		promotion.actualGame = Games.dark_tower;
		promotion.adImage = Ui.Button("Ad", ads.transform, promotion.onAdButtonPressed).gameObject.GetComponent<Image>();
		Ui.Button("CloseAd", ads.transform, promotion.closeAd);
		return ads;
	}

	/// <summary>
	/// Menu windows start invisible and let clicks pass through, with alpha 0 and blocksRaycasts
	/// false.
	/// </summary>
	private static MenuWindow Window(string name, Transform canvas)
	{
		var window = Ui.Make(name, canvas, typeof(MenuWindow)).GetComponent<MenuWindow>();
		var group = window.GetComponent<CanvasGroup>();
		group.alpha = 0f;
		group.blocksRaycasts = false;
		return window;
	}

	/// <summary>
	/// One save slot row: its name label, a Load button and a Delete button wired to the row's own
	/// handlers.
	/// </summary>
	private static GameObject LoadGameButtonPrefab()
	{
		var slot = Ui.Make("LoadGameButton", null, typeof(LoadGameButton)).GetComponent<LoadGameButton>();
		slot.nameText = Ui.Label("Name", slot.transform, "");
		Ui.Button("Load", slot.transform, slot.LoadGame);
		Ui.Button("Delete", slot.transform, slot.DeleteGame);
		return slot.gameObject;
	}

	/// <summary>
	/// One leaderboard row, with index, nick, score and time labels.
	/// </summary>
	private static RankPlayer RankPlayerPrefab()
	{
		var row = Ui.Make("RankPlayer", null, typeof(RankPlayer)).GetComponent<RankPlayer>();
		row.indexText = Ui.Label("Index", row.transform, "");
		row.nickText = Ui.Label("Nick", row.transform, "");
		row.scoreText = Ui.Label("Score", row.transform, "");
		row.timeText = Ui.Label("Time", row.transform, "");
		return row;
	}
}
