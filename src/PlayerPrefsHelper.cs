/*
 * Stores on/off settings for sound, music, rain sound and the rating popup in PlayerPrefs as the
 * integers 1 or 0; a setting that was never saved reads as true.
 */
using UnityEngine;

public static class PlayerPrefsHelper
{
	public static void SaveSoundIsEnabled(bool b)
	{
		SaveBool("sound", b);
	}

	public static bool SoundIsEnabled()
	{
		if (!PlayerPrefs.HasKey("sound"))
		{
			return true;
		}

		return Bool("sound");
	}

	public static void SaveMusicIsEnabled(bool b)
	{
		SaveBool("music", b);
	}

	public static bool MusicIsEnabled()
	{
		if (!PlayerPrefs.HasKey("music"))
		{
			return true;
		}

		return Bool("music");
	}

	public static void SaveRainSoundIsEnabled(bool b)
	{
		SaveBool("rain_sound", b);
	}

	public static bool RainSoundIsEnabled()
	{
		if (!PlayerPrefs.HasKey("rain_sound"))
		{
			return true;
		}

		return Bool("rain_sound");
	}

	public static void DisableRatingPopup()
	{
		SaveBool("display_rating_popup", false);
	}

	public static bool DisplayRatingPopup()
	{
		if (!PlayerPrefs.HasKey("display_rating_popup"))
		{
			return true;
		}

		return Bool("display_rating_popup");
	}

	private static void SaveBool(string key, bool b)
	{
		int n = 0;

		if (b)
		{
			n = 1;
		}

		PlayerPrefs.SetInt(key, n);
	}

	private static bool Bool(string key)
	{
		bool b = false;

		// Only a stored 1 counts as true; PlayerPrefs.GetInt returns 0 for a missing key, though
		// the public getters check HasKey first so their default stays true.
		if (PlayerPrefs.GetInt(key) == 1)
		{
			b = true;
		}

		return b;
	}
}
