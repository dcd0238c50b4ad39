/*
 * A UI tutorial step leads the player from the main menu through the cup screen, the fixture
 * screen and the match info screen to pressing play. Dialog ends drive the progress. Each UI
 * action dialog highlights one button and points an arrow at it. When the player acts, OnUIAction
 * ends that dialog, and OnDialogEnd removes the highlight and arrow and starts a plain dialog. The
 * end of that plain dialog highlights the next button on the screen that should now be active.
 * Moving, passing and shooting are always refused, and most gameplay callbacks do nothing.
 */
using UnityEngine;

public class TutorialPlayCup : ITutorialStep
{
	public enum Step
	{
		NONE,
		WAITING_OPEN_CUP_SCREEN,
		WAITING_OPEN_FIXTURE,
		WAITING_OPEN_MATCH_INFO,
		WAITING_PLAY
	}

	/// <summary>
	/// Records which screen the player is expected to open next. It is set here and only read
	/// through CurrentStep.
	/// </summary>
	Step			currentStep;

	HighlightedObject	menuPlayButton;
	HighlightedObject	cupsPlayButton;
	HighlightedObject	fixtureNextButton;
	HighlightedObject	matchPlayButton;

	public Step CurrentStep
	{
		get { return currentStep; }
	}

	public void Prepare()
	{
		// With cheats on, the current tournament is left so the cup flow starts with none in
		// progress.
		if (Cheats.IsCheatsOn())
		{
			UserData userData = Singleton<UserDataManager>.Instance.UserData;
			userData.LeaveCurrentTournament();
		}
	}

	public void Destroy()
	{
	}

	public void Update()
	{
	}

	public void Start()
	{
		// Requires MainMenuScreen to be the active GUI. The arrow sits 130 units below the play
		// button, rotated 90.
		currentStep = Step.WAITING_OPEN_CUP_SCREEN;
		MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialPlayCup1");

		// Play button menu screen
		MainMenuScreen mainmenuScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MainMenuScreen.GUIName).GetComponent<MainMenuScreen>();
		menuPlayButton = mainmenuScreen.playButton.gameObject.AddComponent<HighlightedObject>();
		menuPlayButton.Highlight();

		MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(menuPlayButton.transform.position, new Vector3(0,-130, 0), 90);
	}

	public void ResetTutorial()
	{
	}

	public void OnGoal()
	{
	}

	public void OnBallChangeOwner()
	{
	}

	public void OnSpecialActionStart()
	{
	}

	public void OnSpecialActionEnd()
	{
	}

	public void OnDialogEnd(string dialogId)
	{
		// Dialogs without a branch here, such as tutorialPlayCup2, are ignored by this method.
		if (string.Compare(dialogId, "tutorialPlayCup1")==0)
		{
			Object.Destroy(menuPlayButton);
			MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialPlayCup2");
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
		}
		else if (string.Compare(dialogId, "tutorialPlayCup3")==0)
		{
			// Requires the cups screen to be active. The first setting's play button is
			// highlighted.
			CupsScreen cupScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(CupsScreen.GUIName).GetComponent<CupsScreen>();
			cupsPlayButton = cupScreen.GetFirstSettingPlayButton().AddComponent<HighlightedObject>();
			cupsPlayButton.Highlight();

			currentStep = Step.WAITING_OPEN_FIXTURE;
			MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialPlayCup4");
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(cupsPlayButton.transform.position, new Vector3(0, -130, 0), 90);
		}
		else if (string.Compare(dialogId, "tutorialPlayCup4")==0)
		{
			Object.Destroy(cupsPlayButton);

			MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialPlayCup5");
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
		}
		else if (string.Compare(dialogId, "tutorialPlayCup5")==0)
		{
			FixtureScreen fixtureScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(FixtureScreen.GUIName).GetComponent<FixtureScreen>();
			fixtureNextButton = fixtureScreen.playButton.gameObject.AddComponent<HighlightedObject>();
			fixtureNextButton.Highlight();

			currentStep = Step.WAITING_OPEN_MATCH_INFO;
			MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialPlayCup6");
			// On the fixture and match info screens, the arrow sits 130 units above the button,
			// rotated -90.
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(fixtureNextButton.transform.position, new Vector3(0,130, 0), -90);
		}
		else if (string.Compare(dialogId, "tutorialPlayCup6")==0)
		{
			Object.Destroy(fixtureNextButton);

			MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialPlayCup7");
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
		}
		else if (string.Compare(dialogId, "tutorialPlayCup7")==0)
		{
			MatchInfoScreen matchScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MatchInfoScreen.GUIName).GetComponent<MatchInfoScreen>();
			matchPlayButton = matchScreen.playButton.gameObject.AddComponent<HighlightedObject>();
			matchPlayButton.Highlight();

			currentStep = Step.WAITING_PLAY;
			MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialPlayCup8");

			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(matchPlayButton.transform.position, new Vector3(0,130, 0), -90);
		}
		else if (string.Compare(dialogId, "tutorialPlayCup8")==0)
		{
			// Final step: clears the arrow and highlight and ends the UI tutorial through
			// TutorialManager.
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
			Object.Destroy(matchPlayButton);

			MonoBehaviorSingleton<TutorialManager>.Instance.UninitUITutorial();
		}
	}
	public void OnNewDialogText(string dialogId)
	{
	}

	public void OnOutOfBounds()
	{
	}

	public void ShootToGoal()
	{
	}

	public void OnTimeOut()
	{
	}

	public bool AllowMove()
	{
		return false;
	}

	public bool AllowPass()
	{
		return false;
	}

	public bool AllowShoot()
	{
		return false;
	}

	public void OnUIAction()
	{
		// Called when the player performs the highlighted action. Ending the current UI action
		// dialog leads to its OnDialogEnd branch.
		MonoBehaviorSingleton<DialogManager>.Instance.EndDialog();
	}
}
