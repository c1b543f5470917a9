/*
 * The "Gameplay" scene, built from the game's components with their inspector values and with
 * each button wired to its handler, as the scene would hold them. The GameController comes first,
 * so that it spawns the hero before the components that look for him start.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the gameplay scene in one call and wires the references between its parts. Shared objects
/// (game, windows controller, stats displayer, tutorials, canvas) are made first and passed down to
/// BuildWindows, BuildShop and BuildAlchemy.
/// </summary>
public static class GameplayScene
{
	public static void Build()
	{
		// The game, battle and tutorial controllers share one object, and so they share the
		// "GameController" tag.
		var controllerObject = new GameObject("GameController", typeof(GameController), typeof(QuickBattleController), typeof(TutorialsController));
		controllerObject.tag = "GameController";
		var game = controllerObject.GetComponent<GameController>();
		var tutorials = controllerObject.GetComponent<TutorialsController>();
		// These fields are filled by Assets.Register; running Build before it leaves them null.
		game.playerPrefab = Assets.PlayerPrefab;
		game.map = new GameObject("Map", typeof(Map)).GetComponent<Map>();
		// The map gets the same list as Assets.Levels, so level i is read from the file at index
		// i.
		game.map.levelFiles = Assets.Levels;
		game.battleController = controllerObject.GetComponent<QuickBattleController>();
		// The link runs both ways: the battle controller gets the game back.
		game.battleController.gameController = game;
		game.tutorialsController = tutorials;

		var follower = new GameObject("Main Camera", typeof(Camera), typeof(CameraPlayerFollower)).GetComponent<CameraPlayerFollower>();
		// Both edge distances are set to 0.3 in one assignment.
		follower.edgeDistanceHorizontal = follower.edgeDistanceVertical = 0.3f;

		var hud = new GameObject("HUD", typeof(HudController)).GetComponent<HudController>();
		// Makes one TextMesh child for each public TextMesh field of HudController, named after
		// the field and assigned by reflection. A new TextMesh field is therefore filled with no
		// change here. Host.Screen reads these by field name.
		foreach (var field in typeof(HudController).GetFields().Where(f => f.FieldType == typeof(TextMesh)))
		{
			var text = new GameObject(field.Name, typeof(TextMesh));
			text.transform.SetParent(hud.transform, false);
			field.SetValue(hud, text.GetComponent<TextMesh>());
		}

		// Makes one on-screen arrow per Player.Direction. Its key is parsed from the direction's
		// name plus "Arrow", e.g. Up gives UpArrow, so every Direction name needs a matching
		// KeyCode or Enum.Parse throws.
		foreach (Player.Direction direction in Enum.GetValues(typeof(Player.Direction)))
		{
			var joystick = new GameObject("Joystick" + direction, typeof(SpriteRenderer), typeof(JoystickButton)).GetComponent<JoystickButton>();
			joystick.direction = direction;
			joystick.key = (KeyCode)Enum.Parse(typeof(KeyCode), direction + "Arrow");
			joystick.normalSprite = new Sprite("joystick");
			joystick.pressedSprite = new Sprite("joystick pressed");
		}
		new GameObject("OptionButton", typeof(SpriteRenderer), typeof(OptionWindowOpener));

		// Every UI object below hangs under this canvas.
		var canvas = Ui.Make("Canvas", null).transform;
		var popups = Ui.Make("Popups", canvas, typeof(PopupController)).GetComponent<PopupController>();
		popups.popupPrefab = Assets.PopupPrefab;
		// Popups appear 0.5 above their anchor, and each following popup 0.4 higher still. The
		// popup cooldown is 1.
		popups.Offset = new Vector3(0, 0.5f, 0);
		popups.OffsetToNextPopup = new Vector3(0, 0.4f, 0);
		popups.informationPopupCD = 1f;
		game.popupController = popups;

		var windowsObject = Ui.Make("Windows", canvas, typeof(CharacterStatsInformationDisplayer), typeof(GameWindowsController));
		var windows = windowsObject.GetComponent<GameWindowsController>();
		var stats = windowsObject.GetComponent<CharacterStatsInformationDisplayer>();
		windows.fadeTimeInSeconds = 0.2f;
		windows.fadeImage = Ui.Make("Fade", canvas, typeof(Image)).GetComponent<Image>();
		// The fade image starts as fully transparent black. Fade time is 0.2 seconds.
		windows.fadeImage.color = new Color(0, 0, 0, 0);
		game.gameWindowsController = windows;

		tutorials.movementTutorialWindow = Tutorial("MovementTutorialWindow", canvas, "Use the arrows to walk through the tower. Hold an arrow to keep walking.");
		tutorials.heroOptionsWindow = Tutorial("HeroOptionsWindow", canvas, "Tap the option button to see your hero, buy attributes and more.");
		// The pointer sits inside the hero-options tutorial, so it follows that window's
		// visibility.
		Ui.Make("HeroPointer", tutorials.heroOptionsWindow.transform, typeof(GUIObjectFallowPlayerTag));

		var cutsceneWindow = Ui.Window<GameWindow>("CutsceneWindow", canvas);
		var cutscene = cutsceneWindow.gameObject.AddComponent<CutsceneController>();
		cutscene.textSpeed = 1f;
		cutscene.cutsceneStartDelay = 0.5f;
		cutscene.cutsceneMovieName = "Intro.mp4";
		cutscene.cutsceneTextAsset = Assets.SceneDescriptions;
		cutscene.cutsceneSprites = Assets.Sprites("cutscene", 5);
		cutscene.cutsceneFrontHalfSprites = Assets.Sprites("cutscene front", 5);
		cutscene.cutsceneImage = Ui.Make("CutsceneImage", cutsceneWindow.transform, typeof(Image)).GetComponent<Image>();
		cutscene.cutsceneImageFrontHalf = Ui.Make("CutsceneImageFrontHalf", cutsceneWindow.transform, typeof(Image)).GetComponent<Image>();
		// The label (10 by 6) is taller than its mask (10 by 4), so the text area is larger than
		// the masked area.
		var textMask = Ui.Make("TextMask", cutsceneWindow.transform);
		((RectTransform)textMask.transform).sizeDelta = new Vector2(10, 4);
		cutscene.TextRectTransform = (RectTransform)Ui.Label("CutsceneText", textMask.transform, "").transform;
		cutscene.TextRectTransform.sizeDelta = new Vector2(10, 6);
		// Skip calls StopCutscene directly.
		Ui.Button("Skip", cutsceneWindow.transform, cutscene.StopCutscene);
		cutscene.gameWindowsController = windows;
		cutscene.gameController = game;
		// The cutscene and the game refer to each other, like the battle controller above.
		game.cutsceneController = cutscene;

		// Windows come last because BuildShop reads game.popupController and the hints fill fields
		// on tutorials, both set above.
		BuildWindows(game, windows, stats, tutorials, canvas);
	}

	/// <summary>
	/// A plain window with its text and an OK button that hides it.
	/// </summary>
	private static GameWindow Tutorial(string name, Transform canvas, string text)
	{
		var window = Ui.Window<GameWindow>(name, canvas);
		Ui.Label("Text", window.transform, text);
		Ui.Button("OK", window.transform, window.HideWindow);
		return window;
	}

	// A tutorial hint inside a window, gone once the player has seen it.
	private static GameObject Hint(string name, Transform window, string text, Action seen)
	{
		var hint = Ui.Make(name, window);
		Ui.Label("Text", hint.transform, text);
		// GotIt reports the hint as seen before deactivating it.
		Ui.Button("GotIt", hint.transform, () => { seen(); hint.SetActive(false); });
		return hint;
	}

	/// <summary>
	/// Appends the new label to the array passed by ref, starting from an empty array when it is
	/// null. Each call grows the displayer's array by one.
	/// </summary>
	private static Text Stat(string name, Transform parent, ref Text[] texts)
	{
		var text = Ui.Label(name, parent, "");
		texts = (texts ?? new Text[0]).Concat(new[] { text }).ToArray();
		return text;
	}

	/// <summary>
	/// Adds the same eight labels to one window. It is called for the option, character and shop
	/// windows, so each of the displayer's arrays ends with three labels.
	/// </summary>
	private static void StatTexts(Transform parent, CharacterStatsInformationDisplayer stats)
	{
		Stat("Health", parent, ref stats.HealthTexts);
		Stat("Attack", parent, ref stats.AttackTexts);
		Stat("Defence", parent, ref stats.DefenceTexts);
		Stat("Gold", parent, ref stats.GoldTexts);
		Stat("Experience", parent, ref stats.ExperienceTexts);
		Stat("GreenKeys", parent, ref stats.GreenKeysTexts);
		Stat("BlueKeys", parent, ref stats.BlueKeysTexts);
		Stat("SilverKeys", parent, ref stats.SilverKeysTexts);
	}

	private static void BuildWindows(GameController game, GameWindowsController windows, CharacterStatsInformationDisplayer stats, TutorialsController tutorials, Transform canvas)
	{
		// All windows are plain GameWindow except Teleport, which is a TeleportController and is
		// cast back further down.
		windows.optionWindow = Ui.Window<GameWindow>("OptionWindow", canvas);
		windows.characterWindow = Ui.Window<GameWindow>("CharacterWindow", canvas);
		windows.bestiaryWindow = Ui.Window<GameWindow>("BestiaryWindow", canvas);
		windows.alchemyWindow = Ui.Window<GameWindow>("AlchemyWindow", canvas);
		windows.mapWindow = Ui.Window<GameWindow>("MapWindow", canvas);
		windows.teleportWindow = Ui.Window<TeleportController>("TeleportWindow", canvas);
		windows.shopWindow = Ui.Window<GameWindow>("ShopWindow", canvas);
		windows.smsWindow = Ui.Window<GameWindow>("SmsWindow", canvas);

		var option = windows.optionWindow.transform;
		StatTexts(option, stats);
		Ui.Button("Character", option, () => Open(windows, windows.characterWindow, "Character"));
		// The bestiary list is rebuilt on every open. bestiaryWindowController is assigned further
		// down, before any click can run this.
		Ui.Button("Bestiary", option, () => { game.bestiaryWindowController.GenerateMonsterInformationList(); Open(windows, windows.bestiaryWindow, "Bestiary"); });
		Ui.Button("Alchemy", option, () => Open(windows, windows.alchemyWindow, "Alchemy"));
		// The MiniMap is added here because the Map button's handler captures it. Its fields are
		// filled further down.
		var miniMap = windows.mapWindow.gameObject.AddComponent<MiniMap>();
		Ui.Button("Map", option, () => { miniMap.UpdateMiniMap(); Open(windows, windows.mapWindow, "Map"); });
		Ui.Button("Teleport", option, () => Open(windows, windows.teleportWindow, "Teleport"));
		// Reports the press, then returns to the main menu.
		Ui.Button("SaveAndExit", option, () => { windows.SendToAnalyticsButtonPressed("SaveAndExit"); game.BackToMainMenu(); });
		// A help panel inside the option window, closed by its own Close and reopened by ShowHelp.
		var help = Ui.Make("Help", option, typeof(OptionWindowController)).GetComponent<OptionWindowController>();
		Ui.Label("Text", help.transform, "Menu closes a window. Windows open from here.");
		Ui.Button("Close", help.transform, help.CloseWindow);
		Ui.Button("ShowHelp", option, () => help.gameObject.SetActive(true));
		Ui.Button("Close", option, windows.HideOptionWindow);
		// The hint's GotIt marks the alchemy tutorial as opened.
		tutorials.GoToAlchemyTutorialWindow = Hint("GoToAlchemyTutorial", option, "Visit the alchemy to boost your hero.", tutorials.SetGoToAlchemyTutorialWindowAsOpened);

		var character = windows.characterWindow.gameObject.AddComponent<CharacterWindowController>();
		character.gameController = game;
		character.characterStatsInformationDisplayer = stats;
		StatTexts(character.transform, stats);
		Ui.Button("BuyHealth", character.transform, character.BuyHealth);
		Ui.Button("BuyAttack", character.transform, character.BuyAttack);
		Ui.Button("BuyArmor", character.transform, character.BuyArmor);
		// Back from character, bestiary, map, teleport and alchemy returns to the option window.
		// Shop and SMS use ReturnToOldWindow instead.
		Ui.Button("Back", character.transform, windows.ReturnToOptionWindow);
		tutorials.BuyAttributesWindow = Hint("BuyAttributesTutorial", character.transform, "Spend experience on health, attack and armor.", tutorials.SetBuyAttributeTutorialWindowAsOpened);

		var bestiary = windows.bestiaryWindow.gameObject.AddComponent<BestiaryWindowController>();
		// The bestiary reads the same Monsters file that the enemy prefabs were built from.
		bestiary.MonstersXML = Assets.Monsters;
		bestiary.containerMonsterInformation = Ui.Make("Monsters", bestiary.transform).transform;
		bestiary.monsterInformationPrefab = Engine.Asset(MonsterInformationPrefab);
		Ui.Button("Back", bestiary.transform, windows.ReturnToOptionWindow);
		game.bestiaryWindowController = bestiary;

		miniMap.map = game.map;
		// The tile prefab is built through Engine.Asset, like the bestiary row prefab above, and
		// sized 10 by 10.
		miniMap.miniMapTilePrefab = Engine.Asset(() => Ui.Make("MiniMapTile", null, typeof(Image)));
		((RectTransform)miniMap.miniMapTilePrefab.transform).sizeDelta = new Vector2(10, 10);
		miniMap.gateSprite = new Sprite("gate");
		miniMap.doorsSprite = new Sprite("doors");
		miniMap.playerSprite = new Sprite("player");
		miniMap.merchantSprite = new Sprite("merchant");
		Ui.Button("Back", miniMap.transform, windows.ReturnToOptionWindow);

		var teleport = (TeleportController)windows.teleportWindow;
		// Sixteen buttons for levels 0 to 15, matching the sixteen files in Assets.Levels. Each
		// passes its own index to TeleportToLevel.
		teleport.teleportButtons = Enumerable.Range(0, 16).Select(level =>
		{
			var button = Ui.Make("Level" + level, teleport.transform, typeof(TeleportButton)).GetComponent<TeleportButton>();
			button.gameWindowsController = windows;
			button.gameController = game;
			button.levelToTeleport = level;
			button.gameObject.AddComponent<Button>().onClick.AddListener(button.TeleportToLevel);
			return button;
		}).ToList();
		Ui.Button("Back", teleport.transform, windows.ReturnToOptionWindow);

		// Shop and alchemy need the windows and stats made above, and the shop also needs the
		// tutorials.
		BuildShop(game, windows, stats, tutorials);
		BuildAlchemy(game, windows, stats);

		var remind = Ui.Window<RemindWindow>("RemindWindow", canvas);
		// The reminder interval is 300 seconds.
		remind.RemindTimeInSeconds = 300f;
		remind.gameController = game;
		remind.titleText = Ui.Label("Title", remind.transform, "");
		remind.remindText = Ui.Label("Text", remind.transform, "");
		remind.confirmButton = Ui.Button("Confirm", remind.transform, null);
		remind.confirmButtonText = Ui.Label("Text", remind.confirmButton.transform, "");
		remind.cancelButton = Ui.Button("Cancel", remind.transform, remind.HideRemind);
		remind.cancelButtonText = Ui.Label("Text", remind.cancelButton.transform, "Cancel");
	}

	/// <summary>
	/// Reports the button name first, then shows the window.
	/// </summary>
	private static void Open(GameWindowsController windows, GameWindow window, string buttonName)
	{
		windows.SendToAnalyticsButtonPressed(buttonName);
		windows.ShowWindow(window);
	}

	/// <summary>
	/// One bestiary row: name, description, life, attack and defence labels, plus a photo image.
	/// </summary>
	private static MonsterDisplayInformation MonsterInformationPrefab()
	{
		var info = Ui.Make("MonsterInformation", null, typeof(MonsterDisplayInformation)).GetComponent<MonsterDisplayInformation>();
		info.nameText = Ui.Label("Name", info.transform, "");
		info.descriptionText = Ui.Label("Description", info.transform, "");
		info.lifeText = Ui.Label("Life", info.transform, "");
		info.attackText = Ui.Label("Attack", info.transform, "");
		info.defenceText = Ui.Label("Defence", info.transform, "");
		info.monsterImage = Ui.Make("Photo", info.transform, typeof(Image)).GetComponent<Image>();
		return info;
	}

	private static void BuildShop(GameController game, GameWindowsController windows, CharacterStatsInformationDisplayer stats, TutorialsController tutorials)
	{
		var shop = windows.shopWindow.gameObject.AddComponent<ShopWindowController>();
		shop.gameController = game;
		shop.characterStatsInformationDisplayer = stats;
		shop.popupController = game.popupController;
		StatTexts(shop.transform, stats);
		// Potion and key prices, in gold.
		shop.smallHealthPotionPrice = 50;
		shop.HealthPotionPrice = 90;
		shop.largeHealthPotionPrice = 150;
		shop.frenzyPotionPrice = 100;
		shop.ironSkinPotionPrice = 100;
		shop.wisdomPotionPrice = 120;
		shop.greenKeyPrice = 50;
		shop.blueKeyPrice = 100;
		shop.silverKeyPrice = 200;
		// Each buy button's GameObject is also kept in a shop field beside its handler.
		shop.smallHealthPotion = Ui.Button("BuySmallHealthPotion", shop.transform, shop.BuySmallHealthPotion).gameObject;
		shop.HealthPotion = Ui.Button("BuyHealthPotion", shop.transform, shop.BuyHealthPotion).gameObject;
		shop.largeHealthPotion = Ui.Button("BuyLargeHealthPotion", shop.transform, shop.BuyLargeHealthPotion).gameObject;
		shop.frenzyPotion = Ui.Button("BuyFrenzyPotion", shop.transform, shop.BuyFrenzyPotion).gameObject;
		shop.ironSkinPotion = Ui.Button("BuyIronSkinPotion", shop.transform, shop.BuyIronSkinPotion).gameObject;
		shop.wisdomPotion = Ui.Button("BuyWisdomPotion", shop.transform, shop.BuyWisdomPotion).gameObject;
		shop.greenKey = Ui.Button("BuyGreenKey", shop.transform, shop.BuyGreenKey).gameObject;
		shop.blueKey = Ui.Button("BuyBlueKey", shop.transform, shop.BuyBlueKey).gameObject;
		shop.silverKey = Ui.Button("BuySilverKey", shop.transform, shop.BuySilverKey).gameObject;
		// Back returns to whichever window was open before, not to the option window.
		Ui.Button("Back", shop.transform, windows.ReturnToOldWindow);
		tutorials.BuyItemInShopWindow = Hint("BuyItemTutorial", shop.transform, "Trade your gold for potions and keys.", tutorials.SetBuyItemTutorialWindowAsOpened);
	}

	private static void BuildAlchemy(GameController game, GameWindowsController windows, CharacterStatsInformationDisplayer stats)
	{
		var inApp = windows.alchemyWindow.gameObject.AddComponent<InAppPurchaseController>();
		inApp.gameController = game;
		inApp.characterStatsInformationDisplayer = stats;
		inApp.smsWindow = windows.smsWindow;
		// Arguments are name, handler, USD price, PLN price (null when not sold by SMS) and pack
		// type.
		inApp.Button500Gold = Pack(inApp, "500Gold", inApp.BuyInApp500Gold, "0.99", "4.92", InAppType.inApp500Gold);
		inApp.ButtonGoldKey = Pack(inApp, "GoldKey", inApp.BuyInAppGoldKey, "0.99", "4.92", InAppType.inApp1GoldKey);
		inApp.Button1200Gold = Pack(inApp, "1200Gold", inApp.BuyInApp1200Gold, "1.99", "9.84", InAppType.inApp1200Gold);
		inApp.Button2000Gold = Pack(inApp, "2000Gold", inApp.BuyInApp2000Gold, "2.99", "14.76", InAppType.inApp2000Gold);
		inApp.Button3000Gold = Pack(inApp, "3000Gold", inApp.BuyInApp3000Gold, "3.99", "19.68", InAppType.inApp3000Gold);
		inApp.Button4500GoldAndKey = Pack(inApp, "4500GoldAndKey", inApp.BuyInApp4500GoldAndKey, "4.99", "24.60", InAppType.inApp4500GoldAndKey);
		inApp.Button100Defense = Pack(inApp, "100Defense", inApp.BuyInApp100Defense, "2.99", null, InAppType.inApp500Gold);
		inApp.Button100Attack = Pack(inApp, "100Attack", inApp.BuyInApp100Attack, "2.99", null, InAppType.inApp500Gold);
		inApp.Button5000GoldAndKeyAnd100DefenseAnd100Attack = Pack(inApp, "5000GoldAndKeyAnd100DefenseAnd100Attack", inApp.BuyInApp5000GoldAndKeyAnd100AttackAnd100Defense, "9.99", null, InAppType.inApp500Gold);
		// The SwitchMode button's label becomes inAppModeText, and the next line takes that
		// label's parent, the button itself, as buyWithSmsButton.
		inApp.inAppModeText = Ui.Label("Text", Ui.Button("SwitchMode", inApp.transform, inApp.SwitchInAppMode).transform, "Kup SMS-em");
		inApp.buyWithSmsButton = inApp.inAppModeText.transform.parent.gameObject;
		Ui.Button("Back", inApp.transform, windows.ReturnToOptionWindow);

		var sms = windows.smsWindow.gameObject.AddComponent<SmsCanvasController>();
		sms.inAppPurchaseController = inApp;
		sms.priceText = Ui.Label("Price", sms.transform, "");
		sms.informationText = Ui.Label("Information", sms.transform, "");
		sms.phoneNumberText = Ui.Label("PhoneNumber", sms.transform, "");
		sms.smsBodyText = Ui.Label("SmsBody", sms.transform, "");
		sms.codeInputField = Ui.Field("Code", sms.transform);
		sms.messageText = Ui.Label("Message", sms.transform, "");
		// SendCode calls CheckCode, which has the code field, the price and the message label set
		// above.
		Ui.Button("SendCode", sms.transform, sms.CheckCode);
		Ui.Button("Back", sms.transform, windows.ReturnToOldWindow);
	}

	// An in-app pack's button; packs without an SMS price (null) have no SMS number and no codes.
	private static InAppButton Pack(InAppPurchaseController inApp, string name, UnityEngine.Events.UnityAction buy, string usd, string pln, InAppType type)
	{
		// Every pack button is named "Buy" plus the pack name, e.g. "Buy500Gold".
		var button = Ui.Button("Buy" + name, inApp.transform, buy);
		var data = button.gameObject.AddComponent<SmsInAppData>();
		data.priceUSDText = usd;
		data.pricePLNText = pln ?? "-";
		data.inAppType = type;
		data.informationText = pln == null ? "Not sold by SMS" : "Send an SMS to get " + name + "; the answer brings your code.";
		// The SMS number is "7", then the PLN price divided by 1.23 and rounded, then "00". For
		// example, "4.92" gives 4 and "7400", and "24.60" gives 20 and "72000". InvariantCulture
		// keeps the dot as the decimal separator under any locale.
		data.phoneNumber = pln == null ? "" : "7" + Math.Round(double.Parse(pln, System.Globalization.CultureInfo.InvariantCulture) / 1.23) + "00";
		// The SMS body is the pack name in upper case, e.g. "500GOLD".
		data.smsBodyText = pln == null ? "" : name.ToUpper();
		var inAppButton = button.gameObject.AddComponent<InAppButton>();
		// Shows the USD price with a dollar sign, e.g. "0.99$".
		inAppButton.priceText = Ui.Label("Price", button.transform, usd + "$");
		return inAppButton;
	}
}
