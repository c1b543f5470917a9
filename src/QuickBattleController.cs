/*
 * Settles a fight with an enemy in one call. CanDefeat runs Fight on clones to predict the
 * outcome; BeginBattle fights with the real player, adds the enemy's rewards, shows the changes as
 * popups, removes the enemy from the map and plays its cutscene. Initialize must run first, since
 * both read player.
 */
using UnityEngine;

public class QuickBattleController : MonoBehaviour
{
    // Ghost, GolemWind and GolemWater skip damage on some turns; a fight in which nobody is hurt
    // for this many turns in a row can't end.
    private const int turnsWithoutDamageToGiveUp = 6;

    public GameController gameController;

    private Player player;

    public void Initialize()
    {
        player = gameController.player;
    }

    public bool CanDefeat(Enemy enemy)
    {
        // Clones keep the trial fight from changing the real player or enemy.
        return Fight(player.Clone(), enemy.Clone());
    }

    public void BeginBattle(Enemy enemy)
    {
        // Values before the fight, so the popups show differences: health 100 before and 70 after
        // shows -30.
        int health = player.health;
        int gold = player.gold;
        int experience = player.experience;
        int attack = player.attack;

        Fight(player, enemy);
        player.gold += enemy.gold;
        player.experience += enemy.experience;
        // Runs after gold and experience are added, so whatever it changes in the player is
        // counted in the popups.
        enemy.AfterDeathAttack(player);

        gameController.ShowBattleResoultPopups(player.health - health, player.gold - gold, player.experience - experience, player.attack - attack);
        gameController.map.RemoveObject(enemy.PositionOnMap);
        Destroy(enemy.gameObject);

        gameController.cutsceneController.PlayCutsceneByMonsterName(enemy.enemyName);
        gameController.GameCompleted(enemy.enemyName);
    }

    private bool Fight(Player hero, Enemy enemy)
    {
        // Happens before turn 0 and outside the count of turns without damage.
        enemy.SurpriseAttack(hero);

        int turnsWithoutDamage = 0;
        for (int turn = 0; hero.health > 0 && turnsWithoutDamage < turnsWithoutDamageToGiveUp; turn++)
        {
            // The hero strikes first; an enemy killed by that strike never strikes back that turn.
            int damage = hero.Attack(enemy, turn);
            if (enemy.health <= 0)
            {
                return true;
            }
            damage += enemy.Attack(hero, turn);
            // Both strikes are summed, so hurt on either side resets the count; six turns in a row
            // with no damage end the fight as lost.
            turnsWithoutDamage = damage > 0 ? 0 : turnsWithoutDamage + 1;
        }
        return false;
    }
}
