/*
 * Picks the stair sprite for the current level once at Start, reading the static
 * GameController.levelToLoad.
 */
using UnityEngine;

public class Stairs : MonoBehaviour {

	public Sprite[] stairSprites;

	public void Start(){
		gameObject.GetComponent<SpriteRenderer>().sprite = stairSprites[GetStairSpriteIndex()];
	}

	private int GetStairSpriteIndex()
	{
		// Levels 0-3 use sprite 0, 4-7 sprite 1, 8-11 sprite 2, 12-14 sprite 3 and 15 sprite 4.
		// Any other value falls back to 0, so stairSprites needs at least five entries.
		if (GameController.levelToLoad >= 0 && GameController.levelToLoad < 4) {
			return 0;
		} else if (GameController.levelToLoad >= 4 && GameController.levelToLoad < 8) {
			return 1;
		} else if (GameController.levelToLoad >= 8 && GameController.levelToLoad < 12) {
			return 2;
		} else if (GameController.levelToLoad >= 12 && GameController.levelToLoad < 15) {
			return 3;
		} else if (GameController.levelToLoad == 15) {
			return 4;
		}

		return 0;
	}
}
