/*
 * Builds the whole fight scene in code with one call. Build resets Host and empties the audio and
 * event recorders. Then, between Host.BeginLoad and Host.EndLoad, it creates the framework object,
 * the level colliders, the camera, the canvas, the physics gun stand, the hero, Spineboy and the
 * prefab templates, and wires the camera and the Reload Button to the hero. Small helpers (Obj,
 * Box, Body, Layer, Ui, Bone) create objects and components with fixed settings and are shared by
 * every step. Enemy kinds are described by four parallel arrays indexed the same way, and the
 * returned FightScene holds the references its commands use.
 */
using System;
using Spine.Unity;
using Spine.Unity.Examples;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// Builds the fight scene as the level and its prefabs hold it: framework, level geometry, camera,
/// touch canvas, hero, Spineboy, and the prefabs the scripts load by path. Ground top is y = 0.
/// </summary>
public static class FightSceneBuilder
{
	/// <summary>
	/// FightScene.Spawn loads from this same prefix, so registration here and loading there agree
	/// on "Prefab/Enemy/" + kind.
	/// </summary>
	public const string EnemyPath = "Prefab/Enemy/";

	/// <summary>Enemy kind -> monster id, AI attack class, gun (animation) index.</summary>
	public static readonly string[] EnemyKinds = { "pistol", "suncha", "mp5", "twomp5", "shotgun", "submachine", "boss" };
	/// <summary>
	/// Parallel to EnemyKinds: Enemy(i) indexes MonsterIds, AiAttacks and GunIndexes with the same
	/// i. For example, "boss" at index 6 gets monster id "1001", AIBossGunAttacks and gun index 0.
	/// A shorter array would throw while building the prefabs.
	/// </summary>
	static readonly string[] MonsterIds = { "101", "102", "103", "104", "105", "106", "1001" };
	static readonly Type[] AiAttacks = { typeof(AIPistolGunAttacks), typeof(AISunchaGunAttacks), typeof(AIMp5GunAttacks),
		typeof(AITwoMp5GunAttacks), typeof(AIShotGunAttacks), typeof(AISubMachineGunAttacks), typeof(AIBossGunAttacks) };
	static readonly int[] GunIndexes = { 1, 2, 3, 4, 5, 6, 0 };

	/// <summary>The hero's weapons in order: attack class and gun manager (ammo and cooldowns come from the attack data).</summary>
	static readonly Type[] HeroAttacks = { typeof(GunAttacks), typeof(GunAttacks), typeof(SunchaAttacks), typeof(GunAttacks),
		typeof(TwoMp5Attacks), typeof(ShotgunAttacks), typeof(SubmachineAttacks) };
	/// <summary>
	/// Seven gun managers, matching the seven entries of HeroAttacks and the seven Weapon Buttons
	/// built in Canvas.
	/// </summary>
	static readonly Type[] HeroGuns = { typeof(KnifeGunManager), typeof(PistolGunManager), typeof(SunchaGunManager),
		typeof(Mp5GunManager), typeof(TwoMp5GunManager), typeof(ShotGunManager), typeof(SubmachineGunManager) };

	/// <summary>With joystick, the hero reads the on-screen joystick (isKeyboard off), as in the touch build.</summary>
	public static FightScene Build(bool joystick = false)
	{
		// Host and both recorders start empty, so a rebuild carries nothing over and the first
		// State reports only this scene's tones and events.
		Host.Reset();
		AudioManager.Instance.Played.Clear();
		XJEventManager.Instance.Posted.Clear();
		Host.BeginLoad();
		var scene = new FightScene();
		new GameObject("ZendaRaFramework").AddComponent<ZendaRaFramework>();
		Level();
		scene.Camera = MainCamera();
		scene.Canvas = Canvas(scene.Camera);
		// PhysicsGun needs the canvas's Single Joystick, so it comes after Canvas, and it must
		// come before Hero (see PhysicsGun).
		PhysicsGun(scene.Canvas);
		scene.Hero = Hero(joystick);
		// The camera follow target can only be set once the hero exists.
		scene.Camera.GetComponent<ConstrainedCamera>().target = scene.Hero.transform;
		// The Reload Button's onClick holds the hero's PlayerController.ChangeBullet, as the scene's persistent call.
		scene.Canvas.transform.Find("Reload Button").GetComponent<Button>().onClick.AddListener(scene.Hero.GetComponent<PlayerController>().ChangeBullet);
		scene.Spineboy = Spineboy(scene.Camera);
		Prefabs();
		Host.EndLoad();
		return scene;
	}

	/// <summary>
	/// SetParent with worldPositionStays false, then localPosition, so x and y are relative to the
	/// parent, or world coordinates when there is no parent.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The offset moves the collider centre from the object's origin: Box(hero, 1.2, 2.2, true, 0,
	/// 1.1) spans y 0 to 2.2, so the origin sits at the feet.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger, float ox = 0, float oy = 0)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.offset = new Vector2(ox, oy);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Gravity defaults to 1; callers pass 0 for kinematic bodies and for things that must not
	/// fall, such as bullets.
	/// </summary>
	static Rigidbody2D Body(GameObject go, RigidbodyType2D type, float gravity = 1)
	{
		var body = go.AddComponent<Rigidbody2D>();
		body.bodyType = type;
		body.gravityScale = gravity;
		return body;
	}

	static void Layer(GameObject go, string layer) => go.layer = LayerMask.NameToLayer(layer);

	static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

	/// <summary>Ground from x -40 to 80, a wall at x 15 to 16, a loose crate at x -6.</summary>
	static void Level()
	{
		// Centre x 20 and width 120 give x -40 to 80; centre y -1 and height 2 put the top at y 0,
		// the ground top the scene uses.
		GameObject ground = Obj("Ground", null, 20, -1);
		Box(ground, 120, 2, false);
		Layer(ground, "ground");
		// Centre y 4 and height 8 make the wall stand from y 0 to 8.
		GameObject wall = Obj("Wall", null, 15.5f, 4);
		Box(wall, 1, 8, false);
		Layer(wall, "Wall");
		// Centre y 1 and size 2 seat the crate on the ground, and its dynamic body with gravity
		// lets it be pushed and fall.
		GameObject crate = Obj("Crate", null, -6, 1);
		Box(crate, 2, 2, false);
		Body(crate, RigidbodyType2D.Dynamic);
		Layer(crate, "MoveItem");
	}

	static Camera MainCamera()
	{
		GameObject go = Obj("Main Camera");
		go.tag = "MainCamera";
		// At z -10 the camera looks toward the z = 0 plane where everything is built, and
		// orthographic size 5 shows 10 world units of height.
		go.transform.position = new Vector3(0, 2, -10);
		var camera = Add<Camera>(go);
		camera.orthographicSize = 5;
		var follow = Add<ConstrainedCamera>(go);
		follow.offset = new Vector3(0, 2, -10);
		follow.min = new Vector3(-30, 2, -10);
		follow.max = new Vector3(70, 8, -10);
		return camera;
	}

	/// <summary>A canvas child at (x, y) pixels, w by h, with an Image.</summary>
	static Image Ui(string name, Transform parent, float x, float y, float w, float h)
	{
		GameObject go = Obj(name, parent);
		// Adding a RectTransform replaces the plain Transform, so the position and size that
		// follow are in canvas pixels.
		var rect = go.AddComponent<RectTransform>();
		rect.localPosition = new Vector3(x, y, 0);
		rect.sizeDelta = new Vector2(w, h);
		return go.AddComponent<Image>();
	}

	static void Button(string name, Transform parent, float x, float y)
	{
		// Every such button is 140 pixels square, and its TouchButton keeps its own Image as
		// bgImage for FightSceneView to recolour.
		Image image = Ui(name, parent, x, y, 140, 140);
		image.gameObject.AddComponent<TouchButton>().bgImage = image;
	}

	/// <summary>The touch canvas in screen pixels (1920 x 1080, origin bottom left).</summary>
	static FightSceneView Canvas(Camera camera)
	{
		GameObject go = Obj("FightSceneView");
		var screen = go.AddComponent<RectTransform>();
		// A zero pivot puts the canvas origin at its bottom-left corner, so child positions are
		// pixels from the bottom left of the 1920 by 1080 screen.
		screen.pivot = Vector2.zero;
		screen.sizeDelta = new Vector2(1920, 1080);
		var view = go.AddComponent<FightSceneView>();
		view.MainCamera = camera;
		Button("Shoot Button", go.transform, 1760, 180);
		Button("Rolling Button", go.transform, 1580, 120);
		Button("Button Time Button", go.transform, 1760, 380);
		Button("Ass Button", go.transform, 1580, 320);
		Image pad = Ui("Single Joystick", go.transform, 260, 260, 300, 300);
		pad.gameObject.AddComponent<SingleJoystick>();
		// Only the Image is disabled; the object and its SingleJoystick stay active and are still
		// found by name.
		pad.enabled = false;
		GameObject weapons = Obj("weapon", go.transform);
		weapons.AddComponent<RectTransform>();
		for (int i = 0; i < 7; i++)
			Button("Weapon Button" + (i == 0 ? "" : "" + (i + 1)), weapons.transform, 560 + 160 * i, 980);
		Ui("Jump Button", go.transform, 1400, 200, 140, 140).gameObject.AddComponent<TouchButtonNew>();
		GameObject button = Ui("Button", go.transform, 1760, 580, 140, 140).gameObject;
		button.AddComponent<Button>();
		// FightSceneView.Start finds this ButtonTest through GetComponentInChildren to connect its
		// jump call.
		button.AddComponent<ButtonTest>();
		// It gets only a Button here; Build adds its listener once the hero exists.
		Ui("Reload Button", go.transform, 1580, 580, 140, 140).gameObject.AddComponent<Button>();
		return view;
	}

	/// <summary>The hero prefab as placed in the level: tagged Player, standing at x 0.</summary>
	static Character Hero(bool joystick)
	{
		GameObject hero = Obj("Hero");
		hero.tag = "Player";
		// Kinematic with no gravity, so physics does not move the hero; only its scripts do.
		Body(hero, RigidbodyType2D.Kinematic, 0);
		// Outside the hurt boxes on every side, so a pickup meets it first.
		Box(hero, 1.2f, 2.2f, true, 0, 1.1f);

		// The skeleton: rootPos, flipped to face and turned in bullet time.
		GameObject spine = Obj("skeleton", hero.transform);
		Add<SkeletonRagdoll2D>(spine);
		GameObject hurt = Obj("HurtBox", spine.transform);
		HurtBox(hurt.transform, "head", 0, 1.7f, 0.6f, 0.6f, "Player");
		HurtBox(hurt.transform, "body", 0, 0.9f, 0.8f, 1.2f, "Player");
		Obj("middlePos", hurt.transform, 0, 1.1f);
		Transform feet = Obj("feetPos", hero.transform).transform;
		Transform walkHead = Obj("walkHead", spine.transform, 0, 1.7f).transform;
		Transform walkBody = Obj("walkBody", spine.transform, 0, 1).transform;
		Transform walkListen = Obj("walkListen", spine.transform, 0, 0.3f).transform;
		Obj("rollHeightPos", spine.transform, 0, 0.5f);
		// Two objects named shenzi sit at the same local point: one under a "collider" holder, and
		// one directly under the skeleton with a kinematic body.
		Obj("shenzi", Obj("collider", spine.transform).transform, 0.6f, 1);
		Body(Obj("shenzi", spine.transform, 0.6f, 1), RigidbodyType2D.Kinematic, 0);
		Sprite(spine.transform, "shadow", 0);
		Sprite(spine.transform, "gun", 2);

		// Bones the scripts drive (SkeletonUtility), with the guns' muzzles and shell ports.
		GameObject utility = Obj("SkeletonUtility-Root", spine.transform);
		Transform root = Obj("root", utility.transform).transform;
		Bone(root, "touying", 0, 0);
		Obj("up", root, 0, 1.2f);
		Transform body = Bone(root, "shenti", 0, 1);
		Transform head = Bone(body, "tou", 0, 0.7f);
		Transform arm1 = Bone(body, "dabi1", 0.1f, 0.4f);
		Transform hand1 = Obj("shou1", Obj("xiaobi1", arm1, 0.3f, 0).transform, 0.3f, 0).transform;
		// Points for guns held in the first hand hang off shou1, 0.5 ahead for muzzles and 0.2
		// ahead for shell ports; the 2_1 and 4_1 points go on the second hand below.
		foreach (string point in new[] { "danke_0_0", "qiangkou1_shot", "gunpoint_1_0", "gunpoint_3_0", "gunpoint_5", "gunpoint_6" })
			Obj(point, hand1, 0.5f, 0.1f);
		foreach (string port in new[] { "danke_1_0", "danke_3_0", "danke_5_0", "danke_6_0" })
			Obj(port, hand1, 0.2f, 0.15f);
		Transform gunMiddle = Obj("gunMiddle", hand1, 0.3f, 0).transform;
		Transform arm2 = Bone(body, "dabi2", -0.1f, 0.4f);
		Transform hand2 = Obj("shou2", Obj("xiaobi2", arm2, 0.3f, 0).transform, 0.3f, 0).transform;
		foreach (string point in new[] { "gunpoint_2_1", "gunpoint_4_1" })
			Obj(point, hand2, 0.5f, 0.1f);
		foreach (string port in new[] { "danke_2_1", "danke_4_1" })
			Obj(port, hand2, 0.2f, 0.15f);
		foreach (Type gun in HeroGuns)
			((GunManager)utility.AddComponent(gun)).bulletDelay = 0.05f;

		// The landing check, its trigger reaching just below the feet, over the upper and lower body skeletons.
		GameObject landing = Obj("JumpToRoll", hero.transform);
		// A 0.8 by 1 trigger with offset 0.2 spans y -0.3 to 0.7 relative to the hero's origin,
		// reaching 0.3 below the feet.
		Box(landing, 0.8f, 1, true, 0, 0.2f);
		landing.AddComponent<JumpToRoll>();
		var bridge = Add<AnimationBridge>(hero);
		bridge.skeletonAnimation = Add<SkeletonAnimation>(Obj("Up", landing.transform));
		bridge.skeletonAnimation2 = Add<SkeletonAnimation>(Obj("Down", landing.transform));

		Add<CharacterTouchCollider>(Obj("TouchCollider", hero.transform, 0, 1)).jumpStandTime = 0.3f;
		// The ground zones are 2 by 2, centred 1.5 to each side at y 1, covering y 0 to 2. The
		// jump zones are 2 by 3 at y -1, covering y -2.5 to 0.5, mostly below the hero.
		AssZone(hero.transform, AssassinateDir.right_ground, 1.5f, 1, 2, 2);
		AssZone(hero.transform, AssassinateDir.left_ground, -1.5f, 1, 2, 2);
		AssZone(hero.transform, AssassinateDir.right_jump, 1.5f, -1, 2, 3);
		AssZone(hero.transform, AssassinateDir.left_jump, -1.5f, -1, 2, 3);
		Add<LimitCollider>(Obj("LimitCollider", hero.transform)).body = body;

		var character = Add<Character>(hero);
		character.CharacterId = "1";
		character.rootPos = spine.transform;
		character.Head = head;
		character.Body = body;
		character.feetPos = feet;
		character.walkHead = walkHead;
		character.walkBody = walkBody;
		character.walkListen = walkListen;
		// The default build reads the keyboard; with joystick set the hero reads the on-screen
		// pad.
		Add<SingleJoyStickInput>(hero).isKeyboard = !joystick;
		Add<SingleJoystickTouchController>(hero).enabled = false;
		var player = Add<PlayerController>(hero);
		player.headRotate = 0.3f;
		player.bodyRotate = 0.2f;
		Add<InitChange>(hero).sortingLayer = 10;

		// Movements in priority order: the first that wants control gets it.
		Add<PlayerDeathMovement>(hero);
		var ass = Add<AssassinateMovement>(hero);
		// One array instance is assigned to all four fields of each group, so changing an element
		// of one changes all four.
		ass.ground_right_0 = ass.ground_left_0 = ass.jump_right_0 = ass.jump_left_0 = new[] { 6f };
		ass.ground_right_1 = ass.ground_left_1 = ass.jump_right_1 = ass.jump_left_1 = new[] { 4f };
		Add<ChangeBulletMovement>(hero).speed = 3;
		Add<ChangeGunMovement>(hero).speed = 3;
		Add<GroundMovementCrunch>(hero).speed = 8;
		var jump = Add<AirMovementJump>(hero);
		jump.speed = 6;
		jump.jumpHeight = 3;
		jump.jumpHeightWithWall = 2.5f;
		jump.jumpXSpeedWithWall = 6;
		jump.rotateSpeed = 360;
		jump.rotateSpeedWithWall = 180;
		jump.maxRotateSpeddWithWall = 30;
		jump.showJumpStartedAnimation = true;
		jump.fallDownPos = feet;
		Add<GroundMovementDigital>(hero).speed = 6;

		// Added in HeroAttacks order and all disabled. The cast requires each listed type to be a
		// GunAttacks, and every one shares the same gunMiddle and a 60 degree limit.
		for (int i = 0; i < HeroAttacks.Length; i++)
		{
			var attack = (GunAttacks)hero.AddComponent(HeroAttacks[i]);
			attack.enabled = false;
			attack.maxRotateDegree = 60;
			attack.gunMiddle = gunMiddle;
		}
		return character;
	}

	static void HurtBox(Transform parent, string name, float x, float y, float w, float h, string tag)
	{
		GameObject go = Obj(name, parent, x, y);
		go.tag = tag;
		Box(go, w, h, true);
		go.AddComponent<CharacterHurtBox>();
	}

	static Transform Bone(Transform parent, string name, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		// Override mode on every bone made this way.
		go.AddComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;
		return go.transform;
	}

	static void Sprite(Transform parent, string name, int order)
	{
		Obj(name, parent).AddComponent<SpriteRenderer>().sortingOrder = order;
	}

	static void AssZone(Transform hero, AssassinateDir dir, float x, float y, float w, float h)
	{
		GameObject go = Obj("Assassinate " + dir, hero, x, y);
		Box(go, w, h, true);
		go.AddComponent<AssassinateCollider>().assDir = dir;
		go.AddComponent<ProjectileGizmo>();
	}

	/// <summary>
	/// A stand with a gun on a pivot that the joystick pushes around (AttacksPhysics), at x -12. Built before
	/// the hero, whose input must be the last one awake (SingleJoyStickInput.Instance).
	/// </summary>
	static void PhysicsGun(FightSceneView canvas)
	{
		// The stand sits at x -12 on the ground top, with CharacterId "1" like the hero.
		GameObject stand = Obj("PhysicsGun", null, -12, 0);
		var character = Add<Character>(stand);
		character.CharacterId = "1";
		character.rootPos = stand.transform;
		character.feetPos = Obj("feetPos", stand.transform).transform;
		Add<SingleJoyStickInput>(stand).singleJoystick = canvas.transform.Find("Single Joystick").GetComponent<SingleJoystick>();
		var attack = Add<AttacksPhysics>(stand);
		attack.gunRotateCenterTransform = Obj("pivot", stand.transform, 0, 1.5f).transform;
		GameObject gun = Obj("gun", attack.gunRotateCenterTransform, 3, 0);
		// The gun hangs 3 units from the pivot on a kinematic body, with a trigger circle for
		// overlaps.
		attack.gunRigidbody2D = Body(gun, RigidbodyType2D.Kinematic, 0);
		gun.AddComponent<CircleCollider2D>().isTrigger = true;
		gun.AddComponent<ProjectileGizmo>();
	}

	static SpineboyBeginnerModel Spineboy(Camera camera)
	{
		// Spineboy stands at x -20, left of the hero and the physics gun.
		GameObject go = Obj("Spineboy", null, -20, 0);
		var skeleton = Add<SkeletonAnimation>(go);
		var model = Add<SpineboyBeginnerModel>(go);
		Add<SpineboyBeginnerInput>(go).model = model;
		var target = Add<SpineboyTargetController>(go);
		target.skeletonAnimation = skeleton;
		// The target controller drives the skeleton's "crosshair" bone using this camera.
		target.boneName = "crosshair";
		target.camera = camera;
		return model;
	}

	/// <summary>A prefab: registered under its path first (a template gets no messages), then built.</summary>
	static GameObject Template(string path, string name)
	{
		GameObject go = Obj(name);
		Host.RegisterPrefab(path, go);
		return go;
	}

	static void Prefabs()
	{
		// BossAttackBox reaches the boss's maxPlayerDistance (4) on each side, so every close strike can land.
		foreach (var (name, w, h) in new[] { ("Bullet", 0.3f, 0.1f), ("ShotBullet", 0.3f, 0.1f), ("BossBullet", 0.5f, 0.2f),
			("KnifeBox", 1.2f, 1.2f), ("BossAttackBox", 8f, 6f) })
		{
			GameObject bullet = Template("Prefab/Bullet/" + name, name);
			// A dynamic body with zero gravity keeps a bullet on its course, and the trigger box
			// reports overlaps without blocking.
			Body(bullet, RigidbodyType2D.Dynamic, 0);
			Box(bullet, w, h, true);
			bullet.AddComponent<SpriteRenderer>();
			bullet.AddComponent<Bullet>();
		}
		foreach (string name in new[] { "ShellCasePistol", "ShellCaseShot", "ShellCaseSubmachine", "ShellCaseBoss" })
		{
			GameObject shell = Template("Prefab/ShellCase/" + name, name);
			Layer(shell, "ShellCase");
			// Shell cases keep gravity and a solid box on their own layer, so they fall and land.
			Body(shell, RigidbodyType2D.Dynamic);
			Box(shell, 0.1f, 0.05f, false);
			shell.AddComponent<SpriteRenderer>();
		}
		foreach (string id in new[] { "fight/SparkyMuzzleFire", "Fire/Fire", "Blink/Blink" })
			Template("Prefab/Effect/" + id, id).AddComponent<PoolObject>();

		GameObject item = Template("Prefab/ItemObject/ItemObject", "ItemObject");
		// A static trigger, so a dropped item does not move once placed and only reports overlaps.
		Body(item, RigidbodyType2D.Static, 0);
		Box(item, 0.6f, 0.6f, true);
		item.AddComponent<ItemObject>();
		Sprite(item.transform, "sprite", 5);

		GameObject projectile = Template("Prefab/Projectile/Projectile", "Projectile");
		Body(projectile, RigidbodyType2D.Kinematic, 0);
		Box(projectile, 0.5f, 0.5f, true);
		projectile.AddComponent<SpriteRenderer>();
		projectile.AddComponent<Projectile>();
		projectile.AddComponent<ProjectileGizmo>();

		GameObject deathWeapon = Template("Prefab/Weapon/deathWeapon", "deathWeapon");
		// Dynamic with gravity and a solid box, so it falls and comes to rest.
		Body(deathWeapon, RigidbodyType2D.Dynamic);
		Box(deathWeapon, 0.8f, 0.2f, false);

		for (int i = 0; i < EnemyKinds.Length; i++)
			Enemy(i);
	}

	/// <summary>An enemy gunner or the boss; its root is its rootPos, its x scale its facing.</summary>
	static void Enemy(int kind)
	{
		// This flag picks the AI class, the attack settings and the ground movements further down.
		bool boss = EnemyKinds[kind] == "boss";
		GameObject enemy = Template(EnemyPath + EnemyKinds[kind], EnemyKinds[kind]);
		enemy.tag = "Enemy";
		Body(enemy, RigidbodyType2D.Kinematic, 0);
		// A 1 by 2 trigger with offset 1 spans y 0 to 2 above the enemy's feet.
		Box(enemy, 1, 2, true, 0, 1);

		GameObject spine = Obj("Spine Animation", enemy.transform);
		spine.AddComponent<AnimationBridge>().skeletonAnimation = spine.AddComponent<SkeletonAnimation>();
		spine.AddComponent<Animator>();
		foreach (var (name, y, h) in new[] { ("head", 1.7f, 0.6f), ("up", 1.1f, 0.8f), ("down", 0.35f, 0.7f) })
		{
			GameObject part = Obj(name, spine.transform, 0, y);
			Box(part, 0.8f, h, true);
			part.AddComponent<CharacterHurtBox>();
			// Each hurt part is a dynamic body of mass 50 with zero gravity, and its hinge joint
			// starts disabled.
			Body(part, RigidbodyType2D.Dynamic, 0).mass = 50;
			part.AddComponent<HingeJoint2D>().enabled = false;
		}
		Obj("middlePos", spine.transform, 0, 1.1f);
		Transform body = Obj("shenti", spine.transform, 0, 1).transform;
		Transform head = Obj("tou", body, 0, 0.7f).transform;
		Transform arm = Obj("dabi_right", body, 0.1f, 0.4f).transform;
		// Nested hand and gun objects from the right arm outward; the muzzle points below attach
		// to the innermost qiang0 at (0.4, 0.1).
		Transform gun = Obj("qiang0", Obj("qiang0", Obj("qiang1", Obj("shou1", arm, 0.6f, 0).transform).transform).transform, 0.4f, 0.1f).transform;
		foreach (string point in new[] { "gunpoint_0", "gunpoint_1_0", "gunpoint_3_0", "gunpoint_5", "gunpoint_6" })
			Obj(point, gun);
		Transform arm2 = Obj("dabi2", body, -0.1f, 0.4f).transform;
		foreach (string point in new[] { "gunpoint_2_1", "gunpoint_4_1" })
			Obj(point, arm2, 1, 0.1f);

		var character = Add<Character>(enemy);
		character.CharacterId = MonsterIds[kind];
		character.rootPos = enemy.transform;
		character.Head = head;
		character.Body = body;
		character.feetPos = Obj("feetPos", enemy.transform).transform;
		character.walkHead = Obj("walkHead", enemy.transform, 0, 1.7f).transform;
		character.walkBody = Obj("walkBody", enemy.transform, 0, 1).transform;
		character.walkListen = Obj("walkListen", enemy.transform, 0, 0.3f).transform;
		Add<OpponentInput>(enemy);
		(boss ? Add<OpponentBossAI>(enemy) : Add<OpponentAI>(enemy)).gunIndex = GunIndexes[kind];
		Component attack = enemy.AddComponent(AiAttacks[kind]);
		// Any attack type that is not an AIGunAttacks is cast to AIBossGunAttacks, and that cast
		// throws for any other type. Gunners cool down 0.3 and the boss 0.5.
		if (attack is AIGunAttacks gunner)
		{
			gunner.maxRotateDegree = 60;
			gunner.headRotate = gunner.bodyRotate = 0.3f;
			gunner.CoolDownTimes = new[] { 0.3f };
		}
		else
		{
			var bossGun = (AIBossGunAttacks)attack;
			bossGun.maxRotateDegree = 60;
			bossGun.headRotate = bossGun.bodyRotate = 0.3f;
			bossGun.CoolDownTimes = new[] { 0.5f };
		}
		Add<OpponentDeathMovement>(enemy);
		Add<OpponentAssassinateMovement>(enemy);
		Add<OpponentDamageMovement>(enemy);
		// The boss gets BossGroundMovement; every other kind gets the take-out-gun and digital
		// ground movements.
		if (boss)
		{
			Add<BossGroundMovement>(enemy);
		}
		else
		{
			Add<OpponentTakeOutGunMovement>(enemy);
			Add<OpponentGroundMovementDigital>(enemy);
		}
		Add<BlastUpMovement>(enemy);
		Add<GunManager>(enemy);
	}
}
