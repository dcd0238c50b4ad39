/*
 * Shows the mission and challenge summary inside the pause screen and keeps a countdown to the
 * next daily mission assignment. Show fills both lists from user data through the mission and
 * challenge managers. When no missions are loaded, it turns on the "new missions" panel and starts
 * the countdown. Update then refreshes the countdown text every 30 frames from the stored
 * assignment timestamp and the current local time.
 */
using Cinemachine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class MissionsResumePanel : MonoBehaviour
{
	/// <summary>
	/// Number of frames between countdown refreshes, so the text is rebuilt about twice a second at
	/// 60 fps rather than every frame.
	/// </summary>
	private const int TEXT_UPDATE_FRAMES = 30;

	public Transform missionsParent;
	public Transform challengesParent;
	public LordUIButton closeButton;
	public GameObject newMissionsPanel;
	public GameObject newChallengesPanel;
	public LordUITextMeshPro timeText;

	/// <summary>
	/// Read by Show to gate loading the lists.
	/// </summary>
	bool initialized;
	/// <summary>
	/// Set by Show only when no missions are loaded; until then Update returns at once and the
	/// countdown text stays as Start left it.
	/// </summary>
	bool updateMissionTimer;
	DateTimeManager dateTimeManager;
	int lastFrameCount;

	void Start()
	{
		closeButton.onClick.AddListener(OnCloseClicked);
		// The date manager is cached here because UpdateTimer reads it on every refresh, including
		// the first call just below.
		dateTimeManager = MonoBehaviorSingleton<DateTimeManager>.Instance;
		lastFrameCount = Time.frameCount;

		// Writes the countdown once at start so the text is correct before the first 30-frame
		// refresh in Update.
		UpdateTimer();
    }

	public void Show()
	{
		gameObject.SetActive(true);

		if (!initialized)
		{
			MonoBehaviorSingleton<MissionManager>.Instance.LoadDailyMissionsFromUserData(missionsParent);
			MonoBehaviorSingleton<ChallengeManager>.Instance.LoadChallengesFromUserData(challengesParent);

			if (!MonoBehaviorSingleton<MissionManager>.Instance.HasItemsLoaded())
			{
				newMissionsPanel.SetActive(true);
				updateMissionTimer = true;
            }
			else
			{
				newMissionsPanel.SetActive(false);
			}

			if (!MonoBehaviorSingleton<ChallengeManager>.Instance.HasItemsLoaded())
			{
				newChallengesPanel.SetActive(true);
			}
			else
			{
				newChallengesPanel.SetActive(false);
            }
		}
	}

    /// <summary>
    /// Throttles the countdown: it compares the current frame with the frame of the last refresh
    /// and calls UpdateTimer once 30 or more frames have passed.
    /// </summary>
    private void Update()
    {
        if (!updateMissionTimer)
        {
            return;
        }

        var dif = Time.frameCount - lastFrameCount;

        if (dif < TEXT_UPDATE_FRAMES)
        {
            return;
        }

        UpdateTimer();
        lastFrameCount = Time.frameCount;
    }

    /// <summary>
    /// Works out the seconds left in the 24 hours after missionAssignTimestamp. DateTime ticks are
    /// 100-nanosecond units, so dividing the elapsed ticks by 10,000,000 gives whole seconds. For
    /// example, an assignment two hours ago gives 86400 - 7200 = 79200 seconds, shown as 22:00:00.
    /// </summary>
    private void UpdateTimer()
    {
        const int secondsInOneDay = 60 * 60 * 24;
        long curTicks = dateTimeManager.GetLocalDateTime().Ticks;
        var dataTick = Singleton<UserDataManager>.Instance.UserData.missionAssignTimestamp;
        long tick = secondsInOneDay - (curTicks - dataTick) / (long)10000000;

        // Once the day has passed the result is zero or negative, and the last text shown is left
        // in place.
        if (tick > 0f)
        {
            timeText.SetTags(DateUtil.FormatTimeHMSCountdown((int)tick));
        }
    }

    public void Hide()
	{
		gameObject.SetActive(false);
	}
    
    void OnCloseClicked()
    {
        Hide();
    }
}
