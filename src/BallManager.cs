using UnityEngine;
using telvenia.util;

/// <summary>
/// The balls of the balls master list that the user owns and the one selected for matches. Balls
/// are numbered by their master-list id ("Ball3" is 3); the selected ball's asset is what the
/// match loads.
/// </summary>
public class BallManager : MonoBehaviorSingleton<BallManager>
{
    private BallEntry GetEntry(int ballId)
    {
        return MasterList<BallsMasterList, BallEntry>.Instance.Entries.Find(e => e.Index == ballId);
    }

    public int GetMaxBallsCount()
    {
        return MasterList<BallsMasterList, BallEntry>.Instance.Entries.Count;
    }

    public bool HasBall(int ballId)
    {
        return Singleton<UserDataManager>.Instance.UserData.balls.Has(ballId);
    }

    public int GetSelectedBallId()
    {
        return Singleton<UserDataManager>.Instance.UserData.selectedBallId;
    }

    public void SelectBall(int ballId)
    {
        BallEntry entry = GetEntry(ballId);
        if (entry == null)
        {
            Debug.LogWarningFormat("BallManager.SelectBall: no ball {0}", ballId);
            return;
        }
        Singleton<UserDataManager>.Instance.UserData.selectedBallId = ballId;
        StartMatchInfo.ballId = entry.AssetName;
    }

    /// <summary>
    /// Selects the first ball the master list gives by default.
    /// </summary>
    public void SelectDefaultBall()
    {
        BallEntry entry = MasterList<BallsMasterList, BallEntry>.Instance.Entries.Find(e => e.Default);
        if (entry != null)
        {
            SelectBall(entry.Index);
        }
    }

    /// <summary>
    /// Every user owns the balls the master list gives by default.
    /// </summary>
    public void UpdateDefaultsToUserData()
    {
        UserData ud = Singleton<UserDataManager>.Instance.UserData;
        foreach (BallEntry entry in MasterList<BallsMasterList, BallEntry>.Instance.Entries)
        {
            if (entry.Default)
            {
                ud.balls.Add(entry.Index);
            }
        }
    }

    public string GetBallName(int ballId)
    {
        BallEntry entry = GetEntry(ballId);
        string id = entry != null ? entry.Id : "Ball" + ballId;
        return LordUILocalization.Instance.GetText("Balls", id, id);
    }

    public string GetBallIconName(int ballId)
    {
        BallEntry entry = GetEntry(ballId);
        return entry != null ? entry.Id : "Ball" + ballId;
    }

    /// <summary>
    /// The number of a ball string id such as "ball3" or "Ball3".
    /// </summary>
    public int GetBallId(string ballStringId)
    {
        return StringUtils.GetNumbers(ballStringId);
    }
}
