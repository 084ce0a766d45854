// The game's singleton base: the component is made on first use, on its own GameObject kept across loads.
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Object's == makes a destroyed instance count as null, so a fresh one is made.
			if (instance == null)
			{
				GameObject obj = new GameObject("(singleton) " + typeof(T).Name);
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<T>();
			}
			return instance;
		}
	}
}
