/*
 * Button handlers that spend the player's experience on health, armor or attack and then refresh
 * the stat labels; the labels are refreshed even when the player cannot afford the purchase.
 */
using UnityEngine;

public class CharacterWindowController : MonoBehaviour
{
    public GameController gameController;
    public CharacterStatsInformationDisplayer characterStatsInformationDisplayer;

    public void BuyHealth()
    {
        gameController.player.BuyHealthForExperience();
        characterStatsInformationDisplayer.UpdateTexts();
    }

    public void BuyArmor()
    {
        gameController.player.BuyArmorForExperience();
        characterStatsInformationDisplayer.UpdateTexts();
    }

    public void BuyAttack()
    {
        gameController.player.BuyAttackForExperience();
        characterStatsInformationDisplayer.UpdateTexts();
    }
}
