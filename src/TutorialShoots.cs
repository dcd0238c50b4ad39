/*
 * Runs the shooting drill in two states. In Move, the lone team-1 player starts at the centre with
 * the ball, facing team 2's goalkeeper, and must walk into a trigger area from the tutorial
 * prefab. In Shoot, only shooting is allowed. Entering the area disables it and starts a dialog;
 * when that dialog ends, the keeper and shooter are reset and the state switches to Shoot. A shot
 * starts a timer that Update advances. If no goal arrives within two seconds, or the ball goes out
 * of bounds, the retry dialog plays and its end resets the shoot step. The first goal leads to the
 * closing dialog, then to the next tutorial.
 */
using UnityEngine;

public class TutorialShoots : ITutorialStep
{
    private const string TutorialObjectsPrefabPath = "Tutorial/TutorialStep3";

    /// <summary>
    /// Seconds of real time after ShootToGoal before a shot with no goal triggers the retry dialog.
    /// </summary>
    private const float TIME_AFTER_SHOOT = 2f;

    private enum State
    {
        Move,
        Shoot,
    }

    private bool goalScored = false;
    public bool GoalScored
    {
        get
        {
            return goalScored;
        }
    }

    /// <summary>
    /// Zero means not yet captured. The first SetupShootFormation stores the goalkeeper's scene
    /// position, and later setups move him back to it.
    /// </summary>
    private Vector3 gkOriginalPosition = Vector3.zero;

    /// <summary>
    /// alreadyShoot and currentTime together form the post-shot timer that Update advances and
    /// ShootToGoal restarts.
    /// </summary>
    private bool alreadyShoot;
    private float currentTime;

    private GameObject tutorialObjects;
    private TutorialMovementArea movArea;
    private State state;

    private TutorialUI tutorialUI;

    public void Prepare()
    {
        tutorialUI = MonoBehaviorSingleton<TutorialUI>.Instance;
        goalScored = false;
        alreadyShoot = false;
        currentTime = 0f;

        // Create tutorial objects
        if (tutorialObjects != null)
        {
            DestroyTutorialObjects();
        }
        CreateTutorialObjects();

        tutorialUI.HideTutorialTitle();
        tutorialUI.ToggleRetryButton(true);
        tutorialUI.ToggleSkipButton(true);

        SetupShootFormation();
        // Every Prepare starts in Move, so AllowMove is true and AllowShoot false until the shoot
        // dialog ends.
        state = State.Move;
    }

    public void Destroy()
    {
        MonoBehaviorSingleton<SwipeUI>.Instance.Hide();
        DestroyTutorialObjects();
    }

    public void Update()
    {
        // The timer runs only between a shot and a goal. Example: shot at 0 s and no goal; once
        // frame times add up to 2 s the flag clears, so the retry dialog starts only once.
        if (alreadyShoot == true && goalScored == false)
        {
            // Unscaled time keeps the wait in real seconds even if Time.timeScale changes.
            currentTime += Time.unscaledDeltaTime;

            if (currentTime >= TIME_AFTER_SHOOT)
            {
                alreadyShoot = false;
                MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialShootRetry_1");
            }
        }
    }

    public void Start()
    {
        MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialShoot0_1");
        tutorialUI.EnableButtons();
    }

    public void ResetTutorial()
    {
        goalScored = false;
        alreadyShoot = false;
        currentTime = 0f;
        // A full reset goes back to Move, so the player must enter the area again, unlike
        // ResetShootStep.
        state = State.Move;

        MonoBehaviorSingleton<SwipeUI>.Instance.Hide();
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnRetryTutorial.notifier);
    }

    public void ResetShootStep()
    {
        goalScored = false;
        alreadyShoot = false;
        currentTime = 0f;
        // Stays in Shoot. The keeper, shooter and swipe hint are reset for another shot without
        // repeating the walk.
        state = State.Shoot;

        MonoBehaviorSingleton<SwipeUI>.Instance.ShowForShoots();
        SetupPlayersForShootStep();
    }

    public void OnGoal()
    {
        // Guarded so only the first goal plays the sound and starts the closing dialog. Setting
        // the flag also stops Update's retry timer.
        if (goalScored == false)
        {
            goalScored = true;

            MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_GOAL);

            tutorialUI.HideTutorialTitle();
            tutorialUI.ToggleRetryButton(false);
            tutorialUI.ToggleSkipButton(false);

            MonoBehaviorSingleton<SwipeUI>.Instance.Hide();
            MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialShoot2_1", 1f);
        }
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

    public void OnOutOfBounds()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_CROWD_MISS);
        // A miss that leaves the field leads to the same retry dialog as a timeout, after a 1 s
        // delay.
        MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialShootRetry_1", 1f);
    }

    public void ShootToGoal()
    {
        // Each shot restarts the timer from zero.
        alreadyShoot = true;
        currentTime = 0f;
    }

    public void OnDialogEnd(string dialogId)
    {
        if (string.Compare(dialogId, "tutorialShoot0") == 0)
        {
            tutorialUI.ShowTutorialTitle(LordUILocalization.Instance.GetText("TutorialTitles", "TutorialShoots1"));
        }
        else if (string.Compare(dialogId, "tutorialShoot1") == 0)
        {
            // The switch to Shoot happens only when this dialog ends. Until then AllowMove stays
            // true and AllowShoot false.
            tutorialUI.ShowTutorialTitle(LordUILocalization.Instance.GetText("TutorialTitles", "TutorialShoots2"));

            MonoBehaviorSingleton<SwipeUI>.Instance.ShowForShoots();
            SetupPlayersForShootStep();
            state = State.Shoot;
        }
        else if (string.Compare(dialogId, "tutorialShoot2") == 0)
        {
            MonoBehaviorSingleton<TutorialManager>.Instance.NextTutorial();
        }
        else if (string.Compare(dialogId, "tutorialShootRetry") == 0)
        {
            ResetShootStep();
        }
    }

    public void OnNewDialogText(string dialogId)
    {

    }

    public void OnTimeOut()
    {
        // The timeout prompt follows the state. In Shoot the swipe hint is also shown again before
        // the insist dialog.
        if (state == State.Move)
        {
            MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialShootInsist0_1", 1f);
        }
        else if (state == State.Shoot)
        {
            MonoBehaviorSingleton<SwipeUI>.Instance.ShowForShoots();
            MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialShootInsist1_1", 1f);
        }
    }

    private void CreateTutorialObjects()
    {
        GameObject tutorialObjectsPf = Resources.Load<GameObject>(TutorialObjectsPrefabPath);
        tutorialObjects = GameObject.Instantiate(tutorialObjectsPf, Vector3.zero, Quaternion.identity, MonoBehaviorSingleton<Stadium>.Instance.transform);

        // Inactive children are searched too, so the area is found even if it starts disabled in
        // the prefab. Its OnPlayerEnter callback leads from Move to the shoot dialog.
        movArea = tutorialObjects.GetComponentInChildren<TutorialMovementArea>(true);
        movArea.OnPlayerEnter = OnMovementAreaEntered;
    }

    private void DestroyTutorialObjects()
    {
        GameObject.Destroy(tutorialObjects);
    }

    private void OnMovementAreaEntered()
    {
        // Deactivated so that walking into it again cannot restart the dialog.
        movArea.gameObject.SetActive(false);
        tutorialUI.HideTutorialTitle();
        MonoBehaviorSingleton<TutorialManager>.Instance.StartDialog("tutorialShoot1_1", 0.25f);
    }

    private void SetupShootFormation()
    {
        // The ball location is reset before ownership is handed to player1 below.
        MonoBehaviorSingleton<Ball>.Instance.ResetFieldLocation();

        // Team 1: 1 player
        PlayerLogic player1 = null;

        Team team1 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1();
        if (team1 != null)
        {
            PlayerLogic gk = team1.GetGoalKeeper();
            gk.HidePlayer();

            player1 = team1.GetPlayerByIdx(0);
            player1.CancelAllActions();
            player1.SetPosition(new Vector3(0f, 0f, 0f));
            MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player1);
            MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(player1);

            PlayerLogic player2 = team1.GetPlayerByIdx(1);
            player2.HidePlayer();

            PlayerLogic player3 = team1.GetPlayerByIdx(2);
            player3.HidePlayer();
        }

        // Team 2: some players
        Team team2 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2();
        if (team2 != null)
        {
            PlayerLogic gk = team2.GetGoalKeeper();
            if (gk != null)
            {
                gk.CancelAllActions();
                gk.ShowPlayer();
                player1.FaceAt(gk);
            }

            // Stored on the first call and restored on later ones, so every attempt faces the
            // keeper at the same spot.
            if (gkOriginalPosition == Vector3.zero)
            {
                gkOriginalPosition = gk.transform.position;
            }
            else
            {
                gk.SetPosition(gkOriginalPosition);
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

    private void SetupPlayersForShootStep()
    {
        Team team2 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2();
        // Unlike SetupShootFormation there are no null checks here, so both teams and the
        // goalkeeper must exist when this runs.
        PlayerLogic gk = team2.GetGoalKeeper();
        gk.CancelAllActions();
        gk.SetPosition(gkOriginalPosition);

        Team team1 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1();
        PlayerLogic player = team1.GetPlayerByIdx(0);
        // The ball goes back to the shooter, who faces the keeper and has movement and actions
        // stopped before the next shot.
        MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player);
        player.FaceAt(gk);
        player.StopMove();
        player.CancelAllActions();
    }

    public bool AllowMove()
    {
        // AllowMove and AllowShoot are always opposites, so the player can either walk or shoot,
        // never both.
        return (state != State.Shoot);
    }

    public bool AllowShoot()
    {
        return (state == State.Shoot);
    }

    public bool AllowPass()
    {
        return false;
    }

    public void OnUIAction()
    {
        
    }
}
