/*
 * Loads a language's JSON table from Resources, flattens it into lowercase dotted keys and answers
 * lookups, loading the default language on first lookup if Setup was never called.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class Localization : Singleton<Localization>
{
#region Languanges list
	public enum Languages
	{
		English,
		Ukrainian,
		French,
		Russian,
		German,
		Finnish,
		Spanish,
		Polish,
		
		/// <summary>
		/// Count comes after the languages, so its value is 8, the number of languages listed.
		/// </summary>
		Count,
		
        None
	}
#endregion

	public static string defaultLanguage = "English";
	
	private static bool isValid = false;
    private static Dictionary<string, string> m_DataBase = new Dictionary<string, string>();
	
	public static void Setup(string lang)
	{
		// Clearing first means a new language fully replaces the old table.
		m_DataBase.Clear();
		TextAsset asset = Resources.Load("Localization/" + lang, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			// load english by default
			asset = Resources.Load("Localization/" + defaultLanguage, typeof(TextAsset)) as TextAsset;
		}
		JSONNode jsonNode = JSON.Parse(asset.text);
		Parse(string.Empty, jsonNode);
		isValid = true;
	}
	
	/// <summary>
	/// Object nodes recurse with the key appended; {"Menu":{"Play":"Go"}} stores "menu.play" mapped
	/// to "Go".
	/// </summary>
	private static void Parse(string root, JSONNode node)
	{
		if (node.AsObject != null)
		{
			foreach (KeyValuePair<string, JSONNode> kvp in node.AsObject)
			{
				if (root.Length > 0)
				{
					Parse(root + "." + kvp.Key, kvp.Value);
				}
				else
				{
					Parse(kvp.Key, kvp.Value);
				}
			}
		}
		else
		{
			// finally add the node to the database
			m_DataBase[root.ToLower()] = node.Value;
		}
	}
	
	public static string LocalizeKey(string key)
	{
		if (!isValid)
		{
			Setup(defaultLanguage);
		}
		string modifiedKey = key.ToLower();
		if (m_DataBase.ContainsKey(modifiedKey))
		{
			return m_DataBase[modifiedKey];
		}
		else
		{
			// Unknown keys come back lowercased rather than null.
			return modifiedKey;
		}
	}
	
	public static string Localize(string key)
	{
		return LocalizeKey(key);
	}
}
