/*
 * Tests run the hero's weapons in a built fight scene through scripted Run commands, then inspect
 * the resulting GunAttacks, bullets, movements, items and blood. The helpers map a weapon index to
 * its touch-button path and press it, then wait for the switch to finish. Live bullets are found
 * by box-casting the whole level and keeping the bullets that have an owning character. OwningAll
 * writes weapon ids 1000 to 1006 into the owned list of CustomData.Instance so that every weapon
 * can be taken. The other tests use the list as Build leaves it.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using static Scenes;

/// <summary>
/// The hero's weapons through the example's scene: shooting, switching, reloading, bullets
/// hitting, hurt and death, pickups and the physics gun; then the ammo rules they rest on.
/// </summary>
public class WeaponTests
{
	/// <summary>
	/// Index 0 maps to weapon/Weapon Button. Any other index n maps to Weapon Button plus n+1, so 3
	/// gives weapon/Weapon Button4.
	/// </summary>
	static string Button(int weapon) => "weapon/Weapon Button" + (weapon == 0 ? "" : "" + (weapon + 1));

	/// <summary>Takes out a weapon and waits for its switch animation to end.</summary>
	static GunAttacks Take(FightScene scene, int weapon)
	{
		// The 30 waits after the release let the switch animation end before Attacks is read. The
		// cast throws if the current attacks are not a GunAttacks.
		Run(scene, "down " + Button(weapon), "wait 2", "up " + Button(weapon), "wait 30");
		return (GunAttacks)scene.Hero.Attacks;
	}

	static FightScene OwningAll()
	{
		FightScene scene = FightSceneBuilder.Build();
		// Replaces the owned list with the strings 1000 to 1006, matching the id checked for each
		// weapon index in the firing test.
		CustomData.Instance.dataUnion.currWeapon = Enumerable.Range(1000, 7).Select(i => "" + i).ToList();
		return scene;
	}

	/// <summary>Every live collider in the level.</summary>
	static IEnumerable<Collider2D> Colliders()
	{
		// A 400x400 box centred at (20,0), cast over zero distance on all layers, covers the
		// level. At most 500 hits are kept.
		var hits = new RaycastHit2D[500];
		int n = Physics2D.BoxCastNonAlloc(new Vector2(20, 0), new Vector2(400, 400), 0, Vector2.right, hits, 0, ~0);
		return hits.Take(n).Select(h => h.collider);
	}

	/// <summary>
	/// Distinct drops a bullet that is hit through several colliders. Bullets without a character
	/// are skipped.
	/// </summary>
	static List<Bullet> Bullets() =>
		Colliders().Select(c => c.GetComponent<Bullet>()).Where(b => b != null && b.character != null).Distinct().ToList();

	/// <summary>
	/// Any active child of the gun point counts as a muzzle flash.
	/// </summary>
	static bool Flashes(Transform gunPoint) =>
		Enumerable.Range(0, gunPoint.childCount).Any(i => gunPoint.GetChild(i).gameObject.activeSelf);

	[Fact]
	public void EachWeaponFiresItsBulletsFromTheShootButton()
	{
		FightScene scene = OwningAll();
		for (int weapon = 0; weapon < 7; weapon++)
		{
			GunAttacks gun = Take(scene, weapon);
			AttackData data = gun.AttackData;
			Assert.Equal("" + (1000 + weapon), data.Id);
			Assert.Same(scene.Hero.GunManager, gun.gunManager);
			// The clip and carried counts are taken before the shot so they can be compared after
			// one round.
			int clip = gun.CurrBulletNum, carried = gun.MaxBulletNum;
			List<Bullet> before = Bullets();

			string state = Run(scene, "down Shoot Button", "wait 1", "up Shoot Button", "wait 19");
			// New bullets are the difference from those present before the shot, so bullets still
			// flying from an earlier weapon are not counted.
			List<Bullet> shot = Bullets().Except(before).ToList();

			Assert.Contains(data.AttackAudio + "Normal", state);
			Assert.Equal(data.BulletNumPerTime, shot.Count);
			Assert.All(shot, b => Assert.Same(scene.Hero, b.character));
			// Weapon 0 is checked on its own. Holding fire for 100 waits leaves both counts at 0
			// and returns the hero to ground movement without a reload movement.
			if (weapon == 0)
			{
				state = Run(scene, "down Shoot Button", "wait 100", "up Shoot Button");
				Assert.Equal(0, gun.CurrBulletNum);
				Assert.Equal(0, gun.MaxBulletNum);
				Assert.Contains("GroundMovementDigital", state);
				Assert.IsNotType<ChangeBulletMovement>(scene.Hero.CurrentMovement);
				continue;
			}
			// For every other weapon, one press takes one round from both the clip and the carried
			// total.
			Assert.Equal(clip - 1, gun.CurrBulletNum);
			Assert.Equal(carried - 1, gun.MaxBulletNum);
			Assert.True(shot.All(b => b.Rigidbody2D.velocity.x > 0), "bullets fly forward");
			Assert.True(Flashes(gun.gunManager.gunPointTransform), "muzzle flash");
			// With a SunchaGunManager, the next shot flashes at the second gun point.
			if (gun.gunManager is SunchaGunManager)
			{
				Run(scene, "down Shoot Button", "wait 1", "up Shoot Button");
				Assert.True(Flashes(gun.gunManager.gunPointTransform2), "the second gun fires next");
				// Aimed up, the bullet turns with the gun, along its flight.
				before = Bullets();
				// W is held for 20 waits to aim up before the shot. The angle check, within 1
				// degree, ties the bullet's facing to its velocity.
				Run(scene, "key W", "wait 20", "down Shoot Button", "wait 1", "up Shoot Button", "nokey W");
				Bullet aimed = Assert.Single(Bullets().Except(before));
				Assert.True(aimed.Rigidbody2D.velocity.y > 1);
				Assert.Equal(0, Vector2.Angle(aimed.transform.right, aimed.Rigidbody2D.velocity), 1);
			}
		}
	}

	[Fact]
	public void SwitchesOnlyToOwnedWeaponsAndTheSwitchEndsWithItsAnimation()
	{
		FightScene scene = FightSceneBuilder.Build();
		// Weapon 5 is not in the fresh scene's owned list, so the press leaves index -1. Weapon 3
		// switches at once into ChangeGunMovement, with the gun root bone following the animation.
		Run(scene, "down " + Button(5), "wait 2", "up " + Button(5));
		Assert.Equal(-1, scene.Hero.GetWeaponIndex());

		Run(scene, "down " + Button(3), "wait 2", "up " + Button(3));
		var gun = (GunAttacks)scene.Hero.Attacks;
		Assert.Equal(3, scene.Hero.GetWeaponIndex());
		Assert.IsType<ChangeGunMovement>(scene.Hero.CurrentMovement);
		Assert.Equal(SkeletonUtilityBone.Mode.Follow, gun.gunRootTransform1.GetComponent<SkeletonUtilityBone>().mode);

		// After 30 waits the bone is back to Override, ground movement resumes and the gun
		// component is enabled.
		string state = Run(scene, "wait 30");
		Assert.Equal(SkeletonUtilityBone.Mode.Override, gun.gunRootTransform1.GetComponent<SkeletonUtilityBone>().mode);
		Assert.Contains("GroundMovementDigital", state);
		Assert.True(gun.enabled);
	}

	[Fact]
	public void AnEmptyClipReloadsFromTheRoundsCarriedAndSoDoesARequest()
	{
		FightScene scene = FightSceneBuilder.Build();
		GunAttacks gun = Take(scene, 1);
		Run(scene, "down Shoot Button");
		// With fire held, the loop waits one step at a time until the clip is empty. The 200-step
		// cap keeps the loop finite.
		for (int i = 0; i < 200 && gun.CurrBulletNum > 0; i++)
			Run(scene, "wait 1");
		Run(scene, "wait 2");
		Assert.Equal(0, gun.CurrBulletNum);
		Assert.IsType<ChangeBulletMovement>(scene.Hero.CurrentMovement);

		// Releasing fire lets the reload finish, with 12 rounds in the clip and 36 carried.
		string state = Run(scene, "up Shoot Button", "wait 40");
		Assert.Equal(12, gun.CurrBulletNum);
		Assert.Equal(36, gun.MaxBulletNum);
		Assert.Contains("ChangePistolNormal", state);
		Assert.Contains("GroundMovementDigital", state);

		// One shot is followed by a reload request. The clip refills to 12 and the carried total
		// drops from 36 to 35, so only the spent round is drawn from it.
		Run(scene, "down Shoot Button", "wait 1", "up Shoot Button", "wait 5", "click Reload Button", "wait 1");
		Assert.Equal(AnimationState.change_bullet1, scene.Hero.AnimationState);
		Run(scene, "wait 40");
		Assert.Equal(12, gun.CurrBulletNum);
		Assert.Equal(35, gun.MaxBulletNum);
		// With a full clip, the reload button starts no reload movement.
		Run(scene, "click Reload Button", "wait 1");
		Assert.IsNotType<ChangeBulletMovement>(scene.Hero.CurrentMovement);
	}

	[Fact]
	public void BulletsHitTheGroundTheCrateACharacterOnceAndGoBackToThePool()
	{
		FightScene scene = FightSceneBuilder.Build(joystick: true);
		Take(scene, 1);
		// A down-right stick aims at the ground, and the shot logs AttackGround1Normal.
		string state = Run(scene, "stick 1 -1", "wait 1", "down Shoot Button", "wait 1", "up Shoot Button", "stick 0 0", "wait 20");
		Assert.Contains("AttackGround1Normal", state);

		// A left stick tilted slightly down aims at the crate, which then moves left.
		Run(scene, "stick -1 -0.25", "wait 2");
		Run(scene, "down Shoot Button", "wait 1", "up Shoot Button", "stick 0 0", "wait 20");
		// Single throws unless exactly one collider on the MoveItem layer is found.
		Rigidbody2D crate = Colliders().Single(c => c.gameObject.layer == LayerMask.NameToLayer("MoveItem")).GetComponent<Rigidbody2D>();
		Assert.True(crate.velocity.x < 0, "the crate is pushed away");

		// A bullet fired upward is still active after 240 waits and inactive 20 waits later.
		Run(scene, "stick 1 1", "wait 1", "down Shoot Button", "wait 1", "up Shoot Button", "stick 0 0");
		Bullet up = Bullets().Single(b => b.Rigidbody2D.velocity.y > 0);
		Run(scene, "wait 240");
		Assert.True(up.gameObject.activeSelf);
		Run(scene, "wait 20");
		Assert.False(up.gameObject.activeSelf);

		// After one shot the spawned enemy has lost exactly 20 blood, and the hero is still at
		// 100.
		Character enemy = scene.Spawn("pistol", 6);
		Run(scene, "stick 1 0", "wait 2", "stick 0 0");
		float blood = enemy.Blood;
		Run(scene, "down Shoot Button", "wait 1", "up Shoot Button", "wait 30");
		Assert.Equal(blood - 20, enemy.Blood);
		Assert.Equal(100, scene.Hero.Blood);
	}

	[Fact]
	public void EnemyBulletsHurtTheHeroAndKillHim()
	{
		FightScene scene = FightSceneBuilder.Build();
		Take(scene, 1);
		scene.Spawn("pistol", 6);
		// After 100 waits the spawned enemy has hurt the hero but not killed him.
		Run(scene, "wait 100");
		Assert.InRange(scene.Hero.Blood, 1, 99);

		// With blood set to 1, the next hit brings it to 0 and starts PlayerDeathMovement. Both
		// gun roots, the head and the body bones then go back to Follow.
		scene.Hero.Blood = 1;
		string state = Run(scene, "wait 100");
		Assert.Equal(0, scene.Hero.Blood);
		Assert.IsType<PlayerDeathMovement>(scene.Hero.CurrentMovement);
		Assert.Contains("PlayerDead", state);
		Assert.Contains("die", state);
		GunAttacks gun = (GunAttacks)scene.Hero.Attacks;
		Assert.All(new[] { gun.gunRootTransform1, gun.gunRootTransform2, scene.Hero.Head, scene.Hero.Body },
			bone => Assert.Equal(SkeletonUtilityBone.Mode.Follow, bone.GetComponent<SkeletonUtilityBone>().mode));
	}

	[Fact]
	public void ACharacterWithDeathMovementDropsItsWeaponAndFallsApart()
	{
		FightScene scene = FightSceneBuilder.Build();
		Character hero = scene.Hero;
		// The player death component is replaced by a DeathMovement initialised with the hero, one
		// wait before 100 damage is dealt.
		Object.Destroy(hero.GetComponent<PlayerDeathMovement>());
		hero.gameObject.AddComponent<DeathMovement>().Init(hero);
		Run(scene, "wait 1");
		hero.Damage(new DamageInfo(null, Vector2.left, null, hero) { damage = 100 });
		Run(scene, "wait 5");

		Assert.IsType<DeathMovement>(hero.CurrentMovement);
		Assert.All(hero.GetComponentsInChildren<Collider2D>(),
			c => Assert.Equal(LayerMask.NameToLayer("MajorCharacterDeath"), c.gameObject.layer));
		// Death moves every collider under the hero to the MajorCharacterDeath layer. A collider
		// whose name starts with deathWeapon also appears in the level.
		Assert.Contains(Colliders(), c => c.name.StartsWith("deathWeapon"));
	}

	[Fact]
	public void PicksUpWeaponsAmmoAndBloodButNotWhenDead()
	{
		FightScene scene = FightSceneBuilder.Build();
		GunAttacks pistol = Take(scene, 1);
		// Item 100005 adds id 1005 to the owned list and switches to index 5.
		Run(scene, "item 100005 0", "wait 60");
		Assert.Contains("1005", CustomData.Instance.dataUnion.currWeapon);
		Assert.Equal(5, scene.Hero.GetWeaponIndex());

		Run(scene, "item 100007 0", "wait 60");
		// Item 100007 adds 30 to the pistol's carried rounds, taking 48 to 78.
		Assert.Equal(48 + 30, pistol.MaxBulletNum);
		// Items 100012 and then 100006 leave the hero on index 6 with 50 in the clip and 180
		// carried.
		Run(scene, "item 100012 0", "wait 60", "item 100006 0", "wait 60");
		var submachine = (GunAttacks)scene.Hero.Attacks;
		Assert.Equal((6, 50, 150 + 30), (scene.Hero.GetWeaponIndex(), submachine.CurrBulletNum, submachine.MaxBulletNum));

		// Item 100013 heals 50, taking blood from 40 to 90. A second one stops at 100.
		scene.Hero.Blood = 40;
		Run(scene, "item 100013 0", "wait 60");
		Assert.Equal(90, scene.Hero.Blood);
		Run(scene, "item 100013 0", "wait 60");
		Assert.Equal(100, scene.Hero.Blood);

		// After 100 damage the hero is dead. A dropped ammo item then stays active, and the
		// pistol's count stays at 78.
		scene.Hero.Damage(new DamageInfo(null, Vector2.left, null, scene.Hero) { damage = 100 });
		ItemObject item = scene.Drop("100007", 0);
		Run(scene, "wait 60");
		Assert.Equal(78, pistol.MaxBulletNum);
		Assert.True(item.gameObject.activeSelf);
	}

	[Fact]
	public void ThePhysicsGunFollowsTheStickWithinItsReach()
	{
		FightScene scene = FightSceneBuilder.Build();
		// The first collider with an AttacksPhysics parent supplies the physics gun.
		AttacksPhysics physics = Colliders().Select(c => c.GetComponentInParent<AttacksPhysics>()).First(a => a != null);
		Vector3 pivot = physics.gunRotateCenterTransform.position;
		// A stick pushed up puts the gun straight above its pivot, within a reach of 2.8. A stick
		// pushed left puts it level to the left.
		Run(scene, "stick 0 1", "wait 5");
		Vector3 up = physics.gunRigidbody2D.transform.position - pivot;
		Assert.True(up.y > 0.5f && Mathf.Abs(up.x) < 0.01f, "up " + up);
		Assert.True(up.magnitude <= 2.8f + 0.001f, "reach " + up.magnitude);

		Run(scene, "stick -1 0", "wait 5");
		Vector3 left = physics.gunRigidbody2D.transform.position - pivot;
		Assert.True(left.x < -0.5f && Mathf.Abs(left.y) < 0.01f, "left " + left);

		Run(scene, "stick 0 0", "wait 5");
		// A zero stick leaves the gun where it was, exactly the pivot plus the last left offset.
		Assert.Equal(pivot + left, physics.gunRigidbody2D.transform.position);
	}

	[Fact]
	public void PickingUpTheWeaponInHandLeavesSwitchingFree()
	{
		FightScene scene = FightSceneBuilder.Build();
		Take(scene, 1);
		// Item 100001 is a pickup while the weapon-1 gun is in hand. The switch to weapon 2
		// afterwards must still go through.
		Run(scene, "item 100001 0", "wait 60");
		Take(scene, 2);
		Assert.Equal(2, scene.Hero.GetWeaponIndex());

		// So does a pickup of a weapon not owned, which the switch refuses.
		scene.Hero.GetComponent<ChangeGunMovement>().PickUpWeapon(5);
		Take(scene, 3);
		Assert.Equal(3, scene.Hero.GetWeaponIndex());
	}

	[Fact]
	public void AnEmptyGunWithNoRoundsLeftStaysEmpty()
	{
		FightScene scene = FightSceneBuilder.Build();
		GunAttacks gun = Take(scene, 1);
		// With one round in the clip and one carried, a held shot leaves both at 0 and the hero
		// back in ground movement.
		gun.MaxBulletNum = gun.CurrBulletNum = 1;
		string state = Run(scene, "down Shoot Button", "wait 40", "up Shoot Button");
		Assert.Equal(0, gun.CurrBulletNum);
		Assert.Equal(0, gun.MaxBulletNum);
		Assert.Contains("GroundMovementDigital", state);
	}
}
