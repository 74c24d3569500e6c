/*
 * Drives the hero through the built fight scene with key, button and stick commands, then checks
 * his position, velocity, current movement and movement component flags. Most tests start from
 * Scenes.Armed, so a weapon is chosen and its switch animation has ended. Scenes.Run checks
 * Host.Errors after each batch of commands. Several tests chain phases in one scene, where each
 * phase starts from the position the previous one left, so the numeric ranges depend on the steps
 * before them.
 */
using System;
using UnityEngine;
using Xunit;
using ZendaRa.StrategyGameKit;
using static Scenes;

/// <summary>
/// The hero's movements through the example's scene: walking, jumping, wall jumps, rolls, tilted
/// landings, aiming and bullet time; then the character's own rules they rest on.
/// </summary>
public class HeroMovementTests
{
	static Vector3 Pos(FightScene scene) => scene.Hero.transform.position;

	/// <summary>Runs frames one by one and returns the highest y the hero reached.</summary>
	static float Peak(FightScene scene, int frames)
	{
		float peak = Pos(scene).y;
		for (int i = 0; i < frames; i++)
		{
			// Calls scene.Run directly rather than Scenes.Run, so errors from these frames are
			// caught only by the next Scenes.Run or Step.
			scene.Run("wait 1");
			peak = Math.Max(peak, Pos(scene).y);
		}
		return peak;
	}

	[Fact]
	public void WalksBothWaysAndTheWallStopsHim()
	{
		FightScene scene = Armed();
		// Twenty-five frames of walking left take him past x -2.5 from his start at 0.
		Run(scene, "key A", "wait 25", "nokey A");
		Assert.True(Pos(scene).x < -2.5f);
		Assert.Equal(-1, scene.Hero.LastFacedDirection);

		// Three hundred frames of walking right are more than enough to reach the wall. He stops
		// between 12.5 and 13.7, and the printed state shows the walk animation.
		string state = Run(scene, "key D", "wait 300");
		Assert.InRange(Pos(scene).x, 12.5f, 13.7f);
		Assert.Equal(1, scene.Hero.LastFacedDirection);
		Assert.Contains("GroundMovementDigital walk0", state);
	}

	[Fact]
	public void JumpsAndLandsByKTheJumpButtonAndTheUiButton()
	{
		FightScene scene = Armed();
		foreach (string press in new[] { "key K", "enter Jump Button", "click Button" })
		{
			// The release commands are sent after every kind of press, so the same line serves the
			// key, the jump button and the UI button.
			Run(scene, press, "wait 1", "nokey K", "exit Jump Button");
			Assert.IsType<AirMovementJump>(scene.Hero.CurrentMovement);
			// A second press in the air is dropped, not jumped on after landing.
			Run(scene, press, "wait 1", "nokey K", "exit Jump Button");
			Assert.InRange(Peak(scene, 80), 2.8f, 3.2f);
			// Back on the ground to three decimal places.
			Assert.Equal(0, Pos(scene).y, 3);
			Assert.IsType<GroundMovementDigital>(scene.Hero.CurrentMovement);
		}
	}

	[Fact]
	public void JumpsOffTheWallOnceNotTwice()
	{
		FightScene scene = Armed();
		// He walks to the right-hand wall, then jumps beside it.
		Run(scene, "key D", "wait 300", "nokey D", "key K", "wait 1", "nokey K");
		AirMovementJump jump = scene.Hero.GetComponent<AirMovementJump>();
		Assert.False(jump.isJumpWall);

		// A second press 12 frames into the jump, against the wall, makes a wall jump. It pushes
		// away from the wall to the left, which gives jumpWallDir -1.
		Run(scene, "wait 12", "key K", "wait 1", "nokey K");
		Assert.True(jump.isJumpWall);
		Assert.Equal(-1, jump.jumpWallDir);
		float x = Pos(scene).x;
		float rising = scene.Hero.Velocity.y;

		Run(scene, "key K", "wait 1", "nokey K");
		// A third press in the air must not add upward speed, so the vertical velocity only falls.
		Assert.True(scene.Hero.Velocity.y < rising);
		Run(scene, "wait 10");
		Assert.True(Pos(scene).x < x - 1);

		// Landed upright (no roll), a plain jump rises straight up.
		Run(scene, "wait 60");
		Assert.IsType<GroundMovementDigital>(scene.Hero.CurrentMovement);
		x = Pos(scene).x;
		Run(scene, "key K", "wait 1", "nokey K");
		Assert.False(jump.isJumpWall);
		Assert.InRange(Peak(scene, 80), 2.8f, 3.2f);
		Assert.Equal(x, Pos(scene).x, 3);

		// Once the hero is gone, the jump buttons call none of his handlers.
		UnityEngine.Object.Destroy(scene.Hero.gameObject);
		// Scenes.Run asserts that nothing threw while the buttons were pressed with the hero
		// destroyed.
		Run(scene, "wait 1", "click Button", "enter Jump Button", "exit Jump Button");
	}

	[Fact]
	public void RollsWithLOrTheRollingButtonAndStandsUpOnRelease()
	{
		FightScene scene = Armed();
		Run(scene, "key L", "wait 1", "nokey L");
		GroundMovementCrunch roll = Assert.IsType<GroundMovementCrunch>(scene.Hero.CurrentMovement);
		Run(scene, "wait 10");
		// After 10 frames of rolling he is between 1.5 and 2 to the right.
		Assert.InRange(Pos(scene).x, 1.5f, 2f);

		// Released, the roll ends with its turn, short of the wall.
		string state = Run(scene, "wait 200");
		// The roll ends between 3.9 and 4.1, still short of the wall.
		Assert.InRange(Pos(scene).x, 3.9f, 4.1f);
		Assert.True(roll.isRollToStandEnd);
		Assert.Contains("GroundMovementDigital", state);

		// The second roll, from the rolling button, starts at x 4 and ends near x 8.
		Run(scene, "down Rolling Button", "wait 1", "up Rolling Button");
		Assert.IsType<GroundMovementCrunch>(scene.Hero.CurrentMovement);
		Assert.False(roll.isRollToStandEnd);
		Run(scene, "wait 80");
		Assert.True(roll.isRollToStandEnd);
		Assert.IsType<GroundMovementDigital>(scene.Hero.CurrentMovement);
		Assert.InRange(Pos(scene).x, 7.9f, 8.1f);
	}

	[Fact]
	public void ATiltedLandingInBulletTimeRollsOnAndStandsUp()
	{
		FightScene scene = Armed();
		Run(scene, "key K", "wait 1", "nokey K", "key U D");
		GroundMovementCrunch roll = scene.Hero.GetComponent<GroundMovementCrunch>();
		int frames = 0;
		// Up to about 400 frames are allowed for the tilted landing to start the automatic roll.
		while (!roll.isAutoRun && frames++ < 400)
			scene.Run("wait 1");
		Assert.True(Vector2.Angle(Vector2.up, scene.Hero.rootPos.up) > 30);
		Run(scene, "nokey U D", "wait 2");
		Assert.IsType<GroundMovementCrunch>(scene.Hero.CurrentMovement);
		// Released, the hero stands upright again within two frames, to one decimal of a degree.
		Assert.Equal(0, Vector2.Angle(Vector2.up, scene.Hero.rootPos.up), 1);

		float x = Pos(scene).x;
		Run(scene, "wait 80");
		Assert.True(Pos(scene).x > x + 0.5f);
		Assert.True(roll.isRollFinish);
		Assert.IsType<GroundMovementDigital>(scene.Hero.CurrentMovement);
		Assert.Equal(0, Pos(scene).y, 3);
	}

	[Fact]
	public void TheStickAimsTheGunAndLeansHeadAndBody()
	{
		FightScene scene = Armed(joystick: true);
		GunAttacks gun = (GunAttacks)scene.Hero.Attacks;
		Quaternion arm = gun.gunRootTransform1.rotation;
		// Only the last stick position, (0.8, 0.6), sets the lean checked below.
		Run(scene, "stick 0.7 0.7", "wait 2", "stick 0.8 0.6", "wait 2");

		Assert.NotEqual(arm, gun.gunRootTransform1.rotation);
		// The stick angle is atan2(0.6, 0.8), about 36.87 degrees. The head leans 0.3 of that,
		// about 11.06, and the body 0.2, about 7.37.
		double lean = Math.Atan2(0.6, 0.8) * 180 / Math.PI;
		Assert.Equal(lean * 0.3, scene.Hero.Head.eulerAngles.z, 1);
		Assert.Equal(lean * 0.2, scene.Hero.Body.eulerAngles.z, 1);
	}

	[Fact]
	public void BulletTimeSlowsForItsBudgetThenRecharges()
	{
		FightScene scene = Armed();
		string state = Run(scene, "down Button Time Button", "wait 2");
		Assert.True(scene.Hero.isSlowTime);
		// Two frames after the press, time runs at under 0.35 of normal speed.
		Assert.True(Time.timeScale < 0.35f);
		Assert.Contains("BulletTimeStart", state);

		state = Run(scene, "wait 50");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("BulletTimeEnd", state);

		// Pressed right after the budget runs out, the button does nothing while it recharges.
		Run(scene, "down Button Time Button", "wait 2");
		Assert.False(scene.Hero.isSlowTime);
		// After 150 more frames it has recharged and slows time again.
		Run(scene, "wait 150", "down Button Time Button", "wait 2");
		Assert.True(scene.Hero.isSlowTime);
	}

	[Fact]
	public void WithNoWeaponHeNeitherJumpsNorRolls()
	{
		FightScene scene = FightSceneBuilder.Build();
		// Built without Armed, the hero has no weapon (index -1), so 30 frames of holding K and L
		// keep him walking on the ground.
		Run(scene, "key K L", "wait 30");
		Assert.Equal(-1, scene.Hero.GetWeaponIndex());
		Assert.IsType<GroundMovementDigital>(scene.Hero.CurrentMovement);
		Assert.Equal(0, Pos(scene).y, 3);
	}

	[Fact]
	public void SwitchingWeaponInTheAirFallsAndLands()
	{
		FightScene scene = Armed();
		// The weapon button is pressed 15 frames into a jump, while the hero is still above y 1.
		Run(scene, "key K", "wait 15", "nokey K", "down weapon/Weapon Button4", "wait 1", "up weapon/Weapon Button4");
		Assert.IsType<ChangeGunMovement>(scene.Hero.CurrentMovement);
		Assert.True(Pos(scene).y > 1);
		Run(scene, "wait 60");
		Assert.Equal(0, Pos(scene).y, 3);
		// Weapon button 4 selects index 3, as button 2 in Armed selects the pistol.
		Assert.Equal(3, scene.Hero.GetWeaponIndex());
		Assert.IsType<GroundMovementDigital>(scene.Hero.CurrentMovement);
	}
}
