/*
 * Turns a UI button into a random promotion for another game. Awake caches the Image and calls
 * ShowAd, which destroys the button when no other game is available. Otherwise ShowAd keeps
 * drawing random indexes until an icon sprite loads for a game other than the current one, then
 * wires the click to that game's store page.
 */
using UnityEngine;
using UnityEngine.UI;

using Marketing;

[RequireComponent(typeof(Image), typeof(Button))]
public class CrossPromotionButton : MonoBehaviour
{

    public Games actualGame;

    Image buttonImage;
    int whichGame;

    void Awake()
    {
        buttonImage = transform.GetComponent<Image>();
        ShowAd();
    }

    public void ShowAd()
    {
        if (!AppsData.IsAnyAppAvailable(actualGame))
        {
            Destroy(this.gameObject);
            return;
        }
        do
        {
            whichGame = Random.Range(0, AppsData.gamesInfo.Length);
            buttonImage.sprite = Resources.Load<Sprite>(GetIconPromotionPath(  ));
            Debug.Log(AppsData.gamesInfo[whichGame].name);
        } while (buttonImage.sprite == null || whichGame == (int)actualGame);

        transform.GetComponent<Button>().onClick.AddListener(OnAdButtonPressed);
    }

    string GetIconPromotionPath()
    {

        return "Icons/" + (AppsData.IsAppAvailable(whichGame) ? AppsData.gamesInfo[whichGame].name : "") + "Icon";

    }

    public void OnAdButtonPressed()
    {

        AppsData.goToShop(whichGame);
    }
}
