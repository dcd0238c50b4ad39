using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the user's data: creates a new user or loads the saved one through LocalStorage, saves it,
/// and changes currencies, energy (XP boost) and XP cans. Every currency change is announced with
/// EvnCurrencyValueUpdate.
/// </summary>
public class UserDataManager : Singleton<UserDataManager>
{
    public const string USER_DATA_KEY = "userData";

    public bool isANewUser;

    private UserData userData;
    private List<string> newAcquiredPlayers = new List<string>();

    public Texture2D teamShirtTexture;
    public Texture2D teamGoalKeeperShirtTexture;

    public UserData UserData
    {
        get { return userData; }
    }

    /// <summary>
    /// Loads the saved user, or makes a new one (isANewUser) when none was saved; answers at once.
    /// </summary>
    public void InitUser(Action callback)
    {
        string json = LocalStorage.Instance.GetStringSecure(USER_DATA_KEY);
        if (string.IsNullOrEmpty(json))
        {
            userData = new UserData();
            userData.isNewUser = true;
            isANewUser = true;
        }
        else
        {
            userData = UserData.FromJson(json);
            isANewUser = false;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Writes the user to LocalStorage; forceSave also puts it on disk right away.
    /// </summary>
    public void Save(bool forceSave = false)
    {
        if (userData == null)
        {
            return;
        }
        userData.saveTime = DateTime.UtcNow.Ticks;
        LocalStorage.Instance.SetStringSecure(USER_DATA_KEY, userData.ToJson());
        if (forceSave)
        {
            LocalStorage.Instance.Save();
        }
    }

    /// <summary>
    /// Links the user to the signed-in social account and answers with the link made.
    /// </summary>
    public void SyncSocialPlatform(Action<SyncResponse> callback)
    {
        SocialPlatformManager social = Singleton<SocialPlatformManager>.Instance;
        userData.socialPlatformId = social.currentSocialId;
        userData.socialPlatformType = social.currentSocialType;
        userData.userName = social.currentSocialName;
        Save(true);

        if (callback != null)
        {
            SyncResponse response = new SyncResponse();
            response.status = SyncStatus.LinkedUser;
            callback(response);
        }
    }

    /// <summary>
    /// Called once per start of the game, after the user is ready.
    /// </summary>
    public void OnNewSession()
    {
        newAcquiredPlayers.Clear();
        userData.userSessionData.OnNewSession();
        CheckXpBoosterCharge();
        Save(false);
    }

    public void ResetUser()
    {
        LocalStorage.Instance.DeleteKey(USER_DATA_KEY);
        LocalStorage.Instance.Save();
        InitUser(null);
    }

    #region Currencies
    public void ChangeHardCurrency(int amount)
    {
        userData.hardCurrency += amount;
        CurrencyChanged();
    }

    public void ChangeSoftCurrency(int amount)
    {
        userData.softCurrency += amount;
        CurrencyChanged();
        MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterEarnSkullies(amount);
    }

    public void ChangeSoftAndHardCurrency(int softAmount, int hardAmount)
    {
        ChangeSoftCurrency(softAmount);
        ChangeHardCurrency(hardAmount);
    }

    public void ResetCash()
    {
        userData.softCurrency = 0;
        userData.hardCurrency = 0;
        CurrencyChanged();
    }

    void CurrencyChanged()
    {
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsReady())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnCurrencyValueUpdate.notifier);
        }
    }
    #endregion Currencies

    #region XP Boost (energy)
    /// <summary>
    /// Energy never goes below 0. Leaving the full charge starts the recharge clock.
    /// </summary>
    public void ChangeXPBoost(int amount)
    {
        bool wasFull = userData.xpBooster >= GameConstants.maxXPBoosts;
        userData.xpBooster = Mathf.Max(0, userData.xpBooster + amount);
        if (wasFull && userData.xpBooster < GameConstants.maxXPBoosts)
        {
            userData.lastXpBoosterCharge = Now().Ticks;
        }
        CurrencyChanged();
    }

    public void ResetXPBoost()
    {
        userData.xpBooster = GameConstants.maxXPBoosts;
        userData.lastXpBoosterCharge = Now().Ticks;
        CurrencyChanged();
    }

    /// <summary>
    /// Adds one energy per charge time passed since the last charge, up to the maximum.
    /// </summary>
    public void CheckXpBoosterCharge()
    {
        long now = Now().Ticks;
        if (userData.xpBooster >= GameConstants.maxXPBoosts)
        {
            userData.lastXpBoosterCharge = now;
            return;
        }

        long chargeTicks = TimeSpan.FromSeconds(GetXpBoostChargeTime()).Ticks;
        if (chargeTicks <= 0)
        {
            return;
        }
        long charges = (now - userData.lastXpBoosterCharge) / chargeTicks;
        if (charges > 0)
        {
            int added = (int)Math.Min(charges, GameConstants.maxXPBoosts - userData.xpBooster);
            userData.xpBooster += added;
            userData.lastXpBoosterCharge += charges * chargeTicks;
            CurrencyChanged();
        }
    }

    /// <summary>
    /// Seconds until the next energy is charged.
    /// </summary>
    public double GetXpBoostChargeRemainingTime()
    {
        DateTime next = new DateTime(userData.lastXpBoosterCharge).AddSeconds(GetXpBoostChargeTime());
        return Math.Max(0d, (next - Now()).TotalSeconds);
    }

    /// <summary>
    /// The cheat menu's short charge time is 10 seconds.
    /// </summary>
    int GetXpBoostChargeTime()
    {
        return CheatsMainMenuScreen.cheatXpBoostTime ? 10 : GameConstants.xpBoostChargeTime;
    }
    #endregion XP Boost (energy)

    #region XP Cans
    public void ChangeXPCan(int canIndex, int amount)
    {
        while (userData.xpCans.Count < UserData.MAX_XP_CANS)
        {
            userData.xpCans.Add(0);
        }
        userData.xpCans[canIndex] = Mathf.Max(0, userData.xpCans[canIndex] + amount);
    }

    public int GetXpCanAmount(int canIndex)
    {
        return canIndex < userData.xpCans.Count ? userData.xpCans[canIndex] : 0;
    }
    #endregion XP Cans

    public bool WasOneTimeRewardClaimed(string rewardId)
    {
        return userData.oneTimeRewardsClaimed.Contains(rewardId);
    }

    public void AddNewAddquiredPlayer(string playerId)
    {
        if (!newAcquiredPlayers.Contains(playerId))
        {
            newAcquiredPlayers.Add(playerId);
        }
    }

    public TournamentsProgressData GetTorunamentProgress(string tournamentId)
    {
        return Singleton<ProgressManager>.Instance.GetTournamentProgress(tournamentId);
    }

    /// <summary>
    /// Pays the gems of today's pack gifts and returns how many.
    /// </summary>
    public int CheckAcquiredDailyGifts()
    {
        int gems = 0;
        DateTime now = Now();
        for (int i = 0; i < userData.packsDailyGifts.Count; i++)
        {
            gems += userData.packsDailyGifts[i].ClaimDailyGems(now);
        }
        if (gems > 0)
        {
            ChangeHardCurrency(gems);
        }
        return gems;
    }

    public void SetTeamShirtTexture(Texture2D texture)
    {
        teamShirtTexture = texture;
    }

    public void SetTeamGoalKeeperShirtTexture(Texture2D texture)
    {
        teamGoalKeeperShirtTexture = texture;
    }

    static DateTime Now()
    {
        return MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime();
    }
}
