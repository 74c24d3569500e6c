/*
 * Tests drive a built fight scene with scripted text commands given to Run, such as key presses,
 * mouse positions, pointer downs, stick values and waits. They then check the camera position,
 * sprite sorting orders, gizmo output, the Spine model's state, the crosshair bone and the
 * touch-button states. Each test builds its own scene, either with FightSceneBuilder.Build or with
 * Armed. The text that Run returns is searched for drawn shapes and state names.
 */
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZendaRa.StrategyGameKit;
using static Scenes;

/// <summary>
/// The camera, sorting, gizmos, the Spine samples and the touch controls through the example's scene;
/// then the rules of the touch canvas they rest on.
/// </summary>
public class UiCameraSpineTests
{
	/// <summary>
	/// Finds a child of the scene canvas by name and reads its component. Slash paths such as
	/// weapon/Weapon Button2 work because Transform.Find accepts them. A wrong name makes Find
	/// return null, so the GetComponent call throws.
	/// </summary>
	static T Ui<T>(FightScene scene, string name) => scene.Canvas.transform.Find(name).GetComponent<T>();

	[Fact]
	public void TheCameraFollowsTheHeroWithinItsBounds()
	{
		FightScene scene = Armed();
		Transform camera = scene.Camera.transform;
		// Holding D for 50 waits carries the hero past x=4. The camera then trails the hero by at
		// most 1.5 units on x, while its y and z stay at 2 and -10.
		Run(scene, "key D", "wait 50");
		float hero = scene.Hero.transform.position.x;
		Assert.True(hero > 4);
		Assert.InRange(camera.position.x, hero - 1.5f, hero);
		Assert.Equal(2, camera.position.y, 2);
		Assert.Equal(-10, camera.position.z, 2);

		// D is released before A is held. The hero runs past x=-35, but the camera stops at -30
		// instead of following.
		Run(scene, "nokey D", "key A", "wait 360");
		Assert.True(scene.Hero.transform.position.x < -35);
		Assert.Equal(-30, camera.position.x, 2);
	}

	[Fact]
	public void InitChangeRaisesTheHerosSortingOrderOnce()
	{
		FightScene scene = FightSceneBuilder.Build();
		Run(scene, "wait 20");
		int[] orders = scene.Hero.GetComponentsInChildren<SpriteRenderer>().Select(s => s.sortingOrder).ToArray();
		// The exact values 10 and 12 after 20 waits pin the change to a single raise. Applying it
		// again would give larger orders.
		Assert.Equal(new[] { 10, 12 }, orders);
	}

	[Fact]
	public void GizmosOutlineTheAssassinationZonesAndTheGunsCircleAndFollowTheirObjects()
	{
		FightScene scene = Armed();
		// The output starts with the shape count, 17 here. The gun's circle is a sphere of radius
		// 0.5 at (-9, 1.5, 0). One zone is a green box from (0.5, 0) to (2.5, 2), drawn as four
		// edges.
		string drawn = Run(scene, "gizmos");
		Assert.StartsWith("gizmos 17", drawn);
		Assert.Contains("sphere (-9.00, 1.50, 0.00) r=0.50", drawn);
		foreach (string edge in new[] { "(0.50, 0.00, 0.00) (2.50, 0.00, 0.00)", "(2.50, 0.00, 0.00) (2.50, 2.00, 0.00)",
			"(2.50, 2.00, 0.00) (0.50, 2.00, 0.00)", "(0.50, 2.00, 0.00) (0.50, 0.00, 0.00)" })
			Assert.Contains("line " + edge + " rgba(0.00,1.00,0.00,1.00)", drawn);

		// Moving the hero to x=10 shifts that box's first edge by exactly 10, so the zone is drawn
		// relative to the hero on each call.
		scene.Hero.transform.position = new Vector3(10, 0, 0);
		Assert.Contains("line (10.50, 0.00, 0.00) (12.50, 0.00, 0.00)", Run(scene, "gizmos"));

		// With neither collider there is nothing to outline, and nothing throws.
		new GameObject("no collider").AddComponent<ProjectileGizmo>();
		// The count stays 17 after the object without colliders is added, so that object adds no
		// shape.
		Assert.StartsWith("gizmos 17", Run(scene, "gizmos"));
	}

	[Fact]
	public void SpineboyInputDrivesTheModel()
	{
		FightScene scene = FightSceneBuilder.Build();
		// Holding A with LeftControl for 25 waits turns the model left, logs Running and fires at
		// least one shot.
		string state = Run(scene, "key A LeftControl", "wait 25");
		Assert.True(scene.Spineboy.facingLeft);
		Assert.Contains("Running", state);
		Assert.True(scene.Spineboy.shotCount > 0);

		// Both keys are released before Space, so the jump state is read with no run input still
		// held.
		Run(scene, "nokey A LeftControl", "key Space", "wait 5");
		Assert.Equal(Spine.Unity.Examples.SpineBeginnerBodyState.Jumping, scene.Spineboy.state);
	}

	[Fact]
	public void TheTargetBoneFollowsTheMouseMirroredWhenFlipped()
	{
		FightScene scene = FightSceneBuilder.Build();
		Bone bone = scene.Spineboy.GetComponent<SkeletonAnimation>().Skeleton.FindBone("crosshair");
		// The mouse at the screen centre, 960,540, puts the bone at (20, 2).
		Run(scene, "mouse 960 540", "wait 1");
		Assert.Equal(20, bone.X, 3);
		Assert.Equal(2, bone.Y, 3);

		scene.Spineboy.facingLeft = true;
		Run(scene, "mouse 1440 810", "wait 1");
		// The mouse moves 480 px right and 270 px up, a quarter of the screen each way. That adds
		// 0.25*2*5*1920/1080, about 4.444, on x, mirrored to about -24.444 because the model faces
		// left. y rises by 2.5, from 2 to 4.5.
		Assert.Equal(-(20 + 0.25f * 2 * 5 * 1920 / 1080), bone.X, 3);
		Assert.Equal(4.5f, bone.Y, 3);
	}

	[Fact]
	public void TouchButtonsGoDownHeldAndUpAndShrinkOnlyWhenDown()
	{
		FightScene scene = Armed();
		var input = scene.Hero.GetComponent<SingleJoyStickInput>();
		var shoot = Ui<TouchButton>(scene, "Shoot Button");
		// A press sets DOWN, which GetActionButtonState(1) also reports, and scales the button to
		// 0.8. Releasing sets UP and restores scale 1.
		Run(scene, "down Shoot Button");
		Assert.Equal(ButtonState.DOWN, input.ShootButton);
		Assert.Equal(ButtonState.DOWN, input.GetActionButtonState(1));
		Assert.Equal(0.8f, shoot.transform.localScale.x, 3);

		Run(scene, "up Shoot Button");
		Assert.Equal(ButtonState.UP, input.ShootButton);
		Assert.Equal(1, shoot.transform.localScale.x);

		// A direct OnPointerDown with a nonzero delta gives HELD and leaves the scale at 1. Only
		// the DOWN state shrinks the button.
		shoot.OnPointerDown(new PointerEventData { position = shoot.transform.position, delta = new Vector2(3, 0) });
		Assert.Equal(ButtonState.HELD, input.ShootButton);
		Assert.Equal(1, shoot.transform.localScale.x);

		// A pointer down at (10,10) sent through Host leaves the shoot state at NONE.
		Host.PointerDown(shoot.gameObject, new Vector2(10, 10));
		Assert.Equal(ButtonState.NONE, input.ShootButton);
	}

	[Fact]
	public void TheHeroReadsTheKeyboardOrTheStickByMode()
	{
		FightScene scene = Armed();
		var input = scene.Hero.GetComponent<SingleJoyStickInput>();
		// In the default mode the stick alone leaves the hero at x=0. Keys D and W give a joystick
		// vector of (1,1,0), which is not normalised, and move the hero right.
		Run(scene, "stick 1 0", "wait 10");
		Assert.Equal(0, scene.Hero.transform.position.x, 3);
		Run(scene, "stick 0 0", "key D W", "wait 20");
		Assert.Equal(new Vector3(1, 1, 0), input.JoystickInputVector);
		Assert.Equal(1, input.VerticalAxisDigital);
		Assert.True(scene.Hero.transform.position.x > 0.5f);

		// In joystick mode the raw vector stays (-1,1,0), but the joystick vector is scaled to
		// length 1 and the digital horizontal axis reads -1.
		scene = Armed(joystick: true);
		input = scene.Hero.GetComponent<SingleJoyStickInput>();
		float x = scene.Hero.transform.position.x;
		Run(scene, "stick -1 1", "wait 1");
		Assert.Equal(new Vector3(-1, 1, 0), input.UnNormalizedInputVector);
		Assert.Equal(1, input.JoystickInputVector.magnitude, 3);
		Assert.Equal(-1, input.HorizontalAxisDigital);
		// A stick of (-0.3,-0.4) passes -0.3 straight through to the analog axis and gives -1 on
		// the digital vertical axis. A zero stick then gives a zero vector and digital 0.
		Run(scene, "stick -0.3 -0.4", "wait 20");
		Assert.Equal(-0.3f, input.HorizontalAxis, 3);
		Assert.Equal(-1, input.VerticalAxisDigital);
		Assert.True(scene.Hero.transform.position.x < x - 1);
		Run(scene, "stick 0 0");
		Assert.Equal(Vector3.zero, input.JoystickInputVector);
		Assert.Equal(0, input.HorizontalAxisDigital);
	}

	[Fact]
	public void ThePadShowsOnceInitWiresItAndTheChosenWeaponIsLit()
	{
		FightScene scene = FightSceneBuilder.Build();
		// The pad image starts disabled and is enabled after one wait.
		Image pad = Ui<Image>(scene, "Single Joystick");
		Assert.False(pad.enabled);
		Run(scene, "wait 1");
		Assert.True(pad.enabled);

		Run(scene, "down weapon/Weapon Button2", "wait 2", "up weapon/Weapon Button2", "wait 30");
		// After weapon button 2 is chosen, the button backgrounds are read in hierarchy order.
		// Index 1 is white and every other one is gray.
		Color[] colors = scene.Canvas.transform.Find("weapon").GetComponentsInChildren<TouchButton>().Select(b => b.bgImage.color).ToArray();
		Assert.Equal(Color.white, colors[1]);
		Assert.All(colors.Where((c, i) => i != 1), c => Assert.Equal(Color.gray, c));
	}

	[Fact]
	public void TheAssButtonIsGreyForTheAssassinationCooldown()
	{
		FightScene scene = Armed();
		Image ass = Ui<Image>(scene, "Ass Button");
		// An enemy is spawned before the Ass button is pressed. Fifty waits later the button is
		// gray, and after 400 more it is white again.
		Run(scene, "enemy pistol 2", "wait 2", "down Ass Button", "wait 2", "up Ass Button", "wait 50");
		Assert.Equal(Color.gray, ass.color);
		Run(scene, "wait 400");
		Assert.Equal(Color.white, ass.color);
	}
}
