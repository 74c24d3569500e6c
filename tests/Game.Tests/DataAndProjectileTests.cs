using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// Issue 6 through the built scene: the game data, projectiles, damage boxes and buffs.
/// </summary>
public class DataAndProjectileTests
{
	const string ProjectilePath = "Prefab/Projectile/Projectile";

	static AttackDataConfig Attacks => StrategyGameData.Instance.attackDataConfig;

	/// <summary>Takes a projectile instance through the pool and puts it back, so the next shot reuses it.</summary>
	static GameObject PooledProjectile()
	{
		GameObject go = ResourceManager.Instance.GetObjectFromPool(ProjectilePath, true, 20, typeof(Projectile));
		ResourceManager.Instance.ReturnObjectToPool(go);
		return go;
	}

	static void Shoot(string id, Character shooter, Vector3 from, int direction = 1)
	{
		ProjectileData data = Attacks.projectileDataDictionary[id];
		Projectile.CreateProjectile(data, shooter, from, Vector3.right * direction * data.speed, direction);
	}

	[Fact]
	public void TheFrameworkLoadsTheGameDataThatTheProfileAndCharactersUse()
	{
		FightScene scene = FightSceneBuilder.Build();
		StrategyGameData data = StrategyGameData.Instance;

		CharacterData hero = data.characterDataConfig.characterDataModelDictionary["1"];
		Assert.Equal(100, hero.MaxBlood);
		Assert.Contains("1", data.characterDataConfig.characterQualityList[hero.quality]);
		Assert.Equal(ProjectileTargetType.Self, Attacks.damageBoxDataDictionary["101"].targetType);
		Assert.Equal(BuffType.Cure, Attacks.buffDataDictionary["200"].buffType);
		Assert.Equal(PassThroughType.DamagePass, Attacks.projectileDataDictionary["301"].passThroughType);
		Assert.Equal("10001", GameData.Instance.monsterDataDictionary["101"].AttackId);

		CharacterData copy = new CharacterData();
		copy.Clone(hero);
		Assert.Equal(hero.AttackValue, copy.AttackValue);
		Assert.Equal(hero.DefenceValue, copy.DefenceValue);

		int delta = 0;
		data.profile.goldRefreshEvent += d => delta = d;
		data.profile.Gold = 130;
		data.profile.Gold = 100;
		Assert.Equal(-30, delta);
		Assert.Same(GameData.Instance.profileList[0], data.profile);

		data.profile.CurrentPlayerTeam = new[] { "1", "101" };
		Assert.Equal(new[] { "1", "101" }, PlayerPrefsX.GetStringArray("player_team"));

		scene.Run("wait 1");
		Assert.Equal(100, scene.Hero.Blood);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AProjectileSparesItsShooterHitsTheEnemyOnceAndReturnsToThePool()
	{
		FightScene scene = FightSceneBuilder.Build();
		Character enemy = scene.Spawn("pistol", 6);
		GameObject go = PooledProjectile();
		// Launched from inside the hero, whose own hurt boxes the projectile must pass.
		Shoot("300", scene.Hero, scene.Hero.transform.position + new Vector3(-1, 1, 0));
		Assert.True(go.activeSelf);
		Projectile projectile = go.GetComponent<Projectile>();
		Assert.Equal("100", projectile.ProjectileData.damageBoxs);

		scene.Run("wait 20");
		Assert.False(projectile.enabled);
		Assert.Equal(100, scene.Hero.Blood);
		Assert.Equal(40, enemy.Blood);

		scene.Run("wait 90");
		Assert.False(go.activeSelf);
		Assert.Equal(40, enemy.Blood);
		Shoot("300", scene.Hero, Vector3.zero);
		Assert.True(go.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ADamageBoxHitsOpponentsInsideItAndBlastsThemUp()
	{
		FightScene scene = FightSceneBuilder.Build();
		// Both look away from the hero, so neither draws on him.
		Character near = scene.Spawn("mp5", -2);
		Character far = scene.Spawn("mp5", -8);
		near.transform.localScale = far.transform.localScale = new Vector3(-1, 1, 1);
		scene.Run("wait 1");
		DamageBoxData box = Attacks.damageBoxDataDictionary["100"];
		DamageBox.CreateDamageBox(box, scene.Hero, new Vector3(-1, 1, 0), -1, Vector3.left, null);

		Assert.Equal(60 - scene.Hero.CharacterData.AttackValue, near.Blood);
		Assert.Equal(60, far.Blood);
		Assert.Equal(100, scene.Hero.Blood);
		Assert.IsType<BlastUpMovement>(near.CurrentMovement);

		float top = 0;
		for (int i = 0; i < 40; i++)
		{
			scene.Run("wait 1");
			top = Mathf.Max(top, near.transform.position.y);
		}
		Assert.InRange(top, box.blastUpHeigh - 0.2f, box.blastUpHeigh + 0.2f);
		Assert.Equal(-2 - box.targetShift, near.transform.position.x, 1);
		scene.Run("wait 20");
		Assert.Equal(0, near.transform.position.y, 2);
		Assert.IsNotType<BlastUpMovement>(near.CurrentMovement);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ACureBuffHealsEveryIntervalUpToMaxBloodThenRemovesItself()
	{
		FightScene scene = FightSceneBuilder.Build();
		Character hero = scene.Hero;
		scene.Run("wait 1");
		hero.Blood = 65;
		DamageBox.CreateDamageBox(Attacks.damageBoxDataDictionary["101"], hero, hero.transform.position, 1, Vector3.zero, null);
		Assert.NotNull(hero.GetComponent<BuffCure>());
		Assert.Equal(65, hero.Blood);

		scene.Run("wait 1");
		Assert.Equal(75, hero.Blood);
		scene.Run("wait 30");
		Assert.Equal(85, hero.Blood);
		scene.Run("wait 60");
		Assert.Equal(100, hero.Blood);
		Assert.NotNull(hero.GetComponent<BuffCure>());
		scene.Run("wait 15");
		Assert.Null(hero.GetComponent<BuffCure>());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ACureBuffDoesNotRaiseTheDead()
	{
		FightScene scene = FightSceneBuilder.Build();
		Character enemy = scene.Spawn("pistol", 8);
		scene.Run("wait 1");
		enemy.Die(null);
		enemy.gameObject.AddComponent<BuffCure>().Init(Attacks.buffDataDictionary["200"], enemy);
		scene.Run("wait 30");
		Assert.Equal(0, enemy.Blood);
	}

	[Fact]
	public void ADamagePassProjectileGoesThroughTheFirstEnemyAndStopsAtTheLimit()
	{
		// Armed, so the hero's last shot can kill (the kill force reads his attack).
		FightScene scene = Scenes.Armed();
		Character first = scene.Spawn("pistol", 4);
		Character second = scene.Spawn("pistol", 9);
		Projectile projectile = PooledProjectile().GetComponent<Projectile>();
		Shoot("301", scene.Hero, new Vector3(0, 1, 0));

		scene.Run("wait 12");
		Assert.True(first.Blood < 60);
		Assert.True(projectile.enabled);
		scene.Run("wait 15");
		Assert.False(projectile.enabled);
		Assert.True(second.Blood < 60);
		// Out of the way: its shots at the hero would hit the first.
		second.Die(null);

		// Fired left past the first enemy alone, a flight blasts it left and ends by time short of
		// the limit; the next flight of the same pooled projectile hurts that enemy again.
		scene.Run("wait 100");
		float x = first.transform.position.x;
		Shoot("301", scene.Hero, new Vector3(x + 2, 1, 0), -1);
		Assert.True(projectile.gameObject.activeSelf);
		scene.Run("wait 30");
		Assert.Equal(x - 2, first.transform.position.x, 1);
		float blood = first.Blood;
		scene.Run("wait 75");
		Shoot("301", scene.Hero, first.transform.position + new Vector3(2, 1, 0), -1);
		Assert.True(projectile.gameObject.activeSelf);
		scene.Run("wait 5");
		Assert.True(first.Blood < blood);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AProjectileStopsAtTheGroundWithoutHittingAnyone()
	{
		FightScene scene = FightSceneBuilder.Build();
		// Close enough for the projectile's damage box to reach, had the ground launched one.
		Character enemy = scene.Spawn("pistol", -1.5f);
		Projectile projectile = PooledProjectile().GetComponent<Projectile>();
		ProjectileData data = Attacks.projectileDataDictionary["300"];
		Projectile.CreateProjectile(data, scene.Hero, new Vector3(-2.8f, 4, 0), Vector3.down * data.speed, 1);

		scene.Run("wait 10");
		Assert.False(projectile.enabled);
		Assert.Equal(60, enemy.Blood);
	}
}
