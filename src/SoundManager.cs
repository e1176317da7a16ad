/*
 * Plays all audio through the static instance, using one source for effects, one for music and one
 * for rain. Awake records each source's scene volume, and UpdateAudioSources restores it or mutes
 * the source to zero from the saved preferences. Game start and game over each restart the music
 * with their own clip at normal pitch.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	[SerializeField] private AudioSource efxSource;
	[SerializeField] private AudioSource musicSource;
	[SerializeField] private AudioSource rainSource;

	[SerializeField] private AudioClip gameMusic;
	[SerializeField] private AudioClip endGameMusic;

	private float efxVolume;
	private float musicVolume;
	private float rainVolume;
	private float lowPitchRange = 0.95f;
	private float highPitchRange = 1.05f;

	public static SoundManager instance = null;

	private void Awake()
	{
		instance = this;
		// The scene volumes are kept as the "on" levels because muting overwrites the sources'
		// volume with 0.
		efxVolume = efxSource.volume;
		musicVolume = musicSource.volume;
		rainVolume = rainSource.volume;

		UpdateAudioSources();
	}

	private void OnEnable()
	{
		GameController.OnGameStart += OnGameStart;
		GameController.OnGameOver += OnGameOver;
	}

	private void OnDisable()
	{
		GameController.OnGameStart -= OnGameStart;
		GameController.OnGameOver -= OnGameOver;
	}

	public void UpdateAudioSources()
	{
		if (PlayerPrefsHelper.SoundIsEnabled()) {
			efxSource.volume = efxVolume;
		}
		else {
			efxSource.volume = 0;
		}

		if (PlayerPrefsHelper.MusicIsEnabled()) {
			musicSource.volume = musicVolume;
		}
		else {
			musicSource.volume = 0;
		}

		if (PlayerPrefsHelper.RainSoundIsEnabled()) {
			rainSource.volume = rainVolume;
		}
		else {
			rainSource.volume = 0;
		}
	}

	public void PlaySingle(AudioClip clip)
	{
		efxSource.PlayOneShot(clip);
	}
		
	public void PlaySingle(AudioClip clip, float pitch)
	{
		// The pitch stays on the shared effects source, so it also applies to later one-argument
		// PlaySingle calls until something changes it.
		efxSource.pitch = pitch;
		efxSource.PlayOneShot(clip);
	}
		
	public void RandomizeSfx(List<AudioClip> clips)
	{
		// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1. The
		// float overload gives a pitch from 0.95 to 1.05.
		int randomIndex = Random.Range(0, clips.Count);
		float randomPitch = Random.Range(lowPitchRange, highPitchRange);

		efxSource.pitch = randomPitch;
		efxSource.PlayOneShot(clips[randomIndex]);
	}

	#region MUSIC MANAGEMENT
	private void OnGameStart()
	{
		// Clears any pitch set through SetMusicPitch before the new track starts.
		musicSource.pitch = 1;
		PlayMusic(gameMusic);
	}

	private void OnGameOver()
	{
		musicSource.pitch = 1;
		PlayMusic(endGameMusic);
	}

	public void PlayMusic(AudioClip music)
	{
		musicSource.clip = music;
		musicSource.Play();
	}

	public void SetMusicPitch(float pitch)
	{
		musicSource.pitch = pitch;
	}
	#endregion
}
