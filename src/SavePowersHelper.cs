/*
 * Keeps a level per power id in a static dictionary, loaded lazily from its own binary file
 * through DictionaryBinaryHelper and rewritten after every upgrade. Levels run from 0, for a power
 * never upgraded, up to 4.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class SavePowersHelper
{
	private const string SAVE_PREFIX = "sb_pow";

	private static Dictionary<string, int> powers = new Dictionary<string, int>();
	private static bool isLoaded = false;
	private static bool isTest = false;

	public static void UpgradePower(string powerId)
	{
		// During the tutorial upgrades are dropped without loading or saving.
		if (GameData.isTutorial)
		{
			return;
		}

		if (!isLoaded)
		{
			LoadData();
		}

		if (powers.ContainsKey(powerId))
		{
			// A power at 4 is raised to 5 and clamped back, so it stays at 4.
			powers[powerId]++;

			if (powers[powerId] > 4)
			{
				powers[powerId] = 4;
			}
		}
		else
		{
			// The first upgrade gives level 1 and shows the unlock popup with the power's sprite
			// when that panel exists.
			powers.Add(powerId, 1);

			if (UnlockPowerPanel.instance != null)
			{
				UnlockPowerPanel.instance.ShowPopup(SpecialEffectsManager.instance.SpecialEffectSprite(powerId));
			}
		}

		DictionaryBinaryHelper.WriteStringInt(powers, SaveFile());
	}

	public static int PowerLevel(string powerId)
	{
		if (!isLoaded)
		{
			LoadData();
		}

		if (powers.ContainsKey(powerId))
		{
			return powers[powerId];
		}

		return 0;
	}

	public static Dictionary<string, int> Powers()
	{
		if (!isLoaded)
		{
			LoadData();
		}

		// Returns the cached dictionary itself, so changes a caller makes alter the in-memory
		// levels.
		return powers;
	}

	public static void Flush()
	{
		powers = new Dictionary<string, int>();
		isLoaded = false;
	}

	public static void StartTest()
	{
		isTest = true;
		Flush();
	}

	public static void EndTest()
	{
		File.Delete(SaveFile());
		isTest = false;
	}

	private static void LoadData()
	{
		if (File.Exists(SaveFile()))
		{
			powers = DictionaryBinaryHelper.ReadStringInt(SaveFile());
		}

		isLoaded = true;
	}

	public static string SaveFile()
	{
		if (isTest)
		{
			return Application.persistentDataPath + "/" + SAVE_PREFIX + "_TEST_lsave.dat";	
		}
		return Application.persistentDataPath + "/" + SAVE_PREFIX + "_lsave.dat";
	}
}
