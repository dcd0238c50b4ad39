/*
 * A settings screen whose language button cycles through the language manager's configurations,
 * plus buttons for credits and a gifts popup. languageIcons is indexed by the same value as the
 * configuration array, so it needs one icon per configuration, in the same order. Credits loads
 * the match scene in TutorialAction mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : LordUIScreen
{
	public static string GUIName = "SettingsScreen";

	public Button languageButton;
	public Button creditsButton;
	public Button giftsButton;

	public GameObject[] languageIcons;

	private int currentLanguageIndex;
	private LordUILanguageManager languageManager;

	protected override void InitCommon()
	{
		this.languageButton.onClick.AddListener(this.OnChangeLanguage);
		this.creditsButton.onClick.AddListener(this.OnCredits);
		this.giftsButton.onClick.AddListener(this.OnGifts);

		this.languageManager = MonoBehaviorSingleton<LordUILanguageManager>.Instance;
		this.currentLanguageIndex = this.languageManager.GetCurrentLanguageIndex();
		// Only the icon of the current language is turned on here. The others keep whatever state
		// the scene gave them.
		this.languageIcons[this.currentLanguageIndex].SetActive(true);
	}

	protected override void InitGameMode()
	{
	}

	protected override void InitUIFlowMode()
	{
	}

	private void OnChangeLanguage()
	{
		this.languageIcons[this.currentLanguageIndex].SetActive(false);

		this.currentLanguageIndex++;
		// The index wraps after the last configuration. With three languages, index 2 becomes 3
		// and resets to 0.
		if (this.currentLanguageIndex >= this.languageManager.languageConfigurationArray.Length)
		{
			this.currentLanguageIndex = 0;
		}
		this.languageManager.ChangeLanguage(this.languageManager.languageConfigurationArray[this.currentLanguageIndex].language);

		this.languageIcons[this.currentLanguageIndex].SetActive(true);
	}

	private void OnCredits()
	{
		GameLogic.Instance.LoadMatchScene(MatchModeType.TutorialAction);
	}

	private void OnGifts()
	{
        LordUIMsgBoxManager.Instance.ShowPopup("GiftConsolePopUp");
    }
}
