using System;

/// <summary>
/// Builds the fight scene and runs the commands read from standard input, one per line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		FightSceneBuilder.Build().Execute(Console.In, Console.Out);
	}
}
