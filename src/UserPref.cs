/*
 * Holds the player's persistent settings and counters on a singleton and copies them to and from
 * PlayerPrefs as integers, with booleans stored as 1 or 0. Load reads every field, with defaults
 * for missing keys, and counts the session by incrementing playCount in memory. That count
 * persists only when Save writes every field and calls PlayerPrefs.Save.
 */
using UnityEngine;

public class UserPref : Singleton<UserPref>
{
	public bool easyMode = true;

	public bool rateUsShow = true;
	public bool rateUsClicked;

	public int playCount;

	public bool skipPuzzle;

	public int curLang = (int)Localization.Languages.None;

	protected UserPref()
	{

	}

	public int giftProgress = -1;

	public void Load()
	{
		easyMode = PlayerPrefs.GetInt("easyMode", 1) == 1;
		rateUsShow = PlayerPrefs.GetInt("rateUsShow", 1) == 1;
		rateUsClicked = PlayerPrefs.GetInt("rateUsClicked", 0) == 1;
		playCount = PlayerPrefs.GetInt("playCount", 0);
		skipPuzzle = PlayerPrefs.GetInt("skipPuzzle", 0) == 1;
		curLang = PlayerPrefs.GetInt("language", (int)Localization.Languages.None);
        // A missing key gives 0 here, not the field's initial -1.
        giftProgress = PlayerPrefs.GetInt("progress", 0);
        DebugConsole.Log("Gift progress save = " + giftProgress, "error");
        playCount++;
    }

	public void Save()
	{
		PlayerPrefs.SetInt("easyMode", easyMode ? 1 : 0);
		PlayerPrefs.SetInt("rateUsShow", rateUsShow ? 1 : 0);
		PlayerPrefs.SetInt("rateUsClicked", rateUsClicked ? 1 : 0);
		PlayerPrefs.SetInt("playCount", playCount);
		PlayerPrefs.SetInt("skipPuzzle", skipPuzzle ? 1 : 0);
		PlayerPrefs.SetInt("language", curLang);
        PlayerPrefs.SetInt("progress", giftProgress);
        PlayerPrefs.Save();
        DebugConsole.Log("Gift progress load = " + giftProgress, "error");
    }
}
