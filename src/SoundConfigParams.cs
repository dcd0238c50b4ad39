/*
 * Holds the shared volume levels and mute flags and reads them from and writes them to
 * PlayerPrefs. AudioManager reads these fields whenever it computes a source's volume.
 */
using UnityEngine;

public static class SoundConfigParams
{
	public static float masterVolume;
	public static float soundVolume;
	public static float previousSoundVolume;
	public static float musicVolume;
	public static float previousMusicVolume;
	public static bool musicOn;
	public static bool soundOn;

	/// <summary>
	/// Missing keys default to full volume and on, and the previous levels used for unmuting also
	/// default to 1.
	/// </summary>
	public static void Load()
	{
		masterVolume = PlayerPrefs.GetFloat("MasterVolume", 1f);
		soundVolume = PlayerPrefs.GetFloat("FxVolume", 1f);
		previousSoundVolume = PlayerPrefs.GetFloat("PrevFxVolume", 1f);
		musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
		previousMusicVolume = PlayerPrefs.GetFloat("PrevMusicVolume", 1f);
		// The flags are stored as the int 1 or 0, and any other stored value reads as off.
		musicOn = PlayerPrefs.GetInt("MusicOn", 1) == 1 ? true : false;
		soundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1 ? true : false;
	}

	/// <summary>
	/// Writes every field under the same keys that Load reads.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.SetFloat("MasterVolume", masterVolume);
		PlayerPrefs.SetFloat("FxVolume", soundVolume);
		PlayerPrefs.SetFloat("PrevFxVolume", previousSoundVolume);
		PlayerPrefs.SetFloat("MusicVolume", musicVolume);
		PlayerPrefs.SetFloat("PrevMusicVolume", previousMusicVolume);
		PlayerPrefs.SetInt("MusicOn", musicOn ? 1 : 0);
		PlayerPrefs.SetInt("SoundOn", soundOn ? 1 : 0);
	}
}
