using System;
using UnityEngine;

/// <summary>
/// The start: loads the scene and plays the game from commands read one a line from standard
/// input, until quit or the end of input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Player player = new Player();
		string line;
		while ((line = Console.ReadLine()) != null && player.Execute(line))
		{
		}
		Host.EndRun();
	}
}
