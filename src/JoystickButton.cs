/*
 * An on-screen direction button that moves the player while its key is held or when it is pressed
 * with the mouse or touch. While the pointer drags, it marks the press as held together with its
 * direction.
 */
using UnityEngine;

public class JoystickButton : MonoBehaviour
{
    public Sprite normalSprite;
    public Sprite pressedSprite;
    public Player.Direction direction;
    public KeyCode key;

    private Player player;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (Input.GetKey(key))
        {
            player.Move(direction);
        }
    }

    void OnMouseDown()
    {
        spriteRenderer.sprite = pressedSprite;
        player.Move(direction);
    }

    void OnMouseDrag()
    {
        // OnMouseDrag runs every frame while the button is held, so the held flag and direction
        // are refreshed and the player is moved each frame until OnMouseUp clears the flag.
        player.isStillPressed = true;
        player.pressDirection = direction;
        player.Move(direction);
    }

    void OnMouseUp()
    {
        spriteRenderer.sprite = normalSprite;
        player.isStillPressed = false;
    }
}
