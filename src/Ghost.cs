/*
 * Enemy that takes damage only on even turns; an odd turn such as 3 deals it nothing.
 */
using UnityEngine;

public class Ghost : Enemy
{
    public override int InflictDamage(int damage, int turn)
    {
        if (turn % 2 == 0)
        {
            return base.InflictDamage(damage, turn);
        }
        else 
        {
            return 0;
        }
    }
}
