/*
 * Singleton component that runs one command object at a time for player, emblem, gift code,
 * startup gift, booster pack and server-date requests. Each public request method stores the
 * caller's callback in a field, builds a BLCommand with its own callback, makes it curCommand and
 * calls Execute; Update then ticks that command every frame and drops it once IsFinished is true.
 * Starting a request while another is in flight replaces curCommand, so the earlier command is no
 * longer updated here, and a callback kept in a shared field such as cb is overwritten by the
 * newer caller. Response handlers turn the command's JSON string into typed objects with
 * JsonUtility before calling back.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using Kakera;

/// <summary>
/// ExecuteInEditMode makes Unity call Update outside play mode too, so commands started from editor
/// tooling still get ticked.
/// </summary>
[ExecuteInEditMode]
public class BlackLord : MonoBehaviorSingleton<BlackLord> {

	// Command pattern
	BLCommand curCommand;
	private String username;
	
	// Cached delegate
	BlackLordRes cb;
	/// <summary>
	/// Each typed callback field holds only the latest caller's delegate, and its matching Response
	/// handler reads it when the command reports back.
	/// </summary>
	GetPlayerDataRes getPlayerDataCb;
	GetPlayerListRes getPlayerListCb;
	GetAllPlayersRes getAllPlayersCb;

	GetAllEmblemsRes getAllEmblemsCb;
	OpenPackRes openPackCb;
	GetEmblemDataRes getEmblemDataCb;
	GetEmblemListRes getEmblemListCb;

	GetGiftCodeRes getGiftCodeCb;
    GetStartupGiftRes getStartupGiftCodeCb;

	GetServerDateRes getServerDateCb;

	/// <summary>
	/// Stays null until SetTestUserName is called, so in the editor IsUserAuthenticated returns
	/// false until a test name is set.
	/// </summary>
	private string editorTestUserName = null;


	public void OnEnable(){
	}

		public void OnDisable()
	{
	}

	/// <summary>
	/// Per-frame pump: a command advances only while it is curCommand, and is released as soon as
	/// it reports finished.
	/// </summary>
	public void Update(){
		if(curCommand != null){
			curCommand.Update();

			if(curCommand.IsFinished()){
				curCommand = null;
			}
		}
	}

	
	public void AddPlayer(PlayerAppearance playerData, BlackLordRes ber){
		cb = ber;

		// The wrapper forwards only the success flag; whatever data string the command returns is
		// replaced with null.
		curCommand = new CmdAddPlayer(playerData, new BlackLordRes(
			delegate(bool res, string data) {
				if(this.cb != null){
					this.cb(res,null);
				}
			}));

		curCommand.Execute();
	}

	public void AddPlayerJSON(string playerJSON, BlackLordRes ber){
		cb = ber;
		curCommand = new CmdAddPlayerJSON(playerJSON, new BlackLordRes(
			delegate(bool res, string data) {
				if(this.cb != null){
					this.cb(res,null);
				}
			}));
		
		curCommand.Execute();
	}

	public void AddPlayerCatalogVersion(BlackLordRes ber){
		cb = ber;
		// Unlike AddPlayer, the caller's delegate goes straight to the command, so its data string
		// reaches the caller unchanged; cb is set but not used on this path.
		curCommand = new CmdAddPlayerversion(ber);
		curCommand.Execute();
	}

	public void GetPlayerCatalogVersions(BlackLordRes ber)
	{
		cb = ber;
		curCommand = new CmdGetPlayerVersions(ber);
		curCommand.Execute();
	}
	
	
	public void RemovePlayer(string playerId, BlackLordRes ber){
		cb = ber;
		curCommand = new CmdRemovePlayer(playerId,new BlackLordRes(
		    delegate(bool res, string data) {
				if(this.cb != null){
					this.cb(res,null);
				}
			}));
		curCommand.Execute();
	}

	public void GetPlayerData(string playerId, GetPlayerDataRes ber){
		getPlayerDataCb = ber;
		curCommand = new CmdGetPlayerData(playerId, new BlackLordRes(GetPlayerDataResponse));
		curCommand.Execute();
	}

	/// <summary>
	/// On success the raw JSON is logged and parsed into a PlayerAppearance; on failure the caller
	/// gets null.
	/// </summary>
	void GetPlayerDataResponse(bool res, string data)
	{
		if (res == true) {
			Debug.Log (data);
			if (getPlayerDataCb != null)
				getPlayerDataCb (true, JsonUtility.FromJson<PlayerAppearance> (data));
		} else {
			if (getPlayerDataCb != null)
				getPlayerDataCb (false,null);
		}
	}

	public void GetAllPlayers(int catalogVer,GetAllPlayersRes ber){
		getAllPlayersCb = ber;
		// This command reports an already typed list, so GetAllPlayersResponse only forwards it,
		// or null on failure.
		curCommand = new CmdGetAllPlayers(catalogVer,new GetAllPlayersRes(GetAllPlayersResponse));
		curCommand.Execute();
	}

	void GetAllPlayersResponse(bool res, List<PlayerAppearance>playerDataList)
	{
		if (res == true) {
			if (getAllPlayersCb != null)
				getAllPlayersCb (true,playerDataList);
		}else{
			if (getAllPlayersCb != null)
				getAllPlayersCb (false,null);
		}
	}

	public void SyncPlayerCatalog(int catalogVer,string playerDataListJSON, BlackLordRes ber)
	{
		cb = ber;
		// Unlike AddPlayer and RemovePlayer, this wrapper passes the command's data string through
		// to the caller.
		curCommand = new CmdSyncPlayerCatalog(catalogVer,playerDataListJSON,new BlackLordRes(
			delegate(bool res, string data) {
				if(this.cb != null){
					this.cb(res,data);
				}
			}));
		curCommand.Execute();
	}

	public void GetPlayerList(GetPlayerListRes ber){
		getPlayerListCb = ber;
		curCommand = new CmdGetPlayerList(new BlackLordRes(GetPlayerListResponse));
		curCommand.Execute();
	}

	void GetPlayerListResponse(bool res, string data)
	{
		if (res == true) {
			// The JSON is parsed whenever res is true, even with no callback set; the caller
			// receives only the plist field.
			var pl = JsonUtility.FromJson<PlayerDefShortList> (data);
			if (getPlayerListCb != null)
				getPlayerListCb (res,pl.plist);
		} else {
			if (getPlayerListCb != null)
				getPlayerListCb (false,null);
		}

	}

	public void RedeemGiftCode(string code, GetGiftCodeRes ber){
		getGiftCodeCb = ber;
		curCommand = new CmdRedeemGiftCode(code, new BlackLordRes(GetGiftCodeResponse));
		curCommand.Execute();
	}

	void GetGiftCodeResponse(bool res, string data)
	{
		if (res == true) {
			if (getGiftCodeCb != null)
				getGiftCodeCb (true, JsonUtility.FromJson<PrizePacketDefinition> (data));
		} else {
			if (getGiftCodeCb != null)
				getGiftCodeCb (false,null);
		}
	}

    public void CheckStartupGifts(string code, GetStartupGiftRes ber)
    {
        getStartupGiftCodeCb = ber;
        curCommand = new CmdCheckStartupGifts(code, new BlackLordRes(GetStartupGiftsResponse));
        curCommand.Execute();
    }

    void GetStartupGiftsResponse(bool res, string data)
    {
        if (res == true)
        {
            if (getStartupGiftCodeCb != null)
            {
                // Parsing happens only when a callback is registered, and DeserializeGifts must
                // run before the result is handed over.
                StartupGiftsResponse sgr = JsonUtility.FromJson<StartupGiftsResponse>(data);
                sgr.DeserializeGifts();
                getStartupGiftCodeCb(true, sgr);
            }
        }
        else
        {
            if (getStartupGiftCodeCb != null)
                getStartupGiftCodeCb(false, null);
        }
    }

    public void UpdateEmblem(EmblemDataDefinition emblemData, BlackLordRes ber){
		cb = ber;
		
		curCommand = new CmdUpdateEmblem(emblemData, new BlackLordRes(
			delegate(bool res, string data) {
				if(this.cb != null){
					this.cb(res,null);
				}
			}));
		
		curCommand.Execute();
	}

	public void GetEmblemData(string emblemId, GetEmblemDataRes ber){
		getEmblemDataCb = ber;
		curCommand = new CmdGetEmblemData(emblemId, new BlackLordRes(GetEmblemDataResponse));
		curCommand.Execute();
	}

	void GetEmblemDataResponse(bool res, string data)
	{
		if (res == true) {
			if (getEmblemDataCb != null)
				getEmblemDataCb (true, JsonUtility.FromJson<EmblemDataDefinition> (data));
		} else {
			if (getEmblemDataCb != null)
				getEmblemDataCb (false,null);
		}
	}

	public void GetEmblemList(GetEmblemListRes ber){
		getEmblemListCb = ber;
		curCommand = new CmdGetEmblemList(new BlackLordRes (GetEmblemListResponse));
		curCommand.Execute();
	}

	void GetEmblemListResponse(bool res, string data)
	{
		if (res == true) {
			// The whole EmblemDefShortList is passed on, not an inner list as
			// GetPlayerListResponse does.
			var el = JsonUtility.FromJson<EmblemDefShortList> (data);
			if (getEmblemListCb != null)
				getEmblemListCb (res,el);
		} else {
			if (getEmblemListCb != null)
				getEmblemListCb (false,null);
		}
	}

	public void GetAllEmblems(int catalogVer,GetAllEmblemsRes ber){
		getAllEmblemsCb = ber;
		curCommand = new CmdGetAllEmblems(catalogVer,new GetAllEmblemsRes(GetAllEmblemsResponse));
		curCommand.Execute();
	}

	void GetAllEmblemsResponse(bool res, List<EmblemDataDefinition>emblemDataList)
	{
		if (res == true) {
			if (getAllEmblemsCb != null)
				getAllEmblemsCb (true,emblemDataList);
		}else{
			if (getAllEmblemsCb != null)
				getAllEmblemsCb (false,null);
		}
	}

	public void SyncEmblemCatalog(int catalogVer,string emblemDataListJSON, BlackLordRes ber)
	{
		cb = ber;
		curCommand = new CmdSyncEmblemCatalog(catalogVer,emblemDataListJSON,new BlackLordRes(
			delegate(bool res, string data) {
				if(this.cb != null){
					this.cb(res,data);
				}
			}));
		curCommand.Execute();
	}

	/// <summary>
	/// The callback is optional; with null the server reply is still parsed but nobody is notified.
	/// </summary>
	public void GetDateTimeNow(GetServerDateRes getServerDateCb = null)
	{
		this.getServerDateCb = getServerDateCb;
		curCommand = new CmdGetServerDate(new BlackLordRes(GetServerDateResponse));
		curCommand.Execute();
	}

	void GetServerDateResponse(bool res, string data)
	{
		// Expects exactly 14 digits, read as year (offset 0, 4 chars), then month, day, hour,
		// minute and second (2 chars each at offsets 4, 6, 8, 10, 12); any other length or a
		// failed request yields DateTime.MinValue, while non-digits or out-of-range parts make
		// Convert.ToInt32 or the DateTime constructor throw.
		if (res == true && data.Length == 14) {
			var year = Convert.ToInt32(data.Substring(0,4));
			var month = Convert.ToInt32(data.Substring(4,2)); 
			var day = Convert.ToInt32(data.Substring(6,2));
			var hour = Convert.ToInt32(data.Substring(8,2));
			var minute = Convert.ToInt32(data.Substring(10,2));
			var second = Convert.ToInt32(data.Substring(12,2));
			DateTime curDateTime = new DateTime (year, month, day, hour, minute, second);

			if (getServerDateCb != null)
				getServerDateCb (res, curDateTime);
		} else {
			if (getServerDateCb != null)
				getServerDateCb (false,DateTime.MinValue);
		}
	}
	
	/// <summary>
	/// Reflects only device reachability as reported by Unity, not whether the backend answers.
	/// </summary>
	public bool IsAvailable (){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Caches the name in username; any non-null name counts as authenticated.
	/// </summary>
	public bool IsUserAuthenticated() 
	{
		username = GetUsername ();
		return username != null;
	}

	/// <summary>
	/// In the editor this returns the test name; on iOS and Android it returns a non-null value, so
	/// those platforms always count as authenticated, and every other platform gets null.
	/// </summary>
	private string GetUsername(){
		if (Application.isEditor == true)
			return editorTestUserName;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return String.Empty; 
		
		if (Application.platform == RuntimePlatform.Android)
			return String.Empty;

		return null;
	}

	public void SetTestUserName(string un){
		Debug.Log( String.Format("SetTestUserName name: {0}",
		                         un) );
		editorTestUserName = un;
	}


	public void OpenPack(long userId, BoosterPackType packType, OpenPackRes ber){
		openPackCb = ber;   
		// The method group OpenPackRes here binds to the handler method below, not to the delegate
		// type of the same name.
		curCommand = new CmdOpenPack(userId, packType, 1, new BlackLordRes(OpenPackRes));    
		curCommand.Execute(); 
	}    

	/// <summary>
	/// Parses a successful reply into BoosterPackContent; on failure the caller gets null.
	/// </summary>
	void OpenPackRes(bool res, string data)  
	{    
		if (res == true) {      
			if (openPackCb != null)       
				openPackCb (true, JsonUtility.FromJson<BoosterPackContent> (data));   
		}else{      
			if (openPackCb != null)       
				openPackCb (false,null);   
		} 
	}
}
