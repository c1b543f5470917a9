/*
 * Runs a gameplay scene. On Start it loads the current level's map, restoring saved map state or
 * building the level fresh, then spawns the player and restores player, tutorial and cutscene
 * state. Level changes travel through static fields that outlive the reload of the "Gameplay"
 * scene started by the fader, and every change saves first. Saves are SharpSerializer files in the
 * persistent data path: one per level per slot, plus one player file per slot. It also forwards
 * popups, and on game completion it posts a highscore to the leaderboard and keeps the best one
 * locally.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Analytics;
using System.Collections.Generic;
using Polenter.Serialization;
public class GameController : MonoBehaviour
{
	/// <summary>
	/// These are static so they keep their values across scene reloads. Start reads them to pick
	/// the level, the spawn point and whether to resume a save.
	/// </summary>
	public static int levelToLoad = 0;
	public static string spawnPoint = "in";
	public static string saveSlot = "SAVE_SLOT1";
	public static bool LoadGame;
	public static string userNick = string.Empty;
	
	public Player playerPrefab;
	public Player player;
	public Map map;
	public QuickBattleController battleController;
	public TutorialsController tutorialsController;
	public PopupController popupController;
	public BestiaryWindowController bestiaryWindowController;
	public GameWindowsController gameWindowsController;
	public CutsceneController cutsceneController;
	/// <summary>
	/// Counted up in Update and set from the player save on restore, so play time adds up across
	/// sessions.
	/// </summary>
	private float playTimeInSeconds = 0.0f;
	private string persistentPath;

	public void Start ()
	{
		persistentPath = Application.persistentDataPath;
		playTimeInSeconds = 0.0f;

				// Resuming a save: the player file decides the level and the saved coordinates
				// place the player. If there is no player file, the current static levelToLoad is
				// used.
				if (LoadGame) {
			Debug.Log("Load Game");
						LoadGame = false;
						PlayerState playerState = LoadPlayerState ();
						if (playerState != null) {
								levelToLoad = playerState.ActualMapLevel;
						}
						MapState mapState = LoadMapState (levelToLoad);
						if (mapState != null) {
								// A saved map state means the level was visited before, so the
								// level loads with false and is then restored. A level with no
								// saved map loads with true.
								map.LoadLevel (levelToLoad , false);
								map.RestoreState (mapState);
						} else {
								map.LoadLevel (levelToLoad , true);
						}
						SpawnPlayer (playerState);
						RestorePlayerStates (playerState);
						if (mapState == null)
						{
							tutorialsController.OpenMovementTutorialWindow();
						}
						battleController.Initialize ();
				} else {
						// On a level change, a missing map file marks a first visit. Only then do
						// the level analytics event, the level cutscene and the movement tutorial
						// fire.
						MapState mapState = LoadMapState (levelToLoad);
			if (mapState != null) {
				map.LoadLevel (levelToLoad, false);
				map.RestoreState (mapState);
			} else {
				map.LoadLevel (levelToLoad, true);
				Analytics.CustomEvent ("LevelReached", new Dictionary <string, object>{ { "Level", "Level" + levelToLoad } });
				}
			SpawnPlayer ();
			if (mapState == null)
			{
				cutsceneController.PlayCutsceneByLevel(levelToLoad);
			}

			if (mapState == null)
			{
				tutorialsController.OpenMovementTutorialWindow();
			}

			// Two independent 250-gold bonuses on a first entry to level 0; when both checks pass
			// the player gets 500.
			if (levelToLoad == 0 && mapState == null && SomethingFor.IsLiked())
			{
				player.gold += 250;
			}

			if (levelToLoad == 0 && mapState == null && SomethingFor.IsRated())
			{
				player.gold += 250;
			}

			battleController.Initialize ();
				
		}
        // Called on both paths. MusicController keeps the current track when it already matches
        // the level set.
        Global.instance.musicController.PlayGameplayMusic (levelToLoad);
    }
	
	public void Update () {
        playTimeInSeconds += Time.deltaTime;
    }
	
	/// <summary>
	/// Order matters here. The map is saved under the current level before levelToLoad is
	/// incremented, and SavePlayer runs after, so the player file records the new level.
	/// </summary>
	public void GoToLevelUp ()
	{
		SaveMap ();
		//Save the bestiary data
		bestiaryWindowController.SaveDefeatedMonsters();
		spawnPoint = "in";
		levelToLoad++;
		SavePlayer();
		Global.instance.musicController.PlayGameplayMusic (levelToLoad);
		Global.instance.fader.FadeToScene("Gameplay");
	}

	public bool GoToLevel (int levelSelectedToLoad)
	{
		// Choosing the current level returns false without saving. A higher level spawns at
		// spawnPointIn and a lower one at spawnPointOut.
		if (levelSelectedToLoad == levelToLoad)
		{
			return false;
		}
		SaveMap ();
		bestiaryWindowController.SaveDefeatedMonsters();

		if (levelSelectedToLoad > levelToLoad)
		{
			spawnPoint = "in";
		} else {
			spawnPoint = "out";
		}
		levelToLoad = levelSelectedToLoad;
		SavePlayer();
		Global.instance.musicController.PlayGameplayMusic (levelToLoad);
		Global.instance.fader.FadeToScene("Gameplay");
		return true;
	}

	public void SaveGame () {
		SaveMap ();
		SavePlayer ();
		bestiaryWindowController.SaveDefeatedMonsters();
		Debug.Log ("Saving Game");
	}

	private void SaveMap () {
		// Saving is skipped while the map or the player is missing, for example before any player
		// has spawned.
		if (map == null || player == null) return;
		SaveMapState (map.GetState (), levelToLoad);
	}

	private void SavePlayer () {
		if (map == null || player == null) return;
		PlayerState playerState = player.GetState ();
		playerState = tutorialsController.GetTutorialStates(playerState);
		playerState = cutsceneController.GetCutsceneStates(playerState);
		// MapLevelReached only ever grows. With 7 reached and levelToLoad 3, it stays 7.
		playerState.MapLevelReached = levelToLoad > playerState.MapLevelReached ? levelToLoad : playerState.MapLevelReached;
		playerState.ActualMapLevel = levelToLoad;
		// Positions are truncated to ints, so resuming places the player on whole coordinates. For
		// example, 3.8 becomes 3 and -0.5 becomes 0.
		playerState.PositionX = (int)player.transform.position.x;
		playerState.PositionY = (int)player.transform.position.y;
		playerState.PlayTimeInSeconds = (int)playTimeInSeconds;
		SavePlayerState (playerState);
	}

	/// <summary>
	/// SaveGame runs before levelToLoad is decremented, so the saved ActualMapLevel is the level
	/// being left.
	/// </summary>
	public void GoToLevelDown () {
		SaveGame ();
		spawnPoint = "out";
		levelToLoad--;
		Global.instance.musicController.PlayGameplayMusic (levelToLoad);
		Global.instance.fader.FadeToScene("Gameplay");
	}

	/// <summary>
	/// Fresh-entry spawn at the map point chosen by the static spawnPoint. The saved player state
	/// is then applied to the new instance.
	/// </summary>
	private void SpawnPlayer () {
		if (spawnPoint == "out") {
			player = Instantiate (playerPrefab, map.spawnPointOut, Quaternion.identity);
		} else {
			player = Instantiate (playerPrefab, map.spawnPointIn, Quaternion.identity);
		}
		Debug.Log ("Spawn player");
		LoadPlayer ();
	}

	private void SpawnPlayer (PlayerState playerState) {
		// Only places the player; the caller restores its state afterwards.
		player = Instantiate(playerPrefab, new Vector3(playerState.PositionX, playerState.PositionY), Quaternion.identity);

	}

	private void LoadPlayer () {
		PlayerState playerState = LoadPlayerState ();
		RestorePlayerStates (playerState);
	}


	
	private void RestorePlayerStates (PlayerState playerState) {
		// With no state, the new player keeps its defaults. Otherwise tutorial windows are checked
		// only after their flags are restored.
		if (playerState != null)
		{
			player.RestoreState (playerState);
			tutorialsController.RestoreTutorialStates(playerState);
			cutsceneController.RestoreCutsceneStates(playerState);
			tutorialsController.CheckTutorialWindows();
			playTimeInSeconds = playerState.PlayTimeInSeconds;
		}
	}
	
	private MapState LoadMapState (int level) {
		// The file name is the slot, "_L", the level and ".dat", e.g. SAVE_SLOT1_L3.dat for level
		// 3 in the default slot. A deserialized object of another type becomes null through the as
		// cast.
		if (File.Exists (Application.persistentDataPath + "/" + saveSlot + "_L" + level + ".dat")) {
			using FileStream stream = File.Open (Application.persistentDataPath + "/" + saveSlot + "_L" + level + ".dat", FileMode.Open);
			SharpSerializer serializer = Global.CreateSharpSerializer();
			return serializer.Deserialize (stream) as MapState;
		}
		return null;
	}
	
	private void SaveMapState (MapState mapState, int level) {
		// File.Create replaces any earlier save for this level.
		FileStream file = File.Create (Application.persistentDataPath + "/" + saveSlot + "_L" + level + ".dat");
		SharpSerializer serializer = Global.CreateSharpSerializer();
		serializer.Serialize (mapState, file);
		file.Close ();
	}

	private PlayerState LoadPlayerState () {
		// Uses the same slot prefix with "_PLAYER.dat". Unlike the map load, a direct cast is
		// used, so an object of the wrong type throws instead of giving null.
		if (File.Exists (Application.persistentDataPath + "/" + saveSlot + "_PLAYER.dat")) {
			using FileStream stream = File.Open (Application.persistentDataPath + "/" + saveSlot + "_PLAYER.dat", FileMode.Open);
			SharpSerializer serializer = Global.CreateSharpSerializer();
			return (PlayerState)serializer.Deserialize (stream);
		}
		return null;
	}
	
	private void SavePlayerState (PlayerState playerState) {
		FileStream file = File.Create (Application.persistentDataPath + "/" + saveSlot + "_PLAYER.dat");
		SharpSerializer serializer = Global.CreateSharpSerializer();
		serializer.Serialize (playerState, file);
		file.Close ();
	}

	public void ShowPopups (Inventory inventory)
	{
		popupController.ShowPopups (player, inventory);
	}

	public void ShowPopups (Key.Type key, int value) {
		popupController.ShowPopups (player, key, value);
	}

	public void ShowPopups (Items item, int value) {
		popupController.ShowPopup (player.transform.position, value, item);
	}

	public void ShowBattleResoultPopups (int health, int gold, int experience, int attack) 
	{
		popupController.ShowBattleResoultPopups (player, health, gold, experience, attack);
	}

	public void ShowInformationPopup (string text) 
	{
		popupController.ShowPopups (player, text);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Saves on every pause callback, whether the app is pausing or resuming, since pauseStatus
		// is not checked.
		SaveGame ();
	}
	void OnApplicationQuit()
	{
		SaveGame ();
	}

	public void BackToMainMenu()
	{
		SaveGame();
		Global.instance.musicController.TurnOffMusic();
		Global.instance.fader.FadeToScene("MainMenu");
	}
	public void AddMonsterTooListIfNotDefeated(string monsterName)
	{
		bestiaryWindowController.AddMonsterTooListIfNotDefeated(monsterName);
	}
	public bool IsSceneFading()
	{
		return Global.instance.fader.state!=FadeInOut.State.Normal;
	}
	public void OpenShopWindow()
	{
		if (gameWindowsController.shopWindow.isShowed==false && gameWindowsController.IsWindowActive(gameWindowsController.shopWindow)==false)
		{
			gameWindowsController.ShowWindow(gameWindowsController.shopWindow);
		}
	}
	/// <summary>
	/// Levels map to sets: 0–3 gives "", 4–7 " 1", 8–11 " 2", 12–14 " 3" and 15 " 4". Any other
	/// value, negatives included, gives "". For example, level 9 gives " 2".
	/// </summary>
	public static string GetLevelsSetIndex () {
		if (levelToLoad >= 0 && levelToLoad < 4) {
			return string.Empty;
		} else if (levelToLoad >= 4 && levelToLoad < 8)
		{
			return " 1";
		} else if (levelToLoad >= 8 && levelToLoad < 12)
		{
			return " 2";
		} else if (levelToLoad >= 12 && levelToLoad < 15)
		{
			return " 3";
		} else if (levelToLoad == 15)
		{
			return " 4";
		}
		return string.Empty;
	}

	/// <summary>
	/// Uses the same ranges as GetLevelsSetIndex, returned as 0 to 4, with 0 for values out of
	/// range. MusicController uses it to pick the track.
	/// </summary>
	public static int GetLevelsSetIntIndex () {
		if (levelToLoad >= 0 && levelToLoad < 4) {
			return 0;
		} else if (levelToLoad >= 4 && levelToLoad < 8)
		{
			return 1;
		} else if (levelToLoad >= 8 && levelToLoad < 12)
		{
			return 2;
		} else if (levelToLoad >= 12 && levelToLoad < 15)
		{
			return 3;
		} else if (levelToLoad == 15)
		{
			return 4;
		}
		return 0;
	}


	/// <summary>
	/// Only "Vampires Lady" counts as the end. The score uses the player's current stats and the
	/// whole play time, and an empty nickname is posted as "Nameless".
	/// </summary>
	public void GameCompleted (string enemyName) {
		if (enemyName == "Vampires Lady") {
			// Game completed;
			Highscore highscore = new Highscore ();
			highscore.score = CalculateScore();
			highscore.time = (int)playTimeInSeconds;
			if (GameController.userNick == string.Empty) {
				GameController.userNick = "Nameless";
			}
			highscore.username = GameController.userNick;
			Global.instance.leaderboard.InsertItem (highscore, OnInsertItemCompleted);
		}
	}
	private void OnInsertItemCompleted(RestSharp.IRestResponse<Highscore> response) {
		if (response.StatusCode == System.Net.HttpStatusCode.Created) {
			Debug.Log ("OnInsertItemCompleted: " + response.Data);
			Highscore hs = response.Data;
			Highscore currentHighscore = LoadHighscore();
			// The local best is replaced when the created entry has a higher score or a shorter
			// time; either one alone is enough. For example, 900 points in 500 s replaces 1000
			// points in 600 s.
			if (currentHighscore == null || currentHighscore.score < hs.score || currentHighscore.time > hs.time) {
				SaveHighscore(hs);
			}
			Global.instance.leaderboard.QueryItemsByHighscore ();
		} else {
			Debug.Log ("Error Status:" + response.StatusCode + " Uri: " + response.ResponseUri);
		}
	}
	private Highscore LoadHighscore () {
		if (File.Exists (persistentPath + "/localhighscore.dat")) {
			using FileStream stream = File.Open (persistentPath + "/localhighscore.dat", FileMode.Open);
			SharpSerializer serializer = Global.CreateSharpSerializer();
			return (Highscore)serializer.Deserialize (stream);
        }
        return null;
    }

	private void SaveHighscore (Highscore highscore) {
		FileStream file = File.Create (persistentPath + "/localhighscore.dat");
		SharpSerializer serializer = Global.CreateSharpSerializer();
		serializer.Serialize (highscore, file);
		file.Close ();
	}

	private int CalculateScore () {
		// Health is weighted by 0.2 and the other stats count in full, then the sum is truncated.
		// Example: health 100, attack 10, defense 5, experience 40 and gold 200 give 20 + 255 =
		// 275.
		return (int)(player.health * 0.2f + player.attack + player.defense + player.experience + player.gold);
	}
}
