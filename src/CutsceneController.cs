/*
 * Plays each story cutscene at most once: an intro movie for level 0, image-and-scrolling-text
 * scenes for levels 4, 8 and 12, and two more for defeating named monsters. Awake builds the
 * per-scene descriptions from a text asset. SetCutsceneElements picks sprites and text by scene
 * index, then ShowWindowAndStartText shows the window and scrolls the text with iTween. iTween's
 * completion callback, given by method name, either hides the window again or goes to the main
 * menu credits. The played flags in cutSceneData are copied into and out of a PlayerState by
 * GameController when saving and loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;
using Polenter.Serialization;
public class CutsceneController : MonoBehaviour
{
	public float textSpeed;
	public float cutsceneStartDelay;
	public Image cutsceneImage;
	public Image cutsceneImageFrontHalf;
	public RectTransform TextRectTransform;
	public string cutsceneMovieName;
	public TextAsset cutsceneTextAsset;
	public Sprite[] cutsceneSprites;
	public Sprite[] cutsceneFrontHalfSprites;
	public GameWindowsController gameWindowsController;
	public GameController gameController;
	private SceneDiscriptionsData sceneDiscriptionsData;
	private GameWindow cutSceneWindow;
	/// <summary>
	/// Holds one played flag per scene. Each PlayCutscene method sets the flag before showing the
	/// scene, so a scene runs once until its flag is restored or reset.
	/// </summary>
	private PlayerState.CutSceneData cutSceneData=null;
	private Vector3 textStartPosition;
	public void Awake ()
	{
				if (cutSceneData == null) {
						cutSceneData = new PlayerState.CutSceneData ();
				}
				cutSceneWindow = gameObject.GetComponent<GameWindow> ();
				sceneDiscriptionsData = SceneDiscriptionsData.Deserialize (cutsceneTextAsset.text);
		}
		
	public void Start ()
	{
				// Captured once so that HideCutscene can put the text back where it started after
				// each tween has moved it up.
				textStartPosition = TextRectTransform.localPosition;
		}
		
	public IEnumerator PlayCutsceneMovie ()
	{
				// An empty name means there is no movie. The global flag stays true for the movie
				// and a 0.1 s wait after it, and is then cleared.
				if (cutsceneMovieName != string.Empty) {
						Global.instance.isFullScreenMoviePlayed = true;
						Debug.Log (Global.instance.isFullScreenMoviePlayed);
						yield return StartCoroutine (playVideo ());
						yield return new WaitForSeconds (0.1f);
						Global.instance.isFullScreenMoviePlayed = false;
						Debug.Log (Global.instance.isFullScreenMoviePlayed);
						Debug.Log ("VIDEO ENDED");
						
				}
				yield return null;
		}


	IEnumerator playVideo() {
		Handheld.PlayFullScreenMovie (cutsceneMovieName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
		yield return null;
	}

	/// <summary>
	/// Only the exact levels 0, 4, 8 and 12 trigger a scene. For example, level 5 or a second visit
	/// to level 4 does nothing. The scene indices 0 to 2 here, and 3 and 4 for monsters, index the
	/// sprite and description arrays.
	/// </summary>
	public void PlayCutsceneByLevel (int levelToLoad) {
		if (levelToLoad == 0 && !cutSceneData.IntroScenePlayed) {
			
			StartCoroutine (PlayCutsceneMovie ());
			cutSceneData.IntroScenePlayed = true;
			
		} else if (levelToLoad == 4 && !cutSceneData.Scene1Played) {
			cutSceneData.Scene1Played = true;
			SetCutsceneElements(0);
			ShowWindowAndStartText();
			
			
		} else if (levelToLoad == 8 && !cutSceneData.Scene2Played) {
			cutSceneData.Scene2Played = true;
			SetCutsceneElements(1);
			ShowWindowAndStartText();
			
		} else if (levelToLoad == 12 && !cutSceneData.Scene3Played) {
			cutSceneData.Scene3Played = true;
			SetCutsceneElements(2);
			ShowWindowAndStartText();
		}
		
	}

	/// <summary>
	/// All three lookups share one index, so the sprites, front-half sprites and descriptions must
	/// be stored in the same scene order.
	/// </summary>
	private void SetCutsceneElements (int indexValue) {
		cutsceneImage.sprite = cutsceneSprites [indexValue];
		cutsceneImageFrontHalf.sprite = cutsceneFrontHalfSprites [indexValue];
		TextRectTransform.GetComponent<Text> ().text = sceneDiscriptionsData.Description [indexValue];

	}
	/// <summary>
	/// OnCompleteMethodName is handed to iTween as the oncomplete message sent to this GameObject,
	/// so it must name a method of this class. Without fade-in the window shows itself directly;
	/// with fade-in the windows controller shows it.
	/// </summary>
	private void ShowWindowAndStartText(bool showFadeIn = false, string OnCompleteMethodName = "HideCutscene") {
		StartCoroutine(StartMovingText(OnCompleteMethodName));
		if (!showFadeIn)
		{
			cutSceneWindow.ShowWindow();
		} else {
			gameWindowsController.ShowWindow(cutSceneWindow);
		}
	}
	private IEnumerator StartMovingText (string OnCompleteMethodName) {
		yield return new WaitForSeconds (cutsceneStartDelay);
		// The distance is the text's height plus its parent's height, both multiplied by the
		// parent's x scale. Example: text 400, parent 300 and scale 0.5 give 350 units, which at
		// textSpeed 70 is a 5 s linear scroll.
		float moveByValue = TextRectTransform.rect.height * transform.parent.localScale.x + TextRectTransform.parent.gameObject.GetComponent<RectTransform>().rect.height * transform.parent.localScale.x;
		float timeToMove = moveByValue / textSpeed;
		iTween.MoveBy (TextRectTransform.gameObject, iTween.Hash ("y", moveByValue, "time", timeToMove, "easetype", iTween.EaseType.linear, "oncomplete", OnCompleteMethodName, "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Reached by name through iTween's oncomplete. It resets the text position so the next scene
	/// scrolls from the same start.
	/// </summary>
	private void HideCutscene () {
		Debug.Log ("Complete");
		gameWindowsController.HideWindow(cutSceneWindow);
		TextRectTransform.localPosition = textStartPosition;
	}
	/// <summary>
	/// Reached by name as the oncomplete of the last monster scene. It logs completion analytics
	/// and sets the credits flag before returning to the main menu.
	/// </summary>
	private void MoveToMainMenuCredits()
	{
		Debug.Log ("Complete"); 					
		Analytics.CustomEvent("LevelReached", new Dictionary <string, object>{ { "GameComplete", true } });
		Analytics.CustomEvent("Game", new Dictionary <string, object>{ { "GameComplete", true } });
		Global.instance.isShowingCredits = true;
		gameController.BackToMainMenu ();
	}
	
	/// <summary>
	/// Skips a running scroll by setting each tween's time to zero and forcing an Update on it.
	/// </summary>
	public void StopCutscene () {
		iTween[] iTweens = TextRectTransform.gameObject.GetComponents<iTween>();
		foreach (var iTwee in iTweens)
		{
			iTwee.time = 0.0f;
			iTwee.SendMessage("Update");
		}
	}

	/// <summary>
	/// Copies all six flags onto the given state, creating either data object if it is missing, and
	/// returns that same PlayerState.
	/// </summary>
	public PlayerState GetCutsceneStates (PlayerState playerState) {

		if (playerState.cutSceneData == null) {
			playerState.cutSceneData = new PlayerState.CutSceneData();
		}
		
		if (cutSceneData == null) {
			cutSceneData = new PlayerState.CutSceneData();
		}
		
		playerState.cutSceneData.IntroScenePlayed = cutSceneData.IntroScenePlayed;
		playerState.cutSceneData.Scene1Played = cutSceneData.Scene1Played;
		playerState.cutSceneData.Scene2Played = cutSceneData.Scene2Played;
		playerState.cutSceneData.Scene3Played = cutSceneData.Scene3Played;
		playerState.cutSceneData.Scene4Played = cutSceneData.Scene4Played;
		playerState.cutSceneData.Scene5Played = cutSceneData.Scene5Played;
		return playerState;
	}
	
	
	
	public void RestoreCutsceneStates (PlayerState playerState) {
			// A save without cutscene data leaves the current flags as they are.
			if (playerState.cutSceneData == null) {
				return;
			}
			cutSceneData.IntroScenePlayed = playerState.cutSceneData.IntroScenePlayed;
			cutSceneData.Scene1Played = playerState.cutSceneData.Scene1Played;
			cutSceneData.Scene2Played = playerState.cutSceneData.Scene2Played;
			cutSceneData.Scene3Played = playerState.cutSceneData.Scene3Played;
			cutSceneData.Scene4Played = playerState.cutSceneData.Scene4Played;
			cutSceneData.Scene5Played = playerState.cutSceneData.Scene5Played;
	}


	/// <summary>
	/// Both monster scenes use the fade-in path. Only the second one ends by going to the credits
	/// instead of hiding the window.
	/// </summary>
	public void PlayCutsceneByMonsterName (string monsterName) {
		if (monsterName == "Battle Mage" && !cutSceneData.Scene4Played) {
			cutSceneData.Scene4Played = true;
			SetCutsceneElements(3);
			ShowWindowAndStartText(true);
			
		} else if (monsterName == "Vampires Lady" && !cutSceneData.Scene5Played) {
			cutSceneData.Scene5Played = true;
			SetCutsceneElements(4);
			ShowWindowAndStartText(true, "MoveToMainMenuCredits");
		}
		
	}

	/// <summary>
	/// Only the last scene's flag is cleared, so that scene can play again while the others stay
	/// marked as played.
	/// </summary>
	public void ResetCutsceneData () {
        cutSceneData.Scene5Played = false;
    }

  }
