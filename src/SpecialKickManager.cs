/*
 * Runs the slow-motion sequence of a special kick as a small state machine. Enter is called with
 * the kicking player and its action. It chooses whether to wait for a freeze point or go straight
 * to the freeze phase, may switch to the special-action camera, makes nearby opponents transparent
 * and announces the kick. Update then advances the states using unscaled time, so they progress
 * while time is slowed. A ball-owner change, out-of-bounds or goal calls Exit, which restores
 * those opponents' materials and announces the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialKickManager : MonoBehaviorSingleton<SpecialKickManager>
{
    private enum State
    {
        NotInActionMode,
        WaitForFreeze,
        Freeze
    }

    /// <summary>
    /// Unscaled seconds spent in the current state, reset by Enter and on every state change.
    /// </summary>
    private float accumTime = 0;
    /// <summary>
    /// Opponents made transparent by the last Enter, kept so Exit can restore their materials.
    /// </summary>
    private List<PlayerLogic> blendedPlayers;

    private State state;
    private float timeToReachFreezePoint;


    public bool IsInActionMode()
    {
        return state != State.NotInActionMode;
    }


    void Start()
    {
        state = State.NotInActionMode;

        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnBallChangeOwner", OnBallChangeOwner, "PlayerActionMode");
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnOutOfBounds", OnOutOfBounds, "PlayerActionMode");
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnGoal", OnGoal, "PlayerActionMode");
    }


    void OnDestroy()
    {
        base.OnDestroy();
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnBallChangeOwner", OnBallChangeOwner, "PlayerActionMode");
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnOutOfBounds", OnOutOfBounds, "PlayerActionMode");
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnGoal", OnGoal, "PlayerActionMode");
        }
    }
    void Update()
    {
        // Returns while the match is paused, so no time accumulates toward the freeze.
        if (MonoBehaviorSingleton<MatchManager>.Instance.IsPaused())
        {
                return;
        }
        if (state != State.NotInActionMode)
        {
            accumTime += Time.unscaledDeltaTime;

            switch(state)
            {
                case State.WaitForFreeze:
                // Example: FireShoot with freezeAction set waits 1.4 real seconds and then runs
                // the game at 1% speed. Two more real seconds later, the camera returns to normal
                // and the time scale goes back to 1.
                if (accumTime >= timeToReachFreezePoint)
                {
                    accumTime = 0;
                    Time.timeScale = 0.01f;
                    state = State.Freeze;
                }
                break;

                case State.Freeze:
                if (accumTime >= 2f)
                {
                    MonoBehaviorSingleton<GameCamera>.Instance.SwitchToNormal(false, 1f);
                    Time.timeScale = 1f;
                    accumTime = 0f;
                    state = State.NotInActionMode;
                }
                break;
            }
        }
    }


    //nastavenie potrebnych premennych pre specialny atak
    public void Enter(PlayerLogic player, SpecialAction specialAction)
    {
        timeToReachFreezePoint = SpecialActionTypeHelper.GetTimeToReachFreezePoint(specialAction.specialActionType);
        // Actions without freezeAction skip the wait and go straight to the two-second Freeze
        // phase. In that case the time scale is not lowered; the phase only times the return to
        // the normal camera and the reset of the time scale to 1.
        this.state = (specialAction.freezeAction == true) ? State.WaitForFreeze : State.Freeze;

        if (specialAction.changeCamToSpecialAction)
        {
            MonoBehaviorSingleton<GameCamera>.Instance.SwitchToSpecialActionCam(player, false);
        }

        // One list is reused across kicks, and clearing it drops opponents stored by the previous
        // kick.
        if (blendedPlayers == null)
        {
            blendedPlayers = new List<PlayerLogic>();
        }
        else
        {
            blendedPlayers.Clear();
        }

        PlayerLogic[] opposingTeamPlayerList = player.GetOpposingTeam().GetPlayers();
        for (int i = 0; i < opposingTeamPlayerList.Length; i++)
        {
            // Every opponent has its actions cancelled, but only those closer than 3 units to the
            // kicker turn transparent.
            opposingTeamPlayerList[i].CancelAllActions(true);

            float dist = Vector3.Distance(player.transform.position, opposingTeamPlayerList[i].transform.position);

            if (dist < 3f)
            {
                blendedPlayers.Add(opposingTeamPlayerList[i]);
                opposingTeamPlayerList[i].SwitchMaterialToTransparent();
            }
        }

        this.accumTime = 0f;
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnSpecialKick(player.GetTeamSide()));
    }

    /// <summary>
    /// State and time scale are left to Update; timeout is passed on in the exit event.
    /// </summary>
    public void Exit(bool immediate = false, bool timeout = false)
    {
        if (blendedPlayers != null)
        {
            for (int i = 0; i < blendedPlayers.Count; i++)
            {
                blendedPlayers[i].SwitchMaterialToRegular();
            }
        }

        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnExitActionMode(timeout));
    }

    //eventy ktore sa sem propaguju z inych miest a podla ktorych vyvolavame metodu pre ukoncenie specialneho utoku
    public void OnBallChangeOwner(object sender, GameEvent e)
    {
        Exit();
    }

    public void OnOutOfBounds(object sender, GameEvent e)
    {
        Exit();
    }

    public void OnGoal(object sender, GameEvent e)
    {
        Exit();
    }
}
