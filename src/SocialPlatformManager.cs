/*
 * Keeps the identity of the current social-platform login as one shared singleton: its id, display
 * name, platform type and whether the login is anonymous. In the editor only, the id can be saved
 * to and read back from LocalStorage under a fixed key.
 */
using UnityEngine;

public class SocialPlatformManager : Singleton<SocialPlatformManager>
{
    public string currentSocialId;
    public string currentSocialName;
    public SocialPlatformType currentSocialType;
    public bool isAnonymous = true;

    public bool HasSocialId()
    {
        // Both null and empty ids count as having no social id.
        return !string.IsNullOrEmpty(currentSocialId);
    }

    public void SetSocialId(string id, string socialPlatformName, bool isAnonymous, SocialPlatformType socialType)
    {
        currentSocialId = id;
        currentSocialName = socialPlatformName;
        currentSocialType = socialType;
        this.isAnonymous = isAnonymous;

    }

    public string GetEditorSocialId()
    {
        if (Application.isEditor)
        {
            // Outside the editor this always returns an empty string, and storage is never read.
            return Singleton<LocalStorage>.Instance.GetString("editorSocialId", string.Empty);
        }
        return string.Empty;
    }

    public void SaveEditorSocialId()
    {
        if (Application.isEditor)
        {
            // The save is written straight away. Outside the editor nothing is stored.
            Singleton<LocalStorage>.Instance.SetString("editorSocialId", currentSocialId);
            Singleton<LocalStorage>.Instance.Save();
        }
    }
}
