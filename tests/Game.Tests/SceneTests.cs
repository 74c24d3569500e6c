using Xunit;

/// <summary>
/// The start through the real scene: the example's builder and command interpreter.
/// </summary>
public class SceneTests
{
	[Fact]
	public void ChoosingThePistolThenHoldingDWalksTheHeroRight()
	{
		FightScene scene = FightSceneBuilder.Build();
		scene.Run("down weapon/Weapon Button2");
		scene.Run("wait 5");
		scene.Run("up weapon/Weapon Button2");
		float start = scene.Hero.transform.position.x;
		scene.Run("key D");
		string state = scene.Run("wait 25");

		Assert.Equal(1, scene.Hero.GetWeaponIndex());
		Assert.True(scene.Hero.transform.position.x > start + 1, state);
		Assert.Contains("GroundMovementDigital", state);
	}
}
