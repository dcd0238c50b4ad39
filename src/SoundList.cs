using UnityEngine;

/// <summary>
/// A list of sounds on the AudioManager's GameObject. firstIdNum is its slot among the lists.
/// </summary>
public class SoundList : MonoBehaviour
{
    public int firstIdNum;
    public SoundProp[] sounds = new SoundProp[0];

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
