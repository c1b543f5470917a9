/*
 * Tracks which of five tutorial windows the player has already seen, as in-memory flags that a
 * save system can copy into and out of a PlayerState. Start hides the alchemy, attribute and item
 * windows whose flags are set. The movement window shows only once, while the hero options window
 * shows on every call. Restored flags hide windows only if CheckTutorialWindows runs after
 * RestoreTutorialStates.
 */
using System.Resources;

using UnityEngine;
using UnityEngine.UI;

public class TutorialsController : MonoBehaviour
{
	public GameWindow movementTutorialWindow;
	public GameWindow heroOptionsWindow;
	public GameObject GoToAlchemyTutorialWindow;
	public GameObject BuyAttributesWindow;
	public GameObject BuyItemInShopWindow;
	

	/// <summary>
	/// All flags start false, so a fresh controller treats every tutorial as unseen until they are
	/// restored or set.
	/// </summary>
	bool MovementTutorialOpened = false;
	bool HeroOptionsTutorialOpened = false;
	bool GoToAlchemyTutorialOpened = false;
	bool BuyAttributeTutorialOpened = false;
	bool BuyItemTutorialOpened = false;

	public void Start ()
	{
		CheckTutorialWindows();
	}


	/// <summary>
	/// This only hides windows and never shows them. A window whose flag is still false keeps
	/// whatever active state the scene gave it.
	/// </summary>
	public void CheckTutorialWindows()
	{
		if (WasGoToAlchemyTutorialOpened()) {
			GoToAlchemyTutorialWindow.SetActive(false);
		}

		if (WasBuyAttributeTutorialOpened()) {
			BuyAttributesWindow.SetActive(false);
		}

		if (WasBuyItemTutorialOpened()) {
			BuyItemInShopWindow.SetActive(false);
		}
	}


	private bool WasBuyItemTutorialOpened (){
		return BuyItemTutorialOpened;
	}
	
	private bool WasBuyAttributeTutorialOpened (){
		return BuyAttributeTutorialOpened;
	}

	private bool WasGoToAlchemyTutorialOpened()
	{
		return GoToAlchemyTutorialOpened;
	}


	private bool WasMovementTutorialOpened()
	{
		return MovementTutorialOpened;
	}

	public bool WasHeroOptionsWindowOpened()
	{
		return HeroOptionsTutorialOpened;
	}


	public void OpenMovementTutorialWindow()
	{
		if (!WasMovementTutorialOpened()) {
			movementTutorialWindow.ShowWindow();
			// The flag is set after the window is shown, so later calls do nothing.
			SetMovementTutorialWindowAsOpened();
		}
	}

	public void OpenHeroOptionWinodow()
	{
		// HeroOptionsTutorialOpened is not checked here, so callers can use
		// WasHeroOptionsWindowOpened to decide whether to call this.
		heroOptionsWindow.ShowWindow();
	}

	private void SetMovementTutorialWindowAsOpened ()
	{
		MovementTutorialOpened = true;
	}

	public void SetHeroOptionWindowAsOpened()
	{
		HeroOptionsTutorialOpened = true;
	}

	public void SetGoToAlchemyTutorialWindowAsOpened ()
	{
		GoToAlchemyTutorialOpened = true;
	}


	public void SetBuyItemTutorialWindowAsOpened ()
	{
		BuyItemTutorialOpened = true;
	}

	public void SetBuyAttributeTutorialWindowAsOpened ()
	{
		BuyAttributeTutorialOpened = true;
	}


	/**
	 * Save tutorial states
	 */
	public PlayerState GetTutorialStates (PlayerState playerState){
		// Copies all five flags into the given state and returns it, so a save step can fill the
		// rest of the state separately.
		playerState.BuyAttributeTutorialOpened = BuyAttributeTutorialOpened;
		playerState.BuyItemTutorialOpened = BuyItemTutorialOpened;
		playerState.GoToAlchemyTutorialOpened = GoToAlchemyTutorialOpened;
		playerState.HeroOptionsTutorialOpened = HeroOptionsTutorialOpened;
		playerState.MovementTutorialOpened = MovementTutorialOpened;
		return playerState;
	}
	
	/**
	 * Restore tutorial states
	 */
	public void RestoreTutorialStates (PlayerState playerState){
		// Windows are not re-hidden here; call CheckTutorialWindows afterwards to apply the
		// restored flags.
		BuyAttributeTutorialOpened = playerState.BuyAttributeTutorialOpened;
		BuyItemTutorialOpened = playerState.BuyItemTutorialOpened;
		GoToAlchemyTutorialOpened = playerState.GoToAlchemyTutorialOpened;
		HeroOptionsTutorialOpened = playerState.HeroOptionsTutorialOpened;
		MovementTutorialOpened = playerState.MovementTutorialOpened;
    }
}
