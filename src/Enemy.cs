/*
 * Holds an enemy's combat stats and resolves hits against it. Its attack on the player and its
 * surprise and after-death hooks are virtual, so subclasses can override them.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public BattleAvatar avatarPrefab;
    public string enemyName;
    public int health;
    public int defense;
    public int attack;
    public int gold;
    public int experience;
    private Vector2 positionOnMap;
    public Vector2 PositionOnMap { get { return positionOnMap; } }

    private Animator animator;

    void Start()
    {
        // Map rows grow downward while world y grows upward, so the row is the negated world y.
        positionOnMap = new Vector2(transform.position.x, -transform.position.y);

        animator = GetComponent<Animator>();

        if (animator != null)
        {
            // A random normalized start time keeps identical enemies from animating in step.
            animator.Play("anim", 0, Random.Range(0f, 1));
        }
    }

    public virtual int Attack(Player player, int turn)
    {
        return player.InflictDamage(attack, turn);
    }

    public virtual void SurpriseAttack(Player player)
    {
    }

    public virtual void AfterDeathAttack(Player player)
    {
    }

    public virtual int InflictDamage(int damage, int turn)
    {
        // Defense is subtracted and the result is clamped at zero: attack 10 against defense 4
        // removes 6 health, and attack 3 removes nothing.
        damage -= defense;
        if (damage < 0)
            damage = 0;

        health -= damage;

        return damage;
    }

    public Enemy Clone()
    {
        // Shallow copy of all fields, so health changes on the copy leave this enemy untouched.
        return (Enemy)MemberwiseClone();
    }
}
