/*
 * Registers for goal events in Awake, again harmlessly in Reset, and unregisters on destroy. The
 * clock runs only after UnPauseTimer, a goal pauses it, and Update leaves it alone once timeOver
 * is set; Reset starts a new match. Goals also raise the matching Team's own score. Without a
 * MatchManager the clock falls back to 90 real seconds, shown as 90:00.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using TMPro;

/// <summary>
/// The match scoreboard: both scores and the match clock. The clock runs while unpaused, over
/// MatchManager.TotalMatchTimeInSecs real seconds, shown as TotalScoreboardMatchTime match seconds
/// (90 seconds show as 90:00). Goals are counted from EvnGoal and EvnPenaltyGoal for the side
/// they name. When the clock runs out it calls MatchManager.SetTimeOver.
/// </summary>
public class Scoreboard : MonoBehaviorSingleton<Scoreboard>
{
    [FoldoutGroup("Elements Refs")]
    public GameObject scoreboardContainer;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI team1Name;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI team2Name;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI team1Score;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI team2Score;
    [FoldoutGroup("Elements Refs")]
    public TextMeshProUGUI timeText;

    private int scoreTeam1;
    private int scoreTeam2;
    private float elapsedTime;
    /// <summary>
    /// Starts paused, so the clock stays at 00:00 until UnPauseTimer.
    /// </summary>
    private bool timerPaused = true;
    private bool timeOver;
    /// <summary>
    /// Keeps Listen from registering the handlers twice when Reset runs after Awake, which could
    /// count each goal twice.
    /// </summary>
    private bool listening;

    protected override void Awake()
    {
        base.Awake();
        Listen();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The dispatcher may already be gone when this is destroyed, and handlers are removed only
        // if they were added.
        if (listening && GameEventDispatcher.IsAvailable())
        {
            GameEventDispatcher.Instance.RemoveListener(EvnGoal.NAME, OnGoal, "Scoreboard");
            GameEventDispatcher.Instance.RemoveListener(EvnPenaltyGoal.NAME, OnPenaltyGoal, "Scoreboard");
        }
    }

    private void Listen()
    {
        if (listening)
        {
            return;
        }
        listening = true;
        GameEventDispatcher.Instance.AddListener(EvnGoal.NAME, OnGoal, "Scoreboard");
        GameEventDispatcher.Instance.AddListener(EvnPenaltyGoal.NAME, OnPenaltyGoal, "Scoreboard");
    }

    void Update()
    {
        if (timerPaused || timeOver)
        {
            return;
        }
        // Scaled time, so the clock slows or stops with the time scale.
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= GetTotalTime())
        {
            // Full time is the match's time over: MatchManager blows the whistle, stops the teams
            // and records the result.
            if (MatchManager.IsAvailable())
                MatchManager.Instance.SetTimeOver();
            else
                SetTimeOver();
            return;
        }
        RefreshTime();
    }

    private float GetTotalTime()
    {
        return MatchManager.IsAvailable() ? MatchManager.Instance.TotalMatchTimeInSecs : 90f;
    }

    private float GetTotalScoreboardTime()
    {
        // 5400 s is 90 minutes, so with the 90 s fallback each real second shows as one match
        // minute.
        return MatchManager.IsAvailable() ? MatchManager.Instance.TotalScoreboardMatchTime : 5400f;
    }

    private void OnGoal(object sender, GameEvent e)
    {
        EvnGoal evn = e as EvnGoal;
        // Events of another type under this name are ignored.
        if (evn != null)
        {
            AddGoal(evn.GetTeamSide());
            // The clock stops until play starts again after the replay and the kick-off.
            PauseTimer();
        }
    }

    private void OnPenaltyGoal(object sender, GameEvent e)
    {
        EvnPenaltyGoal evn = e as EvnPenaltyGoal;
        if (evn != null)
        {
            // Unlike a goal in open play, a penalty goal leaves the clock as it is.
            AddGoal(evn.GetTeamSide());
        }
    }

    /// <summary>
    /// One goal for ts, two while its GoalX2 special action is active.
    /// </summary>
    private void AddGoal(TeamSide ts)
    {
        Team team = TeamManager.IsAvailable() ? TeamManager.Instance.GetTeam(ts) : null;
        int goals = 1;
        if (team != null && team.GetTeamActionManager() != null && team.GetTeamActionManager().IsActionActive(SpecialActionType.GoalX2))
        {
            goals = 2;
        }
        // Each goal counted here also calls SetScorePlusOne, so a doubled goal raises the Team's
        // score by two as well; with no TeamManager only the scoreboard counts.
        for (int i = 0; i < goals; i++)
        {
            if (ts == TeamSide.Team1)
            {
                scoreTeam1++;
            }
            else
            {
                scoreTeam2++;
            }
            if (team != null)
            {
                team.SetScorePlusOne();
            }
        }
        RefreshScore();
    }

    public int GetTeam1Score()
    {
        return scoreTeam1;
    }

    public int GetTeam2Score()
    {
        return scoreTeam2;
    }

    public void SetScore(int team1, int team2)
    {
        // Sets only the shown counts; the Teams' own scores are not touched.
        scoreTeam1 = team1;
        scoreTeam2 = team2;
        RefreshScore();
    }

    public void DebugScoreDec(TeamSide ts)
    {
        if (ts == TeamSide.Team1)
        {
            // Clamped at 0, and again only the scoreboard's count changes.
            scoreTeam1 = Mathf.Max(0, scoreTeam1 - 1);
        }
        else
        {
            scoreTeam2 = Mathf.Max(0, scoreTeam2 - 1);
        }
        RefreshScore();
    }

    public bool IsTimeOver()
    {
        return timeOver;
    }

    public void SetTimeOver()
    {
        // Pinning the elapsed time to the total makes the clock show exactly full time, for
        // example 90:00.
        elapsedTime = GetTotalTime();
        timeOver = true;
        timerPaused = true;
        RefreshTime();
    }

    public void PauseTimer()
    {
        timerPaused = true;
    }

    public void UnPauseTimer()
    {
        timerPaused = false;
    }

    /// <summary>
    /// A new match: no goals, the clock at zero and stopped.
    /// </summary>
    public void Reset()
    {
        Listen();
        scoreTeam1 = 0;
        scoreTeam2 = 0;
        elapsedTime = 0f;
        timeOver = false;
        timerPaused = true;
        RefreshScore();
        // The scoreboard is redrawn at once, showing 0 to 0 and 00:00.
        RefreshTime();
    }

    /// <summary>
    /// Shows the scoreboard with both teams' names.
    /// </summary>
    public void SetTeamsInfo()
    {
        if (scoreboardContainer != null)
        {
            scoreboardContainer.SetActive(true);
        }
        if (TeamManager.IsAvailable())
        {
            Team team1 = TeamManager.Instance.GetTeam1();
            Team team2 = TeamManager.Instance.GetTeam2();
            if (team1Name != null && team1 != null)
            {
                team1Name.text = team1.GetTeamName();
            }
            if (team2Name != null && team2 != null)
            {
                team2Name.text = team2.GetTeamName();
            }
        }
        RefreshScore();
        // Names come from TeamManager when it exists; scores and clock are redrawn either way.
        RefreshTime();
    }

    public void HideScoreboard()
    {
        if (scoreboardContainer != null)
        {
            scoreboardContainer.SetActive(false);
        }
    }

    private void RefreshScore()
    {
        if (team1Score != null)
        {
            team1Score.text = scoreTeam1.ToString();
        }
        if (team2Score != null)
        {
            team2Score.text = scoreTeam2.ToString();
        }
    }

    private void RefreshTime()
    {
        if (timeText == null)
        {
            return;
        }
        // Real time is scaled to match time: with 180 real seconds and 5400 shown, 60 s elapsed
        // shows 1800, that is 30:00.
        float shown = elapsedTime / GetTotalTime() * GetTotalScoreboardTime();
        int secs = Mathf.FloorToInt(shown);
        // Minutes are not wrapped at 60, so full time prints 90:00.
        timeText.text = string.Format("{0:00}:{1:00}", secs / 60, secs % 60);
    }
}
