/*
 * Shows the mini-game scoreboard: score and high score, skullies, gems and XP counters, and an
 * optional countdown bar that beeps in its last seconds. Start hides everything when no mini game
 * is selected; otherwise it picks a layout and calls Reset, which zeroes the counters and loads
 * the stored high score for the game type and difficulty. Update drains the countdown only after
 * StartTimer, and animates at most one counter at a time toward the shared targetAmount.
 * SetTotalTime must be called before the timer starts, and IsTimeOver reports the end.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MiniGameScoreboard : MonoBehaviorSingleton<MiniGameScoreboard>
{
    private enum AnimatingValueState
    {
        None = 0,
        Skullies,
        Gems,
        XP
    }

    /// <summary>
    /// Seconds between counter steps. At most one step runs per frame, so adding 20 takes at least
    /// 20 × 0.05 = 1 second.
    /// </summary>
    private const float IncSpeed = 0.05f;   // animation speed

    [FoldoutGroup("Elements Refs")]
    public GameObject scoreboardContainer;
    [FoldoutGroup("Elements Refs")]
    public GameObject howToPlayButton;    
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI skulliesAmount;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI gemsAmount;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI xpAmount;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI scoreText;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI hiscoreText;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI timeLeftText;
    [FoldoutGroup("Elements Refs")]
    public Image timeLeftBar;
    [FoldoutGroup("Elements Refs")]
    public GameObject howToPlayArrow;

    // how many Skullies were earned in the match
    private int skulliesAmountValue = 0;
    // how many Gems were earned in the match
    private int gemsAmountValue = 0;
    // how many XP were earned in the match
    private int xpAmountValue = 0;
    public bool useTimeLeft = true;
    public bool soundNotificationOnLastSeconds;
    /// <summary>
    /// Target for whichever counter is animating. It is shared, so starting an animation on one
    /// counter ends any animation on another counter where it stands.
    /// </summary>
    private int targetAmount;
    AnimatingValueState animState;
    // values for animation
    float accumTime;
    /// <summary>
    /// Elapsed fraction of maxTimeInSecs, from 0 at Reset to 1 when time is over.
    /// </summary>
    float timeLeftAccumTime;
    float maxTimeInSecs;
    // score count
    private int score;
    // hiscore count
    private int hiscore;
    private int initialHiscore;
    // only start timer when all required systems are ready (effects, challenges, etc)
    private bool timerStarted;
    /// <summary>
    /// Seconds remaining at which the next beep plays; it counts down from 5 to 0.
    /// </summary>
    private float notifyOnSecond;

    public int GetSkulliesAmountValue() { return skulliesAmountValue; }
    public int GetGemsAmountValue() { return gemsAmountValue; }
    public int GetXPAmountValue() { return xpAmountValue; }

    public int GetScore() { return score; }
    public int GetHiScore() { return hiscore; }
    public int GetInitialHiScore() { return initialHiscore; }


    void Start()
    {
        // Without a selected mini game, the scoreboard stays hidden and Reset is skipped; Reset
        // reads miniGameSelected.
        if( StartMatchInfo.miniGameSelected == null)
        {;
            Hide();
            return;
        }

        ShowLayout();
        Reset();
    }


    void Update()
    {
        if (StartMatchInfo.miniGameSelected == null)
            return;

        if (useTimeLeft && timerStarted )
        {
            if ( timeLeftAccumTime < 1f )
            {
                // Dividing by the total keeps the value a fraction: with 60 seconds, 30 elapsed
                // seconds give 0.5 and a half-full bar.
                timeLeftAccumTime += Time.deltaTime / maxTimeInSecs;
                timeLeftBar.fillAmount = Mathf.Lerp(1f, 0f, timeLeftAccumTime);
                // With 60 seconds, the first beep fires once the fraction passes 1 − 5/60, which
                // is 5 seconds left. The threshold then drops to 4, 3, 2 and 1 seconds, and
                // beeping stops at 0.
                if ( notifyOnSecond > 0 && timeLeftAccumTime > 1f - (notifyOnSecond/maxTimeInSecs) )
                {
                    notifyOnSecond--;
                    MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiBeep");
                }
            }
            else
            {
                timeLeftBar.fillAmount = 0;
            }
        }

        if (animState != AnimatingValueState.None)
        {
            accumTime += Time.deltaTime;
            // Only one step runs per frame, and the modulo keeps the leftover fraction of a step
            // for the next one.
            if (accumTime > IncSpeed)
            {
                switch (animState)
                {
                    case AnimatingValueState.Skullies:
                        skulliesAmountValue++;
                        skulliesAmount.text = String.Format("{0}", skulliesAmountValue);

                        // The test is equality, so the counter stops only on an exact hit; adds
                        // of zero or less are applied immediately and never animate.
                        if (skulliesAmountValue == targetAmount)
                        {
                            animState = AnimatingValueState.None;
                        }
                        break;

                    case AnimatingValueState.Gems:
                        gemsAmountValue++;
                        gemsAmount.text = String.Format("{0}", gemsAmountValue);

                        if (gemsAmountValue == targetAmount)
                        {
                            animState = AnimatingValueState.None;
                        }
                        break;
                    case AnimatingValueState.XP:
                        xpAmountValue++;
                        xpAmount.text = String.Format("{0}", xpAmountValue);

                        if (xpAmountValue == targetAmount)
                        {
                            animState = AnimatingValueState.None;
                        }
                        break;
                }
                accumTime %= IncSpeed;
            }
        }
    }


    private void ShowLayout()
    {
        // The event challenge layout takes precedence over useTimeLeft, and both timed layouts set
        // the TIME LEFT label.
        if (MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            timeLeftText.text = LordUILocalization.Instance.GetText("MiniGames", "TimeLeft", "TIME LEFT");
            gameObject.GetComponent<LordUILayout>().LoadFromLayout("EventChallenge");
        }
        else if ( useTimeLeft )
        {
            timeLeftText.text = LordUILocalization.Instance.GetText("MiniGames", "TimeLeft", "TIME LEFT");
            gameObject.GetComponent<LordUILayout>().LoadFromLayout("UsingTime");
        }
        else
        {
            gameObject.GetComponent<LordUILayout>().LoadFromLayout("NotUsingTime");
        }
    }

    public void SetTotalTime( float totalTime )
    {
        maxTimeInSecs = totalTime;
    }


    /// <summary>
    /// True once the elapsed fraction reaches 1, and stays true until Reset.
    /// </summary>
    public bool IsTimeOver()
    {
        return timeLeftAccumTime >= 1f;
    }

    public void Reset()
    {
        animState = AnimatingValueState.None;

        skulliesAmountValue = 0;
        // Adding zero immediately only rewrites the label with the zeroed value.
        AddSkulliesAmount(0, true);

        gemsAmountValue = 0;
        AddGemsAmount(0, true);

        xpAmountValue = 0;
        AddXPAmount(0, true);

        timeLeftAccumTime = 0f;
        timeLeftBar.fillAmount = 1;

        score = 0;
        scoreText.text = String.Format(LordUILocalization.Instance.GetText("MiniGames", "Score", "SCORE: {0}"), score);

        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        // The difficulty enum is used as an array index. A difficulty beyond the stored array
        // gives a high score of 0, and game types not listed leave hiscore unchanged.
        int gameDifficulty = (int)StartMatchInfo.miniGameSelected.difficulty;
        switch (StartMatchInfo.miniGameSelected.miniGameType)
        {
            case MiniGameType.KickToTargets:
                hiscore = (gameDifficulty < userData.kickToTargetsHighScore.Length) ? userData.kickToTargetsHighScore[gameDifficulty] : 0;
                break;
            case MiniGameType.KickBalls:
                hiscore = (gameDifficulty < userData.kickBallsHighScore.Length ) ? userData.kickBallsHighScore[gameDifficulty] : 0;
                break;
        }


        // initialHiscore holds the pre-match value; later score updates change only hiscore.
        initialHiscore = hiscore;
        hiscoreText.text = String.Format(LordUILocalization.Instance.GetText("MiniGames", "Highscore", "HISCORE: {0}"), hiscore);

        timerStarted = false;

        notifyOnSecond = 5;
    }

    public void AddScore(int points)
    {
        score += points;
        scoreText.text = String.Format(LordUILocalization.Instance.GetText("MiniGames", "Score", "SCORE: {0}"), score);

        // During an event challenge, the displayed high score does not move, whatever the score.
        if ( !MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying )
        {
            if (score > hiscore)
            {
                hiscore = score;
                hiscoreText.text = string.Format(LordUILocalization.Instance.GetText("MiniGames", "Highscore", "HISCORE: {0}"), hiscore);
            }
        }
    }

    public void AddSkulliesAmount(int addValue, bool immediate = false)
    {
        // Immediate adds and adds of zero or less apply at once. A positive animated add sets
        // targetAmount and lets Update count up one unit per step, so 10 + 5 shows 11 through 15.
        if (immediate || addValue <= 0)
        {
            skulliesAmountValue += addValue;
            skulliesAmount.text = String.Format("{0}", skulliesAmountValue);
        }
        else
        {
            targetAmount = skulliesAmountValue + addValue;
            animState = AnimatingValueState.Skullies;
            accumTime = 0f;
        }
    }

    public void AddGemsAmount(int addValue, bool immediate = false)
    {
        if (immediate || addValue <= 0)
        {
            gemsAmountValue += addValue;
            gemsAmount.text = String.Format("{0}", gemsAmountValue);
        }
        else
        {
            targetAmount = gemsAmountValue + addValue;
            animState = AnimatingValueState.Gems;
            accumTime = 0f;
        }
    }
    public void AddXPAmount(int addValue, bool immediate = false)
    {
        if (immediate || addValue <= 0)
        {
            xpAmountValue += addValue;
            xpAmount.text = String.Format("{0}", xpAmountValue);
        }
        else
        {
            targetAmount = xpAmountValue + addValue;
            animState = AnimatingValueState.XP;
            accumTime = 0f;
        }
    }

    public void Show()
    {
        ShowLayout();
        scoreboardContainer.SetActive(true);
        howToPlayButton.SetActive(true);
    }

    public void Hide()
    {
        scoreboardContainer.SetActive(false);
        howToPlayButton.SetActive(false);
    }

    public void StartTimer()
    {
        // Update ignores the countdown until this is called, and StopTimer freezes it without
        // resetting.
        timerStarted = true;
    }

    public void StopTimer()
    {
        timerStarted = false;
    }

    public void ShowHowToPlayArrow()
    {
        howToPlayArrow.SetActive(true);
    }

    public void HideHowToPlayArrow()
    {
        howToPlayArrow.SetActive(false);
    }

    public void ShowHowToPlay()
    {
        // The match stays paused while the help screen is open; OnHowToPlayClose, passed as the
        // close callback, unpauses it.
        MonoBehaviorSingleton<MatchManager>.Instance.SetPause(true);
        LordUI screen = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(HowToPlayScreen.GUIName);
        HowToPlayScreen howToPlayScreen = screen.GetComponent<HowToPlayScreen>();
        // KickToTargets and ShooterPenaltyChallenge get the shootouts page, KickBalls gets the
        // passes page, and every other mode gets the action game page.
        if (StartMatchInfo.gameModeType == MatchModeType.KickToTargets || StartMatchInfo.gameModeType == MatchModeType.ShooterPenaltyChallenge)
        {
            howToPlayScreen.ShowShootoutsPage(OnHowToPlayClose);
        }
        else if (StartMatchInfo.gameModeType == MatchModeType.KickBalls)
        {
            howToPlayScreen.ShowPassesPage(OnHowToPlayClose);
        }
        else
        {
            howToPlayScreen.ShowActionGamePage(OnHowToPlayClose);
        }
    }

    public void OnHowToPlayClose()
    {
        MonoBehaviorSingleton<MatchManager>.Instance.SetPause(false);
    }

}
