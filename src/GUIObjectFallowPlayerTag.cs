/*
 * Keeps a UI element on the player's world position every frame, but only while its parent window
 * is shown. The parent must carry a GameWindow component, which Start looks up once.
 */
using UnityEngine;

public class GUIObjectFallowPlayerTag : MonoBehaviour
{
    private GameObject playerGameObject;

    private RectTransform rectTransform;

    private GameWindow gameWindow;

    private void Start()
    {
        gameWindow = transform.parent.GetComponent<GameWindow>();
        rectTransform = GetComponent<RectTransform>();
        playerGameObject = GameObject.FindGameObjectWithTag("Player");
    }

    private void Update()
    {
        if (gameWindow.isShowed && playerGameObject != null)
        {
            rectTransform.position = playerGameObject.transform.position;
        }
    }
}
