/*
 * Hides its own GameObject as soon as it wakes, and again whenever Escape is pressed while it is
 * active.
 */
using UnityEngine;

public class OptionWindowController : MonoBehaviour
{
    public void Awake()
    {
        CloseWindow();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseWindow();
        }
    }

    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }
}
