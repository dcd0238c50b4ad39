/*
 * Debug screen for the tutorial: it advances or skips tutorial steps, forces a final-match result,
 * or leaves the tutorial for the manager scene. Each button handler ends by deactivating the
 * screen through LordUIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatsTutorialScreen : LordUIScreen
{
	public static string GUIName = "CHEATS_Tutorial";

	public Button nextStepButton;

	public Button skipToMatchButton;

	public Button winMatchButton;

	public Button tieMatchButton;

	public Button loseMatchButton;

	public Button skipMatchButton;

	public Button skipTutorialButton;

	public Button closeButton;

	private void Start()
	{
		nextStepButton.onClick.AddListener(OnNextStepButton);
		skipToMatchButton.onClick.AddListener(OnSkipToMatchButton);
		winMatchButton.onClick.AddListener(OnWinMatchButton);
		tieMatchButton.onClick.AddListener(OnTieMatchButton);
		loseMatchButton.onClick.AddListener(OnLoseMatchButton);
		skipMatchButton.onClick.AddListener(OnSkipMatchButton);
		skipTutorialButton.onClick.AddListener(OnSkipTutorialButton);
		closeButton.onClick.AddListener(OnCloseButton);
	}

	/// <summary>
	/// The result and skip-match buttons only work during the tutorial final match, because they
	/// act on the scoreboard and match of that mode; in any other mode they are disabled.
	/// </summary>
	protected override void InitCommon()
	{
		base.InitCommon();
		bool interactable = StartMatchInfo.gameModeType == MatchModeType.TutorialFinalMatch;
		winMatchButton.interactable = interactable;
		tieMatchButton.interactable = interactable;
		loseMatchButton.interactable = interactable;
		skipMatchButton.interactable = interactable;
	}

	private void OnNextStepButton()
	{
		MonoBehaviorSingleton<TutorialManager>.Instance.SkipStep();
		OnCloseButton();
	}

	private void OnSkipToMatchButton()
	{
		MonoBehaviorSingleton<TutorialUI>.Instance.ToggleRetryButton(value: false);
		MonoBehaviorSingleton<TutorialUI>.Instance.ToggleSkipButton(value: false);
		MonoBehaviorSingleton<TutorialManager>.Instance.SkipToMatch();
		OnCloseButton();
	}

	/// <summary>
	/// The score is written first, so SetTimeOver ends the match with this fixed result (1-0 here,
	/// 1-1 for a tie, 0-1 for a loss).
	/// </summary>
	private void OnWinMatchButton()
	{
		MonoBehaviorSingleton<Scoreboard>.Instance.SetScore(1, 0);
		MonoBehaviorSingleton<MatchManager>.Instance.SetTimeOver();
		OnCloseButton();
	}

	private void OnTieMatchButton()
	{
		MonoBehaviorSingleton<Scoreboard>.Instance.SetScore(1, 1);
		MonoBehaviorSingleton<MatchManager>.Instance.SetTimeOver();
		OnCloseButton();
	}

	private void OnLoseMatchButton()
	{
		MonoBehaviorSingleton<Scoreboard>.Instance.SetScore(0, 1);
		MonoBehaviorSingleton<MatchManager>.Instance.SetTimeOver();
		OnCloseButton();
	}

	/// <summary>
	/// Unlike skipping the whole tutorial, this leaves the tutorial-done flags untouched and sets
	/// showIntroSign to true for the manager scene.
	/// </summary>
	private void OnSkipMatchButton()
	{
		MonoBehaviorSingleton<DialogManager>.Instance.EndDialog();
		Singleton<ProgressManager>.Instance.showIntroSign = true;
		MonoBehaviorSingleton<GameLogic>.Instance.LoadManagerScene();
		OnCloseButton();
	}

	/// <summary>
	/// Marks both the gameplay and UI tutorials as done and saves, so the tutorial is not offered
	/// again; showIntroSign is false here, unlike the skip-match path.
	/// </summary>
	private void OnSkipTutorialButton()
	{
		MonoBehaviorSingleton<DialogManager>.Instance.EndDialog();
		Singleton<ProgressManager>.Instance.showIntroSign = false;
		MonoBehaviorSingleton<GameLogic>.Instance.LoadManagerScene();
		MonoBehaviorSingleton<TutorialManager>.Instance.UninitTutorial();
		Singleton<UserDataManager>.Instance.UserData.gameplayTutorialDone = true;
		Singleton<UserDataManager>.Instance.UserData.uiTutorialDone = true;
		Singleton<UserDataManager>.Instance.Save();
		OnCloseButton();
	}

	private void OnCloseButton()
	{
		MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
	}
}
