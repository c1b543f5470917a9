/*
 * Checks the battle controller in two ways: whether CanDefeat turns down fights the hero cannot
 * win or that never end, and how each monster class changes the hero's health, attack and gold
 * after BeginBattle. Spawn builds an enemy object with a sprite renderer and the given Enemy
 * subclass, sets its stats and lets one engine frame pass. SetHero resets the hero's stats, and
 * must run before each case because a fight changes them.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// An enemy of the given class standing on the level at (x, y), made as the map makes them.
	private static Enemy Spawn(Type type, int health, int defense, int attack, int gold = 7, int experience = 9)
	{
		// GetComponent(type) returns the component added by the GameObject constructor; the cast
		// needs type to be Enemy or a subclass of it.
		var enemy = (Enemy)new GameObject("enemy", typeof(SpriteRenderer), type).GetComponent(type);
		enemy.tag = "Enemy";
		enemy.enemyName = type.Name;
		enemy.health = health;
		enemy.defense = defense;
		enemy.attack = attack;
		enemy.gold = gold;
		enemy.experience = experience;
		Engine.Frame();
		return enemy;
	}

	private static void SetHero(Player hero)
	{
		hero.health = 1000;
		hero.attack = 20;
		hero.defense = 10;
		hero.gold = 100;
		hero.experience = 0;
	}

	[Fact]
	public async Task TooStrongOrEndlessFightsAreNotStarted()
	{
		using (var play = new Play())
		{
			play.NewStory();
			var hero = play.Hero;
			SetHero(hero);
			var battle = play.Game.battleController;
			// Taking damage as attack minus defense, as the rule table below does: this enemy
			// deals 200 − 10 = 190 a turn and needs 5000 / 20 = 250 blows, so the hero falls
			// first.
			var strong = Spawn(typeof(Enemy), 5000, 0, 200);
			// Ghost defense 20 cancels the hero's 20 attack, and its 10 attack meets the hero's 10
			// defense, so no blow lands on either side.
			var unhurt = Spawn(typeof(Ghost), 50, 20, 10);

			Assert.False(battle.CanDefeat(strong));
			// A fight in which neither side is hurt must give up rather than run on.
			var endless = Task.Run(() => battle.CanDefeat(unhurt));
			// The 5-second delay bounds the wait: if CanDefeat loops, WhenAny returns the delay
			// and Assert.Same fails instead of hanging the run.
			Assert.Same(endless, await Task.WhenAny(endless, Task.Delay(5000)));
			Assert.False(await endless);
			// CanDefeat only predicts, so no one's health has changed.
			Assert.Equal(1000, hero.health);
			Assert.Equal(5000, strong.health);
			Assert.Equal(50, unhurt.health);
		}
	}

	[Fact]
	public void MonsterRulesChangeTheCourseOfTheFight()
	{
		using (var play = new Play())
		{
			play.NewStory();
			var hero = play.Hero;
			var battle = play.Game.battleController;
			// The hero deals 20 a turn and takes 10; a plain enemy with 50 health falls in turn 2.
			var rules = new (Type type, int health, int attack, int gold)[]
			{
				(typeof(Enemy), 980, 20, 107),
				(typeof(Bat), 970, 20, 107),
				(typeof(Berserker), 970, 20, 107),
				(typeof(Ghost), 960, 20, 107),
				(typeof(GolemWind), 960, 20, 107),
				(typeof(GolemWater), 970, 20, 107),
				(typeof(GolemFire), 880, 20, 107),
				(typeof(GolemIron), 980, 10, 107),
				(typeof(Vampire), 680, 20, 107),
				(typeof(WarriorWizard), 730, 20, 107),
				(typeof(Wizard), 930, 20, 107),
				(typeof(Goblin), 980, 20, 57),
			};
			// Baseline from the first row: 1000 − 2 × 10 = 980 health and 100 + 7 reward gold =
			// 107. Wizard: 980 − 50 surprise damage = 930. Goblin: half of the hero's 100 gold
			// taken leaves 50 + 7 = 57.
			foreach (var rule in rules)
			{
				SetHero(hero);
				var enemy = Spawn(rule.type, 50, 0, 20);
				if (enemy is Wizard wizard) wizard.surpriseAttackDamage = 50;
				if (enemy is Goblin goblin) goblin.stealGoldPercent = 50;

				Assert.True(battle.CanDefeat(enemy), rule.type.Name);
				battle.BeginBattle(enemy);

				// The type name is in both tuples, so a failing row names its monster.
				Assert.Equal((rule.type.Name, rule.health, rule.attack, rule.gold), (rule.type.Name, hero.health, hero.attack, hero.gold));
			}
		}
	}
}
