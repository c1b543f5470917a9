/*
 * Shows like and rate prompts and hides each one once its SomethingFor flag is set; pressing
 * either opens the page, hides its button and shows a thank-you text once both are done.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleAdsRemover : MonoBehaviour
{
    public Games actualGame;
    public Text textField;
    public GameObject rateButton;
    public GameObject likeButton;

    void Awake()
    {
        if (SomethingFor.IsLiked() && SomethingFor.IsRated())
        {
            // Destroy takes effect at the end of the frame, so the two checks below still run.
            Destroy(this.gameObject);
        }

        if (SomethingFor.IsLiked())
        {
            likeButton.SetActive(false);
        }

        if (SomethingFor.IsRated())
        {
            rateButton.SetActive(false);
        }
    }

    public void LikeGame()
    {
        SomethingFor.OpenLike(actualGame);
        likeButton.SetActive(false);
        CheckRateAndLike();
    }

    void CheckRateAndLike()
    {
        if (SomethingFor.IsLiked() && SomethingFor.IsRated())
        {
            textField.text = "Thank you for Rate and Like.\r\nHave fun in game.";
        }
    }

    public void RateGame()
    {
        SomethingFor.OpenRate(actualGame);
        rateButton.SetActive(false);
        CheckRateAndLike();
    }
}
