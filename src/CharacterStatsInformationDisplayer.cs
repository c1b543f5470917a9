/*
 * Copies the player's stats and key counts into UI text labels. Each stat has an array of labels,
 * so one value can appear in several places, and every label in an array gets the same string.
 * Start finds the player and fills the labels. Scripts that change the player's stats call
 * UpdateTexts afterwards, and it must not run before Start has found the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterStatsInformationDisplayer : MonoBehaviour
{
    private Player player;

    public Text[] HealthTexts;
    public Text[] DefenceTexts;
    public Text[] AttackTexts;
    public Text[] GoldTexts;
    public Text[] ExperienceTexts;
    public Text[] GreenKeysTexts;
    public Text[] BlueKeysTexts;
    public Text[] SilverKeysTexts;

    private void Start()
	{
        // Needs an object tagged Player that carries a Player component; without one, GetComponent
        // is called on null and Start throws.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		UpdateTexts();
    }

	/// <summary>
	/// Refreshes the label groups one after another; an empty array just leaves that stat
	/// undisplayed.
	/// </summary>
	public void UpdateTexts()
	{
	    UpdateHealthTexts();
	    UpdateDefenceTexts();
	    UpdateAttackTexts();
	    UpdateGoldTexts();
	    UpdateExperienceTexts();
	    UpdateGreenKeysTexts();
	    UpdateBlueKeysTexts();
	    UpdateSilverKeysTexts();
	}

    private void UpdateHealthTexts()
    {
        foreach (var text in HealthTexts)
	    {
	        text.text = player.health.ToString();
	    }
    }

    private void UpdateDefenceTexts()
    {
        foreach (var text in DefenceTexts)
        {
            text.text = player.defense.ToString();
        }
    }

    private void UpdateAttackTexts()
    {
        foreach (var text in AttackTexts)
        {
            text.text = player.attack.ToString();
        }
    }

    private void UpdateGoldTexts()
    {
        foreach (var text in GoldTexts)
        {
            text.text = player.gold.ToString();
        }
    }

    private void UpdateExperienceTexts()
    {
        foreach (var text in ExperienceTexts)
        {
            text.text = player.experience.ToString();
        }
    }

    private void UpdateGreenKeysTexts()
    {
        foreach (var text in GreenKeysTexts)
        {
            text.text = player.GreenKeys.ToString();
        }
    }

    private void UpdateBlueKeysTexts()
    {
        foreach (var text in BlueKeysTexts)
        {
            text.text = player.BlueKeys.ToString();
        }
    }

    private void UpdateSilverKeysTexts()
    {
        foreach (var text in SilverKeysTexts)
        {
            text.text = player.SilverKeys.ToString();
        }
    }
}
