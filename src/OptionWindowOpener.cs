/*
 * Opens the option window through the scene's GameWindowsController when this object's collider is
 * clicked.
 */
using UnityEngine;

public class OptionWindowOpener : MonoBehaviour
{
    private GameWindowsController gameWindowsController;

    private void Start()
    {
        gameWindowsController = FindObjectOfType<GameWindowsController>();
    }

    private void OnMouseUpAsButton()
    {
        gameWindowsController.ShowOptionWindow();
    }
}
