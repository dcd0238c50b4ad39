using UnityEngine;

/// <summary>
/// A list of sounds on the AudioManager's GameObject. firstIdNum is its slot among the lists.
/// </summary>
public class SoundList : MonoBehaviour
{
    public int firstIdNum;
    public SoundProp[] sounds = new SoundProp[0];

    void Awake()
    {
        // Each sound plays the clip asset of its own name (the manager finds a channel's sound
        // again by its clip's name).
        foreach (SoundProp sp in sounds)
        {
            if (sp != null && sp.audioClip == null)
                sp.audioClip = Resources.Load<AudioClip>("Sounds/" + sp.name);
        }
    }

    public int GetFirstIdNum()
    {
        return firstIdNum;
    }

    public SoundProp GetSoundPropById(int sndId)
    {
        foreach (SoundProp sp in sounds)
        {
            if (sp != null && sp.id == sndId)
                return sp;
        }
        return null;
    }

    public SoundProp GetSoundPropByName(string sndName)
    {
        foreach (SoundProp sp in sounds)
        {
            if (sp != null && sp.name == sndName)
                return sp;
        }
        return null;
    }
}
