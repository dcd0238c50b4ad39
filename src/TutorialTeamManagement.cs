/*
 * A UI tutorial step teaches the team screen. It first highlights the main menu's team button. On
 * the team screen it highlights the team panel and two line-up portraits and shows a drag gesture
 * between them. Drag begin and end events decide whether the substitution step is done. Prepare
 * must run before Start, because it registers the drag listeners and adds the highlight component
 * to the team button; Destroy removes those listeners. After the last dialog the screen goes back
 * and the edit-team UI tutorial is prepared and started.
 */
using System;
using UnityEngine;

public class TutorialTeamManagement : ITutorialStep
{
	/// <summary>
	/// Indices into the line-up's portrait list, used for the substitution highlight and the drag
	/// gesture.
	/// </summary>
	const int RARE_PLAYER_PORTRAIT  = 9;
	const int FIELD_PLAYER_PORTRAIT = 6;

	public enum Step
	{
		NONE,
		WAITING_TEAM_SCREEN,
		WAITING_SUBSTITUTION
	}

	MainMenuScreen		mainMenuScreen;
	HighlightedObject	teamButtonHighlight;
	TeamHighlightedObject teamPanel;
	Step					currentStep;

	public Step CurrentStep
	{
		get {return currentStep;}
	}

	public void Prepare()
	{
		// The third argument tags both listeners, and Destroy removes them with the same tag and
		// handlers.
		MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnDragPlayerEnd", OnDragPlayerEnd, "TutorialTeamManagement");
		MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnDragPlayerBegin", OnDragPlayerBegin, "TutorialTeamManagement");
		mainMenuScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MainMenuScreen.GUIName).GetComponent<MainMenuScreen>();
		teamButtonHighlight = mainMenuScreen.teamButton.gameObject.AddComponent<HighlightedObject>();
	}

	public void Destroy()
	{
		// Removal is skipped when the dispatcher no longer exists.
		if (MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable())
		{
			MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnDragPlayerEnd", OnDragPlayerEnd, "TutorialTeamManagement");
			MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnDragPlayerBegin", OnDragPlayerBegin, "TutorialTeamManagement");
		}
	}

	public void Update() {}

	public void Start()
	{
		MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialTeam1", 0f, false);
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
		if (string.Compare(dialogId, "tutorialTeam1")==0)
		{
			currentStep = Step.WAITING_TEAM_SCREEN;

			MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialTeam2");

			teamButtonHighlight.Highlight();
			// The arrow sits 200 units above the team button, rotated -90.
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(teamButtonHighlight.transform.position, new Vector3(0,200,0), -90);
		}
		else if (string.Compare(dialogId, "tutorialTeam2")==0)
		{
			// Restores the button's look before removing the highlight component.
			teamButtonHighlight.Restore();
			UnityEngine.Object.Destroy(teamButtonHighlight);
			MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();

			MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialTeam3");
		}
		else if (string.Compare(dialogId, "tutorialTeam6")==0)
		{
			// teamPanel is created only when tutorialTeam5's text appears, so that text must have
			// shown before tutorialTeam6 ends.
			currentStep = Step.WAITING_SUBSTITUTION;

			HighlightPortraits(new int[]{FIELD_PLAYER_PORTRAIT, RARE_PLAYER_PORTRAIT});
			teamPanel.ShowDragGesture(FIELD_PLAYER_PORTRAIT, RARE_PLAYER_PORTRAIT);

			MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialTeam7");
		}
		else if (string.Compare(dialogId, "tutorialTeam7")==0)
		{
			teamPanel.HideDragGesture();
			MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialTeam8");
		}
		else if(string.Compare(dialogId, "tutorialTeam8")==0)
		{
			teamPanel.Restore();
			// Navigates back, and OnTransitionBackEnd then starts the edit-team tutorial. The
			// transition's result flag is not checked.
			MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back", OnTransitionBackEnd, false, null);
		}
	}

	void OnTransitionBackEnd(bool res)
	{
		MonoBehaviorSingleton<TutorialManager>.Instance.PrepareTutorial(TutorialType.UI_EDIT_TEAM);
		MonoBehaviorSingleton<TutorialManager>.Instance.StartTutorial();
	}

	public void OnNewDialogText(string dialogId)
	{
		// Requires TeamScreen to be active. The panel's highlight gets the line-up's portrait
		// list, and at first only the rare player portrait is highlighted.
		if (string.Compare(dialogId, "tutorialTeam5") == 0)
		{
			TeamScreen teamScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(TeamScreen.GUIName).GetComponent<TeamScreen>();

			teamPanel = teamScreen.teamPanelGO.AddComponent<TeamHighlightedObject>();
			teamPanel.SetPortraitList(teamScreen.lineUpManager.GetPlayerPortraitList());
			teamPanel.Highlight();

			HighlightPortraits(new int[]{RARE_PLAYER_PORTRAIT});
		}
	}

	void HighlightPortraits(int [] portraits)
	{
		teamPanel.HighlightPortraits(portraits);
	}

	void OnDragPlayerEnd(object sender, GameEvent e)
	{
		EvnDragPlayerEnd em = (EvnDragPlayerEnd)e;
		// Drag events count only during the substitution step. A successful drop advances through
		// TutorialManager.OnUIAction, and a failed one shows the gesture again.
		if (currentStep == Step.WAITING_SUBSTITUTION)
		{
			if (em.successfull)
			{
				MonoBehaviorSingleton<TutorialManager>.Instance.OnUIAction();
			}
			else
			{
				teamPanel.ShowDragGesture(FIELD_PLAYER_PORTRAIT, RARE_PLAYER_PORTRAIT);
			}
		}
	}

	void OnDragPlayerBegin(object sender, GameEvent e)
	{
		// Hides the gesture hint while a drag is in progress in the substitution step.
		if (currentStep == Step.WAITING_SUBSTITUTION)
		{
			teamPanel.HideDragGesture();
		}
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
		// Ending tutorialTeam7 here lets OnDialogEnd hide the gesture and start tutorialTeam8.
		MonoBehaviorSingleton<DialogManager>.Instance.EndDialog();
	}
}
