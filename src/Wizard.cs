/*
 * Surprise attack removes a fixed amount of health set in the Inspector, ignoring defense.
 */
using UnityEngine;

public class Wizard : Enemy
{
	public int surpriseAttackDamage;
    public override void SurpriseAttack(Player player)
    {
		player.health -= surpriseAttackDamage;
    }
}
