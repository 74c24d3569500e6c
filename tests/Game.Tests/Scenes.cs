using UnityEngine;
using Xunit;

/// <summary>
/// Shared steps of the scene tests: arm the hero and run commands with no script throwing.
/// </summary>
static class Scenes
{
	/// <summary>The scene with the pistol chosen and its switch animation over.</summary>
	public static FightScene Armed(bool joystick = false)
	{
		FightScene scene = FightSceneBuilder.Build(joystick);
		Run(scene, "down weapon/Weapon Button2", "wait 2", "up weapon/Weapon Button2", "wait 30");
		return scene;
	}

	/// <summary>Runs the commands and returns every line they printed.</summary>
	public static string Run(FightScene scene, params string[] commands)
	{
		string printed = "";
		foreach (string command in commands)
			printed += scene.Run(command) + "\n";
		NoErrors();
		return printed;
	}

	/// <summary>Runs frames, as `wait` does without printing.</summary>
	public static void Step(int frames)
	{
		Host.Step(frames);
		NoErrors();
	}

	static void NoErrors() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
}
