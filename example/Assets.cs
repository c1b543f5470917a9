/*
 * The project's assets as Unity would hold them in its Resources folders and prefabs: the data
 * files as TextAssets, blank sprites and sounds, and the prefabs with their inspector values.
 * Art and sounds are blank placeholders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the loaded level, monster and scene-text files and the built prefabs in static fields.
/// Register has to run before any scene builder reads them, because GameplayScene and MainMenuScene
/// take Levels, Monsters, SceneDescriptions, PlayerPrefab, PopupPrefab and LevelSetSuffixes from
/// here.
/// </summary>
public static class Assets
{
	/// <summary>
	/// Data files are found relative to the program's base directory, not the working directory.
	/// </summary>
	public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
	/// <summary>
	/// One entry per level set, and the empty first entry names the base asset. RegisterTilesets
	/// builds one sheet per entry and MainMenuScene one music track per entry, so a new suffix adds
	/// both.
	/// </summary>
	public static readonly string[] LevelSetSuffixes = { "", " 1", " 2", " 3", " 4" };

	/// <summary>
	/// Filled by Register in level order, Level0 to Level15, so index i holds level i.
	/// </summary>
	public static List<TextAsset> Levels;
	public static TextAsset Monsters;
	public static TextAsset SceneDescriptions;
	public static Player PlayerPrefab;
	public static GameObject PopupPrefab;

	/// <summary>
	/// Reads the whole file at once. The asset name drops folder and extension, e.g.
	/// "Levels/Level3.xml" becomes "Level3".
	/// </summary>
	public static TextAsset Text(string file) { return new TextAsset(File.ReadAllText(Path.Combine(DataFolder, file))) { name = Path.GetFileNameWithoutExtension(file) }; }

	/// <summary>
	/// Builds count numbered sprites, e.g. Sprites("door_green", 3) gives "door_green 0",
	/// "door_green 1" and "door_green 2". A count of 0 gives an empty array.
	/// </summary>
	public static Sprite[] Sprites(string name, int count) { return Enumerable.Range(0, count).Select(i => new Sprite(name + " " + i)).ToArray(); }

	public static void Register()
	{
		// The text files are read first because RegisterTilesets parses Levels and
		// RegisterMapPrefabs parses Monsters.
		Levels = Enumerable.Range(0, 16).Select(i => Text("Levels/Level" + i + ".xml")).ToList();
		Monsters = Text("Monsters.xml");
		SceneDescriptions = Text("SceneDescriptions.xml");
		// Order inside matters: the prefabs read the data files read above, and the player and
		// popup prefabs land in the fields the scene builders use.
		Engine.Asset(() =>
		{
			RegisterTilesets();
			RegisterPromotions();
			RegisterMapPrefabs();
			PlayerPrefab = MakePlayer();
			PopupPrefab = MakePopup();
			Resources.Register("Ads", MainMenuScene.AdsPrefab());
			return 0;
		});
	}

	// Each tileset image is a sprite sheet, as large as the largest one a level asks for; the walls,
	// floor, shadows, stairs and doors sheets come in one version for each level set.
	private static void RegisterTilesets()
	{
		// Maps each sheet path to the largest tile count any level's tileset asks of it.
		var sheets = new Dictionary<string, int>();
		foreach (var tileset in Levels.SelectMany(level => XDocument.Parse(level.text).Root.Elements("tileset")))
		{
			var image = tileset.Element("image");
			// Tiles per row times rows, with integer division dropping partial tiles, e.g. a
			// 100x64 image with 32x32 tiles gives 3 * 2 = 6.
			int count = (int)image.Attribute("width") / (int)tileset.Attribute("tilewidth") * ((int)image.Attribute("height") / (int)tileset.Attribute("tileheight"));
			foreach (var suffix in LevelSetSuffixes)
			{
				// Drops ".png" and appends the suffix, so "walls.png" yields "walls", "walls 1"
				// and so on up to "walls 4".
				string path = ((string)image.Attribute("source")).Replace(".png", suffix);
				// Keeping the maximum gives a sheet shared by several levels enough sprites for
				// its largest use.
				sheets[path] = Math.Max(count, sheets.ContainsKey(path) ? sheets[path] : 0);
			}
		}
		// Each sheet is registered once, after every level has been scanned.
		foreach (var sheet in sheets) Resources.Register(sheet.Key, Sprites(sheet.Key, sheet.Value));
	}

	// The other games' icons and ads, for those that AppsData lists as available.
	private static void RegisterPromotions()
	{
		for (int game = 0; game < AppsData.gamesInfo.Length; game++)
		{
			if (!AppsData.IsAppAvailable(game)) continue;
			string name = AppsData.gamesInfo[game].name;
			Resources.Register("Icons/" + name + "Icon", new Sprite(name + "Icon"));
			Resources.Register(name + "Landscape", new Sprite(name + "Landscape"));
			Resources.Register(name + "Portrait", new Sprite(name + "Portrait"));
		}
	}

	/// <summary>
	/// Every map prefab gets a SpriteRenderer first, then the given components. It is registered
	/// under "Map/Prefabs/" plus its name, which is also the GameObject's name.
	/// </summary>
	private static GameObject MapObject(string name, string tag, params Type[] types)
	{
		var go = new GameObject(name, new[] { typeof(SpriteRenderer) }.Concat(types).ToArray());
		go.tag = tag;
		Resources.Register("Map/Prefabs/" + name, go);
		return go;
	}

	private static void RegisterMapPrefabs()
	{
		MapObject("tile", "Untagged");
		MapObject("merchant", "Merchant");
		MapObject("stairs_up", "StairsUp", typeof(Stairs)).GetComponent<Stairs>().stairSprites = Sprites("stairs_up", 5);
		MapObject("stairs_down", "StairsDown", typeof(Stairs)).GetComponent<Stairs>().stairSprites = Sprites("stairs_down", 5);
		// Every key colour gets a key prefab, and every colour but Gold also gets a door prefab.
		// The lowercased name builds the prefab names, e.g. "door_green" and "key_green".
		foreach (Key.Type type in Enum.GetValues(typeof(Key.Type)))
		{
			string name = type.ToString().ToLower();
			if (type != Key.Type.Gold)
			{
				var door = MapObject("door_" + name, "Door", typeof(Door)).GetComponent<Door>();
				door.key = type;
				door.doorSprites = Sprites("door_" + name, 5);
				door.doorOpenSprites = Sprites("door_" + name + "_open", 5);
				door.openSound = new AudioClip("door");
				// An "Open" child with its own SpriteRenderer is parented under the door, keeping
				// its local position.
				new GameObject("Open", typeof(SpriteRenderer)).transform.SetParent(door.transform, false);
			}
			var key = MapObject("key_" + name, "Key", typeof(Animator), typeof(Key)).GetComponent<Key>();
			key.type = type;
			key.pickSound = new AudioClip("key");
			Resources.Register("inventory", new Sprite(key.name));
		}
		// Each item prefab sets one field here, and the other fields keep their component
		// defaults.
		Item("inv_attack").attack = 5;
		Item("inv_defense").defense = 5;
		Item("inv_health").health = 200;
		Item("inv_gold").gold = 100;
		Item("inv_experience").experience = 100;
		Item("inv_health_multiplier").healthMultiplier = 1.2f;
		// The Class element names the component type, looked up in Enemy's assembly. This is how
		// Goblin and Wizard rows get their own fields set below.
		foreach (var row in XDocument.Parse(Monsters.text).Root.Elements("MonsterData"))
		{
			string resource = (string)row.Element("Resource");
			var enemy = (Enemy)MapObject(resource, "Enemy", typeof(Animator), typeof(Enemy).Assembly.GetType((string)row.Element("Class"))).GetComponent<Enemy>();
			enemy.enemyName = (string)row.Element("Name");
			// The explicit XElement casts throw on a missing element, so every row needs Health,
			// Defence, Attack, Gold and Experience.
			enemy.health = (int)row.Element("Health");
			// The XML element is spelled Defence, while the field is defense.
			enemy.defense = (int)row.Element("Defence");
			enemy.attack = (int)row.Element("Attack");
			enemy.gold = (int)row.Element("Gold");
			enemy.experience = (int)row.Element("Experience");
			// Only Goblin rows need StealGoldPercent and only Wizard rows need
			// SurpriseAttackDamage. Other classes skip these casts.
			if (enemy is Goblin goblin) goblin.stealGoldPercent = (float)row.Element("StealGoldPercent");
			if (enemy is Wizard wizard) wizard.surpriseAttackDamage = (int)row.Element("SurpriseAttackDamage");
			Resources.Register("enemies", new Sprite(resource));
			Resources.Register("monstersPhotos", new Sprite(enemy.enemyName + " Photo"));
		}
	}

	/// <summary>
	/// Shared by the six item prefabs: it registers the prefab, gives it the "item" pick sound and
	/// registers a same-named sprite under "inventory".
	/// </summary>
	private static Inventory Item(string name)
	{
		var item = MapObject(name, "Inventory", typeof(Inventory)).GetComponent<Inventory>();
		item.pickSound = new AudioClip("item");
		Resources.Register("inventory", new Sprite(name));
		return item;
	}

	/// <summary>
	/// The hero prefab that GameplayScene hands to GameController starts with health 1000, attack
	/// 10 and defense 10.
	/// </summary>
	private static Player MakePlayer()
	{
		var player = new GameObject("Player", typeof(SpriteRenderer), typeof(Animator), typeof(Player)).GetComponent<Player>();
		player.tag = "Player";
		player.health = 1000;
		player.attack = 10;
		player.defense = 10;
		return player;
	}

	/// <summary>
	/// The popup has a value label and an icon. Its sprites array holds one sprite per Items name,
	/// in the order Enum.GetNames returns them.
	/// </summary>
	private static GameObject MakePopup()
	{
		var popup = Ui.Make("Popup", null, typeof(CanvasGroup), typeof(PopUpInformation));
		var info = popup.GetComponent<PopUpInformation>();
		info.valueText = Ui.Label("Value", popup.transform, "");
		info.itemIcon = Ui.Make("Icon", popup.transform, typeof(Image)).GetComponent<Image>();
		info.sprites = Enum.GetNames(typeof(Items)).Select(n => new Sprite(n)).ToArray();
		return popup;
	}
}
