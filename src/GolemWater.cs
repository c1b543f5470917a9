/*
 * Enemy immune on every third turn: turns 2, 5 and 8 deal it nothing, and other turns damage it
 * normally.
 */
using UnityEngine;

public class GolemWater : Enemy
{
    public override int InflictDamage(int damage, int turn)
    {
        if (turn % 3 != 2)
        {
            return base.InflictDamage(damage, turn);
        }
        else
        {
            return 0;
        }
    }
}
