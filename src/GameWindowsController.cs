/*
 * Switches the game's full-screen windows behind a black fade and keeps a stack of earlier windows
 * so the player can step back. ShowWindow, HideWindow and the two return methods set activeWindow
 * and oldWindow, then start FadeImageInOut. FadeImageInOut darkens the screen, hides oldWindow,
 * runs the given show or hide action and fades back in. Update maps the Menu button onto these
 * calls by the active window's GameObject name. The option window opens and closes directly, with
 * no fade and no stack entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GameWindowsController : MonoBehaviour
{

    public float fadeTimeInSeconds;
    public Image fadeImage;

    public GameWindow teleportWindow;
    public GameWindow characterWindow;
    public GameWindow bestiaryWindow;
    public GameWindow alchemyWindow;
    public GameWindow mapWindow;
    public GameWindow optionWindow;
    public GameWindow shopWindow;
    public GameWindow smsWindow;


    /// <summary>
    /// The window the controller treats as open; null means none is open, and then Menu opens the
    /// option window.
    /// </summary>
    private GameWindow activeWindow = null;
    /// <summary>
    /// Window that FadeImageInOut hides once the screen is fully dark; each entry point sets it
    /// just before starting the fade.
    /// </summary>
    private GameWindow oldWindow;
    private CharacterStatsInformationDisplayer characterStatsInformationDisplayer;
    /// <summary>
    /// True while a fade coroutine runs; it blocks new fades and Menu input.
    /// </summary>
    private bool isFading;
    /// <summary>
    /// Windows to go back to, most recent on top; for example, showing characterWindow from the
    /// option window leaves the option window here.
    /// </summary>
    private Stack<GameWindow> gameWindowsOpenedList;

    private void Awake()
    {
        characterStatsInformationDisplayer = GetComponent<CharacterStatsInformationDisplayer>();
        if (gameWindowsOpenedList == null)
        {
            gameWindowsOpenedList = new Stack<GameWindow>();
        }
    }

    public void ShowOptionWindow()
    {
        optionWindow.ShowWindow();
        activeWindow = optionWindow;
    }

    public void HideOptionWindow()
    {
        optionWindow.HideWindow();
        activeWindow = null;
    }

    /// <summary>
    /// The window being replaced is pushed. From the option window with an empty stack, showing the
    /// map leaves the stack as [option] and the map active.
    /// </summary>
    public void ShowWindow(GameWindow gameWindow)
    {
        // Fetched again here in case this runs before Awake has cached it.
        if (characterStatsInformationDisplayer == null)
        {
            characterStatsInformationDisplayer = GetComponent<CharacterStatsInformationDisplayer>();
        }
        characterStatsInformationDisplayer.UpdateTexts();
        oldWindow = activeWindow;
        activeWindow = gameWindow;

        if (oldWindow != null)
        {
            this.gameWindowsOpenedList.Push(oldWindow);
        }
        
        StartCoroutine(FadeImageInOut(() => gameWindow.ShowWindow()));
    }

    /// <summary>
    /// Clears the active window but leaves the stack alone, so later returns still see the earlier
    /// windows.
    /// </summary>
    public void HideWindow(GameWindow gameWindow)
    {
        oldWindow = this.activeWindow;
        activeWindow = null;
        StartCoroutine(FadeImageInOut(() => gameWindow.HideWindow()));
    }

    public void ReturnToOldWindow()
    {
        // With an empty stack there is nothing to step back to, so the active window is just
        // closed.
        if (gameWindowsOpenedList.Count > 0)
        {
            oldWindow = this.activeWindow;
            activeWindow = gameWindowsOpenedList.Pop();
            StartCoroutine(FadeImageInOut(() => activeWindow.ShowWindow()));
        }
        else if (activeWindow != null)
        {
            HideWindow(activeWindow);
        }
    }
    public void ReturnToOptionWindow()
    {
        oldWindow = this.activeWindow;
        // Discards every stacked window above the option window. For example, with stack [option,
        // map] and shop active, this pops map, then option, and stops.
        while (activeWindow != optionWindow)
        {
            activeWindow = gameWindowsOpenedList.Pop();
        }
        StartCoroutine(FadeImageInOut(() => activeWindow.ShowWindow()));
    }

    IEnumerator FadeImageInOut(Action windowAction)
    {
        // A call made while another fade is running ends here, and its window action never runs.
        if (isFading == false)
        { 
            isFading = true;
            yield return FadeIn();

            // Hiding happens at full darkness so the swap is never visible.
            if (oldWindow != null)
            {
                oldWindow.HideWindow();
            }

            windowAction();    

            yield return FadeOut();
            isFading = false;
        }
        
    }

    IEnumerator FadeIn()
    {
        // The fade image catches clicks, so buttons under it can't be pressed mid-fade.
        fadeImage.raycastTarget = true;
        while (fadeImage.color.a < 1)
        {
            // Alpha grows by deltaTime / fadeTimeInSeconds each frame. With 0.5 seconds at 60
            // frames per second that is about 0.033 a frame, so roughly 30 frames to opaque; RGB
            // is forced to black.
            fadeImage.color = new Color(0, 0, 0, fadeImage.color.a + Time.deltaTime / fadeTimeInSeconds);
            yield return null;
        }
    }

    IEnumerator FadeOut()
    {
        while (fadeImage.color.a > 0)
        {
            fadeImage.color = new Color(0, 0, 0, fadeImage.color.a - Time.deltaTime / fadeTimeInSeconds);
            yield return null;
        }
        // Input is released only after the image has fully faded.
        fadeImage.raycastTarget = false;
    }

    public bool IsWindowActive(GameWindow gameWindow)
    {
        return activeWindow == gameWindow;
    }

    /// <summary>
    /// Sends a Unity Analytics custom event "ButtonPressed" with the given name under the key
    /// "ButtonName".
    /// </summary>
    public void SendToAnalyticsButtonPressed(string buttonName)
    {
        string customEventName = "ButtonPressed";
        Dictionary<string, object> sendParams = new Dictionary<string, object>();
        sendParams.Add("ButtonName", buttonName);
        Analytics.CustomEvent(customEventName, sendParams);
    }

    private void Update()
    {
        if (Input.GetButtonDown("Menu") && !isFading)
        {
            if(activeWindow != null)
            {
                // Routing depends on the GameObject names matching these strings exactly; while a
                // window with any other name is active, Menu does nothing.
                if(activeWindow.gameObject.name == "CharacterWindow" || activeWindow.gameObject.name == "BestiaryWindow" || activeWindow.gameObject.name == "AlchemyWindow" || activeWindow.gameObject.name == "MapWindow" || activeWindow.gameObject.name == "TeleportWindow")
                {
                    ReturnToOptionWindow();
                }
                else if(activeWindow.gameObject.name == "ShopWindow")
                {
                    ReturnToOldWindow();
                }
                else if(activeWindow.gameObject.name == "OptionWindow")
                {
                    HideOptionWindow();
                }
            }
            else
            {
                ShowOptionWindow();
            }
        }
    }
}
