/*
 * Enemy that heals by exactly the damage its attack deals to the player.
 */
using UnityEngine;

public class Bat : Enemy
{
    public override int Attack(Player player, int turn)
    {
        int damage = player.InflictDamage(attack, turn);
        health += damage;
        return damage;
    }
}
