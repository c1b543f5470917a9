/*
 * Grid-walking player character that holds the stats and key counts. Move checks the next tile
 * through the map and handles any door, key, pickup, stairs, enemy or merchant on it. If nothing
 * stops it, Move starts a step, and FixedUpdate slides the transform to the target tile; while the
 * direction is still held, each finished step starts the next. Map y grows downward, so world y is
 * the negated map y. Battle code calls Attack and InflictDamage, and GetState and RestoreState
 * copy the stats to and from a save object.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
    public enum Direction 
    {
        Up,
        Down,
        Left,
        Right
    }

    public GameController gameController;

    public Map map;

    public int health;
    public int defense;
    public int attack;
    public int gold;
    public int experience;

    public int GreenKeys { get; set; }
    public int BlueKeys { get; set; }
    public int SilverKeys { get; set; }

    /// <summary>
    /// Grid cell with y pointing down; the matching world position is (x, -y).
    /// </summary>
    private Vector2 positionOnMap;
    private Vector3 targetPosition;
    /// <summary>
    /// True while sliding toward targetPosition; Move rejects input until it is cleared.
    /// </summary>
    private bool moving;

    private Animator animator;
    private bool runAnimationPlaying;

    /// <summary>
    /// A step covers one world unit, so at 3 units per second it takes about a third of a second.
    /// </summary>
    private const float walkSpeed = 3;

    public int mapLevelReached;

    /// <summary>
    /// While this is true, each finished step starts another one in pressDirection.
    /// </summary>
    public bool isStillPressed;
    public Direction pressDirection;

    /// <summary>
    /// 10 experience buys 100 health; with less than 10, nothing changes.
    /// </summary>
    public void BuyHealthForExperience()
    {
        if (experience >= 10)
        {
            experience -= 10;
            this.health += 100;
        }
    }

    /// <summary>
    /// 100 experience buys 5 attack; armor below costs the same and adds 5 defense.
    /// </summary>
    public void BuyAttackForExperience()
    {
        if (experience >= 100)
        {
            experience -= 100;
            attack += 5;
        }
    }

    public void BuyArmorForExperience()
    {
        if (experience >= 100)
        {
            experience -= 100;
            defense += 5;
        }
    }

    private void Start() 
    {
        animator = GetComponent<Animator>();

        // The grid position comes from the starting transform with y negated, so the player must
        // start on a whole tile for the exact arrival check to match.
        positionOnMap = new Vector2(transform.position.x, -transform.position.y);

        // Requires an object tagged GameController; the map is taken from it.
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        map = gameController.map;
    }

    /// <summary>
    /// Only stats, keys and the level reached are copied; position and movement state are left out.
    /// </summary>
    public PlayerState GetState()
    {
        return new PlayerState()
        {
            Health = this.health,
            Defense = this.defense,
            Attack = this.attack,
            Gold = this.gold,
            Experience = this.experience,
            GreenKeys = this.GreenKeys,
            BlueKeys = this.BlueKeys,
            SilverKeys = this.SilverKeys,
            MapLevelReached = this.mapLevelReached
        };
    }

    public void RestoreState(PlayerState playerState)
    {
        this.health = playerState.Health;
        this.defense = playerState.Defense;
        this.attack = playerState.Attack;
        this.gold = playerState.Gold;
        this.experience = playerState.Experience;
        this.GreenKeys = playerState.GreenKeys;
        this.BlueKeys = playerState.BlueKeys;
        this.SilverKeys = playerState.SilverKeys;
        this.mapLevelReached = playerState.MapLevelReached;
    }

    private void FixedUpdate()
    {
        if (moving == true) 
        {
            // MoveTowards does not overshoot, so the position ends up exactly equal to
            // targetPosition and the check below succeeds.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.fixedDeltaTime * walkSpeed);
            
            if (transform.position == targetPosition) 
            {
                // The hero options tutorial opens only once, the first time a step ends on world
                // tile (5, -9) of level 0.
                if (IsInPositionForHeroOptionTutorial() && !gameController.tutorialsController.WasHeroOptionsWindowOpened())
                {
                    gameController.tutorialsController.SetHeroOptionWindowAsOpened();
                    gameController.tutorialsController.OpenHeroOptionWinodow();
                }

                moving = false;

                // Move rejects calls while moving is true, so moving must be cleared before the
                // next step in the held direction is chained.
                if (isStillPressed)
                {
                    Move(pressDirection);
                }
            }
        } 
        else if (runAnimationPlaying)
        {
            // On the first idle frame after a step, the walk animation switches to the matching
            // standing pose.
            StopRunAnimation();
        }
    }

    private bool IsInPositionForHeroOptionTutorial()
    {
        // The exact float comparison works because finished steps land on whole-number
        // coordinates.
        return GameController.levelToLoad == 0 && (transform.position.x == 5 && transform.position.y == -9);
    }

    public void Move(Direction direction) 
    {
        // Input that arrives during a step or a scene fade is dropped, not queued.
        if (moving || gameController.IsSceneFading()) 
        {
            return;
        }

        // Up lowers y because map y grows downward: from (5, 9), Up gives (5, 8).
        var nextPositionOnMap = Vector2.zero;
        switch (direction)
        {
            case Direction.Up:
            {
                nextPositionOnMap = positionOnMap + new Vector2(0, -1.0f);
                break;
            }
            case Direction.Down:
            {
                nextPositionOnMap = positionOnMap + new Vector2(0, 1.0f);
                break;
            }
            case Direction.Left:
            {
                nextPositionOnMap = positionOnMap + new Vector2(-1.0f, 0);
                break;
            }
            case Direction.Right:
            {
                nextPositionOnMap = positionOnMap + new Vector2(1.0f, 0);
                break;
            }
        }
        
        // An impassable cell ends the call with no animation and no change of state.
        if (map.IsPassable(nextPositionOnMap)) 
        {
            Transform transformObject = map.GetObject(nextPositionOnMap);

            if (transformObject != null) 
            {
                if (transformObject.transform.tag == "Door") 
                {
                    Door door = transformObject.GetComponent<Door>();
                    // Without the right key, a closed door stops the move; once it is opened, the
                    // player steps onto the door's cell in the same call.
                    if (!door.IsOpen) 
                    {
                        if (!UseKey(door)) 
                        {
                            return;
                        }
                    }
                }

                if (transformObject.transform.tag == "Key") 
                {
                    var key = transformObject.GetComponent<Key>();

                    // Keys and pickups are collected and removed from the map, and the player then
                    // still steps onto their cell.
                    gameController.ShowPopups(key.type, 1);
                    PickUpKey(key);
                    map.RemoveObject(nextPositionOnMap);
                }

                if (transformObject.transform.tag == "Inventory") 
                {
                    var inventory = transformObject.GetComponent<Inventory>();

                    gameController.ShowPopups(inventory);
                    PickUpInventory(inventory);
                    map.RemoveObject(nextPositionOnMap);
                    
                }

                // Stairs up are taken only when moving Up and block the move from any other
                // direction; after the level change call, the step onto the stairs cell still
                // starts.
                if (transformObject.transform.tag == "StairsUp") 
                {
                    if (direction == Direction.Up)
                    {
                        gameController.GoToLevelUp();
                    }
                    else 
                    {
                      return  ;
                    }
                }

                if (transformObject.transform.tag == "StairsDown") 
                {
                    // Stairs down accept Up or Down and block Left and Right.
                    if (direction == Direction.Down || direction == Direction.Up)
                    {
                        gameController.GoToLevelDown();
                    }
                    else 
                    {
                        return;
                    }
                }

                // An enemy cell blocks the step in every case; a battle starts only if the battle
                // controller says the enemy can be defeated, and its name is then added to the
                // bestiary list.
                if (transformObject.transform.tag == "Enemy") 
                {
                    Enemy enemy = transformObject.GetComponent<Enemy>();

                    if (gameController.battleController.CanDefeat(enemy)) 
                    {
                        gameController.battleController.BeginBattle(enemy);
                        gameController.AddMonsterTooListIfNotDefeated(enemy.enemyName);
                    }
                    else 
                    {
                        gameController.ShowInformationPopup("You are too weak!");
                    }

                            return;
                        }

                // The merchant opens the shop and also blocks the step.
                if (transformObject.transform.tag == "Merchant")
                {
                    gameController.OpenShopWindow();
                    return;
                }
            }
            
            // positionOnMap moves ahead before the slide finishes, so the next Move is computed
            // from the destination tile.
            PlayRunAnimation(direction);

            positionOnMap = nextPositionOnMap;
            moving = true;

            // The world target negates map y: map (5, 9) becomes (5, -9, 0).
            targetPosition = new Vector3(positionOnMap.x, -positionOnMap.y, 0);
        }
    }

    /// <summary>
    /// A gold key counts as one blue, one green and one silver key.
    /// </summary>
    private void PickUpKey(Key key)
    {
        if (key.type == Key.Type.Blue)
        {
            BlueKeys++;
        }
        
        if (key.type == Key.Type.Green)
        {
            GreenKeys++;
        }

        if (key.type == Key.Type.Silver)
        {
            SilverKeys++;
        }

        if (key.type == Key.Type.Gold)
        {
            BlueKeys++;
            GreenKeys++;
            SilverKeys++;
        }

        key.PickUp();
    }

    /// <summary>
    /// Flat bonuses are added first and the multiplier is applied after: 200 health with a +50
    /// pickup and multiplier 1.5 gives 375; a multiplier of zero or less is ignored.
    /// </summary>
    private void PickUpInventory(Inventory inventory)
    {
        this.attack += inventory.attack;
        this.defense += inventory.defense;
        this.health += inventory.health;
        this.gold += inventory.gold;
        this.experience += inventory.experience;

        if (inventory.healthMultiplier > 0)
        {
            // Mathf.Round sends halves to the nearest even number, so 187.5 becomes 188.
            health = (int) Mathf.Round(health * inventory.healthMultiplier);
        }

        inventory.PickUp();
    }

    /// <summary>
    /// Uses one key of the door's colour and opens the door; when no matching key is held, it shows
    /// "Not enough keys" and returns false so Move stops.
    /// </summary>
    private bool UseKey(Door door) 
    {
        if (door.key == Key.Type.Blue && BlueKeys > 0) 
        {
            BlueKeys--;
            door.Open(false);
            gameController.ShowPopups(door.key, -1);
            return true;
        }
        if (door.key == Key.Type.Green && GreenKeys > 0) 
        {
            GreenKeys--;
            door.Open(false); 
            gameController.ShowPopups(door.key, -1);
            return true;
        }

        if (door.key == Key.Type.Silver && SilverKeys > 0)
        {
            SilverKeys--;
            door.Open(false);
            gameController.ShowPopups(door.key, -1);
            return true;
        }

        gameController.ShowInformationPopup("Not enough keys");
        return false;
    }

    private void PlayRunAnimation(Direction direction) 
    {
        switch (direction)
        {
            case Direction.Up:
            {
                animator.Play("PlayerWalkUp");
                break;
            }
            case Direction.Down:
            {
                animator.Play("PlayerWalkDown");
                break;
            }
            case Direction.Left:
            {
                animator.Play("PlayerWalkLeft");
                break;
            }
            case Direction.Right:
            {
                animator.Play("PlayerWalkRight");
                break;
            }
        }

        runAnimationPlaying = true;
    }

    private void StopRunAnimation() 
    {
        // Picks the standing pose for whichever walk state layer 0 is in; if none matches, the
        // animator is left alone, but the flag is still cleared.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkUp"))
        {
            animator.Play("PlayerUp");
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkDown"))
        {
            animator.Play("PlayerDown");
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkLeft"))
        {
            animator.Play("PlayerLeft");
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkRight"))
        {
            animator.Play("PlayerRight");
        }

        runAnimationPlaying = false;
    }

    /// <summary>
    /// The damage dealt is whatever the enemy's InflictDamage returns, so enemy overrides such as
    /// turn-based immunity decide the result.
    /// </summary>
    public int Attack(Enemy enemy, int turn) 
    {
        return enemy.InflictDamage(attack, turn);
    }

    public int InflictDamage(int damage, int turn) 
    {
        // Defense is subtracted and the result floored at zero: an attack of 30 against 12 defense
        // costs 18 health, and an attack of 10 costs none.
        damage -= defense;

        if (damage < 0) 
        {
            damage = 0;
        }

        this.health -= damage;

        return damage;
    }
    
    public Player Clone()
	{
    	// MemberwiseClone makes a shallow copy, so references such as map, gameController and
    	// animator are shared with the original.
    	return (Player) this.MemberwiseClone();
    }
}
