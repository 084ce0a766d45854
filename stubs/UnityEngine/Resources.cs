// Stand-in for Unity's Resources and TextAsset: text files under Resources/ beside the program; no prefabs.
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, null);

		// Resources/<path>.<any extension> as a TextAsset, when a TextAsset (or any Object) is asked for.
		public static Object Load(string path, System.Type systemTypeInstance)
		{
			string dir = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (systemTypeInstance != null && !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir))
				return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault(f => !f.EndsWith(".meta"));
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		public static void UnloadUnusedAssets() { }
	}
}
