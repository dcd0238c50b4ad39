/*
 * One leaderboard row. SetUserInfo fills only the team name, and UpdateEmblem replaces the loading
 * icon with the emblem once a texture has been assigned.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class LeaderboardItem : MonoBehaviour
{
    public LordUITextMeshPro NameTxt;
    public LordUITextMeshPro TeamNameTxt;
    public LordUITextMeshPro ScoreTxt;
    public LordUITextMeshPro RankTxt;

    public RawImage Emblem;
    public GameObject LoadingIcon;

    public delegate void OnUserEmblemGenerationDoneDlg(bool res, Texture2D tex);
    OnUserEmblemGenerationDoneDlg cbk;

    public void UpdateEmblem()
    {
        // With no texture yet, nothing changes and the loading icon stays visible.
        if (Emblem.texture != null)
        {
            Emblem.gameObject.SetActive(true);
            LoadingIcon.SetActive(false);
        }
    }
    void SetTeamName(string name)
    {
        TeamNameTxt.SetText(name);
    }

    public void SetUserInfo(UserInfo userInfo)
    {
        SetTeamName(userInfo.teamName);
    }
}
