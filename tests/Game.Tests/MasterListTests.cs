/*
 * Loads every master list from its shipped JSON through the loaders' own call, then checks a few
 * entries and the player level ranges.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MasterListTests
{
    [Fact]
    public void EveryCatalogLoadsFromItsShippedJsonThroughTheLoadersCall()
    {
        EngineHost.Reset();
        var versions = new Dictionary<string, MasterListVersionData>();
        int read = 0;
        bool allOk = true;
        int n = 1;
        // Called with n = 1, 2, … until it returns true. Each call reads through the callback, and
        // allOk goes false on any failed read.
        while (!ProjectConfigConstants.CheckMasterlistsDownload(n, versions, true, res => { read++; allOk &= res; }))
        {
            n++;
        }

        Assert.True(allOk);
        // Every call before the last reads exactly one list, so n - 1 reads took place.
        Assert.Equal(n - 1, read);
        Assert.NotNull(TeamMasterList.Instance.GetEntryById("default"));
        Assert.Null(TeamMasterList.Instance.GetEntryById("no_such_team"));
        Assert.Equal("Silver", BoosterPacksMasterList.Instance.GetEntryByType(BoosterPackType.Silver).Id);
        Assert.Equal(5, GameConstants.maxXPBoosts);
    }

    [Fact]
    public void PlayerLevelsFollowTheQualityRanges()
    {
        EngineHost.Reset();
        PlayerLevelProgressMasterList.Instance.ReadMasterList(null, true, null);
        PlayerLevelProgressMasterList levels = PlayerLevelProgressMasterList.Instance;

        // Rare starts at absolute level 5, which is quality level 1; legendary tops out at 44.
        Assert.Equal(5, levels.GetBaseAbsLevelForQuality(PlayerQuality.RARE));
        Assert.Equal(44, levels.GetMaxAbsLevelForQuality(PlayerQuality.LEGENDARY));
        Assert.Equal(1, PlayerDataProps.GetQualityLevel(PlayerQuality.RARE, 5));
    }
}
