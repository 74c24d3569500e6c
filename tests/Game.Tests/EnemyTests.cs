/*
 * Drives gunners, the boss and the hero's assassination through the built fight scene frame by
 * frame, then reads the AI components' flags, the characters' movements and blood, and what the
 * audio manager and event manager recorded. Until and FiredIn wrap Scenes.Step, so every frame
 * they advance is also checked for script errors. FiredIn clears the audio log before each frame
 * it steps, which lets a loop tell exactly which frames held a shot. Several tests hold a key or
 * button and poll a flag, then release it, so the order of the Run calls is part of what they
 * check.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using static Scenes;

/// <summary>
/// Enemies and the boss in the example's scene: the hero stands at x 0 with the pistol,
/// enemies are spawned by the `enemy` command's Spawn, facing him.
/// </summary>
public class EnemyTests
{
	/// <summary> Steps frame by frame until done holds; false if it never does within the frames. </summary>
	static bool Until(Func<bool> done, int frames)
	{
		// done is tested before each step, so a condition that already holds costs no frame. With
		// frames 5 and done turning true after the third step, the loop stops there and returns
		// true.
		for (int i = 0; i < frames && !done(); i++)
		{
			Step(1);
		}
		// Checked once more after the loop, because the last allowed step can be the one that
		// makes it true.
		return done();
	}

	/// <summary> Steps one frame; true if the character's attack tone played in it. </summary>
	static bool FiredIn(Character enemy)
	{
		// Cleared first, so tones left over from earlier frames cannot count as a shot in this
		// one.
		AudioManager.Instance.Played.Clear();
		Step(1);
		// Matched by prefix, so any tone whose name starts with the attack's AttackAudio counts as
		// firing.
		return AudioManager.Instance.Played.Any(t => t.StartsWith(enemy.Attacks.AttackData.AttackAudio));
	}

	[Theory]
	[InlineData("pistol")]
	[InlineData("suncha")]
	[InlineData("mp5")]
	[InlineData("twomp5")]
	[InlineData("shotgun")]
	[InlineData("submachine")]
	public void GunnerWalksSpotsDrawsFiresInWavesAndLosesTheHero(string kind)
	{
		FightScene scene = Armed();
		Character enemy = scene.Spawn(kind, 14);
		AIGunAttacks gun = enemy.GetComponent<AIGunAttacks>();
		OpponentAI ai = enemy.GetComponent<OpponentAI>();
		// At x 14, facing the hero at 0, the gunner starts patrolling instead of engaging.
		Run(scene, "wait 30");
		Assert.IsType<OpponentGroundMovementDigital>(enemy.CurrentMovement);
		Assert.True(enemy.transform.position.x < 13.5f, "walks its beat");
		Assert.False(gun.isFindPlayer);

		// The hero is held walking right until the gunner sees him, then released.
		Run(scene, "key D");
		Assert.True(Until(() => gun.isFindPlayer, 100), "spots the hero coming");
		Run(scene, "nokey D");
		Assert.Equal(AIState.attacking, ai.aiState);
		Step(1);
		Assert.IsType<OpponentTakeOutGunMovement>(enemy.CurrentMovement);
		Assert.Equal(AnimationState.take_out_gun0 + ai.gunIndex, enemy.AnimationState);
		Assert.True(Until(() => gun.isTakeOutGun, 30), "draw ends with its animation");

		// A wave of AttackLastTime (1 s), a pause of DelayTimePerWave (1.5 s), another wave.
		int[] shotsPerPhase = new int[3];
		int phase = 0;
		// Starts true because the first frame after the draw is counted as inside the first wave.
		// If the gun is not attacking then, phase jumps to 1 at once, phase 0 stays empty and the
		// assertion fails.
		bool wasAttacking = true;
		for (int frame = 0; frame < 150 && phase < 3; frame++)
		{
			bool fired = FiredIn(enemy);
			// Each flip of isAttacking moves to the next phase: 0 is the first wave, 1 the pause
			// and 2 the second wave. When the second wave ends, phase reaches 3 and the loop
			// stops.
			if (gun.isAttacking != wasAttacking)
			{
				phase++;
				wasAttacking = gun.isAttacking;
			}
			// The phase is updated before the shot is counted, so a shot in the frame where the
			// state flips goes to the new phase.
			if (fired && phase < 3)
			{
				shotsPerPhase[phase]++;
			}
		}
		// The message shows the three counts, such as "12,0,11", when a wave is empty or the pause
		// has a shot.
		Assert.True(shotsPerPhase[0] > 0 && shotsPerPhase[1] == 0 && shotsPerPhase[2] > 0, string.Join(",", shotsPerPhase));
		Assert.True(scene.Hero.Blood < 100, "bullets hit the hero");

		Run(scene, "key A");
		// Walking left takes the hero out of the gunner's sight. The extra 40 frames leave the
		// gunner time to settle into thinging before the key is released.
		Assert.True(Until(() => !gun.isFindPlayer, 150), "loses the hero out of sight");
		Run(scene, "wait 40");
		Run(scene, "nokey A");
		Assert.Equal(AIState.thinging, ai.aiState);
		Assert.True(Until(() => gun.isFindPlayer, 200), "goes looking where it saw him last");
		// It was spawned at 14 and earlier stayed above 13.5 on its beat, so a position under 10
		// shows it walked toward where it last saw him.
		Assert.True(enemy.transform.position.x < 10, "past its old beat");
	}

	[Fact]
	public void GunnerShotIsHurtThenKilledAsRagdollPaysGoldDropsAndIsRemoved()
	{
		FightScene scene = Armed();
		GameData.Instance.monsterDataDictionary["101"].DropItem[1] = "99";
		int gold = GameData.Instance.profileList[0].Gold;
		Character enemy = scene.Spawn("pistol", 6);
		OpponentDamageMovement hurt = enemy.GetComponent<OpponentDamageMovement>();

		// The shoot button stays held until 462, so the hero keeps firing through the hurt and on
		// to the kill.
		Run(scene, "down Shoot Button");
		Assert.True(Until(() => hurt.isStart, 100), "a hit starts the hurt movement");
		Step(1);
		Assert.IsType<OpponentDamageMovement>(enemy.CurrentMovement);
		Assert.True(Until(() => !hurt.isStart, 30), "cleared when the hurt animation ends");
		Assert.True(Until(() => enemy.State == CharacterState.Dead, 300), "killed");
		Run(scene, "up Shoot Button");

		Assert.IsType<OpponentDeathMovement>(enemy.CurrentMovement);
		// Every hinge joint is enabled except those on objects named "up".
		Assert.All(enemy.GetComponentsInChildren<HingeJoint2D>(), j => Assert.Equal(j.gameObject.name != "up", j.enabled));
		Assert.False(enemy.GetComponentInChildren<Animator>().enabled);
		Rigidbody2D shotPart = enemy.GetComponent<OpponentDeathMovement>().damageInfo.shootPart.GetComponent<Rigidbody2D>();
		// The kill force is checked one frame later, on the part the killing shot struck.
		Step(1);
		Assert.True(shotPart.velocity.x > 0, "kill force along the shot");
		Assert.Equal(gold + 10, GameData.Instance.profileList[0].Gold);

		Run(scene, "wait 60");
		RaycastHit2D[] hits = new RaycastHit2D[20];
		// A zero-length box cast works as an overlap test: a 3 x 6 box around (6, 2), covering x
		// 4.5 to 7.5 and y -1 to 5, on all layers, around where the gunner fell.
		int count = Physics2D.BoxCastNonAlloc(new Vector2(6, 2), new Vector2(3, 6), 0, Vector2.zero, hits, 0, ~0);
		Assert.Contains(hits.Take(count), h => h.collider.GetComponent<ItemObject>()?.itemId == "100007");
		Run(scene, "wait 100");
		// Counts on a destroyed object comparing equal to null.
		Assert.True(enemy == null, "removed after destoryTime");
	}

	[Fact]
	public void BossShootsFromAfarWalksInStrikesUpCloseAndItsDeathWinsTheLevel()
	{
		FightScene scene = Armed();
		// Enough blood to live through 250 frames of the boss's fire.
		scene.Hero.Blood = 1000;
		Character boss = scene.Spawn("boss", 9);
		AIBossGunAttacks gun = boss.GetComponent<AIBossGunAttacks>();
		Animator animator = boss.GetComponentInChildren<Animator>();
		bool ranged = false, melee = false;
		float bloodAtFirstStrike = 0;
		for (int frame = 0; frame < 250; frame++)
		{
			bool fired = FiredIn(boss);
			ranged |= fired && animator.state == "attack0" && gun.playerDistance >= gun.maxPlayerDistance;
			if (!melee)
				bloodAtFirstStrike = scene.Hero.Blood;
			melee |= fired && animator.state == "attack1" && gun.playerDistance < gun.maxPlayerDistance;
		}
		Assert.True(ranged && melee, "ranged " + ranged + ", melee " + melee);
		Assert.True(scene.Hero.Blood < 1000);
		Assert.True(scene.Hero.Blood < bloodAtFirstStrike, "the close strikes hurt the hero");
		// The boss has walked in from x 9 to within 4 of the hero.
		Assert.InRange(boss.transform.position.x, 0, 4);

		// One point of blood left, so the hero's next hit kills.
		boss.Blood = 1;
		Run(scene, "down Shoot Button");
		Assert.True(Until(() => boss.State == CharacterState.Dead, 100));
		Assert.Contains("GameWin", XJEventManager.Instance.Posted);
		Assert.Equal("101", GameData.Instance.profileList[0].MainMissionProgress);
	}

	[Fact]
	public void AssassinationMovesTheHeroKillsTheEnemyThenWaitsForItsCooldown()
	{
		FightScene scene = Armed();
		Character enemy = scene.Spawn("pistol", 1.8f);
		AssassinateMovement ass = scene.Hero.GetComponent<AssassinateMovement>();
		OpponentAssassinateMovement victim = enemy.GetComponent<OpponentAssassinateMovement>();
		// Two frames give AssassinateMovement time to set isInAssRange for the gunner 1.8 away.
		Run(scene, "wait 2");
		Assert.True(ass.isInAssRange);
		Run(scene, "down Ass Button");
		// The button is held for three frames before release.
		Run(scene, "wait 3");
		Run(scene, "up Ass Button");
		Assert.True(ass.isAssing && ass.isInCd && victim.isStartAss);
		Assert.IsType<OpponentAssassinateMovement>(enemy.CurrentMovement);
		Assert.True(Until(() => !ass.isAssing, 80));
		Assert.True(scene.Hero.transform.position.x > 1, "the animation's events moved the hero");
		Assert.False(victim.isStartAss);
		Assert.Equal(CharacterState.Dead, enemy.State);
		Run(scene, "wait 20");
		Assert.Equal(0, enemy.Blood);
		Assert.IsType<OpponentDeathMovement>(enemy.CurrentMovement);

		// The cooldown counts only while the hero lives; the second gunner shoots for its 8 s.
		scene.Hero.Blood = 1000;
		// Placed relative to where the assassination left the hero, at the same 1.8 distance as
		// the first.
		Character second = scene.Spawn("pistol", scene.Hero.transform.position.x + 1.8f);
		Run(scene, "wait 2");
		Run(scene, "down Ass Button");
		Run(scene, "wait 3");
		Run(scene, "up Ass Button");
		Assert.True(ass.isInAssRange && !ass.isAssing, "not during the cooldown");
		// The cooldown may take up to 500 frames to run out, with the hero alive.
		Assert.True(Until(() => !ass.isInCd, 500));
		Run(scene, "down Ass Button");
		Run(scene, "wait 3");
		Assert.True(ass.isAssing);
	}

	[Fact]
	public void BlastingDamageBoxThrowsTheEnemyUpAndItLands()
	{
		FightScene scene = Armed();
		Character enemy = scene.Spawn("pistol", 4);
		// Looking away, it has not seen the hero when the blast throws it.
		enemy.transform.localScale = Vector3.one;
		Run(scene, "wait 10");
		ProjectileData shot = StrategyGameData.Instance.attackDataConfig.projectileDataDictionary["300"];
		// The projectile is fired right from one unit above the hero's position, toward the gunner
		// at x 4.
		Projectile.CreateProjectile(shot, scene.Hero, scene.Hero.transform.position + Vector3.up, Vector3.right * shot.speed, 1);
		Assert.True(Until(() => enemy.CurrentMovement is BlastUpMovement, 30));
		// top starts at 0 and keeps the highest y reached during the blast.
		float x = enemy.transform.position.x, top = 0;
		Assert.True(Until(() =>
		{
			top = Mathf.Max(top, enemy.transform.position.y);
			return !(enemy.CurrentMovement is BlastUpMovement);
		}, 150));
		Assert.InRange(top, 2.5f, 3.2f);
		Assert.Equal(0f, enemy.transform.position.y, 2);
		Assert.True(enemy.Grounded);
		Assert.IsType<OpponentGroundMovementDigital>(enemy.CurrentMovement);
		// The blast carried it about 2 units further from the hero.
		Assert.InRange(enemy.transform.position.x - x, 1.9f, 2.1f);
	}

	[Fact]
	public void DeadHeroIsLostAndNoLongerShot()
	{
		FightScene scene = Armed();
		// One point, so the first bullet that lands kills the hero.
		scene.Hero.Blood = 1;
		Character enemy = scene.Spawn("mp5", 6);
		AIGunAttacks gun = enemy.GetComponent<AIGunAttacks>();
		Assert.True(Until(() => scene.Hero.Blood <= 0, 200));
		// Two more frames for the gunner to drop the dead hero as a target.
		Step(2);
		Assert.False(gun.isFindPlayer);
		// Each element the assertion checks steps one frame, so this runs up to 150 frames and
		// fails at the first frame with a shot.
		Assert.DoesNotContain(Enumerable.Range(0, 150), _ => FiredIn(enemy));
	}

	[Fact]
	public void HeroSlippingBehindAGunnerIsLostUntilItTurnsRound()
	{
		FightScene scene = Armed();
		Character enemy = scene.Spawn("pistol", 3);
		AIGunAttacks gun = enemy.GetComponent<AIGunAttacks>();
		// At x 3 the pistol gunner, facing the hero, spots him within 5 frames.
		Assert.True(Until(() => gun.isFindPlayer, 5));
		Run(scene, "key D");
		Assert.True(Until(() => !gun.isFindPlayer, 60), "behind it, out of its sight");
		Run(scene, "nokey D");
		Assert.True(scene.Hero.transform.position.x > enemy.transform.position.x);
		// Still facing left toward where the hero stood, so he is behind it.
		Assert.Equal(-1, enemy.LastFacedDirection);
		Assert.True(Until(() => gun.isFindPlayer, 200), "found again");
		Assert.Equal(1, enemy.LastFacedDirection);
	}
}
