using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the user pick one of the player portraits it holds; playerSelectedId is the pick.
/// </summary>
public class PlayerSelectorPopup : LordUIMsgBox
{
    public string playerSelectedId;
    public Transform portraitsParent;

    private readonly List<PlayerPortraitElement> portraits = new List<PlayerPortraitElement>();

    /// <summary>
    /// One portrait for each of the user's players. The last showing's portraits go back to the
    /// pool only now, since the close handler still reads the pick from them.
    /// </summary>
    protected override void InitCommon()
    {
        foreach (PlayerPortraitElement portrait in portraits)
        {
            portrait.GetComponent<PoolGameObject>().Return();
        }
        portraits.Clear();
        Pool pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool("portraitPrefab");
        foreach (PlayerDataProps player in Singleton<UserDataManager>.Instance.UserData.players)
        {
            PlayerPortraitElement portrait = pool.Retrieve().GetComponent<PlayerPortraitElement>();
            portrait.transform.SetParent(portraitsParent, false);
            portrait.Init(null, player, PortraitType.RESERVE, false, 1f, OnPortraitClick, true);
            portraits.Add(portrait);
        }
    }

    private void OnPortraitClick(PlayerPortraitElement portrait)
    {
        playerSelectedId = portrait.PlayerId;
        Close(MsgBoxResult.Yes);
    }

    /// <summary>
    /// The held portrait of the picked player, or null when none matches.
    /// </summary>
    public PlayerPortraitElement GetPlayerSelected()
    {
        foreach (PlayerPortraitElement p in GetComponentsInChildren<PlayerPortraitElement>(true))
        {
            if (p.PlayerId == playerSelectedId)
                return p;
        }
        return null;
    }
}
