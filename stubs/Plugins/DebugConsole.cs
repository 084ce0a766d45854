// Stand-in for the DebugConsole plug-in (on-screen log): keeps the lines and prints each new one while visible.
using System.Collections.Generic;

public static class DebugConsole
{
	public static bool isVisible = true;
	static readonly List<string> lines = new List<string>();

	public static void Log(string message, string color = null)
	{
		string line = color == null ? message : color + ": " + message;
		lines.Add(line);
		if (isVisible)
			UnityEngine.Debug.Log("[console] " + line);
	}

	public static void Clear()
	{
		lines.Clear();
	}
}
