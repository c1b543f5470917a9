/*
 * After it dies, the player loses 10 attack, floored at zero.
 */
using UnityEngine;

public class GolemIron : Enemy
{

    public override void AfterDeathAttack(Player player)
    {
		player.attack -= 10;

		if (player.attack < 0)
		{
		    player.attack = 0;
		}
    }
}
