/*
 * Plays background music and pooled sound effects through AudioSource components that it adds to
 * its own GameObject: one music source, one intro source and sixteen effect channels. Sounds are
 * looked up by id or name in the SoundList components on the same object. Each sound's percentage
 * volume is multiplied by the music or sound volume and by the master volume kept in
 * SoundConfigParams. Fades are queued as FadeAudioSource records in a shared static list, which
 * Update advances each frame, running each record's callback when it finishes. Init must run
 * before the play, pause and volume methods, since they use the sources it creates.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Called when a fade finishes, or when a fade-out of all sounds has drained.
/// </summary>
public delegate void SoundManagerCallback();

/// <summary>
/// One running volume ramp on an AudioSource. AudioManager.Update moves it linearly from
/// initialVolume to targetVolume over fadeInSecs seconds, and the same record serves fade-ins and
/// fade-outs.
/// </summary>
public class FadeAudioSource
{
	public float targetVolume;
	public float initialVolume;
	public float fadeInSecs;
	/// <summary>
	/// Time.realtimeSinceStartup when the fade began. Elapsed time is measured from here rather
	/// than summed per frame, so the fade keeps running when Time.timeScale is zero.
	/// </summary>
	public float initialTime;
	public float accumTime;
	public AudioSource audioSrc;
	/// <summary>
	/// Invoked once, after the final volume is set; may be null.
	/// </summary>
	public SoundManagerCallback fnCb;
}

public class AudioManager : MonoBehaviorSingleton<AudioManager>
{
	/// <summary>
	/// Number of effect AudioSources created by Init, so the channel indices returned by PlaySound
	/// run from 0 to 15.
	/// </summary>
	public const int Channels = 16;
	static AudioSource[] fxASList;
	static AudioSource musicAS;
	/// <summary>
	/// Separate source for an intro segment; Update starts musicAS when this source stops while
	/// playingIntro is set.
	/// </summary>
	static AudioSource musicIntroAS;
	/// <summary>
	/// Sound lists indexed by each list's first id number; GetSoundList builds it, and it is
	/// rebuilt lazily whenever it is null.
	/// </summary>
	static SoundList[] soundASList;
	/// <summary>
	/// Pending FadeAudioSource records. Update removes each one when it reaches its target, and
	/// PauseAll, StopAllSounds and FadeOutAll clear the whole list.
	/// </summary>
	static ArrayList asFades = new ArrayList();
	static SoundProp currentBackgroundSndProp = null;
	/// <summary>
	/// Properties of the current music track; its volume percentage scales the music level in
	/// RefreshMusicVolume and PlayMusicAfterFadeOut.
	/// </summary>
	static SoundProp currentMusicSndProp = null;
	static SoundManagerCallback fadeOutAllSoundsCallback;
	/// <summary>
	/// Set by FadeOutAll so that Update fires fadeOutAllSoundsCallback once the fade list is empty.
	/// </summary>
	static bool fadingAllSounds;
	static bool playingIntro = false;

	public static event System.Action callbackOnInitialized;
	/// <summary>
	/// Set once by the first Start, which also raises callbackOnInitialized; listeners added after
	/// that are not called.
	/// </summary>
	public static bool initialized = false;
	void Awake()
	{
		base.Awake();

		// The sources are created here so they exist by the time Start assigns their music volume.
		Init();
	}

	void Init()
	{
		soundASList = GetSoundList();

		musicAS = gameObject.AddComponent<AudioSource>();
		musicAS.playOnAwake = false;
		musicIntroAS = gameObject.AddComponent<AudioSource>();
		musicIntroAS.playOnAwake = false;
		fxASList = new AudioSource[Channels];
		for (int i = 0; i < Channels; ++i)
		{
			fxASList[i] = gameObject.AddComponent<AudioSource>();
			fxASList[i].playOnAwake = false;
		}
	}

	void Start()
	{
		// Saved volumes are loaded before they are applied. The music level here does not include
		// a track percentage.
		SoundConfigParams.Load();
		musicAS.volume = musicIntroAS.volume = SoundConfigParams.musicVolume * SoundConfigParams.masterVolume;

		fadingAllSounds = false;

		if(!initialized)
		{
			initialized = true;
			if(callbackOnInitialized != null)
				callbackOnInitialized();
		}
	}

	void OnDisable()
	{
		StopAllSounds();
	}

	void Update()
	{
		// When the intro source finishes while playingIntro is set, the main music starts in the
		// same frame.
		if(playingIntro && !musicIntroAS.isPlaying)
		{
			playingIntro = false;

			musicAS.Play();
		}

		if (soundASList == null)
		{
			soundASList = GetSoundList();
		}

		if ((Camera.main != null) && (musicAS != null))
		{
			musicAS.transform.position = Camera.main.transform.position;
		}

		foreach (FadeAudioSource thisFade in asFades)
		{
			// Elapsed real time since the fade began.
			thisFade.accumTime = Time.realtimeSinceStartup - thisFade.initialTime;
			float diffAmount = thisFade.targetVolume - thisFade.initialVolume;
			// Linear ramp: with initial 0.6, target 0 and 2 seconds, after 0.5 s the volume is 0.6
			// + (-0.6 × 0.25) = 0.45.
			float fadeAmount = diffAmount * (thisFade.accumTime / thisFade.fadeInSecs);
			thisFade.audioSrc.volume = thisFade.initialVolume + fadeAmount;

			// Once the duration has passed, the exact target is set. This also covers a zero
			// duration, whose ratio above is not a finite number.
			if (thisFade.accumTime >= thisFade.fadeInSecs)
			{
				thisFade.audioSrc.volume = thisFade.targetVolume;
				asFades.Remove(thisFade);
				if (thisFade.fnCb != null)
				{
					thisFade.fnCb();
				}
				// Returning right after Remove stops enumeration of the list that was just
				// changed. As a result, at most one fade finishes per frame, and the fade-all
				// check below waits for the next frame.
				return;
			}
		}

		if (fadingAllSounds)
		{
			// The fade-all callback runs only once the list is empty, and it is then cleared so it
			// fires a single time.
			if (asFades.Count == 0)
			{
				if (fadeOutAllSoundsCallback != null)
				{
					fadeOutAllSoundsCallback();
					fadeOutAllSoundsCallback = null;
				}
			}
		}
	}

	/// <summary>
	/// Stores the new music level and reapplies it at once; it is written to PlayerPrefs only when
	/// save is true.
	/// </summary>
	public void SetMusicVolume(float volume, bool save = false)
	{
		SoundConfigParams.musicVolume = volume;
		RefreshMusicVolume();

		if (save)
		{
			SoundConfigParams.Save();
		}
	}

	public float GetMusicVolume()
	{
		return SoundConfigParams.musicVolume;
	}

	public float GetPreviousMusicVolume()
	{
		return SoundConfigParams.previousMusicVolume;
	}

	void RefreshMusicVolume()
	{
		// Effective music level is music × master × track percentage / 100, so 0.8, 0.5 and 50
		// give 0.2. With no current track the percentage factor is 1.
		musicAS.volume = musicIntroAS.volume = SoundConfigParams.musicVolume * SoundConfigParams.masterVolume * ((currentMusicSndProp == null) ? 1f : (currentMusicSndProp.volume / 100.0f));
	}

	public void SetSoundVolume(float volume, bool save = false)
	{
		SoundConfigParams.soundVolume = volume;
		RefreshSoundVolume();

		if (save)
		{
			SoundConfigParams.Save();
		}
	}

	public float GetSoundVolume()
	{
		return SoundConfigParams.soundVolume;
	}

	public float GetPreviousSoundVolume()
	{
		return SoundConfigParams.previousSoundVolume;
	}

	/// <summary>
	/// Sets every effect channel to sound × master, without the per-sound percentage that
	/// PlayThisSoundOnSource applies.
	/// </summary>
	void RefreshSoundVolume()
	{
		for (int i = 0; i < Channels; ++i)
		{
			fxASList[i].volume = SoundConfigParams.soundVolume * SoundConfigParams.masterVolume;
		}
	}

	public void SetMasterVolume(float volume, bool save=false)
	{
		SoundConfigParams.masterVolume = volume;

		RefreshSoundVolume();
		RefreshMusicVolume();

		if (save)
		{
			SoundConfigParams.Save();
		}
	}

	public float GetMasterVolume()
	{
		return SoundConfigParams.masterVolume;
	}

	public bool IsMusicOn()
	{
		return SoundConfigParams.musicOn;
	}

	public bool IsSoundOn()
	{
		return SoundConfigParams.soundOn;
	}

	/// <summary>
	/// Muting keeps the current level in previousMusicVolume and sets the level to 0; unmuting
	/// restores that saved level. Either way the result is written to PlayerPrefs.
	/// </summary>
	public bool ToggleMusic()
	{
		if (SoundConfigParams.musicOn)
		{
			SoundConfigParams.previousMusicVolume = SoundConfigParams.musicVolume;
			SetMusicVolume(0);
			SoundConfigParams.musicOn = false;
		}
		else
		{
			SetMusicVolume(SoundConfigParams.previousMusicVolume);
			SoundConfigParams.musicOn = true;
		}
		SoundConfigParams.Save();

		return SoundConfigParams.musicOn;
	}

	/// <summary>
	/// Same mute scheme as ToggleMusic, applied to the effect volume.
	/// </summary>
	public bool ToggleSound()
	{
		if (SoundConfigParams.soundOn)
		{
			SoundConfigParams.previousSoundVolume = SoundConfigParams.soundVolume;
			SetSoundVolume(0);
			SoundConfigParams.soundOn = false;
		}
		else
		{
			SetSoundVolume(SoundConfigParams.previousSoundVolume);
			SoundConfigParams.soundOn = true;
		}
		SoundConfigParams.Save();

		return SoundConfigParams.soundOn;
	}

	/// <summary>
	/// Resuming plays only a source whose playback position is above zero, and the intro source is
	/// checked before the main music.
	/// </summary>
	public void PauseMusic(bool pauseThem)
	{
		if (pauseThem)
		{
			musicAS.Pause();
			musicIntroAS.Pause();
		}
		else
		{
			if (musicIntroAS.time > 0)
			{
				musicIntroAS.Play();
			}
			else if (musicAS.time > 0)
			{
				musicAS.Play();
			}
		}
	}

	/// <summary>
	/// Pausing also sets every pending fade to its target volume and discards it without calling
	/// its callback.
	/// </summary>
	public void PauseAll(bool pauseThem)
	{
		if (pauseThem)
		{
			musicAS.Pause();
			musicIntroAS.Pause();
			for (int i = 0; i < Channels; ++i)
			{
				fxASList[i].Pause();
			}

			foreach (FadeAudioSource thisFade in asFades)
			{
				thisFade.audioSrc.volume = thisFade.targetVolume;
			}
			asFades.Clear();
		}
		else
		{
			if (musicIntroAS.time > 0)
			{
				musicIntroAS.Play();
			}
			else if (musicAS.time > 0)
			{
				musicAS.Play();
			}

			// Each effect channel with a nonzero playback position is resumed; channels at
			// position zero are left alone.
			for (int i = 0; i < Channels; ++i)
			{
				if (fxASList[i].time > 0)
				{
					fxASList[i].Play();
				}
			}
		}
	}

	/// <summary>
	/// Returns the first SoundProp with this id, searching the lists in array order. Returns null
	/// when no list has the id or no lists can be built.
	/// </summary>
	SoundProp GetSoundProp(int sndId)
	{
		if (soundASList == null)
		{
			soundASList = GetSoundList();
			if (soundASList == null)
			{
				return null;
			}
		}

		foreach (SoundList soundList in soundASList)
		{
			SoundProp sp = soundList.GetSoundPropById(sndId);
			if (sp != null)
			{
				return sp;
			}
		}

		return null;
	}

	public void PlayMusic(int sndID, bool fadeOutCurrent = false)
	{
		SoundProp sp = GetSoundProp(sndID);
		if(sp != null)
		{
			PlayMusic(sp, fadeOutCurrent);
		}
	}

	public void PlayMusic(string sndName, bool fadeOutCurrent = false)
	{
		SoundProp sp = GetSoundPropByName(sndName);
		if(sp != null)
		{
			PlayMusic(sp, fadeOutCurrent);
		}
	}

	/// <summary>
	/// Records the track first, so that PlayMusicAfterFadeOut plays it whether it is called now or
	/// as the callback of a one-second fade.
	/// </summary>
	void PlayMusic(SoundProp sp, bool fadeOutCurrent = false)
	{
		currentMusicSndProp = sp;

		if(fadeOutCurrent && musicAS.isPlaying)
		{
			// The fade leaves musicAS at volume 0, and PlayMusicAfterFadeOut then sets the new
			// track's volume.
			FadeOutMusic(1f, PlayMusicAfterFadeOut);
		}
		else
		{
			PlayMusicAfterFadeOut();
		}
	}

	public bool IsMusicPlaying()
	{
		return musicAS.isPlaying;
	}

	void PlayMusicAfterFadeOut()
	{
		if (Camera.main != null)
		{
			musicAS.transform.position = Camera.main.transform.position;
		}

		musicAS.clip = currentMusicSndProp.audioClip;
		musicAS.loop = currentMusicSndProp.loop;
		musicAS.volume = SoundConfigParams.musicVolume * SoundConfigParams.masterVolume * ((currentMusicSndProp.volume)/100.0f);
		musicAS.Play();

	}

	public void StopMusic()
	{
		playingIntro = false;
		musicAS.Stop();
		musicIntroAS.Stop();
	}

	/// <summary>
	/// Fades whichever music source is active down to 0 over inSecs, then calls cbfn. The source is
	/// not stopped and keeps playing at volume 0.
	/// </summary>
	public void FadeOutMusic(float inSecs, SoundManagerCallback cbfn)
	{
		FadeAudioSource fade = new FadeAudioSource();

		fade.initialTime = Time.realtimeSinceStartup;
		fade.accumTime = 0;

		if (playingIntro)
		{
			fade.initialVolume = musicIntroAS.volume;
			fade.audioSrc = musicIntroAS;
		}
		else
		{
			fade.initialVolume = musicAS.volume;
			fade.audioSrc = musicAS;
		}
		fade.fadeInSecs = inSecs;
		fade.targetVolume = 0f;
		fade.fnCb += cbfn;

		asFades.Add(fade);
	}

	public void PlayMusicFadeIn(string sndName, float fadeInTime, SoundManagerCallback cbfn = null)
	{
		SoundProp sndProp = GetSoundPropByName(sndName);

		if (sndProp != null)
		{
			PlayMusicFadeIn(sndProp.id, fadeInTime, cbfn);
		}
		else
		{
			Debug.LogWarningFormat("SoundManager. Cannot find sound name: {0}", sndName);
		}
	}

	/// <summary>
	/// Starts the track at volume 0 and queues a fade up to music × master × track percentage /
	/// 100.
	/// </summary>
	public void PlayMusicFadeIn(int sndId, float fadeInTime, SoundManagerCallback cbfn = null)
	{
		SoundProp sp = GetSoundProp(sndId);

		if (sp != null)
		{
			currentMusicSndProp = sp;
			if (Camera.main != null)
			{
				musicAS.transform.position = Camera.main.transform.position;
			}
			musicAS.clip = sp.audioClip;
			musicAS.loop = sp.loop;
			musicAS.volume = 0;
			musicAS.Play();

			FadeAudioSource fade = new FadeAudioSource();

			fade.initialTime = Time.realtimeSinceStartup;
			fade.accumTime = 0;
			fade.initialVolume = 0;
			fade.targetVolume = SoundConfigParams.musicVolume * SoundConfigParams.masterVolume * ((sp.volume) / 100.0f);
			fade.audioSrc = musicAS;
			fade.fadeInSecs = fadeInTime;
			if (cbfn != null)
			{
				fade.fnCb += cbfn;
			}
			else
			{
				fade.fnCb = null;
			}

			asFades.Add(fade);
		}
	}

	/// <summary>
	/// Converts an enum or other convertible id to int; a value that cannot be converted throws
	/// from Convert.ToInt32.
	/// </summary>
	public int PlaySound<T>(T sndId)
	{
		return PlaySound(System.Convert.ToInt32(sndId));
	}

	public int PlaySound(int sndId)
	{
		if (Camera.main != null)
		{
			return PlaySound(Camera.main.transform.position, sndId);
		}
		else
		{
			return PlaySound(Vector3.zero, sndId);
		}
	}

	/// <summary>
	/// Unlike the id overload, this returns -1 without looking up the name when no main camera
	/// exists.
	/// </summary>
	public int PlaySound(string sndName)
	{
		if (Camera.main != null)
		{
			SoundProp sp = GetSoundPropByName(sndName);
			if (sp != null)
			{
				return PlaySound(sp.id);
			}
			else
			{
				Debug.LogWarningFormat("SoundManager. Cannot find the sound {0} in the list of sounds", sndName);
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the channel index used. Returns -1 when the effect channels do not exist, the id is
	/// unknown, the sound's type is not SndFX, or no channel can be taken.
	/// </summary>
	public int PlaySound(Vector3 pos, int sndId)
	{
		if (fxASList == null)
		{
			return -1;
		}

		SoundProp sp = GetSoundProp(sndId);

		if(sp != null)
		{
			if (sp.type == SndType.SndFX)
			{
				int i = GetChannelIdx(sp);

				if (i != -1)
				{
					PlayThisSoundOnSource(i, sp, pos);
					return i;
				}
				else
				{
					Debug.LogWarningFormat("SoundManager. All audiosource are busy. Cannot play sound {0}", sp.name);
				}
			}
			else
			{
				Debug.LogWarningFormat("SoundManager. Trying to play a sound that is not a FX ({0})", sp.name);
			}
		}
		else
		{
			Debug.LogWarningFormat("SoundManager. Cannot find the sound id {0} in the list of sounds", sndId);
		}

		return -1;
	}

	/// <summary>
	/// Stops whatever the channel held before replacing its clip, then plays at pos with volume
	/// sound × master × percentage / 100.
	/// </summary>
	void PlayThisSoundOnSource(int idx, SoundProp sp, Vector3 pos)
	{
		fxASList[idx].Stop();
		fxASList[idx].clip = sp.audioClip;
		fxASList[idx].loop = sp.loop;
		fxASList[idx].volume = SoundConfigParams.soundVolume * SoundConfigParams.masterVolume * ((sp.volume) / 100.0f);
		fxASList[idx].transform.position = pos;
		fxASList[idx].Play();
	}

	/// <summary>
	/// Picks a channel in three passes: first an empty or idle channel from index 1 up, then any
	/// channel whose sound has lower priority than sp, then any channel of equal priority. A higher
	/// priority number wins, and -1 means every candidate channel holds a sound of higher priority.
	/// </summary>
	int GetChannelIdx(SoundProp sp)
	{
	// Try and find one of the channels that are free
		for(int i = 1; i < Channels; ++i)
		{
			if (fxASList[i].clip != null)
			{
				if (fxASList[i].isPlaying == false)
				{
					return i;
				}
			}
			else
			{
				return i;
			}
		}

		// Next try and find a channel that has something lower priority so we can kill it
		for (int i = 0; i < Channels; ++i)
		{
			if (fxASList[i].clip != null)
			{
				// The playing sound's properties are found by its clip's name, so each clip must
				// be registered under a sound name equal to the clip name.
				SoundProp clipSP = GetSoundPropByName(fxASList[i].clip.name);

				if (sp.priority > clipSP.priority)
				{
					Debug.LogWarning("SoundManager. Returning a used channel");
					return i;
				}
			}
		}

		// Next try and find a channel that has something of the same priority so we can kill it
		for (int i = 0; i < Channels; ++i)
		{
			if (fxASList[i].clip != null)
			{
				SoundProp clipSP = GetSoundPropByName(fxASList[i].clip.name);

				if (sp.priority == clipSP.priority)
				{
					return i;
				}
			}
		}

		// No available channel found
		return -1;
	}

	/// <summary>
	/// Same lookup as GetSoundProp but by name, returning the first match in list order.
	/// </summary>
	SoundProp GetSoundPropByName(string name)
	{
		if(soundASList == null)
		{
			soundASList = GetSoundList();
			if(soundASList == null)
			{
				return null;
			}
		}

		foreach(SoundList soundList in soundASList)
		{
			SoundProp sp = soundList.GetSoundPropByName(name);
			if(sp != null)
			{
				return sp;
			}
		}

		return null;
	}

	/// <summary>
	/// Ignores -1 and any index at or above Channels, so the -1 returned by a failed PlaySound can
	/// be passed here.
	/// </summary>
	public void StopSound(int channelIdx)
	{
		if(channelIdx != -1 && channelIdx < Channels && fxASList[channelIdx] != null)
		{
			if (fxASList[channelIdx].clip != null)
			{
				fxASList[channelIdx].Stop();
			}
		}
	}

	/// <summary>
	/// Queues a fade of that channel down to 0 over inSecs; channelIdx must be between 0 and 15.
	/// </summary>
	public void FadeOutSound(int channelIdx, float inSecs, SoundManagerCallback cbfn)
	{
		FadeAudioSource fade = new FadeAudioSource();

		fade.initialTime = Time.realtimeSinceStartup;
		fade.accumTime = 0;
		fade.initialVolume = fxASList[channelIdx].volume;
		fade.targetVolume = 0;
		fade.audioSrc = fxASList[channelIdx];
		fade.fadeInSecs = inSecs;
		fade.fnCb += cbfn;

		asFades.Add(fade);
	}

	public void PlaySoundFadeIn(string sndName, float fadeInTime, SoundManagerCallback cbfn = null)
	{
		SoundProp sndProp = GetSoundPropByName(sndName);

		if (sndProp != null)
		{
			PlaySoundFadeIn(sndProp.id, fadeInTime, cbfn);
		}
		else
		{
			Debug.LogWarningFormat("SoundManager. Cannot find sound name: {0}", sndName);
		}
	}

	/// <summary>
	/// Works like PlaySound but starts at volume 0 and fades in. When no channel is free, nothing
	/// plays and cbfn is never called.
	/// </summary>
	public void PlaySoundFadeIn(int sndId, float fadeInTime, SoundManagerCallback cbfn = null)
	{
		SoundProp sp = GetSoundProp(sndId);
		if (sp != null)
		{
			int i = GetChannelIdx(sp);

			if (i != -1)
			{
				if (Camera.main != null)
				{
					fxASList[i].transform.position = Camera.main.transform.position;
				}
				fxASList[i].clip = sp.audioClip;
				fxASList[i].loop = sp.loop;
				fxASList[i].volume = 0;
				fxASList[i].Play();

				FadeAudioSource fade = new FadeAudioSource();

				fade.initialTime = Time.realtimeSinceStartup;
				fade.accumTime = 0;
				fade.initialVolume = 0;
				fade.targetVolume = SoundConfigParams.soundVolume * SoundConfigParams.masterVolume * ((sp.volume) / 100.0f);
				fade.audioSrc = fxASList[i];
				fade.fadeInSecs = fadeInTime;
				if (cbfn != null)
				{
					fade.fnCb += cbfn;
				}
				else
				{
					fade.fnCb = null;
				}

				asFades.Add(fade);
			}
		}
	}

	/// <summary>
	/// Stops every source and discards pending fades without setting their final volumes or calling
	/// their callbacks. Sources that do not exist yet are skipped.
	/// </summary>
	public void StopAllSounds()
	{
		if(musicAS)
			musicAS.Stop();
		
		if(musicIntroAS)
			musicIntroAS.Stop();
		
		for (int i = 0; i < Channels; ++i)
		{
			if (fxASList != null)
			{
				if (fxASList[i] != null)
				{
					fxASList[i].Stop();
				}
			}
		}
		asFades.Clear();
	}

	/// <summary>
	/// Sets pending fades to their targets without calling their callbacks, then fades the music
	/// and each playing channel to 0 over inSecs. Update runs cbfn once those fades end; cbfn is
	/// added to any earlier callback that has not yet fired.
	/// </summary>
	public void FadeOutAll(float inSecs, SoundManagerCallback cbfn)
	{
		foreach(FadeAudioSource thisFade in asFades)
		{
			thisFade.audioSrc.volume = thisFade.targetVolume;
		}
		asFades.Clear();

		FadeOutMusic(inSecs, null);
		for(int i = 0; i < Channels; ++i)
		{
			if (fxASList[i].isPlaying)
			{
				FadeOutSound(i, inSecs, null);
			}
		}

		fadingAllSounds = true;
		fadeOutAllSoundsCallback += cbfn;
	}

	/// <summary>
	/// No range check is done, so id must be between 0 and 15.
	/// </summary>
	public AudioSource GetChannelById(int id)
	{
		return fxASList[id];
	}

	/// <summary>
	/// Rebuilds soundASList from the SoundList components on this object, storing each list at the
	/// slot given by its first id number. Those numbers must therefore be distinct and lie between
	/// 0 and the component count minus one.
	/// </summary>
	public SoundList[] GetSoundList()
	{
		soundASList = null;
		SoundList[] soundList = GetComponents<SoundList>();
		if (soundList != null)
		{
			soundASList = new SoundList[soundList.Length];
			foreach (SoundList sl in soundList)
			{
				int idx = sl.GetFirstIdNum();
				soundASList[idx] = sl;
			}
		}
		else
		{
			Debug.LogError("SoundManager. No sound lists found!");
		}
		return soundASList;
	}
}
