/*
 * A game window whose teleport buttons are refreshed every time it is shown, so only buttons up to
 * the highest level the player has reached stay visible.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
 
public class TeleportController : GameWindow
{ 
	public List<TeleportButton> teleportButtons;

	private GameController gameController;

	public void Start ()
	{
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	public override void ShowWindow ()
	{
		base.ShowWindow ();

		UpdateTeleportButtons();
	}

	private void UpdateTeleportButtons()
	{
		foreach (TeleportButton button in teleportButtons)
		{
			button.gameObject.SetActive(true);
			
			// Each button is first enabled, then hidden if its level is above the reached level;
			// with level 5 reached, buttons for levels 0 to 5 stay visible.
			if (button.levelToTeleport > gameController.player.mapLevelReached)
				button.gameObject.SetActive(false);
		}
	}

	public override void HideWindow ()
	{
		base.HideWindow ();
	}
}
