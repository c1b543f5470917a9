/*
 * Enemy whose surprise attack is an ordinary attack made on turn zero.
 */
using UnityEngine;

public class Berserker : Enemy
{
    public override void SurpriseAttack(Player player)
    {
        Attack(player, 0);
    }
}
