/*
 * Tests the shop, store purchases, booster packs and missions against the game's managers and
 * master lists. Each test first calls NewUser, which gives a fresh engine, fresh user, rewards and
 * shop singletons and the master lists they read. The tests then drive the managers directly and
 * check the user data they change. Because the managers are shared singletons, every test depends
 * on NewUser having run first.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Starts each test from the same state. The engine host is reset and three singletons are
    /// released before InitUser, so no currency, pack or mission from an earlier test carries over.
    /// The master lists are read before the tests look entries up by id or type.
    /// </summary>
    static UserData NewUser()
    {
        EngineHost.Reset();
        Singleton<UserDataManager>.Release();
        Singleton<RewardsDataManager>.Release();
        Singleton<ShopManager>.Release();
        Singleton<UserDataManager>.Instance.InitUser(null);
        MasterList<ShopMasterList, ShopEntry>.Instance.ReadMasterList(null, true, null);
        MasterList<PacksOffersMasterList, PacksOffersEntry>.Instance.ReadMasterList(null, true, null);
        MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.ReadMasterList(null, true, null);
        MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.ReadMasterList(null, true, null);
        MasterList<UserLevelProgressMasterList, UserLevelProgressEntry>.Instance.ReadMasterList(null, true, null);
        // Called after the user level list has been read, which it needs.
        MasterList<UserLevelProgressMasterList, UserLevelProgressEntry>.Instance.CalculateRequiredAbsXP();
        MasterList<BoosterPacksMasterList, BoosterPacksEntry>.Instance.ReadMasterList(null, true, null);
        MasterList<MissionsMasterList, MissionsEntry>.Instance.ReadMasterList(null, true, null);
        // A drawn card the user already owns gives the XP bonus of its quality, a game constant.
        GameConstantsMasterList.Instance.ReadMasterList(null, true, null);
        UserData user = Singleton<UserDataManager>.Instance.UserData;
        user.userLevel = 1;
        // Skullies and packs count for missions and challenges, which the loader gives the user.
        user.missionsData = new System.Collections.Generic.List<ChallengeMissionUserData>();
        user.challengesData = new System.Collections.Generic.List<ChallengeMissionUserData>();
        // The scene's MissionNotificationsQueue, which a newly collected player asks to show its progress.
        MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.showNotificationsCallback = delegate { };
        return user;
    }

    [Fact]
    public void BuyingWithTooLittleCurrencyIsRefusedAndWithEnoughSpendsIt()
    {
        UserData user = NewUser();
        ShopEntry coins = MasterList<ShopMasterList, ShopEntry>.Instance.GetEntryById("coins_small");
        // One short of the price; for example, a price of 100 leaves 99. The buy must be refused,
        // the callback must get false, and both currencies must stay as they are.
        user.hardCurrency = coins.Price - 1;
        user.softCurrency = 0;

        bool? bought = null;
        Singleton<ShopManager>.Instance.Buy(coins, (res, e) => bought = res);
        Assert.False(bought);
        Assert.Equal(coins.Price - 1, user.hardCurrency);
        Assert.Equal(0, user.softCurrency);

        // With the price plus 5, the buy succeeds and exactly 5 is left. Soft currency goes from 0
        // to the entry's Reward parsed as an integer.
        user.hardCurrency = coins.Price + 5;
        Singleton<ShopManager>.Instance.Buy(coins, (res, e) => bought = res);
        Assert.True(bought);
        Assert.Equal(5, user.hardCurrency);
        Assert.Equal(int.Parse(coins.Reward), user.softCurrency);
    }

    [Fact]
    public void RealMoneyPurchaseIsNotGivenWhenTheStoreAnswersUnpaid()
    {
        UserData user = NewUser();
        ShopEntry gems = MasterList<ShopMasterList, ShopEntry>.Instance.GetEntryById("gems_small");
        // The purchaser is initialized and given three frames before the buy. The refusal must
        // also come back within the three frames after Buy. A callback that never arrives leaves
        // bought null, and Assert.False fails on null.
        MonoBehaviorSingleton<BeLordIAPPurchaser>.Instance.InitializePurchasing();
        EngineHost.RunFrames(3);
        int hard = user.hardCurrency;

        bool? bought = null;
        Singleton<ShopManager>.Instance.Buy(gems, (res, e) => bought = res);
        EngineHost.RunFrames(3);
        Assert.False(bought);
        Assert.Equal(hard, user.hardCurrency);
    }

    [Fact]
    public void OpeningAPackDrawsItsCardsIntoTheUserData()
    {
        UserData user = NewUser();
        BoosterPacksEntry silver = MasterList<BoosterPacksMasterList, BoosterPacksEntry>.Instance.GetEntryByType(BoosterPackType.Silver);

        // AddBoosterPack opens the pack at once. The drawn content is read back from the pack
        // manager's LastOpenedPackContent.
        Singleton<RewardsDataManager>.Instance.AddBoosterPack(BoosterPackType.Silver);

        BoosterPackContent content = MonoBehaviorSingleton<BoosterPackManager>.Instance.LastOpenedPackContent;
        Assert.Equal(content.GetTotalPlayers(), content.playerIdList.Count);
        // Max keeps the range from being inverted when maxRare is below minRare. For example, a
        // minRare of 2 and a maxRare of 0 gives the range 2 to 2.
        Assert.InRange(content.totalRare, silver.minRare, System.Math.Max(silver.minRare, silver.maxRare));
        foreach (string id in content.playerIdList)
            Assert.NotNull(user.GetPlayerData(id));
        // The user starts this test with no soft currency, so after opening the pack it must equal
        // the pack's total exactly.
        Assert.Equal(content.totalSoftCurrency, user.softCurrency);
    }

    [Fact]
    public void ADailyMissionCompletesAndPaysOnce()
    {
        UserData user = NewUser();
        MonoBehaviorSingleton<MissionManager>.Instance.GetNewMissionsFromCatalogAndWriteThemToUserData();
        ChallengeMissionUserData mission = user.missionsData[0];
        MissionsEntry entry = MasterList<MissionsMasterList, MissionsEntry>.Instance.GetMissionsEntry(mission.missionId);
        MissionBaseItem item = new GameObject("MissionItem").AddComponent<MissionBaseItem>();
        item.gameObject.AddComponent<LordUILayout>();
        item.SetMissionUserData(mission);
        int soft = user.softCurrency;

        // A claim made before missionProgress reaches missionComplete pays nothing.
        item.OnClaimButtonDown();
        Assert.Equal(soft, user.softCurrency);

        mission.missionProgress = mission.missionComplete;
        // Two claims are made after completion. Soft currency still rises by entry.skullies only
        // once, and the mission is marked claimed.
        item.OnClaimButtonDown();
        item.OnClaimButtonDown();
        Assert.True(mission.missionClaimed);
        Assert.Equal(soft + entry.skullies, user.softCurrency);
    }

    [Fact]
    public void PenaltyAndCollectionRegistersAdvanceOnlyTheMissionsTheyCount()
    {
        UserData user = NewUser();
        MissionAndChallengeRegister register = MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance;
        // Adds a mission of the given type, using the type's name as its id, with the given
        // progress and target.
        ChallengeMissionUserData Mission(MissionType type, int progress, int complete)
        {
            ChallengeMissionUserData data = new ChallengeMissionUserData { missionId = type.ToString(), missionType = type, missionProgress = progress, missionComplete = complete };
            user.missionsData.Add(data);
            return data;
        }

        // With the missions bar full, a rival's penalty goal completes nothing: a mission done
        // earlier does not advance the bar's missions again.
        user.missionGlobalProgress = 100;
        Mission(MissionType.ConvertGoals, 1, 1);
        ChallengeMissionUserData bar = Mission(MissionType.CompleteMissionBar, 0, 5);
        register.RegisterPenaltyGoalForTeam(TeamSide.Team2);
        Assert.Equal(0, bar.missionProgress);

        // A collection registered without a player still counts the missions after a whole-album one.
        Mission(MissionType.CompletePlayerCollection, 0, 1);
        ChallengeMissionUserData anyPlayer = Mission(MissionType.CollectionablePlayers, 0, 3);
        // Called with no player: the CollectionablePlayers mission still goes from 0 to 1.
        register.RegisterCollectionablePlayers();
        Assert.Equal(1, anyPlayer.missionProgress);
    }
}
