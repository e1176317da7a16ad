/*
 * Keeps the player's progress in one SaveData object cached in static fields and persisted with
 * BinaryFormatter. Each accessor loads the file lazily on first use, and each change rewrites the
 * whole file. Credit and best-score changes raise events, and test mode switches to a separate
 * file that EndTest deletes.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
class SaveData
{
	public int bestScore;
	public int credits;
	public int numGamesWithoutAds;
	public bool tutorialPlayed;
	public int numGames;
	/// <summary>
	/// Default selection used when no save file exists yet.
	/// </summary>
	public string currentProjectile = "simpleball";
}

public static class SaveHelper
{
	public delegate void SaveAction();
	public static event SaveAction OnCreditChange;
	public static event SaveAction OnBestScoreChange;

	private const string SAVE_PREFIX = "sb_sv_";

	// static so we can access them from "static" functions
	private static SaveData data = new SaveData();
	private static bool isLoaded = false;
	private static bool isTest = false;

	/// <summary>
	/// Limits deserialization to SaveData: any other type name in the file throws
	/// SerializationException and the load fails.
	/// </summary>
	private sealed class SaveDataBinder : SerializationBinder
	{
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(SaveData).FullName)
			{
				return typeof(SaveData);
			}

			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}

	public static string SaveFile()
	{
		if (isTest)
		{
			return Application.persistentDataPath + "/" + SAVE_PREFIX + "_TEST_save.dat";
		}
		// SAVE_PREFIX already ends with an underscore, so the file is "sb_sv__save.dat" under
		// persistentDataPath.
		return Application.persistentDataPath + "/" + SAVE_PREFIX + "_save.dat";
	}

	public static void SaveBestScore(int bestScore)
	{
		if (!isLoaded)
		{
			LoadData();
		}

		// Only a higher score is stored; an equal or lower score writes nothing and raises no
		// event.
		if (data.bestScore < bestScore)
		{
			data.bestScore = bestScore;
			SaveData();

            if (OnBestScoreChange != null)
            {
                OnBestScoreChange();
            }
        }
	}

	public static int BestScore()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		return data.bestScore;
	}

	public static void AddCredits(int num)
	{
		if (!isLoaded)
		{
			LoadData();
		}

		data.credits += num;

		// Credits stay within 0..MAX_CREDITS; for example 950 plus 100 gives 1050 if the cap
		// allows it, which also reaches the 1000-credit achievement.
		if (data.credits > Constants.MAX_CREDITS)
		{
			data.credits = Constants.MAX_CREDITS;
		}

        // Listeners run before the file is written, so they see the new value in memory.
        if (OnCreditChange != null)
        {
            OnCreditChange();
        }

        if (data.credits >= 1000)
        {
            AchievementsHelper.Unlock1000Credits();
        }

        SaveData();
	}

	public static void SubstractCredits(int num)
	{
		if (!isLoaded)
		{
			LoadData();
		}

		data.credits -= num;

		if (data.credits < 0)
		{
			data.credits = 0;
		}

        if (OnCreditChange != null)
        {
            OnCreditChange();
        }

        SaveData();
	}

	public static int Credits()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		return data.credits;
	}

	public static void SaveCurrentProjectile(string projectileId)
	{
		if (!isLoaded)
		{
			LoadData();
		}

		// A locked id is ignored and the previous selection is kept.
		if (SaveProductHelper.IsUnlock(projectileId))
		{
			data.currentProjectile = projectileId;
			SaveData();
		}
	}

	public static string CurrentProjectile()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		// If the data was wrongly modified
		if (!SaveProductHelper.IsUnlock(data.currentProjectile))
		{
			return "simpleball";
		}
		
		return data.currentProjectile;
	}

	public static void AddGameWithoutAd()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		data.numGamesWithoutAds++;
		SaveData();
	}

	public static void ReinitGamesWithoutAd()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		data.numGamesWithoutAds = 0;
		SaveData();
	}

	public static int GamesWhithoutAd()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		return data.numGamesWithoutAds;
	}

	public static void SaveTutorialPlayed()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		data.tutorialPlayed = true;
		SaveData();
	}

	public static bool TutorialPlayed()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		return data.tutorialPlayed;
	}

	public static void AddGame()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		data.numGames++;

		if (data.numGames > 500000)
		{
			data.numGames = 500000;
		}

		SaveData();
	}

	public static int NumGames()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		return data.numGames;
	}

	public static void Flush()
	{
		// Clears memory only; the file stays, and the next access reloads it.
		data = new SaveData();
		isLoaded = false;
	}

	public static void StartTest()
	{
		// isTest is set before Flush so the reload that follows reads the test file rather than
		// the real save.
		isTest = true;
		Flush();
	}

	public static void EndTest()
	{
		File.Delete(SaveFile());
		isTest = false;
	}

	private static void SaveData()
	{
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create truncates an existing file, so each save replaces the previous contents.
		FileStream file = File.Create(SaveFile());
		bf.Serialize(file, data);
		file.Close();
	}

	private static void LoadData()
	{
		// Without a file the data already in memory, the defaults after startup or Flush, is kept
		// and still marked loaded.
		if (File.Exists(SaveFile()))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open(SaveFile(), FileMode.Open);
			data = (SaveData) bf.Deserialize(file);
			file.Close();
		}

		isLoaded = true;
	}
}
