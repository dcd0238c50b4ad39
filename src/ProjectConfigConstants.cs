using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of this project: the catalogs the loader reads, in order, and the shirt layout.
/// </summary>
public static class ProjectConfigConstants
{
    /// <summary>
    /// Where the number is drawn on the shirt texture, in pixels.
    /// </summary>
    public static readonly Rect SHIRT_AREA = new Rect(40, 40, 48, 48);

    /// <summary>
    /// The versions list comes first: the loader checks the app version after the first read.
    /// </summary>
    static readonly Action<Dictionary<string, MasterListVersionData>, bool, Action<bool>>[] masterLists =
    {
        (v, f, c) => VersionsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => GameConstantsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => PlayerAppearanceMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => PlayerPropertiesMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => PlayerLevelProgressMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => UserLevelProgressMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => TeamMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => EmblemsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => EmblemShapesMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => EmblemPatternsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => EmblemLabelsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => EmblemDecorationsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => TournamentMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => TournamentsTeamsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => BoosterPacksMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => ShopMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => PacksOffersMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => TimeLimitedOffersMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => WeeklyOffersMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => MissionsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => MatchMissionsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => ChallengesMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => MiniGamesMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => InjuriesMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => AlbumCategoriesMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => DialogsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => EventsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => SpecialActionsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => TipsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => DailyRewardsMasterList.Instance.ReadMasterList(v, f, c),
        (v, f, c) => BallsMasterList.Instance.ReadMasterList(v, f, c),
    };

    /// <summary>
    /// Starts reading catalog number masterListNum (1-based) and returns false, or returns true
    /// once every catalog has been read. Each read answers through callback.
    /// </summary>
    public static bool CheckMasterlistsDownload(int masterListNum, Dictionary<string, MasterListVersionData> versions, bool forceLocal, Action<bool> callback)
    {
        if (masterListNum > masterLists.Length)
        {
            return true;
        }
        masterLists[masterListNum - 1](versions, forceLocal, callback);
        return false;
    }

    /// <summary>
    /// The appearance as this project builds it in every creation mode.
    /// </summary>
    public static PlayerAppearance ConfigAppearance(PlayerAppearance playerAppearance, CreationMode creationMode)
    {
        return playerAppearance;
    }
}
