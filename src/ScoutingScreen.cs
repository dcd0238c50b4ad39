/*
 * Keeps a once-a-day set of scouting prizes in the user's data and shows them in the prize texts.
 * InitCommon marks the first visit, redraws the prizes when needed and then shows them.
 * RefreshPrizes fills userData.scoutingPrizes and empties scoutingOutItems, which holds the list
 * indexes of prizes already given. ShowPrizes and OnScoutClick both read these two lists.
 * OnScoutClick also stores the claim time that ShowPrizes checks before enabling the button.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// While DisableBackButton is set the back key leaves the screen open.
/// The scouts' prizes: players the user doesn't own, each with its XP, drawn again once a day. One
/// free scout a day gives one of the prizes not yet taken, at random.
/// </summary>
public class ScoutingScreen : LordUIScreen
{
    public static string GUIName = "ScoutingScreen";

    public bool DisableBackButton;
    public LordUITextMeshPro[] prizeTexts;
    public Button scoutButton;

    UserData userData;

    protected override void InitCommon()
    {
        Singleton<LocalStorage>.Instance.SetInt("ScoutingFirstVisit", 1);
        userData = Singleton<UserDataManager>.Instance.UserData;
        // The time is read once, so the refresh time that RefreshPrizes stores is the moment this
        // screen opened.
        long now = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
        // Redraws when the list is missing or empty, or when at least SECS_PER_DAY seconds have
        // passed since the last draw.
        if (userData.scoutingPrizes == null || userData.scoutingPrizes.Count == 0 || SecondsSince(userData.scoutingLastRefreshTicks) >= DateTimeConstants.SECS_PER_DAY)
        {
            RefreshPrizes(now);
        }
        ShowPrizes();
    }

    /// <summary>
    /// Ticks are 100 ns units, so a difference of 600,000,000 ticks gives 60 seconds.
    /// </summary>
    static double SecondsSince(long ticks)
    {
        return new TimeSpan(MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks - ticks).TotalSeconds;
    }

    void RefreshPrizes(long now)
    {
        PlayerLevelProgressMasterList levels = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance;
        List<PlayerPropertiesEntry> candidates = new List<PlayerPropertiesEntry>();
        // Only players the user does not own can become prizes.
        foreach (PlayerPropertiesEntry entry in MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries)
        {
            if (!userData.HasPlayer(entry.Id))
                candidates.Add(entry);
        }
        // Both lists are replaced together, so the claimed indexes always refer to the current
        // prize list.
        userData.scoutingPrizes = new List<ScoutingItem>();
        userData.scoutingOutItems = new List<int>();
        // Draws at most one prize per text slot and stops early when candidates run out. For
        // example, 5 texts and 3 unowned players give 3 prizes.
        for (int i = 0; i < prizeTexts.Length && candidates.Count > 0; i++)
        {
            // The integer Random.Range excludes its upper bound, and removing the pick keeps the
            // same player from being drawn twice.
            PlayerPropertiesEntry entry = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            candidates.Remove(entry);
            PlayerQuality quality = entry.playerQuality;
            // The stored XP is the base XP of the quality's base level. The quality's maximum XP
            // is kept beside it.
            userData.scoutingPrizes.Add(new ScoutingItem(entry.Id, levels.GetBaseAbsXPForLevel(quality, levels.GetBaseAbsLevelForQuality(quality)), levels.GetMaxAbsXPByQuality(quality)));
        }
        userData.scoutingLastRefreshTicks = now;
    }

    void ShowPrizes()
    {
        for (int i = 0; i < prizeTexts.Length; i++)
        {
            // Texts beyond the number of prizes are hidden.
            prizeTexts[i].gameObject.SetActive(i < userData.scoutingPrizes.Count);
            if (i < userData.scoutingPrizes.Count)
            {
                string name = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(userData.scoutingPrizes[i].playerId).playerName;
                prizeTexts[i].text = userData.scoutingOutItems.Contains(i) ? name + " - scouted" : name;
            }
        }
        // The button is enabled only while some prize is unclaimed and a full day has passed since
        // the last free scout.
        scoutButton.interactable = userData.scoutingOutItems.Count < userData.scoutingPrizes.Count
            && SecondsSince(userData.scoutingLastRollFreeTicks) >= DateTimeConstants.SECS_PER_DAY;
    }

    /// <summary>
    /// UI callback: the day's free scout gives one of the prizes left, with its XP.
    /// </summary>
    public void OnScoutClick()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        // Collects the indexes of prizes not yet given.
        List<int> left = new List<int>();
        for (int i = 0; i < userData.scoutingPrizes.Count; i++)
        {
            if (!userData.scoutingOutItems.Contains(i))
                left.Add(i);
        }
        // At least one unclaimed prize is needed here, which the button check in ShowPrizes
        // requires before a click.
        int prize = left[UnityEngine.Random.Range(0, left.Count)];
        userData.scoutingOutItems.Add(prize);
        // Starts the one-day wait before the next free scout.
        userData.scoutingLastRollFreeTicks = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;

        ScoutingItem item = userData.scoutingPrizes[prize];
        PlayerPropertiesEntry entry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(item.playerId);
        PlayerLevelProgressMasterList levels = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance;
        PlayerDataProps player = new PlayerDataProps(entry.Id, entry.appearanceId);
        // The XP is capped for the player's quality before the level is derived from it.
        int absXP = levels.CapAbsXPByQuality(entry.playerQuality, item.absXP);
        player.SetUpgradeData(levels.GetAbsLevelFromAbsXP(entry.playerQuality, absXP), absXP);
        userData.AddPlayer(player);
        // Redraws the texts, so the claimed prize is marked and the button turns off.
        ShowPrizes();
    }
}
