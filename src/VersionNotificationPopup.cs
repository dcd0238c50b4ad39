/*
 * A message box that shows one of three version states: expired, unavailable or update warning. It
 * offers buttons to open the store page for the current platform, close the box with a Yes result,
 * or quit the application. SetLayout fills the title and body with localized text and loads a
 * layout named after the state. Each text lookup carries an English fallback string.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class VersionNotificationPopup : LordUIMsgBox
{
    public const string POPUP_NAME = "VersionNotificationPopup";

    /// <summary>
    /// These are public fields, so values set on the component in the scene replace these defaults.
    /// </summary>
    public string iOSURL = "https://itunes.apple.com/us/app/evlevia/id1250136199?ls=1&mt=8";
    public string AndroidURL = "https://play.google.com/store/apps/details?id=com.telvenia.evlevia";


    void Start()
    {
    }

    public void SetLayout(VersionPopupType popupType)
    {
        // A popupType outside the three handled cases leaves the title, text and layout as they
        // were.
        switch (popupType)
        {
            case VersionPopupType.Expired:
                Title.SetTags(LordUILocalization.Instance.GetText("VersionNotification", "TitleExpired", "NEW VERSION AVAILABLE"));
                TextField.SetTags(LordUILocalization.Instance.GetText("VersionNotification", "PleaseUpdate", "An update to the latest version is required. Press the update button to open the EvleVia store page in order to perform the game update."));
                GetComponent<LordUILayout>().LoadFromLayout("Expired");
                break;
            case VersionPopupType.Unavailable:
                Title.SetTags(LordUILocalization.Instance.GetText("VersionNotification", "Unavailable", "Game temporary unavailable"));
                TextField.SetTags(LordUILocalization.Instance.GetText("VersionNotification", "UnavailableDesc", "We are making some improvements and tweaks on the game server. Please, come back in a few minutes."));
                GetComponent<LordUILayout>().LoadFromLayout("Unavailable");
                break;
                
            // Warning reuses the Expired title key but has its own body text and layout.
            case VersionPopupType.Warning:
                Title.SetTags(LordUILocalization.Instance.GetText("VersionNotification", "TitleExpired", "NEW VERSION AVAILABLE"));
                TextField.SetTags(LordUILocalization.Instance.GetText("VersionNotification", "HintUpdate", "There is a new version of the game available to download. It's recommended to update it."));
                GetComponent<LordUILayout>().LoadFromLayout("Warning");
                break;
        }
    }

    public void OpenStorePage()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");

        // Any platform other than iPhone, including the editor and desktop builds, opens the
        // Android URL.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(iOSURL);
        }
        else
        {
            Application.OpenURL(AndroidURL);
        }
    }

    public void OnClose()
    {
        // Closing reports Yes whichever state the box was showing.
        Close(MsgBoxResult.Yes);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
