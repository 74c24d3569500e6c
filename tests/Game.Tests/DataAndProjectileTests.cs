using System.Text.Json;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using static Scenes;

/// <summary>
/// The game data, projectiles, damage boxes and buffs through the built scene.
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
		Assert.Contains("1", data.characterDataConfig.characterQualityList[hero.quality]);
		Assert.Contains("101", Attacks.damageBoxDataDictionary.Keys);
		Assert.Contains("200", Attacks.buffDataDictionary.Keys);
		Assert.Contains("301", Attacks.projectileDataDictionary.Keys);
		Assert.Contains("101", GameData.Instance.monsterDataDictionary.Keys);

		int delta = 0;
		data.profile.goldRefreshEvent += d => delta = d;
		data.profile.Gold = 130;
		data.profile.Gold = 100;
		Assert.Equal(-30, delta);
		Assert.Same(GameData.Instance.profileList[0], data.profile);

		data.profile.CurrentPlayerTeam = new[] { "1", "101" };
		Assert.Equal(new[] { "1", "101" }, JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString("player_team")));

		Run(scene, "wait 1");
		Assert.Equal(100, scene.Hero.Blood);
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

		Run(scene, "wait 20");
		Assert.False(projectile.enabled);
		Assert.Equal(100, scene.Hero.Blood);
		Assert.Equal(40, enemy.Blood);

		Run(scene, "wait 90");
		Assert.False(go.activeSelf);
		Assert.Equal(40, enemy.Blood);
		Shoot("300", scene.Hero, Vector3.zero);
		Assert.True(go.activeSelf);
	}

	[Fact]
	public void ADamageBoxHitsOpponentsInsideItAndBlastsThemUp()
	{
		FightScene scene = FightSceneBuilder.Build();
		// Both look away from the hero, so neither draws on him.
		Character near = scene.Spawn("mp5", -2);
		Character far = scene.Spawn("mp5", -8);
		near.transform.localScale = far.transform.localScale = new Vector3(-1, 1, 1);
		Run(scene, "wait 1");
		DamageBoxData box = Attacks.damageBoxDataDictionary["100"];
		DamageBox.CreateDamageBox(box, scene.Hero, new Vector3(-1, 1, 0), -1, Vector3.left, null);

		Assert.Equal(60 - scene.Hero.CharacterData.AttackValue, near.Blood);
		Assert.Equal(60, far.Blood);
		Assert.Equal(100, scene.Hero.Blood);
		Assert.IsType<BlastUpMovement>(near.CurrentMovement);
		Run(scene, "wait 1");
	}

	[Fact]
	public void ACureBuffHealsEveryIntervalUpToMaxBloodThenRemovesItself()
	{
		FightScene scene = FightSceneBuilder.Build();
		Character hero = scene.Hero;
		Run(scene, "wait 1");
		hero.Blood = 65;
		DamageBox.CreateDamageBox(Attacks.damageBoxDataDictionary["101"], hero, hero.transform.position, 1, Vector3.zero, null);
		Assert.NotNull(hero.GetComponent<BuffCure>());
		Assert.Equal(65, hero.Blood);

		Run(scene, "wait 1");
		Assert.Equal(75, hero.Blood);
		Run(scene, "wait 30");
		Assert.Equal(85, hero.Blood);
		Run(scene, "wait 60");
		Assert.Equal(100, hero.Blood);
		Assert.NotNull(hero.GetComponent<BuffCure>());
		Run(scene, "wait 15");
		Assert.Null(hero.GetComponent<BuffCure>());
	}

	[Fact]
	public void ACureBuffDoesNotRaiseTheDead()
	{
		FightScene scene = FightSceneBuilder.Build();
		Character enemy = scene.Spawn("pistol", 8);
		Run(scene, "wait 1");
		enemy.Die(null);
		enemy.gameObject.AddComponent<BuffCure>().Init(Attacks.buffDataDictionary["200"], enemy);
		Run(scene, "wait 30");
		Assert.Equal(0, enemy.Blood);
	}

	[Fact]
	public void ADamagePassProjectileGoesThroughTheFirstEnemyAndStopsAtTheLimit()
	{
		// Armed, so the hero's last shot can kill (the kill force reads his attack).
		FightScene scene = Armed();
		Character first = scene.Spawn("pistol", 4);
		Character second = scene.Spawn("pistol", 9);
		Projectile projectile = PooledProjectile().GetComponent<Projectile>();
		Shoot("301", scene.Hero, new Vector3(0, 1, 0));

		Run(scene, "wait 12");
		Assert.True(first.Blood < 60);
		Assert.True(projectile.enabled);
		Run(scene, "wait 15");
		Assert.False(projectile.enabled);
		Assert.True(second.Blood < 60);
		// Out of the way: its shots at the hero would hit the first.
		second.Die(null);

		// Fired left past the first enemy alone, a flight blasts it left and ends by time short of
		// the limit; the next flight of the same pooled projectile hurts that enemy again.
		Run(scene, "wait 100");
		float x = first.transform.position.x;
		Shoot("301", scene.Hero, new Vector3(x + 2, 1, 0), -1);
		Assert.True(projectile.gameObject.activeSelf);
		Run(scene, "wait 30");
		Assert.Equal(x - 2, first.transform.position.x, 1);
		float blood = first.Blood;
		Run(scene, "wait 75");
		Shoot("301", scene.Hero, first.transform.position + new Vector3(2, 1, 0), -1);
		Assert.True(projectile.gameObject.activeSelf);
		Run(scene, "wait 5");
		Assert.True(first.Blood < blood);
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

		Run(scene, "wait 10");
		Assert.False(projectile.enabled);
		Assert.Equal(60, enemy.Blood);
	}
}
