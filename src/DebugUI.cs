/*
 * A debug overlay for a running match, drawn with Unity's immediate-mode GUI and toggled with the
 * C key. OnGUI always draws a header with match state, frame rate, controlled player and ball
 * details, then adds panels according to the state field. The PLAYERS and ACTIONS header buttons
 * switch between panels, and player buttons switch to a stats view through ChangePlayerStateState.
 * The actions panel triggers goal kicks, kickoffs and goals on MatchManager, or opens a panel
 * whose buttons have the penalty shooter kick at a section of Team 2's goal. All data is read
 * fresh each frame from the MatchManager, TeamManager, Ball and FpsMeter singletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugUI : MonoBehaviorSingleton<DebugUI> {
    /// <summary>
    /// Selects which panels OnGUI draws under the header; the header buttons and
    /// ChangePlayerStateState are what move between these values.
    /// </summary>
    private enum DebugUIState {
        Default,
        ShowActions,
        ShowPlayers,
        ShowPlayersStats,

        ShowPenaltyButtons,
        EditPlayerStats
    }

    private const float butSepW = 2f;
    private const float butSepH = 2f;

    public GUIStyle gs;
    public GUIStyle gsYellow;
    public GUIStyle gsBar;
    public GUIStyle gsBut;

    /// <summary>
    /// Counts the strings passed to AddDebugString; it grows in step with externalDebugStringList,
    /// so each returned value is the list index of the string just added.
    /// </summary>
    private int debugStringCount;
    private DebugUIState state;

    private List<string> externalDebugStringList = new List<string>();

    /// <summary>
    /// Base cell size for the whole layout: every panel height and row offset below is derived from
    /// butH, and button columns from butW.
    /// </summary>
    private float butW = 120f;
    private float butH = 24f;

    private bool initTeam1;
    private bool initTeam2;
    /// <summary>
    /// Player whose stats panel is open; null whenever the view is not ShowPlayersStats.
    /// </summary>
    private PlayerLogic playerStat;
    private bool showUI;

    /// <summary>
    /// Slider values for the penalty panel, kept in fields because immediate-mode sliders only hold
    /// the value they are handed each frame; force starts at 0.5 and magnus at 0.
    /// </summary>
    private float magnus;
    private float force = 0.5f;
    /// <summary>
    /// Team whose player actions ShowPlayerActions lists, flipped by its Change Team button.
    /// </summary>
    private TeamSide playerActionsTeamToShow;

    public void Start() {
        // Sets the layout size again at startup, to the same 120 by 24 as the field initializers.
        this.butW = 120f;
        this.butH = 24f;
    }

    private void Update() {
        // The key press only flips visibility; the panel state is kept, so reopening shows the
        // same view.
        if(Input.GetKeyDown( KeyCode.C )) {
            this.showUI = !this.showUI;
        }
    }

    private void OnGUI() {
        // When hidden nothing is drawn, so no singleton is queried at all.
        if(!this.showUI) {
            return;
        }
        // Lower GUI depth draws on top, so this overlay covers other OnGUI output.
        GUI.depth = -2000;
        // Three button rows plus spacing: with butH 24 this is 72 + 6 + 2 = 80 pixels.
        float headerH = (this.butH * 3) + 6f + 2f;
        // Four rows for the actions or penalty panel: 96 + 8 + 2 = 106, so the background box is
        // 186 pixels tall.
        float bottomH = (this.butH * 4) + 8f + 2f;
        switch(this.state) {
            case DebugUIState.Default:
                GUI.Box( new Rect( 0, 0, Screen.width, headerH ), string.Empty );
                this.DrawHeader();
                break;
            case DebugUIState.ShowActions:
            case DebugUIState.ShowPenaltyButtons:
                GUI.Box( new Rect( 0, 0, Screen.width, headerH + bottomH ), string.Empty );
                this.DrawHeader();
                if(this.state == DebugUIState.ShowActions) {
                    // The offset passed here is the same 80 pixels as headerH, so the panel starts
                    // right under the header.
                    this.DrawActions( ( this.butH * 3 ) + 6f + 2f );
                } else if(this.state == DebugUIState.ShowPenaltyButtons) {
                    this.DrawPenaltyButtons( ( this.butH * 3 ) + 6f + 2f );
                }
                break;
            case DebugUIState.ShowPlayers:
            case DebugUIState.ShowPlayersStats:
                if(this.state == DebugUIState.ShowPlayers) {
                    // Eight rows for the player lists: 192 + 16 + 2 = 210 pixels.
                    bottomH = ( this.butH * 8 ) + 16f + 2f;
                } else {
                    // Twelve rows when the stats block is also shown: 288 + 24 + 2 = 314 pixels.
                    bottomH = ( this.butH * 12 ) + 24f + 2f;
                }
                GUI.Box( new Rect( 0, 0, Screen.width, headerH + bottomH ), string.Empty );
                this.DrawHeader();
                this.DrawPlayers( ( this.butH * 3 ) + 6f + 2f );
                // Buttons are placed over each player's screen position, outside the background
                // box, so players can also be picked on the field.
                this.DrawPlayerNumbers();
                if(this.state == DebugUIState.ShowPlayersStats) {
                    // Stats start at 216 + 18 + 2 = 236 pixels from the top of the screen.
                    this.DrawPlayerStats( ( this.butH * 9 ) + 18f + 2f );
                }
                break;
        }
    }

    private void DrawHeader() {
        // Every rectangle inside the group is relative to the group's corner; the group is 80
        // pixels tall, matching headerH.
        GUI.BeginGroup( new Rect(0, 0, Screen.width, ( this.butH * 3 ) + 6f + 2f) );

        // First line
        GUI.Label( new Rect(2, 6+2, 50, butH), "State:", this.gsYellow);
        GUI.Label( new Rect( 60, 6+2, 90, this.butH ), string.Format( "{0}", MonoBehaviorSingleton<MatchManager>.Instance.GetMatchStateType() ), this.gs );
        GUI.Label( new Rect( 360, 6+2, 60, this.butH ), "Frame Rate:", this.gsYellow );
        GUI.Label( new Rect( 550, 6+2, 120, this.butH ), "Ctrl:", this.gsYellow );
        PlayerLogic playerCtrl = MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer();
        if( playerCtrl == null ) {
            GUI.Label(new Rect(600, 6+2, 120, butH), "<none>", gs);
        } else {
            GUI.Label(new Rect(600, 6+2, 120, butH), string.Format("{0}", playerCtrl.GetName()), gs);
        }
        // The 00 format gives at least two integer digits, so 7 shows as 07.
        GUI.Label(new Rect(460, 6+2, 90, butH), string.Format("{0:00} fps", MonoBehaviorSingleton<FpsMeter>.Instance.GetFPS()), gs);

        // 2nd line
        GUI.Label(new Rect(2, 6+2 + butH+2, 60, butH), "Ball Loc:", gsYellow);
        GUI.Label(new Rect(82, 6+2 + butH+2, 120, butH), string.Format("{0}", MonoBehaviorSingleton<Ball>.Instance.GetFieldPosition()), gs);
        GUI.Label(new Rect(220, 6+2+butH, 60, butH), "Ball Pos:", gsYellow);
        PlayerLogic ballOwn = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
        if( ballOwn == null ) {
            GUI.Label(new Rect(300, 6+2+butH, 120, butH), string.Format("loose"), gs);
        } else {
            GUI.Label(new Rect(300, 6+2+butH, 120, butH), string.Format("{0}", ballOwn.GetName()), gs);
        }
        GUI.Label(new Rect(400, 6+2 + butH, 120, butH), "Ball Team:", gsYellow);
        Team ballTeamOwner = MonoBehaviorSingleton<Ball>.Instance.GetTeamOwner();
        if(ballTeamOwner == null ) {
            GUI.Label(new Rect(485, 6+2 + butH, 120, butH), "<none>", gs);
        } else {
            GUI.Label(new Rect(485, 6+2 + butH, 120, butH), string.Format("{0}", ballTeamOwner.GetTeamSide()), gs);
        }
        GUI.Label(new Rect(550, 6+2 + butH, 60, butH), "Ball Mov:", gsYellow);
        GUI.Label(new Rect(620, 6+2 + butH, 60, butH), Ball.Instance.MovementMode.ToString(), gs);

        // 3rd line
        GUI.Label( new Rect( 2, 6+2 + ( this.butH * 2 ) + 4, 60, this.butH ), "SourcePlayer:", this.gs );
        if( Ball.Instance.sourcePassPlayer != null ) {
            GUI.Label( new Rect( 102, 6+2 + ( this.butH * 2 ) + 4, 60, this.butH ), Ball.Instance.sourcePassPlayer.GetName(), this.gs );
        } else {
            GUI.Label( new Rect( 102, 6+2 + ( this.butH * 2 ) + 4, 60, this.butH ), "<null>", this.gs );
        }

        // The buttons share the third row at y 48 + 8 = 56; ACTIONS sits at 360 + 120 + 4 = 484.
        if( GUI.Button( new Rect( 360, ( this.butH * 2 ) + 6f + 2f, butW, this.butH ), "PLAYERS", this.gsBut ) ) {
            // PLAYERS closes only its own list; from any other state, stats view included, it
            // opens the player list.
            if( this.state == DebugUIState.ShowPlayers ) {
                this.state = DebugUIState.Default;
            } else {
                this.state = DebugUIState.ShowPlayers;
            }
        }

        // Likewise ACTIONS returns to Default only from ShowActions; from the penalty panel or a
        // player view it opens the actions grid.
        if(GUI.Button(new Rect(360 + butW + 2 + 2, (this.butH * 2) + 6f + 2f, butW, this.butH), "ACTIONS", this.gsBut)) {
            if( this.state == DebugUIState.ShowActions) {
                this.state = DebugUIState.Default;
            } else {
                this.state = DebugUIState.ShowActions;
            }
        }

        GUI.EndGroup();
    }

    private void DrawActions(float yBasePos) {
        float xButPos1 = 2;
        // Three button columns 122 pixels apart: x 2, 124 and 246.
        float xButPos2 = xButPos1 + butW + 2;
        float xButPos3 = xButPos2 + butW + 2;
        float yButTitlePos = 6f;
        // Rows below the title at 6 + 26 = 32, then 58 and 84.
        float yButLine1 = yButTitlePos + butH + 2f;
        float yButLine2 = yButLine1 + butH + 2f;
        float yButLine3 = yButLine2 + butH + 2f;
        // Second team's block is shifted by 246 + 120 + 6 = 372, so Team 2's first column starts
        // at 374.
        float butSep1Inc = xButPos3 + butW + 6f;
        GUI.BeginGroup( new Rect( 0, yBasePos, Screen.width, ( this.butH * 4 ) + 8 ) );

        // Pass 0 draws Team 1's grid and pass 1 Team 2's, with i deciding which TeamSide each
        // button uses.
        for( int i = 0; i < 2; i++ ) {
            GUI.Label( new Rect( xButPos1 + ( butSep1Inc * i ), yButTitlePos, butW, butH ), string.Format( "Team {0} Actions:", i + 1 ), gsYellow );
            if( GUI.Button( new Rect( xButPos1 + ( butSep1Inc * i ), yButLine1, butW, butH ), "L. CORNER", gsBut ) ) {
            }
            if (GUI.Button(new Rect(xButPos2 + (butSep1Inc * i), yButLine1, butW, butH), "GOAL KICK", gsBut)) {
                MonoBehaviorSingleton<MatchManager>.Instance.SetGoalKick( i == 0 ? TeamSide.Team1 : TeamSide.Team2 );
            }
            if( GUI.Button( new Rect( xButPos3 + ( butSep1Inc * i ), yButLine1, butW, butH ), "R. CORNER", gsBut ) ) {
            }
            if( GUI.Button( new Rect( xButPos1 + ( butSep1Inc * i ), yButLine2, butW, butH ), "L. THROW IN", gsBut ) ) {
            }
            if (GUI.Button(new Rect(xButPos2 + (butSep1Inc * i), yButLine2, butW, butH), "KICKOFF", gsBut)) {
                MonoBehaviorSingleton<MatchManager>.Instance.ResetToKickOff( i == 0 ? TeamSide.Team1 : TeamSide.Team2 );
            }
            if( GUI.Button( new Rect( xButPos3 + ( butSep1Inc * i ), yButLine2, butW, butH ), "R. THROW IN", gsBut ) ) {
            }
            if( GUI.Button( new Rect( xButPos1 + ( butSep1Inc * i ), yButLine3, butW, butH ), "FREE KICK", gsBut ) ) {
                // Both FREE KICK and PENALTY switch to the penalty panel, whatever team's grid was
                // clicked.
                this.state = DebugUIState.ShowPenaltyButtons;
            }
            if( GUI.Button( new Rect( xButPos2 + ( butSep1Inc * i ), yButLine3, butW, butH ), "PENALTY", gsBut ) ) {
                this.state = DebugUIState.ShowPenaltyButtons;
            }
            if( GUI.Button( new Rect( xButPos3 + ( butSep1Inc * i ), yButLine3, butW, butH ), "GOAL", gsBut ) ) {
                if( i == 0 ) {
                    MonoBehaviorSingleton<MatchManager>.Instance.SetGoalForTeam(TeamSide.Team1, null);
                }
                else {
                    MonoBehaviorSingleton<MatchManager>.Instance.SetGoalForTeam(TeamSide.Team2, null);
                }
            }
        }

        GUI.EndGroup();
    }

    private void DrawPlayers(float yBasePos) {
        float xButPos1 = 2;
        // Team 2's list starts halfway across the screen; on a 1920 wide screen x is 962.
        float xButPos2 = 2 + Screen.width / 2f;
        float yButTitlePos = 6;
        GUI.BeginGroup( new Rect( 0, yBasePos, Screen.width, ( this.butH * 8 ) + 8 ) );

        for( int team = 0; team < 2; team++ ) {
            // Players and goalkeeper are looked up again each frame, so the lists follow team
            // changes immediately.
            PlayerLogic[] players = ( team == 0 ) ? MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetPlayers() : MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetPlayers();
            PlayerLogic gk = ( team == 0 ) ? MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetGoalKeeper() : MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoalKeeper();

            float xPos = ( team == 0 ) ? xButPos1 : xButPos2;
            GUI.Label( new Rect( xPos, yButTitlePos, this.butW, this.butH ), string.Format( "Team {0} Players:", team + 1 ), gsYellow );
            // Small select buttons: the goalkeeper on row 1 (y 6 + 26 = 32), field player i on row
            // 2 + i, so player 0 is at y 58.
            if( GUI.Button( new Rect( xPos, yButTitlePos + (this.butH+2f), 16, 16), ".", gsBut ) ) {
                this.ChangePlayerStateState( gk );
            }
            for( int i = 0; i < players.Length; i++ ) {
                if( GUI.Button( new Rect( xPos, yButTitlePos + (this.butH+2f)*(2+i), 16, 16 ), ".", gsBut ) ) {
                    this.ChangePlayerStateState( players[i] );
                }
            }

            // Labels are moved right by butH + 2 = 26 pixels to clear the 16-pixel buttons.
            xPos += this.butH + 2f;

            // A null current action is listed as idle.
            PlayerAction action = gk.GetCurrentAction();
            GUI.Label( new Rect( xPos, yButTitlePos + (this.butH+2f), this.butW, this.butH ), string.Format( "[GK]: {0} - {1}", gk.GetName(), action != null ? action.GetDebugName() : "idle" ), this.gs );

            for( int i = 0; i < players.Length; i++ ) {
                action = players[i].GetCurrentAction();
                GUI.Label( new Rect( xPos, yButTitlePos + (this.butH+2f)*(2+i), this.butW, this.butH ), string.Format( "[{0}]: {1} - {2}", i, players[i].GetName(), action != null ? action.GetDebugName() : "idle" ), this.gs );
            }
        }

        GUI.EndGroup();
    }

    private void ChangePlayerStateState( PlayerLogic player ) {
        // From the plain list any click opens stats; in the stats view a different player switches
        // the stats to them, while clicking the same player again closes the stats and clears
        // playerStat.
        if( this.state == DebugUIState.ShowPlayers || ( this.playerStat != player ) ) {
            this.state = DebugUIState.ShowPlayersStats;
            this.playerStat = player;
        } else {
            this.state = DebugUIState.ShowPlayers;
            this.playerStat = null;
        }
    }

    private void DrawPlayerNumbers() {
        for( int team = 0; team < 2; team++ ) {
            PlayerLogic[] players = ( team == 0 ) ? MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetPlayers() : MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetPlayers();
            PlayerLogic gk = ( team == 0 ) ? MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetGoalKeeper() : MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoalKeeper();

            Vector3 position;
            // Without a main camera no field buttons are drawn for either team.
            Camera cam = Camera.main;
            if( cam != null ) {
                position = cam.WorldToScreenPoint( gk.Position );
                // WorldToScreenPoint counts y from the bottom while GUI counts from the top, so y
                // is flipped: a point at screen y 100 on a 1080 high screen is drawn at 980.
                if( GUI.Button( new Rect( position.x, Screen.height - position.y, 24, 24 ), string.Format( "[GK]" ), gsBut ) ) {
                    this.ChangePlayerStateState(gk);
                }

                for( int i = 0; i < players.Length; i++ ) {
                    position = cam.WorldToScreenPoint(players[i].Position);
                    // The button text carries the list index and field position of each player.
                    if ( GUI.Button( new Rect( position.x, Screen.height - position.y, 24, 24 ), string.Format( "[{0}] {1}", i, players[i].GetFieldPosition() ), gsBut ) ) {
                        this.ChangePlayerStateState(players[i]);
                    }
                }
            }
        }
    }

    private void DrawPlayerStats(float yBasePos) {
        // With no selected player the stats block is skipped.
        if(this.playerStat == null ) {
            return;
        }
        float xButPos1 = 2;
        float yButTitlePos = 6;
        GUI.BeginGroup(new Rect(0, yBasePos, Screen.width, (this.butH * 6) + 8));

        GUI.Label(new Rect(xButPos1, yButTitlePos, this.butW, this.butH), "Player Stats", this.gsYellow);
        GUI.Label(new Rect(xButPos1 + 10, yButTitlePos + (this.butH + 2), this.butW, this.butH), "Name:", this.gsYellow);
        GUI.Label(new Rect(xButPos1 + 10 + 70, yButTitlePos + (this.butH + 2), this.butW, this.butH), string.Format("{0}", this.playerStat.GetName()), this.gs);
        GUI.Label( new Rect( xButPos1 + 10, yButTitlePos + (this.butH+2)*2, this.butW, this.butH ), "Type:", this.gsYellow );
        GUI.Label( new Rect( xButPos1 + 10 + 70, yButTitlePos + (this.butH+2)*2, this.butW, this.butH ), string.Format( "{0}", this.playerStat.GetPlayerType().ToString() ), this.gs );

        GUI.EndGroup();
    }

    private void DrawPenaltyButtons(float yBasePos) {
        float xButPos1 = 2;
        float yButTitlePos = 6;
        GUI.BeginGroup(new Rect(0, yBasePos, Screen.width, (this.butH * 6) + 8));

        // Slider column sits right of the 3x3 grid at 2 + 360 + 2 = 364.
        GUI.Label( new Rect(xButPos1 + this.butW * 3 + 2, yButTitlePos, this.butW, this.butH), "Force" );
        // Force ranges from 0.1 to 1.
        this.force = GUI.HorizontalSlider( new Rect( xButPos1 + this.butW * 3 + 2, yButTitlePos + this.butH, this.butW, this.butH ), this.force, 0.1f, 1f );

        GUI.Label( new Rect( xButPos1 + this.butW * 3 + 2, yButTitlePos + this.butH * 2, this.butW, this.butH ), "Magnus" );
        // Magnus ranges from -1 to 1; it and force are both handed to the kick below.
        this.magnus = GUI.HorizontalSlider( new Rect( xButPos1 + this.butW * 3 + 2, yButTitlePos + this.butH * 3, this.butW, this.butH ), this.magnus, -1, 1f );

        Vector3 target = Vector3.zero;
        bool _shoot = false;
        // Keypad-style grid: rows are top, middle and bottom of the goal, and the button columns
        // left to right target GoalCol Right, Middle and Left of Team 2's goal. The else-if chain
        // means one shot at most per frame.
        if (GUI.Button(new Rect(xButPos1, yButTitlePos, this.butW, this.butH), "1", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Right, GoalRow.Top);
        } else if (GUI.Button(new Rect(xButPos1 + this.butW, yButTitlePos, this.butW, this.butH), "2", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Middle, GoalRow.Top);
        } else if (GUI.Button(new Rect(xButPos1 + this.butW*2, yButTitlePos, this.butW, this.butH), "3", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Left, GoalRow.Top);
        } else if (GUI.Button(new Rect(xButPos1, yButTitlePos + this.butH, this.butW, this.butH), "4", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Right, GoalRow.Middle);
        } else if (GUI.Button(new Rect(xButPos1 + this.butW, yButTitlePos + this.butH, this.butW, this.butH), "5", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Middle, GoalRow.Middle);
        } else if (GUI.Button(new Rect(xButPos1 + this.butW * 2, yButTitlePos + this.butH, this.butW, this.butH), "6", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Left, GoalRow.Middle);
        } else if (GUI.Button(new Rect(xButPos1, yButTitlePos + this.butH * 2, this.butW, this.butH), "7", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Right, GoalRow.Bottom);
        } else if (GUI.Button(new Rect(xButPos1 + this.butW, yButTitlePos + this.butH * 2, this.butW, this.butH), "8", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Middle, GoalRow.Bottom);
        } else if (GUI.Button(new Rect(xButPos1 + this.butW*2, yButTitlePos + this.butH * 2, this.butW, this.butH), "9", gsBut)) {
            _shoot = true;
            target = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Left, GoalRow.Bottom);
        }

        if (_shoot) {
            // The shot is made by whichever player MatchManager returns as penalty shooter, with
            // the current slider values.
            PlayerLogic penaltyKicker = MonoBehaviorSingleton<MatchManager>.Instance.GetPenaltyShooter();
            Debug.LogFormat("Kick to: {0} force: {1}", target, this.force);
            penaltyKicker.StartAction_KickToGoal(target, this.force, this.magnus, null, true );
            _shoot = false;
        }

        GUI.EndGroup();
    }

    private void ShowPlayerActions( float yPos, float ySep, float yButSep ) {
        float _xPos = 10f;
        float activePlayerW = 200f;
        float _yMySep = yButSep;
        // yPos is advanced by yButSep inside the call, so the button sits one step below the given
        // position.
        if( GUI.Button( new Rect(_xPos, yPos += _yMySep, activePlayerW, 16f), "Change Team", gsBut) ) {
            if( playerActionsTeamToShow == TeamSide.Team1 ) {
                playerActionsTeamToShow = TeamSide.Team2;
            } else {
                playerActionsTeamToShow = TeamSide.Team1;
            }
        }

        Team team = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam( playerActionsTeamToShow );
        PlayerLogic[] players = team.GetPlayers();
        // An extra ySep gap is left under the button; each label then advances yPos by ySep before
        // it is drawn, so rows are ySep apart.
        yPos += ySep;
        for( int i = 0; i < players.Length; i++ ) {
            // The text uses the GameObject name and the action's default string form.
            DebugUI.DrawLabelOutline( new Rect( _xPos, yPos = yPos + ySep, Screen.width, 20f ), string.Format( "{0} : {1}", players[i].name, players[i].GetCurrentAction() ), gs );
        }
    }

    /// <summary>
    /// Default outline is black around white text.
    /// </summary>
    private static void DrawLabelOutline( Rect position, string text, GUIStyle style ) {
        DebugUI.DrawLabelOutline( position, text, style, Color.black, Color.white );
    }

    private static void DrawLabelOutline( Rect position, string text, GUIStyle style, Color outColor, Color inColor ) {
        // The outline colour tints the eight copies drawn by the loops.
        GUI.color = outColor;
        int outSize = 1;
        // Offsets -1..1 on both axes minus the centre give eight copies shifted by one pixel,
        // which form the outline.
        for( int i = -outSize; i <= outSize; i++ ) {
            for( int j = -outSize; j <= outSize; j++ ) {
                if( i == 0 && j == 0 ) {
                    continue;
                }
                Rect offsetPos = position;
                offsetPos.x += i;
                offsetPos.y += j;
                GUI.Label( offsetPos, text, style );
            }
        }
        //	inner part
        GUI.color = inColor;
        // Centre copy is drawn last so the text sits on top of its outline.
        GUI.Label( position, text, style );
        // GUI.color is global, so it is reset to white to keep later labels untinted.
        GUI.color = Color.white;
    }

    /// <summary>
    /// Returns the index later passed to UpdateString.
    /// </summary>
    public int AddDebugString( string str ) {
        this.externalDebugStringList.Add( str );
        return this.debugStringCount++;
    }

    public void UpdateString( int idx, string str ) {
        // The index must come from AddDebugString; any other value makes the list indexer throw.
        this.externalDebugStringList[idx] = str;
    }
}
