/*
 * Surprise attack takes a flat 100 health, ignoring defense and with no floor.
 */
using UnityEngine;

public class GolemFire : Enemy
{
    public override void SurpriseAttack(Player player)
    {
		player.health -= 100;
    }
}
