/*
 * Surprise attack takes stealGoldPercent of the player's gold, rounded down: 25 percent of 150
 * gold is 37.
 */
using UnityEngine;

public class Goblin : Enemy
{
	public float stealGoldPercent;
    public override void SurpriseAttack(Player player)
    {
		Debug.Log((int)(player.gold * stealGoldPercent / 100.0f));
		player.gold -= (int)(player.gold * stealGoldPercent / 100.0f);
    }
}
