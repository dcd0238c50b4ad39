/*
 * Concrete server commands built on BLCommand: each constructor sets the operation name and a
 * dot-joined data chunk, and each override decides what reaches the caller. Most chunks begin with
 * PlayerEditorMenu.CurrentPlayersVersion, while the catalog-wide commands take an explicit
 * catalogVer instead. On success some commands pass DecodeFrom64 output to the callback and others
 * pass the server text raw. CmdGetPlayerList, CmdGetAllPlayers, CmdSyncPlayerCatalog,
 * CmdGetAllEmblems and CmdSyncEmblemCatalog only log a failure and never invoke their callback, so
 * a caller waiting on it gets no answer.
 */
using UnityEngine;
using System;

public class CmdGetPlayerData : BLCommand
{   // playerId

	/// <summary>
	/// Only a successful reply is decoded; error and timeout text is passed on as it is.
	/// </summary>
	public CmdGetPlayerData(string playerId, BlackLordRes ber)
    {
		cmdName = "getplayerdata";
        // With version 3, for example, the chunk is "3." followed by the EncodeTo64 form of
        // playerId.
        cmdChunk = string.Format("{0}.{1}", PlayerEditorMenu.CurrentPlayersVersion, playerId.EncodeTo64());
  
        cbRes = ber;
	}

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if(cbRes != null)
            cbRes(res, res ? data.DecodeFrom64() : data);
    }
}

public class CmdGetPlayerVersions : BLCommand
{
    public CmdGetPlayerVersions(BlackLordRes ber)
    {
        cmdName = "getplayerversions";
        // An empty chunk is still posted as the dt field, so the operation name alone selects the
        // action.
        cmdChunk = string.Empty;

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        // Logged before decoding, so a successful reply still appears here in its encoded form.
        Debug.LogFormat("Server response: {0} data: {1} time: {2} secs", res, data, responseTime);

        if (cbRes != null)
            cbRes(res, res ? data.DecodeFrom64() : data);
    }
}

public class CmdGetPlayerList : BLCommand
{
    public CmdGetPlayerList(BlackLordRes ber)
    {
        cmdName = "getplayerlist";
        cmdChunk = string.Format("{0}", PlayerEditorMenu.CurrentPlayersVersion);

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        // Failure is only logged; the callback is not called, unlike in CmdGetPlayerData.
        if (res)
        {
            if (cbRes != null)
                cbRes(res, data.DecodeFrom64());
        }
        else
        {
            Debug.LogErrorFormat("CmdGetPlayerList data: {0}", data);
        }
    }
}

public class CmdGetAllPlayers : BLCommand
{
    /// <summary>
    /// Typed result delegate used in place of the inherited cbRes, which this class leaves unset.
    /// </summary>
    GetAllPlayersRes _cb;

    public CmdGetAllPlayers(int catalogVer, GetAllPlayersRes ber)
    {
        cmdName = "getallplayerdata";
        cmdChunk = string.Format("{0}", catalogVer);

        _cb = ber;
    }

    protected override void CommandResponse(bool res, string dataB64, float responseTime)
    {
        if (res)
        {
            var data = dataB64.DecodeFrom64();
            // The decoded text must be a JSON object whose plist field matches
            // PlayerDataVisualsList; parsing happens even when no callback is set.
            PlayerDataVisualsList plist = JsonUtility.FromJson<PlayerDataVisualsList>(data);

            if (_cb != null)
                _cb(res, plist.plist);
                        
        }
        else
        {
            Debug.LogErrorFormat("CmdGetPlayerList returned error. Data: {0}", dataB64);
        }
    }
}

public class CmdSyncPlayerCatalog : BLCommand
{
    public CmdSyncPlayerCatalog(int catalogVer, string playerDataListJSON, BlackLordRes ber)
    {
        cmdName = "syncplayercatalog";
        // The whole catalog JSON travels as the second field after EncodeTo64.
        cmdChunk = string.Format("{0}.{1}", catalogVer, playerDataListJSON.EncodeTo64());
  
        cbRes = ber;
	}

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        Debug.LogFormat("Server response: {0} data: {1} time: {2} secs", res, data, responseTime);

        if (res)
        {
            // Success data is passed on without DecodeFrom64.
            if (cbRes != null)
                cbRes(res, data);
        }
        else
        {
            Debug.LogErrorFormat("CmdSyncPlayerCatalog returned error");
        }
    }
}

public class CmdAddPlayer : BLCommand
{   // playerId

	public CmdAddPlayer(PlayerAppearance playerData, BlackLordRes ber)
    {
		cmdName = "addplayer";
        string jsonData = JsonUtility.ToJson(playerData);
        Debug.Log(jsonData);
        // Three dot-separated fields: current version, the encoded pid, and the encoded JSON of
        // the whole appearance, which also contains pid.
        cmdChunk = string.Format("{0}.{1}.{2}", PlayerEditorMenu.CurrentPlayersVersion, playerData.pid.EncodeTo64(), jsonData.EncodeTo64());

        cbRes = ber;
    }
   
    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, data);
    }
}

public class CmdAddPlayerJSON : BLCommand
{   // playerId

    public CmdAddPlayerJSON(string playerJSON, BlackLordRes ber)
    {
        cmdName = "addplayer";
        // The JSON is parsed only to read pid; the caller's original string, not a re-serialized
        // copy, is what gets encoded and sent.
        PlayerAppearance pa = JsonUtility.FromJson<PlayerAppearance>(playerJSON);
        Debug.LogFormat("pid: {0} json: {1}", pa.pid, playerJSON);
        cmdChunk = string.Format("{0}.{1}.{2}", PlayerEditorMenu.CurrentPlayersVersion, pa.pid.EncodeTo64(), playerJSON.EncodeTo64());

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, data);
    }
}


public class CmdRemovePlayer : BLCommand
{   // playerId

	public CmdRemovePlayer(string playerId, BlackLordRes ber)
    {
		cmdName = "remplayer";
        // Here the id goes into the chunk as given, without EncodeTo64.
        cmdChunk = string.Format("{0}.{1}", PlayerEditorMenu.CurrentPlayersVersion, playerId);
  
        cbRes = ber;
	}

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, data);
    }
}

public class CmdAddPlayerversion : BLCommand
{

    public CmdAddPlayerversion(BlackLordRes ber)
    {
        // Success data is decoded before the callback; errors are passed unchanged.
        cmdName = "addplayerversion";
        cmdChunk = string.Empty;

        cbRes = ber;
    }
   
    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, res ? data.DecodeFrom64() : data);
    }
}

public class CmdGetServerDate : BLCommand
{
    
    public CmdGetServerDate(BlackLordRes ber)
    {
        // The reply reaches the callback exactly as extracted from the tags, with no decoding.
        cmdName = "getserverdate";
        cmdChunk = string.Empty;

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, data);
    }
}

public class CmdOpenPack : BLCommand
{
    /* 
        Request params: Player CatalogVersion, UserId, Type of pack, Pack Id
    */

    public CmdOpenPack(long userId, BoosterPackType packType, int packId, BlackLordRes ber)
    {
        cmdName = "openpack";
        cmdChunk = string.Format("{0}.{1}.{2}.{3}", PlayerEditorMenu.CurrentPlayersVersion, userId, (int)packType, packId);
        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, res ? data.DecodeFrom64() : data);
    }
}



public class CmdGetEmblemData : BLCommand
{   // emblemId

    public CmdGetEmblemData(string emblemId, BlackLordRes ber)
    {
        cmdName = "getemblem";
        // Same chunk layout and reply handling as CmdGetPlayerData, keyed by emblem id.
        cmdChunk = string.Format("{0}.{1}", PlayerEditorMenu.CurrentPlayersVersion, emblemId.EncodeTo64());

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, res ? data.DecodeFrom64() : data);
    }
}

public class CmdGetEmblemList : BLCommand
{

    public CmdGetEmblemList(BlackLordRes ber)
    {
        cmdName = "getemblemlist";
        cmdChunk = string.Format("{0}", PlayerEditorMenu.CurrentPlayersVersion);

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, res ? data.DecodeFrom64() : data);
    }
}

public class CmdGetAllEmblems : BLCommand
{

    GetAllEmblemsRes _cb;

    public CmdGetAllEmblems(int catalogVer, GetAllEmblemsRes ber)
    {
        cmdName = "getallemblemdata";
        // Only the explicit catalog version is sent, not CurrentPlayersVersion.
        cmdChunk = string.Format("{0}", catalogVer);

        _cb = ber;
    }

    protected override void CommandResponse(bool res, string dataB64, float responseTime)
    {
        if (res)
        {
            var data = dataB64.DecodeFrom64();
            // The decoded text must be a JSON object whose elist field matches
            // EmblemDataDefinitionList.
            EmblemDataDefinitionList elist = JsonUtility.FromJson<EmblemDataDefinitionList>(data);

            if (_cb != null)
                _cb(res, elist.elist);

        }
        else
        {
            Debug.LogErrorFormat("CmdGetAllEmblems returned error. Data: {0}", dataB64);
        }
    }
}

public class CmdUpdateEmblem : BLCommand
{
    public CmdUpdateEmblem(EmblemDataDefinition emblemData, BlackLordRes ber)
    {
        cmdName = "updateemblem";
        string jsonData = JsonUtility.ToJson(emblemData);
        Debug.Log(jsonData);
        // Same three-field layout as CmdAddPlayer, with eid as the key.
        cmdChunk = string.Format("{0}.{1}.{2}", PlayerEditorMenu.CurrentPlayersVersion, emblemData.eid.EncodeTo64(), jsonData.EncodeTo64());

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
            cbRes(res, data);
    }
}

public class CmdSyncEmblemCatalog : BLCommand
{
    public CmdSyncEmblemCatalog(int catalogVer, string playerDataListJSON, BlackLordRes ber)
    {
        cmdName = "syncemblemcatalog";
        cmdChunk = string.Format("{0}.{1}", catalogVer, playerDataListJSON.EncodeTo64());

        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        // As with the player catalog sync, only success reaches the callback, and the data is
        // passed raw.
        if (res)
        {
            if (cbRes != null)
                cbRes(res, data);
        }
        else
        {
            Debug.LogErrorFormat("CmdSyncPlayerCatalog returned error");
        }
    }
}
