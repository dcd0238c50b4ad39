/*
 * Shows the setup screen for the selected mini game. It fills the title, description, difficulty,
 * duration and high-score texts from StartMatchInfo.miniGameSelected, picks a player for a pooled
 * portrait, and chooses the play button layout by comparing the user's xpBooster count with the
 * entry's energy drink requirement. The static showTransition flag makes the next InitCommon play
 * the intro once. Closing plays the outro, after which OnTrasitionEnd moves to the main menu. The
 * play button fills StartMatchInfo's two team definitions for the kicking modes, with the
 * portrait's player as the only player, and then loads the match scene.
 */
using UnityEngine;
using TMPro ;
using UnityEngine.UI;

public class MiniGameScreen : LordUIScreen
{
	public static string GUIName = "MiniGameScreen";

	public LordUITransitionPro transition;
    public LordUITextMeshPro title;
    public LordUITextMeshPro desc;
	public LordUITextMeshPro highscoreText;
	public LordUITextMeshPro difficultyText;
	public LordUITextMeshPro timeText;
	public LordUITextMeshPro descriptionText;
    
    public GameObject skullyReward;
    public GameObject gemsReward;
    public GameObject xpReward;

	public Image image;

	public Transform portraitParent;
	public GameObject portraitPrefab;

	PlayerPortraitElement playerPortrait;
	public LordUIButton playButton;
	public LordUILayout playButtonLayout;
	public LordUITextMeshPro bonusXpRequirement;
    /// <summary>
    /// InitCommon reads this flag and clears it, so the intro plays only on the first showing after
    /// it is set to true.
    /// </summary>
    public static bool showTransition = false;
    /// <summary>
    /// Tells OnTrasitionEnd which transition just finished: the outro leads to the main menu, and
    /// the intro only switches the transition object off.
    /// </summary>
    bool outroTransition = false;

    PlayerSelectorPopup playerSelectorPopup;
    UserData userData;

    protected override void OnAwake()
    {
        // This is subscribed in OnAwake rather than in InitCommon, so the handler is not added
        // again each time InitCommon runs.
        this.transition.TransitionEndEvent += new LordUITransition.OnTransitionEndEvent(this.OnTrasitionEnd);
    }

    private void OnTrasitionEnd(LordUIOnTransitionEndEvent evt)
    {
        if (this.outroTransition)
        {
            MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("mainmenu", null, false, null);
        }
        else
        {
            // After the intro ends, the transition object is switched off. OnCloseClicked or the
            // next intro switches it back on.
            this.transition.gameObject.SetActive(value: false);
        }
    }

    private void OnCloseClicked()
    {
        // The flag has to be set before the outro starts, so that OnTrasitionEnd treats the end of
        // this transition as the outro.
        this.outroTransition = true;
        this.transition.gameObject.SetActive(value: true);
        this.transition.SetOutroInitialFrame();
        this.transition.StartOutroTransition();
    }

    protected override void InitCommon()
	{
        this.userData = Singleton<UserDataManager>.Instance.UserData;
        if (showTransition)
        {
            this.transition.gameObject.SetActive(value: true);
            this.transition.Reset();
            this.transition.StartIntroTransition();
            showTransition = false;
        }

        base.InitCommon();
        MiniGamesEntry mg = StartMatchInfo.miniGameSelected;

		title.SetTags( LordUILocalization.Instance.GetText( "MiniGames", mg.miniGameType.ToString(), mg.miniGameType.ToString()));
		desc.SetTags( LordUILocalization.Instance.GetText( "MiniGames", mg.miniGameType.ToString() + "Desc", string.Empty));
		// Difficulty is zero-based in the enum but one-based in the keys. For KickBalls with
		// difficulty 0, the keys are KickBallsDif1Desc here and Dif1 below.
		string descriptionKey = string.Format("{0}Dif{1}Desc", mg.miniGameType.ToString(), (int)mg.difficulty + 1 );
		descriptionText.SetTags( LordUILocalization.Instance.GetText( "MiniGames", descriptionKey, "-"));
        image.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(mg.image);
		difficultyText.SetTags( LordUILocalization.Instance.GetText( "MiniGames", string.Format("Dif{0}", (int)mg.difficulty + 1), "-"));
		// Shows the raw totalTimeInSecs followed by the localized unit, for example "60 secs".
		timeText.SetTags( string.Format( "{0} {1}", mg.totalTimeInSecs, LordUILocalization.Instance.GetText( "MiniGames", "Secs", "secs")));

        // Without a captain, the first roster player is made captain. This indexes players[0], so
        // the roster must not be empty.
        if (string.IsNullOrEmpty(userData.captainId) )
        {
            userData.SetCaptain(userData.players[0].playerId);
        }

        // Starts from the captain and redraws random players while the current one is working out
        // or injured. limit counts down from 10 to -1, so at most 11 draws are made. It ends below
        // 0 only when all 11 draws hit an unavailable player.
        int limit = 10;
        PlayerDataProps random = userData.GetPlayerData(userData.captainId);
        while( (random.IsWorkingOut() || random.IsInjured()) && limit >= 0)
        {
            random = userData.GetRandomPlayerData();
            limit --;
        }

        // After the 11 draws fail, only working out rules a player out, so an injured player may
        // be shown; this loop has no draw limit and ends only once a drawn player is not working
        // out, so it runs only when the roster holds such a player.
        if( limit < 0 && userData.players.Exists(p => !p.IsWorkingOut()))
        {
            while (random.IsWorkingOut())
            {
                random = userData.GetRandomPlayerData();
            }
        }

        // The pooled portrait comes from the pool named after the prefab. It is reparented and
        // reset to local identity, so it sits at portraitParent's origin at unit scale wherever it
        // was before.
        Pool pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool( portraitPrefab.name);
        this.playerPortrait = pool.Retrieve().GetComponent<PlayerPortraitElement>();
        this.playerPortrait.transform.SetParent( this.portraitParent);
        this.playerPortrait.transform.localScale = Vector3.one;
        this.playerPortrait.transform.localPosition = Vector3.zero;
        this.playerPortrait.transform.localRotation = Quaternion.identity;

        playerPortrait.Init(null, random, PortraitType.LINE_UP, true, 1f, null, true, true);

        SetHighScore(mg);

        // The listener is removed before being added on every InitCommon, so each showing of the
        // screen keeps a single call to OnPlayButtonClick.
        playButton.onClick.RemoveListener(OnPlayButtonClick);
        playButton.onClick.AddListener(OnPlayButtonClick);

        // The requirement is shown as the bonus XP cost. With a requirement of 2 and xpBooster of
        // 1, the NoEnergyDrink layout loads; with xpBooster of 2 or more, the EnergyDrink layout
        // loads.
        var energyDrinksRequired = mg.energyDrinkRequired;
       
        bonusXpRequirement.SetTags((energyDrinksRequired));

        if (userData.xpBooster >= energyDrinksRequired)
        {
            playButtonLayout.LoadFromLayout("EnergyDrink");
        }
        else
        {
            playButtonLayout.LoadFromLayout("NoEnergyDrink");
        }
	}

    /// <summary>
    /// Reads the stored high score at the difficulty index for the two kicking types. Any other
    /// type, or a difficulty past the end of the array, shows 0.
    /// </summary>
    void SetHighScore(MiniGamesEntry mg)
    {
		int difficulty = (int)mg.difficulty;
		int hs = 0;
		switch( mg.miniGameType)
		{
			case MiniGameType.KickToTargets:
			if( difficulty < userData.kickToTargetsHighScore.Length )
			{
				hs = userData.kickToTargetsHighScore[difficulty];
			}
			break;

			case MiniGameType.KickBalls:
			if( difficulty < userData.kickBallsHighScore.Length )
			{
				hs = userData.kickBallsHighScore[difficulty];
			}
			break;
		}

		highscoreText.SetTags( hs);
    }

    /// <summary>
    /// Starts the HUD transition and the music fade. For the KickBalls and KickToTargets modes it
    /// then rebuilds the team definitions before changing game state and loading the match scene.
    /// The mode is read from StartMatchInfo.gameModeType, not from the selected mini game.
    /// </summary>
    void OnPlayButtonClick()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("hud", null, false, null);
        MonoBehaviorSingleton<AudioManager>.Instance.FadeOutMusic(1, null);
        
        switch( StartMatchInfo.gameModeType)
        {
            case MatchModeType.KickBalls:
            case MatchModeType.KickToTargets:
                FillStartMatchInfoWithMiniGameInfo();
            break;
        }

        MonoBehaviorSingleton<GameLogic>.Instance.ChangeState( GameLogic.GameLogicStates.MATCH);
        MonoBehaviorSingleton<SceneLoader>.Instance.ToMatchScene( 0);
    }

    void FillStartMatchInfoWithMiniGameInfo()
    {
        TeamMasterList tm = TeamMasterList.Instance;

        if( string.IsNullOrEmpty(userData.captainId) )
        {
            userData.SetCaptain( userData.players[0].playerId);
        }

        // Team 1 is the user's team with its kit colours, but only the portrait's player and no
        // goalkeeper, substitutes or emblem.
        TeamData t1 = new TeamData();
        t1.teamId = userData.userName;
        t1.teamName = userData.teamName;
        t1.defAlignment = AlignmentType.Balanced;

        t1.shirtPattern = userData.shirtPattern;
        t1.shirtColor1 = userData.shirtColor1;
        t1.shirtColor2 = userData.shirtColor2;

        t1.gkShirtPattern = userData.gkShirtPattern;
        t1.gkShirtColor1 = userData.gkShirtColor1;
        t1.gkShirtColor2 = userData.gkShirtColor2;

        t1.shortColor = userData.shortColor;
        t1.socksColor = userData.socksColor;

        t1.gkShortColor = userData.gkShortColor;
        t1.gkSocksColor = userData.gkSocksColor;

        t1.players = new string[] { playerPortrait.PlayerId};
        t1.goalKeeper = null;
        t1.alternatePlayers = null;
        t1.emblemId = null;

        StartMatchInfo.team1Def = t1;

        // Team 2 is a bare team named after the mini game type, with no players.
        TeamData t2 = new TeamData();
        t2.teamName =  StartMatchInfo.miniGameSelected.miniGameType.ToString();
        t2.players = null;
        t2.goalKeeper = null;
        t2.alternatePlayers = null;
        t2.emblemId = null;

        StartMatchInfo.team2Def = t2;
    }

    /// <summary>
    /// Opens the player selector with the current portrait's player preselected.
    /// OnConfirmPopupClose applies the choice.
    /// </summary>
    public void ChangePlayer()
    {
        this.playerSelectorPopup = (PlayerSelectorPopup)LordUIMsgBoxManager.Instance.ShowPopup("PlayerSelectorPopup", new LordUIMsgBox.OnMsgBoxCloseHandler(this.OnConfirmPopupClose));
        this.playerSelectorPopup.playerSelectedId = this.playerPortrait.PlayerId;
    }

    /// <summary>
    /// Runs for any close result. If the popup reports a selected player, the portrait is
    /// re-initialised with that player and the captain flag from IsCaptain. Its PlayerId is what
    /// team 1 later receives.
    /// </summary>
    private void OnConfirmPopupClose(LordUIMsgBox popup, MsgBoxResult result)
    {
        PlayerPortraitElement player = playerSelectorPopup.GetPlayerSelected();
        if ( player != null)
        {
            PlayerDataProps playerData = this.userData.GetPlayerData(player.PlayerId);
            this.playerPortrait.Init( null, playerData, PortraitType.LINE_UP, this.userData.IsCaptain(player.PlayerId), 1, null);
        }
    }

    /// <summary>
    /// Gives the pooled portrait back to its pool, so InitCommon retrieves one again on the next
    /// showing.
    /// </summary>
    protected override void OnAboutToBeHidden()
    {
        this.playerPortrait.GetComponent<PoolGameObject>().Return();
    }
}
