/*
 * Records which product ids are unlocked in a static dictionary, loaded lazily from its own binary
 * file and rewritten in full on each Unlock; test mode uses a separate file that EndTest deletes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class SaveProductHelper
{
	private const string SAVE_PREFIX = "sb_prod";

	private static Dictionary<string, bool> products = new Dictionary<string, bool>();
	private static bool isLoaded = false;
	private static bool isTest = false;

	public static void Unlock(string productId)
	{
		if (!isLoaded)
		{
			LoadData();
		}

		// The indexer adds or overwrites, so unlocking an id twice just rewrites the same entry.
		products[productId] = true;
		DictionaryBinaryHelper.WriteStringBool(products, SaveFile());
	}

	public static bool IsUnlock(string productId)
	{
		if (!isLoaded)
		{
			LoadData();
		}

		if (products.ContainsKey(productId))
		{
			return products[productId];
		}

		// Ids never stored read as locked.
		return false;
	}

	public static void Flush()
	{
		products = new Dictionary<string, bool>();
		// Clears memory only; the next call reloads from the file.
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
			products = DictionaryBinaryHelper.ReadStringBool(SaveFile());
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
