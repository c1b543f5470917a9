/*
 * Button handler that asks the game controller to go to a set level and closes the teleport window
 * when the request is refused.
 */
using UnityEngine;

public class TeleportButton : MonoBehaviour
{
    public GameWindowsController gameWindowsController;
    public GameController gameController;
    public int levelToTeleport;

    public void TeleportToLevel()
    {
        var canTeleport = gameController.GoToLevel(levelToTeleport);

        if (!canTeleport)
        {
            gameWindowsController.HideWindow(gameWindowsController.teleportWindow);
        }
    }
}
