/*
 * Counts play time and, once it reaches RemindTimeInSeconds, asks the player to rate the game, and
 * later to like it, each for a 250 reward. Start turns counting off if both are already done.
 * ShowWindow chooses the rate prompt first and the like prompt only after rating, rewiring the
 * buttons for each. Confirming opens the matching page through SomethingFor, pays the reward,
 * hides the window and resets the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemindWindow : GameWindow
{
    /// <summary>
    /// Static, so the elapsed time is shared by all instances and survives this object being
    /// recreated.
    /// </summary>
    public static float TimeToNextRemind;
    public float RemindTimeInSeconds;
    public Button confirmButton;
    public Button cancelButton;
    public Text confirmButtonText;
    public Text cancelButtonText;
    public Text titleText;
    public Text remindText;
    public GameController gameController;

    bool isCounting = true;
    /// <summary>
    /// Used for both the gold and the experience reward; the prompt texts also say 250, so change
    /// them together.
    /// </summary>
    private int goldBonusValue = 250;

    private void Start()
    {
        isCounting = !(IsRatedAndLiked());
    }

    public bool IsRatedAndLiked()
    {
        return SomethingFor.IsRated() && SomethingFor.IsLiked();
    }

    private void Update()
    {
        if (isCounting)
        {
            TimeToNextRemind += Time.deltaTime; 
            // isShowed keeps the window from being shown again every frame once the time is
            // reached.
            if (TimeToNextRemind >= RemindTimeInSeconds && !isShowed)
            {
                ShowWindow();
            }
        }
    }

    private void ShowWindow()
    {
        if (!SomethingFor.IsRated())
        {
            SetRemindToRate();
            base.ShowWindow();
        }
        else if (!SomethingFor.IsLiked() && SomethingFor.IsRated())
        {
            SetRemindToLike();
            base.ShowWindow();
        }
    }

    private void SetRemindToRate()
    {
        titleText.text = "Free gold";
        remindText.text = "If you RATE our game with FIVE STARS you will instantly receive 250 Gold. Do you want to boost your hero now?";
        confirmButtonText.text = "Confirm";
        // Listeners are cleared first, so showing the prompt again doesn't add a second handler.
        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(RateClicked);
        cancelButtonText.text = "Cancel";
        cancelButton.onClick.RemoveAllListeners();
        cancelButton.onClick.AddListener(CancelClicked);
    }

    private void RateClicked()
    {
        SomethingFor.OpenRate(Games.dark_tower);
        AddGoldToPlayer();
        AppMetrica.Instance.ReportEvent("rate");
        HideRemind();
    }

    private void CancelClicked()
    {
        HideRemind();
    }

    private void AddGoldToPlayer()
    {
        gameController.player.gold += goldBonusValue;
        gameController.ShowPopups(Items.Gold, goldBonusValue);
    }


    private void AddExpToPlayer()
    {
        gameController.player.experience += goldBonusValue;
        gameController.ShowPopups(Items.Experience, goldBonusValue);
    }

    private void SetRemindToLike()
    {
        titleText.text = "Free experience";
        remindText.text = "If you LIKE our game you will instantly receive 250 Experience. Do you want to boost your hero now?";
        confirmButtonText.text = "Like";
        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(LikeClicked);
    }

    private void LikeClicked()
    {
        SomethingFor.OpenLike(Games.dark_tower);
        AddExpToPlayer();
        HideRemind();
    }

    public void HideRemind()
    {
        // Restarting from zero means the next reminder comes a full RemindTimeInSeconds later.
        TimeToNextRemind = 0;
        HideWindow();
    }
}
