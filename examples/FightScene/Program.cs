using System;

/// <summary>
/// Builds the fight scene and runs the commands read from standard input, one per line. The argument
/// `joystick` builds the hero on the on-screen joystick instead of the keyboard.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		FightSceneBuilder.Build(args.Length > 0 && args[0] == "joystick").Execute(Console.In, Console.Out);
	}
}
