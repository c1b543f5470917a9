/*
 * Picks a door's closed and open sprites by level range and hides the closed sprite whenever the
 * door is open, either at start or through Open. The map reopens restored doors by calling Open
 * silently, so reloading a save plays no sound.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public AudioClip openSound;
    public Key.Type key;
    public Sprite[] doorSprites;
    public Sprite[] doorOpenSprites;
    public bool isOpen;

    public bool IsOpen { get { return isOpen; } }

    public void Start()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = doorSprites[GetDoorSpriteIndex()];
        // The first child gets its sprite from the second array, using the same level-range index
        // as the door itself.
        gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = doorOpenSprites[GetDoorSpriteIndex()];

        if(IsOpen)
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public void Open(bool silently = false)
    {
        isOpen = true;
        GetComponent<SpriteRenderer>().sprite = null;

        if(!silently && Global.instance.SoundOn)
        {
            AudioSource.PlayClipAtPoint(openSound, Vector3.zero);
        }
    }

    private int GetDoorSpriteIndex()
    {
        // Levels 0-3 give index 0, 4-7 give 1, 8-11 give 2, 12-14 give 3 and 15 gives 4; any other
        // value, such as -1 or 20, falls back to 0.
        if (GameController.levelToLoad >= 0 && GameController.levelToLoad < 4)
            return 0;
        else if (GameController.levelToLoad >= 4 && GameController.levelToLoad < 8)
            return 1;
        else if (GameController.levelToLoad >= 8 && GameController.levelToLoad < 12)
            return 2;
        else if (GameController.levelToLoad >= 12 && GameController.levelToLoad < 15)
            return 3;
        else if (GameController.levelToLoad == 15)
            return 4;
        else
            return 0;
    }
}
