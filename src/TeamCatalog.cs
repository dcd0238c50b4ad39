/*
 * Supplies TeamData in several ways: hardcoded sample teams held in a dictionary, remote teams
 * fetched through GameServer, the local user's uniform applied to a shared template, and a rival
 * team built from one player's appearance fetched through BlackLord. The remote and rival lookups
 * are asynchronous. Each stores its caller's callback in a field and answers from a private
 * handler when the reply arrives. Each kind has only one such field, so a second request of the
 * same kind replaces the stored callback, and any reply that arrives afterwards goes to the newer
 * caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamCatalog : MonoBehaviorSingleton<TeamCatalog>
{
    /// <summary>
    /// Held across the GameServer request and read by OnGetRemoteUserData when the reply arrives.
    /// </summary>
    private GetTeamDataDlg getTeamDataCallback;

    private GetTeamDataDlg getRivalTeamDataCallback;

    //local
    private Dictionary <string, TeamData> teamDataDictionary;
    /// <summary>
    /// One shared instance: GetUserTeamDataUniform overwrites its uniform fields and returns it, so
    /// every caller receives the same object.
    /// </summary>
    public TeamData tduser = new TeamData()
    {
        teamName = "fake_user",
        defAlignment = AlignmentType.Balanced,
        shirtPattern = 4,
        shirtColor1 = Color.white.ConvertFromColor(),
        shirtColor2 = Color.red.ConvertFromColor(),
        gkShirtPattern = 1,
        gkShirtColor1 = Color.magenta.ConvertFromColor(),
        gkShirtColor2 = Color.green.ConvertFromColor(),
        gkShortColor = Color.green.ConvertFromColor(),
        gkSocksColor = Color.green.ConvertFromColor(),
        emblemId = "emblem_evilteam2",
        shirtLogoNum = 1,
        sponsorLogoId = 0,
        players = new string[] { "cisse", 
            "chiellini", 
            "cr7ronaldo", 
            "danialves", 
            "diegor", 
            "aubameyang" },
        goalKeeper = "cech", alternatePlayers = new string[] { string.Empty }
    };

    /// <summary>
    /// Builds four new sample teams and replaces the dictionary on every call, so edits to a
    /// returned team are not kept between lookups.
    /// </summary>
    public void LoadFakeInfo()
    {
        TeamData marco = new TeamData()
        {
            teamName = "Academia",
            defAlignment = AlignmentType.Balanced,
            shirtPattern = 0,
            shirtColor1 = Color.green.ConvertFromColor(),
            shirtColor2 = Color.blue.ConvertFromColor(),
            gkShirtPattern = 0,
            gkShirtColor1 = Color.green.ConvertFromColor(),
            gkShirtColor2 = Color.green.ConvertFromColor(),
            gkShortColor = Color.green.ConvertFromColor(),
            gkSocksColor = Color.green.ConvertFromColor(),
            emblemId = "emblem1",
            shirtLogoNum = 1,
            sponsorLogoId = 0,
            players = new string[] { "diegor", 
                "aubameyang", 
                "bale", 
                "castolo", 
                "cisse", 
                "danialves"},
            goalKeeper = "buffon", alternatePlayers = new string[] { string.Empty }
        };

        TeamData ivana = new TeamData()
        {
            teamName = "Inter",
            defAlignment = AlignmentType.Balanced,
            shirtPattern = 4,
            shirtColor1 = Color.white.ConvertFromColor(),
            shirtColor2 =Color.red.ConvertFromColor(),
            gkShirtPattern = 1,
            gkShirtColor1 = Color.magenta.ConvertFromColor(),
            gkShirtColor2 = Color.green.ConvertFromColor(),
            gkShortColor = Color.green.ConvertFromColor(),
            gkSocksColor = Color.green.ConvertFromColor(),
            emblemId = "emblem2",
            shirtLogoNum = 1,
            sponsorLogoId = 0,
            players = new string[] { "cisse", 
                "chiellini", 
                "cr7ronaldo", 
                "danialves", 
                "diegor", 
                "aubameyang" },
            goalKeeper = "cech", alternatePlayers = new string[] { string.Empty }
        };

        TeamData lena = new TeamData()
        {
            teamName = "Lena's Team",
            defAlignment = AlignmentType.Balanced,
            shirtPattern = 4,
            shirtColor1 = Color.white.ConvertFromColor(),
            shirtColor2 = Color.red.ConvertFromColor(),
            gkShirtPattern = 1,
            gkShirtColor1 = Color.magenta.ConvertFromColor(),
            gkShirtColor2 = Color.green.ConvertFromColor(),
            gkShortColor = Color.green.ConvertFromColor(),
            gkSocksColor = Color.green.ConvertFromColor(),
            emblemId = "emblem_lena",
            shirtLogoNum = 1,
            sponsorLogoId = 0,
            players = new string[] { "cisse", 
                "chiellini", 
                "cr7ronaldo", 
                "danialves", 
                "diegor", 
                "aubameyang" },
            goalKeeper = "cech", alternatePlayers = new string[] { string.Empty }
        };

        TeamData fake_user = new TeamData()
        {
            teamName = "fake_user",
            defAlignment = AlignmentType.Balanced,
            shirtPattern = 4,
            shirtColor1 = Color.white.ConvertFromColor(),
            shirtColor2 = Color.red.ConvertFromColor(),
            gkShirtPattern = 1,
            gkShirtColor1 = Color.magenta.ConvertFromColor(),
            gkShirtColor2 = Color.green.ConvertFromColor(),
            gkShortColor = Color.green.ConvertFromColor(),
            gkSocksColor = Color.green.ConvertFromColor(),
            emblemId = "emblem_evilteam2",
            shirtLogoNum = 1,
            sponsorLogoId = 0,
            players = new string[] { "cisse", 
                "chiellini", 
                "cr7ronaldo", 
                "danialves", 
                "diegor", 
                "aubameyang" },
            goalKeeper = "cech", alternatePlayers = new string[] { string.Empty } 
        };

        // Lookups use these keys, not teamName.
        teamDataDictionary = new Dictionary<string, TeamData>()
        {
            { "marco", marco },
            { "ivana", ivana },
            { "lena", lena },
            { "fake_user", fake_user} 
        };
    }
    /// <summary>
    /// Rebuilds the samples first, so each call returns a fresh object.
    /// </summary>
    public TeamData GetTeamDataFromUserId(string userId)
    {
        LoadFakeInfo();
        // An unknown id throws KeyNotFoundException from the dictionary indexer.
        return teamDataDictionary[userId];
    }

    //WEBMODE
    public void RetrieveTeamDataFromSocialId(string socialId, SocialPlatformType socialPlatformType, GetTeamDataDlg cbk)
    {
        // Two fixed ids are answered from local samples before any server call, so the callback
        // runs before this method returns.
        if (string.Equals(socialId, "99999999"))
        {
            if (cbk != null)
                cbk(true, GetTeamDataFromUserId("lena"));

            return;
        }
        else if (socialId == "fake_user")
        {
            if (cbk != null)
                cbk(true, GetTeamDataFromUserId("fake_user"));

            return;
        }
        // Stored before the request so the handler can find it when the reply arrives.
        getTeamDataCallback = cbk;
        MonoBehaviorSingleton<GameServer>.Instance.GetRemoteUserData(OnGetRemoteUserData, socialId, socialPlatformType);
    }

    private void OnGetRemoteUserData(bool res, RemoteUserDataResponse response)
    {
        if (getTeamDataCallback != null)
        {
            TeamData arg = null;
            // res is passed through unchanged, so a caller can receive true with a null team when
            // the reply lacks userData.
            if (res && response != null && response.userData != null)
            {
                // Takes the team at index 0 of the remote user's data.
                arg = response.userData.GetTeamData(0);
            }
                
            getTeamDataCallback(res, arg);
        }
    }
        

    /////uniformUserTeamData
    public TeamData GetUserTeamDataUniform()
    {

        // Only emblem, colors, patterns, alignment and sponsor are copied; the name, players and
        // goalkeeper keep the template's initial values.
        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        tduser.emblemId = userData.emblemId;
        tduser.shirtPattern = userData.shirtPattern;
        tduser.shirtColor1 = userData.shirtColor1;
        tduser.shirtColor2 = userData.shirtColor2;
        tduser.gkShirtPattern = userData.gkShirtPattern;
        tduser.gkShirtColor1 = userData.gkShirtColor1;
        tduser.gkShirtColor2 = userData.gkShirtColor2;
        tduser.shortColor = userData.shortColor;
        tduser.socksColor = userData.socksColor;
        tduser.gkShortColor = userData.gkShortColor;
        tduser.gkSocksColor = userData.gkSocksColor;
        tduser.emblemAlignment = userData.emblemAlignment;
        tduser.sponsorId = userData.sponsorId;

        return tduser;
    }

    /// <summary>
    /// Holds its callback in getRivalTeamDataCallback, apart from RetrieveTeamDataFromSocialId, so
    /// one request of each kind can be pending at a time.
    /// </summary>
    public void GetRivalTeamUniform(string playerId, GetTeamDataDlg getTeamDataDlgCallback)
    {
        getRivalTeamDataCallback = getTeamDataDlgCallback;
        // HandleGetPlayerDataRes receives the result of this request and hands the built team to
        // the stored callback.
        MonoBehaviorSingleton<BlackLord>.Instance.GetPlayerData(playerId, HandleGetPlayerDataRes);        
    }

    private void HandleGetPlayerDataRes(bool res, PlayerAppearance pd)
    {
        // Only the appearance's colors and pattern are used: the outfield pattern stays 4 while
        // the player's shirtPattern goes to the goalkeeper kit, and the one player is both the
        // sole field player and the goalkeeper.
        TeamData rivalTeamData = new TeamData()
        {
            teamName = "fake_rival",
            defAlignment = AlignmentType.Balanced,
            shirtPattern = 4,
            shirtColor1 = pd.shirtColor1,
            shirtColor2 = pd.shirtColor2,
            gkShirtPattern = pd.shirtPattern,
            gkShirtColor1 = pd.shirtColor1,
            gkShirtColor2 = pd.shirtColor2,
            gkShortColor = pd.shortsColor,
            gkSocksColor = pd.socksColor,
            emblemId = null,
            shirtLogoNum = 1,
            sponsorLogoId = 0,
            players = new string[] { pd.pid },
            goalKeeper = pd.pid,
            alternatePlayers = null
        };
                
        // Throws if getRivalTeamDataCallback is null, since it is called here without a check.
        getRivalTeamDataCallback(res, rivalTeamData);
    }

}
