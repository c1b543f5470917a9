/*
 * Each Play press lowers the stored NextAd counter by one, starting from 5 when unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleButtonsController : MonoBehaviour
{
    public Button PlayButton;

    public void onPlayButtonPressed()
    {
        PlayerPrefs.SetInt("NextAd", PlayerPrefs.GetInt("NextAd", 5) - 1);
    }

    void Update()
    {

    }
}
