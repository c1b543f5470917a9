/*
 * Surprise attack cuts player health to three quarters, rounded down: 101 becomes 75.
 */
using UnityEngine;

public class WarriorWizard : Enemy
{

    public override void SurpriseAttack(Player player)
    {
		player.health =  (int)(player.health * 0.75f);
    }
}
