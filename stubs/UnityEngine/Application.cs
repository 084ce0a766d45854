// Stand-in for Unity's Application, SystemLanguage, Time and Debug.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		Ukrainian,
		French,
		Russian,
		German,
		Finnish,
		Spanish,
		Polish,
		Unknown
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always true here, whereas Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;

		// From the language code of LC_ALL or LANG (e.g. "uk_UA.UTF-8"); English when unknown.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string locale = System.Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(locale))
					locale = System.Environment.GetEnvironmentVariable("LANG") ?? "";
				switch (locale.Split('_', '.', '@')[0].ToLowerInvariant())
				{
					case "uk": return SystemLanguage.Ukrainian;
					case "fr": return SystemLanguage.French;
					case "ru": return SystemLanguage.Russian;
					case "de": return SystemLanguage.German;
					case "fi": return SystemLanguage.Finnish;
					case "es": return SystemLanguage.Spanish;
					case "pl": return SystemLanguage.Polish;
					default: return SystemLanguage.English;
				}
			}
		}

		/// <summary>
		/// Only prints the link, whereas Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) => System.Console.Out.WriteLine("Application.OpenURL: " + url);
	}

	// The clock is advanced by Host.Frame.
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => System.Console.Out.WriteLine(message);
		public static void LogWarning(object message) => System.Console.Out.WriteLine("Warning: " + message);
		public static void LogError(object message) => System.Console.Out.WriteLine("Error: " + message);
	}
}
