/*
 * Tests language handling. A picked language relabels the menus, hidden labels included, and is
 * restored by a later run that keeps PlayerPrefs. The back key leaves the language unchanged. With
 * nothing saved, the LANG environment variable chooses the language when the game has it.
 * Localization flattens nested JSON keys and falls back to English.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
	private static string Title()
	{
		return GameObject.Find("LabelTitle").GetComponent<Text>().text;
	}

	[Fact]
	public void AChosenLanguageRelabelsEveryMenuAndIsKept()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4", "click ChooseLevelState.ChangeLanguage");
			Assert.IsType<ChooseLanguageState>(run.State);
			// Index 3 gives Russian, as the title and the button sprite asserted below show.
			run.Do("click ChooseLanguageState.ChooseLanguage 3", "wait 0.1");
			Assert.IsType<ChooseLevelState>(run.State);
			Assert.Equal("Выбери уровень", Title());
			Assert.Equal("Russian", GameObject.Find("LanguageButton").GetComponent<Image>().sprite.name);
			GameObject hiddenLabel = Utils.getChildGameObject(GameObject.Find("UI"), "LabelWatch", true);
			Assert.Equal("Смотреть видео", hiddenLabel.GetComponent<Text>().text);
		}
		// Passing false keeps the PlayerPrefs written by the first run, so the saved language
		// comes back without being picked again.
		using (GameRun run = new GameRun(false))
		{
			run.Do("wait 4");
			Assert.Equal("Выбери уровень", Title());
		}
	}

	[Fact]
	public void TheBackKeyLeavesTheLanguageAsItWas()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4", "click ChooseLevelState.ChangeLanguage", "back");
			Assert.IsType<ChooseLevelState>(run.State);
			Assert.Equal("Choose a level", Title());
		}
	}

	[Fact]
	public void WithNoLanguageSavedTheMachinesOneIsUsedWhenTheGameHasIt()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		string all = Environment.GetEnvironmentVariable("LC_ALL");
		try
		{
			// LC_ALL is cleared because it would override LANG. Both are restored in finally so
			// later tests see the machine's settings.
			Environment.SetEnvironmentVariable("LC_ALL", null);
			Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
			using (GameRun run = new GameRun())
			{
				run.Do("wait 4");
				Assert.Equal("Wähle ein Level", Title());
			}
			// Japanese is not among the game's languages here, so the title stays English.
			Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
			using (GameRun run = new GameRun())
			{
				run.Do("wait 4");
				Assert.Equal("Choose a level", Title());
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
			Environment.SetEnvironmentVariable("LC_ALL", all);
		}
	}

	[Fact]
	public void LocalizationFlattensNestedKeysAndFallsBackToEnglish()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Nested.json");
		// Nested objects become dot-joined keys that match regardless of case. A missing key comes
		// back lowercased. An unknown language falls back to English.
		File.WriteAllText(file, "{\"Menu\": {\"Play\": \"Go\", \"Sub\": {\"Key\": \"Deep\"}}}");
		try
		{
			Localization.Setup("Nested");
			Assert.Equal("Go", Localization.Localize("menu.PLAY"));
			Assert.Equal("Deep", Localization.Localize("Menu.Sub.Key"));
			Assert.Equal("missing.key", Localization.Localize("Missing.Key"));
			Localization.Setup("Klingon");
			Assert.Equal("Unlock all levels", Localization.Localize("buy"));
		}
		finally
		{
			File.Delete(file);
		}
	}
}
