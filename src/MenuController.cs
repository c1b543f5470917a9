/*
 * Runs the main menu: it tracks the visible MenuWindow, switches windows with a fade or instantly,
 * starts a new game in a fresh save slot, opens rate, like and YouTube pages and shows purchase
 * buttons. Start sets actualWindow, which Update's back-button handling reads. When Global flags a
 * completed game, Start jumps straight to the credits and clears that flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{

    public InputField nickImpuField;
    public LoadGameController loadGameController;
    public MenuWindow startingWindow;
    public MenuWindow menuWindow;

    public GameObject buySMSButton;
    public GameObject buyFullVersionButton;

    public MenuWindow creditsWindow;

    MenuWindow actualWindow;


    public void Start()
    {
        TouchScreenKeyboard.hideInput = false;

        actualWindow = startingWindow;

        if (Global.instance.isShowingCredits)
        {

            Debug.Log("Game complete show Credits");
            actualWindow = creditsWindow;
            startingWindow.InstanstHideWindow();
            creditsWindow.InstantShowWindow();
            Global.instance.isShowingCredits = false;
        }

        UpdatePurchaseButtons();

    }

    bool HaveFullVersion()
    {
        // A missing key reads as 0, so this is true only after the exact stored constant has been
        // written.
        return PlayerPrefs.GetFloat("FullVersion") == ((float)0.5241);
    }

    public void ChangeWindow(MenuWindow newWindow)
    {
        StartCoroutine(ChangeToWindow(newWindow));
    }

    public void InstantChangeWindow(MenuWindow newWindow)
    {

        actualWindow.InstanstHideWindow();
        actualWindow = newWindow;

        newWindow.InstantShowWindow();

    }

    /// <summary>
    /// Waits one frame at a time until the old window's alpha reaches 0, then fades in the new one;
    /// actualWindow changes only after the fade-out.
    /// </summary>
    IEnumerator ChangeToWindow(MenuWindow newWindow)
    {

        actualWindow.HideWindow();

        while (!actualWindow.IsHided())
        {

            yield return null;

        }

        newWindow.ShowWindow();
        actualWindow = newWindow;



        yield return null;
    }

    public void StartBtn_Click()
    {

        // The slot list is saved before the scene change so the new slot shows on the load screen;
        // level 0 and spawn point "in" start a fresh game.
        var SaveFile = loadGameController.AddNewLoadSlot(nickImpuField.text);
        loadGameController.SaveSlots();
        GameController.saveSlot = SaveFile.SlotName; ;
        GameController.userNick = SaveFile.Name; ;
        GameController.levelToLoad = 0;
        GameController.spawnPoint = "in";

        Global.instance.fader.FadeToScene("Gameplay");
    }

    public void OpenRate()
    {

        // Reported only on the first request, before SomethingFor sets the rated flag.
        if (!SomethingFor.IsRated())
        {
            AppMetrica.Instance.ReportEvent("rate");
        }

        SomethingFor.OpenRate(Games.dark_tower);

    }
    public void OpenLike()
    {

        if (!SomethingFor.IsLiked())
        {
            AppMetrica.Instance.ReportEvent("like");
        }
        SomethingFor.OpenLike(Games.dark_tower);

    }


    public void OpenYoutube()
    {

        AppsData.GoToYoutubeSite();

    }

    public void PurchaseFullVersion()
    {

        PurchaseStoreController.BuyProductID(PurchaseStoreController.inAppFullVersionID);

    }

    public void UpdatePurchaseButtons()
    {

        if (HaveFullVersion())
        {

            buySMSButton.SetActive(false);
            buyFullVersionButton.SetActive(false);

        }
        // The SMS button stays visible only on Polish systems without the full version.
        if (Application.systemLanguage != SystemLanguage.Polish) {

            buySMSButton.SetActive(false);

        }




    }



    public void PlayButtonSound()
    {
        if (Global.instance.SoundOn)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    private void Update()
    {

        if (Input.GetButtonDown("Menu"))
        {


            // From these sub-windows the Menu button returns to the main menu; from any other
            // window it quits.
            if (actualWindow.gameObject.name == "EnterYourName" ||
                actualWindow.gameObject.name == "LoadStory" ||
                actualWindow.gameObject.name == "EnterYourName" ||
                actualWindow.gameObject.name == "Leaderboard" ||
                actualWindow.gameObject.name == "Credits"
               )
            {


                StartCoroutine(ChangeToWindow(menuWindow));


            }
            else
            {

                Application.Quit();

            }



        }


    }




}
