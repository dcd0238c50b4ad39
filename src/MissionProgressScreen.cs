/*
 * Shows an animated progress notification for one mission or challenge. ShowWithTransition stores
 * the notification data and a completion callback in static fields, then activates the screen.
 * InitCommon fills the texts and starts the intro. When the intro ends, Update animates the bar
 * from the previous progress to the current progress, shows the check mark if the goal is reached,
 * waits another CHECK_TIME and starts the outro. The end of the outro unsubscribes the handler,
 * invokes the callback and deactivates the screen.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MissionProgressScreen : LordUIScreen
{
    static public string GUIName = "MissionsProgress";

    /// <summary>
    /// These fields are static, so ShowWithTransition sets them and the screen instance reads them.
    /// Each call overwrites the values from the previous call.
    /// </summary>
    static NotificationData notificationData;
    static ShowNotificationEndedHandler showNotificationEndedHandler;

    public LordUITransitionPro transition;
    public LordUILayout layout;
    public LordUITextMeshPro title;
    public LordUITextMeshPro description;
    public LordUITextMeshPro progress;
    public Image check;
    public Image progressBar;
    public delegate void ShowNotificationEndedHandler();

    bool transitionIntro;
    bool transitionOutro;

    float progressBarFrom;
    float progressBarTo;
    float accumTime;
    float showingCheckAccum;
    const float CHECK_TIME = 1f;

    enum STATES
    {
        NONE,
        UPDATING_PROGRESS_BAR,
        SHOWING_CHECK,
        DONE
    }
    STATES state;

    public static void ShowWithTransition(NotificationData data, ShowNotificationEndedHandler notificationEndedHandler)
    {
        notificationData = data;
        showNotificationEndedHandler = notificationEndedHandler;

        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(MissionProgressScreen.GUIName, false, false, true, null);
    }

    protected override void InitCommon()
    {
        UpdateData();

        accumTime = 0;
        showingCheckAccum = 0;

        state = STATES.NONE;
        transitionIntro = true;
        transitionOutro = false;

        // Added here and removed in OnTrasitionEnd once the outro finishes, so each showing pairs
        // one add with one remove when the outro completes.
        transition.TransitionEndEvent += new LordUITransition.OnTransitionEndEvent(this.OnTrasitionEnd);
        transition.SetIntroInitialFrame();
        transition.StartIntroTransition();
    }

    void UpdateData()
    {
        // Uses the InGame layout while a MatchManager is available, and the Menu layout otherwise.
        if (MonoBehaviorSingleton<MatchManager>.IsAvailable())
        {
            layout.LoadFromLayout("InGame");
        }
        else
        {
            layout.LoadFromLayout("Menu");
        }

        string prefix = string.Empty;
        string descriptionKey = string.Empty;
        string param = string.Empty;
        string param2 = string.Empty;
        string param3 = string.Empty;

        // Only the MISSION and CHALLENGE types fill the keys and parameters. For any other type
        // they stay empty.
        if (notificationData.notificationType == NotificationType.MISSION)
        {
            MissionsEntry mission = MissionsMasterList.Instance.GetMissionsEntry(notificationData.missionId);
            prefix = "DailyMissions";
            descriptionKey = mission.descriptionTextId;
            param = mission.param;
            param2 = mission.param2;
            param3 = mission.param3;
        }
        else if (notificationData.notificationType == NotificationType.CHALLENGE)
        {
            ChallengesEntry challenge = ChallengesMasterList.Instance.GetChallengesEntry(notificationData.missionId);
            prefix = "Challenges";
            descriptionKey = challenge.descriptionTextId;
            param = challenge.param;
            param2 = challenge.param2;
            param3 = challenge.param3;
        }

        string missionNotificationTitle = LordUILocalization.Instance.GetText("MissionNotification", prefix, string.Empty);
        string missionDescription = LordUILocalization.Instance.GetText("Missions", descriptionKey, string.Empty);
        MissionLocalization.SetParameters(ref missionDescription, notificationData.missionType, param, param2, param3);

        // Bar values are fractions of missionComplete. For example, previousProgress 2,
        // missionProgress 3 and missionComplete 5 animate the bar from 0.4 to 0.6, and the text
        // shows 3/5.
        progressBarFrom = (float)notificationData.previousProgress / (float)notificationData.missionComplete;
        progressBarTo = (float)notificationData.missionProgress / (float)notificationData.missionComplete;

        title.text = missionNotificationTitle;
        description.text = missionDescription;
        progress.text = string.Format("{0}/{1}", notificationData.missionProgress, notificationData.missionComplete);

        progressBar.fillAmount = progressBarFrom;
        check.enabled = false;
    }

    private void OnTrasitionEnd(LordUIOnTransitionEndEvent evt)
    {
        if (transitionIntro)
        {
            transitionIntro = false;
            state = STATES.UPDATING_PROGRESS_BAR;
        }
        else if (transitionOutro)
        {
            transitionOutro = false;
            transition.TransitionEndEvent -= new LordUITransition.OnTransitionEndEvent(this.OnTrasitionEnd);
            showNotificationEndedHandler();
            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(MissionProgressScreen.GUIName);
        }
    }

    void Update()
    {
        if (state == STATES.UPDATING_PROGRESS_BAR)
        {
            accumTime += Time.deltaTime;
            // The Lerp factor is the elapsed time, so each frame moves the bar that fraction of
            // the remaining distance. At accumTime 0.5, a fill of 0.4 heading to 0.6 becomes 0.5.
            // Once accumTime passes CHECK_TIME the value is snapped to the target.
            progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, progressBarTo, accumTime);
            if (accumTime > CHECK_TIME)
            {
                progressBar.fillAmount = progressBarTo;
                // The check shows only when progress exactly equals the goal.
                check.enabled = notificationData.missionProgress == notificationData.missionComplete;
                state = STATES.SHOWING_CHECK;
            }
        }
        else if (state == STATES.SHOWING_CHECK)
        {
            // Waits a further CHECK_TIME before the outro, whether or not the check is visible.
            showingCheckAccum += Time.deltaTime;
            if (showingCheckAccum >= CHECK_TIME)
            {
                // DONE keeps Update idle while the outro plays.
                state = STATES.DONE;
                Close();
            }
        }
    }

    void Close()
    {
        transitionOutro = true;
        transition.SetOutroInitialFrame();
        transition.StartOutroTransition();
    }
}
