/*
 * Surprise attack drains a fifth of the player's health, rounded down, and heals the vampire by
 * that amount.
 */
using UnityEngine;

public class Vampire : Enemy
{
    public override void SurpriseAttack(Player player)
    {
		int damageToTake = (int)(player.health * 0.2f);
		player.health -= damageToTake;
		this.health += damageToTake;
    }
}
