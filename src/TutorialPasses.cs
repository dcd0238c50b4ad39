/*
 * Runs the passing drill. Prepare loads the tutorial prefab under the stadium, leaves two team-1
 * players facing each other, hides everyone else, gives the ball to the first player and zeroes
 * the pass counter. Start opens the first dialog. Each ball-owner change after Start goes through
 * CheckPassResult, which counts a pass, updates the counter and swipe hint, and opens a dialog
 * after the first and third passes. OnDialogEnd shows titles, counters and swipe hints between
 * rounds, and moves on to the next tutorial after the final dialog.
 */
using UnityEngine;

public class TutorialPasses : ITutorialStep
{
    private const string MovementAreasPrefabPath = "Tutorial/TutorialStep2";

    /// <summary>
    /// Passing stays allowed until this many passes have been counted.
    /// </summary>
    private const int TOTAL_NUM_OF_PASSES = 3;

    /// <summary>
    /// The holder at the last counted pass. An owner change only counts if the new owner differs
    /// from this player.
    /// </summary>
    private PlayerLogic lastPlayerWithTheBall;

    private int currentPassIndex = 0;

    private GameObject tutorialObjects;

    /// <summary>
    /// Set only in Start, so owner changes caused by Prepare's formation setup are never counted as
    /// passes.
    /// </summary>
    private bool started = false;

    private TutorialUI tutorialUI;

    public void Prepare()
    {
        tutorialUI = MonoBehaviorSingleton<TutorialUI>.Instance;
        started = false;

        // Create tutorial objects
        if (tutorialObjects == null)
        {
            CreateTutorialObjects();
        }
        
        SetupFormation();

        // Read after SetupFormation has given the ball to player1, so the first counted pass is
        // the ball reaching player2.
        lastPlayerWithTheBall = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
        currentPassIndex = 0;

        // The counter is zeroed and hidden here. OnDialogEnd shows it once the first dialog ends.
        tutorialUI.SetNumOfPasses(currentPassIndex);
        tutorialUI.ShowPassCounter(false);
        tutorialUI.HideTutorialTitle();
        tutorialUI.HidePassCounter();

        tutorialUI.ToggleRetryButton(true);
        tutorialUI.ToggleSkipButton(true);
    }

    public void Destroy()
    {
        MonoBehaviorSingleton<TutorialUI>.Instance.HidePassCounter();
        MonoBehaviorSingleton<SwipeUI>.Instance.Hide();
        DestroyTutorialObjects();
    }

    public void Update()
    {

    }

    public void Start()
    {
        started = true;
        MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialPasses0_1");
        tutorialUI.EnableButtons();
    }

    public void ResetTutorial()
    {
        // Only the retry event is dispatched. This step's pass index and holder are reset in
        // Prepare, not here.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnRetryTutorial.notifier);
    }

    private void SetupFormation()
    {
        // Team 1: 2 players
        Team team1 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1();
        if (team1 != null)
        {
            // Team 1's goalkeeper and player 2 are hidden. That leaves players 0 and 1 ten units
            // apart on the x axis, at -5 and 5.
            PlayerLogic gk = team1.GetGoalKeeper();
            gk.HidePlayer();

            PlayerLogic player1 = team1.GetPlayerByIdx(0);
            player1.CancelAllActions();
            player1.SetPosition(new Vector3(-5f, 0f, 0f));
            // The ball owner and the controlled player are both player1, so the first swipe passes
            // from player1 to player2.
            MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player1);
            MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(player1);

            PlayerLogic player2 = team1.GetPlayerByIdx(1);
            player2.CancelAllActions();
            player2.ShowPlayer();
            player2.SetPosition(new Vector3(5f, 0f, 0f));
            player2.FaceAt(player1);

            player1.FaceAt(player2);

            PlayerLogic player3 = team1.GetPlayerByIdx(2);
            player3.HidePlayer();
        }

        // Team 2: no players
        Team team2 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2();
        if (team2 != null)
        {
            PlayerLogic gk = team2.GetGoalKeeper();
            // Team 2 is emptied with null checks on the goalkeeper and the array, unlike the team
            // 1 branch.
            if (gk != null)
            {
                gk.HidePlayer();
            }

            PlayerLogic[] players = team2.GetPlayers();
            if (players != null)
            {
                for (int i = 0; i < players.Length; ++i)
                {
                    players[i].HidePlayer();
                }
            }
        }
    }

    public void OnGoal()
    {

    }

    public void OnBallChangeOwner()
    {
        if (started == true)
        {
            CheckPassResult();
        }
    }

    public void OnSpecialActionStart()
    {
        
    }

    public void OnSpecialActionEnd()
    {
        
    }

    public void OnOutOfBounds()
    {

    }

    public void ShootToGoal()
    {

    }

    public void OnDialogEnd(string dialogId)
    {
        if (string.Compare(dialogId, "tutorialPasses0") == 0)
        {
            tutorialUI.ShowTutorialTitle(LordUILocalization.Instance.GetText("TutorialTitles", "TutorialPasses"));
            tutorialUI.ShowPassCounter(true);
            MonoBehaviorSingleton<SwipeUI>.Instance.ShowForPasses1();
        }
        else if (string.Compare(dialogId, "tutorialPasses1") == 0)
        {
            tutorialUI.ShowTutorialTitle(LordUILocalization.Instance.GetText("TutorialTitles", "TutorialPasses"));
            tutorialUI.ShowPassCounter(false);
            MonoBehaviorSingleton<SwipeUI>.Instance.ShowForPasses2();
        }
        else if (string.Compare(dialogId, "tutorialPasses2") == 0)
        {
            tutorialUI.HidePassCounter();
            MonoBehaviorSingleton<TutorialManager>.Instance.NextTutorial();
        }
    }

    public void OnNewDialogText(string dialogId)
    {
        
    }

    public void OnTimeOut()
    {
        // The timeout prompt depends on progress. After exactly two passes the second-round insist
        // dialog plays; at 0, 1 or 3 passes the first one does.
        if (currentPassIndex == 2)
        {
            MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialPassesInsist1_1");
        }
        else
        {
            MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialPassesInsist0_1");
        }
    }

    private void CreateTutorialObjects()
    {
        GameObject tutorialObjectsPf = Resources.Load<GameObject>(MovementAreasPrefabPath);
        tutorialObjects = GameObject.Instantiate(tutorialObjectsPf, Vector3.zero, Quaternion.identity, MonoBehaviorSingleton<Stadium>.Instance.transform);
    }

    private void DestroyTutorialObjects()
    {
        GameObject.Destroy(tutorialObjects);
    }

    private void CheckPassResult()
    {
        PlayerLogic ballPlayer = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
        // A null owner, or the same holder again, is not a pass. Example: the holder is player1
        // and the owner becomes player2, so the index goes from 0 to 1 and player2 becomes the
        // holder.
        if (ballPlayer == null || lastPlayerWithTheBall == ballPlayer)
        {
            return;
        }

        ++currentPassIndex;
        lastPlayerWithTheBall = ballPlayer;
        tutorialUI.SetNumOfPasses(currentPassIndex);

        // After every pass the hint is hidden and the controlled player's actions are cancelled.
        // Pass 2 shows the hint again here; other rounds get it from OnDialogEnd.
        MonoBehaviorSingleton<SwipeUI>.Instance.Hide();

        PlayerLogic controlledPlayer = MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer();
        if (controlledPlayer != null)
        {
            controlledPlayer.CancelAllActions();
        }

        // Pass 1 ends round one with a dialog after 0.5 s. Pass 2 only brings back the swipe hint.
        // Pass 3 also disables retry and skip before the closing dialog. Any higher count matches
        // no branch.
        if (currentPassIndex == 1)
        {
            tutorialUI.HideTutorialTitle();
            tutorialUI.HidePassCounter();
            MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialPasses1_1", 0.5f);
        }
        else if (currentPassIndex == 2)
        {
            MonoBehaviorSingleton<SwipeUI>.Instance.ShowForPasses1();
        }
        else if (currentPassIndex == 3)
        {
            tutorialUI.HideTutorialTitle();
            tutorialUI.HidePassCounter();
            tutorialUI.ToggleRetryButton(false);
            tutorialUI.ToggleSkipButton(false);
            MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialPasses2_1", 0.5f);
        }
    }

    public bool AllowMove()
    {
        return false;
    }

    public bool AllowShoot()
    {
        return false;
    }

    public bool AllowPass()
    {
        // With a total of 3, this returns true at 0, 1 or 2 counted passes and false from 3 on.
        return currentPassIndex < TOTAL_NUM_OF_PASSES;
    }

    public void OnUIAction()
    {
        
    }
}
