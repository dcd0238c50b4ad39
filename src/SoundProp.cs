/*
 * Describes one sound: its id, name, clip, priority, type, loop flag and volume percentage, plus
 * pitch, pan and distance values. Each constructor fills whatever is not passed to it from the Def
 * constants.
 */
using UnityEngine;

public class SoundProp
{
	const string DefName = "";
	/// <summary>
	/// Default priority; in AudioManager.GetChannelIdx a sound with a higher value can take a
	/// channel from one with a lower value.
	/// </summary>
	const int DefPriority = 128;
	/// <summary>
	/// Volume is a percentage that AudioManager divides by 100, so 100 plays at the full configured
	/// level.
	/// </summary>
	const int DefVolume = 100;
	const SndType DefSndType = SndType.SndFX;
	const bool DefLoopValue = false;
	const float DefPitch = 1.0f;
	const float DefPan = 0.0f;
	const float DefMinDistance = 1.0f;
	const float DefMaxDistance = 200.0f;

	// Attributes
	public int id;
	public string name;
	public SndType type;
	public int priority;
	public AudioClip audioClip;
	public bool loop;
	public int volume;
	public float pitch;
	public float pan;
	public float minDistance;
	public float maxDistance;

	/// <summary>
	/// Leaves id at 0 and name and audioClip null; they must be set before the sound can be found
	/// by id or name or played.
	/// </summary>
	public SoundProp()
	{
		priority = DefPriority;
		type = DefSndType;
		loop = DefLoopValue;
		volume = DefVolume;
		pitch = DefPitch;
		pan = DefPan;
		minDistance = DefMinDistance;
		maxDistance = DefMaxDistance;
	}

	public SoundProp(int sndId, string name, int priority)
	{
		id = sndId;
		this.name = name;
		this.priority = priority;
		type = DefSndType;
		loop = DefLoopValue;
		volume = DefVolume;
		pitch = DefPitch;
		pan = DefPan;
		minDistance = DefMinDistance;
		maxDistance = DefMaxDistance;
	}

	public SoundProp(int sndId, string name, int priority, int volume)
	{
		id = sndId;
		this.name = name;
		this.priority = priority;
		loop = DefLoopValue;
		type = DefSndType;
		this.volume = volume;
		pitch = DefPitch;
		pan = DefPan;
		minDistance = DefMinDistance;
		maxDistance = DefMaxDistance;
	}

	/// <summary>
	/// Only this overload and the next one set loop and type; the others always create a
	/// non-looping SndFX sound.
	/// </summary>
	public SoundProp(int sndId, string name, int priority, bool loop, SndType type)
	{
		id = sndId;
		this.name = name;
		this.priority = priority;
		this.loop = loop;
		this.type = type;
		volume = DefVolume;
		pitch = DefPitch;
		pan = DefPan;
		minDistance = DefMinDistance;
		maxDistance = DefMaxDistance;
	}

	public SoundProp(int sndId, string name, int priority, bool loop, SndType type, int volume)
	{
		id = sndId;
		this.name = name;
		this.priority = priority;
		this.loop = loop;
		this.type = type;
		this.volume = volume;
		pitch = DefPitch;
		pan = DefPan;
		minDistance = DefMinDistance;
		maxDistance = DefMaxDistance;
	}
}
