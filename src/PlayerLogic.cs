/*
 * Drives one football player in a match as a Unity component. It holds the player's team, data and
 * props, places and turns the transform, and runs one PlayerAction at a time taken from a fixed
 * list of reusable action objects. Awake caches the animator, named bones and per-player material
 * copies. SetPlayerData must follow before any action starts, because it builds the props and the
 * action list. Each frame Update advances the current action, starts a queued next action once the
 * current one finishes, fades the transparent material, drains idle stamina, releases a stale pass
 * lock and advances a recorder. Other code steers the player through the StartAction_ helpers,
 * which fill in the matching list entry's parameters and pass it to StartAction, and through
 * Think, which ticks the behaviour tree.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using NodeCanvas.BehaviourTrees;

public class PlayerLogic : MonoBehaviour
{
	// Variables
	public const float PLAYER_HEIGHT = 2.0f;

    /// <summary>
    /// Awake replaces both with per-instance copies, so re-texturing or fading one player changes
    /// neither the assets nor the other players.
    /// </summary>
    public Material playerRegularMaterial, playerTransparentMaterial;

    /// <summary>
    /// Set in SetPlayerData; the team lookups below dereference it directly, so they need
    /// SetPlayerData to have run first.
    /// </summary>
    private Team team;
    private TeamSide teamSide; // Attack from bot to top or from top to bot
    /// <summary>
    /// Built from playerData in SetPlayerData and replaceable through SetProps; stamina, yellow
    /// cards and the dribble checks all go through it.
    /// </summary>
    private PlayerProps playerProps;
    private PlayerUI playerUI;
    private Animator playerAnimator;
    /// <summary>
    /// Picks this player's slot when formation positions are looked up.
    /// </summary>
    private int playerIdx;
    private bool isGoalKeeper;
    /// <summary>
    /// The three bones are found by name under the first child in Awake; Transform.Find leaves a
    /// field null if its bone is missing.
    /// </summary>
    private Transform attachProxyBone;
    private Transform handProxyBone;
    private Transform ballProxyBone;
    private Material playerMaterial;

    // Persistent Data
    private PlayerDataProps playerData;

    // Constant data in Gamelogic
    protected Vector3 initialPosition;

    // Mover for IA Players
    private PlayerMover mover;
    private Transform skinnedMeshTransform;
    /// <summary>
    /// Filled on the first material switch and then reused, so renderers added as children later
    /// are not included.
    /// </summary>
    private MeshRenderer[] meshRenderers;

    //Used for alpha fading
    private int animatingMatAlphaDir; //-1 is to transparent, 1 is to regular, 0 is none.
    /// <summary>
    /// Seconds since the current fade began, counted in unscaled time so the fade also runs while
    /// Time.timeScale is 0.
    /// </summary>
    private float accumTime;
    /// <summary>
    /// Length of a fade in seconds; alpha moves between 1.0 and 0.25 over this span.
    /// </summary>
    private const float MaxAlphaAnimTime = 2.0f;

    //Used for the celebration effect
    private GameObject[] particlesEffect;
    /// <summary>
    /// At most one effect instance exists at a time; currentEffectType mirrors it and goes back to
    /// None when currentEffect is destroyed.
    /// </summary>
    private GameObject currentEffect;
    private PlayerFX currentEffectType;

    //Used for the pass action freeze while waiting for ball
    private bool lockUntilReceiveBall;
    /// <summary>
    /// Wall-clock start of the pass lock; Update releases the lock once more than one second has
    /// passed.
    /// </summary>
    private DateTime lockStartTime;

    //Record mecanim animations
    private Recorder recorder;
    private PlayerLogic askingForBall; // Player Asking for Ball

    /// <summary>
    /// Set only by SetRedCard; IsPlayingInField returns its negation.
    /// </summary>
    private bool expulsed;

    // LookAt
    private PlayerLookAt playerLookAt;

    //Delta disance
    private PlayerDeltaDistance[] deltaDistances;

    //Behaviour tree
    private BehaviourTreeOwner bt;

    // Actions
    protected PlayerAction currentAction;
    /// <summary>
    /// A single slot: a later queued action replaces an earlier one, and CancelAllActions empties
    /// it.
    /// </summary>
    private PlayerAction nextAction; //planen an action after the current one
    /// <summary>
    /// Indexed by (int)PlayerActionType, with one reused instance for each action type.
    /// </summary>
    private List<PlayerAction> actionList;
    /// <summary>
    /// Read from the properties master list in PopulateSpecialActionLists; keeps its default value
    /// when there is no entry for the player id.
    /// </summary>
    private SpecialActionType superKickAction;

	/// <summary>
	/// Unity creates components itself; the real setup happens in Awake and SetPlayerData.
	/// </summary>
	public PlayerLogic()
    {
        
    }

    //Accessors
    public Team GetTeam()
    {
        return team;
    }

    public Team GetOpposingTeam()
    {
        return team.GetOpposingTeam();
    }

    public TeamSide GetTeamSide()
    {
        return teamSide;
    }

    public TeamSide GetOpposingTeamSide()
    {
        // Only two sides are handled: BOTTOM maps to TOP and any other value maps to BOTTOM.
        return teamSide == TeamSide.BOTTOM ? TeamSide.TOP : TeamSide.BOTTOM;
    }

    public PlayerType GetPlayerType()
    {
        // Throws a NullReferenceException if called before SetPlayerData, because playerData is
        // dereferenced directly.
        return playerData.playerType;
    }

    public PlayerProps GetProps()
    {
        return playerProps;
    }

    public void SetProps(PlayerProps playerProps)
    {
        this.playerProps = playerProps;
    }

    public PlayerUI UI
    {
        get { return playerUI; }
    }

    public Animator GetAnimator()
    {
        // Caches the Animator of the first child on first use; Awake calls this, so later calls
        // normally return the cached one.
        if (playerAnimator == null)
        {
            playerAnimator = transform.GetChild(0).GetComponent<Animator>();
        }
        return playerAnimator;
    }

    public void SetPosition(Vector3 pos)
    {
		// Only x and z are taken from pos; the current height is kept.
		transform.position = new Vector3(pos.x, transform.position.y, pos.z);
    }

    //IDx in team
    public void SetPlayerIndex(int idx)
    {
        playerIdx = idx;
    }

    public int GetPlayerIndex()
    {
        return playerIdx;
    }

    public FieldPosition GetFieldPosition()
    {
        return playerData.AppearanceDefinition.fieldPos;
    }

    public void SetGoalKeeper(bool val = true)
    {
        isGoalKeeper = val;
    }

    public bool IsGoalKeeper()
    {
        return isGoalKeeper;
    }

    public Transform GetAttachProxyBone()
    {
        return attachProxyBone;
    }

    public Transform BallProxyT
    {
        get { return ballProxyBone; }
    }

    public PlayerDataProps GetProgressData()
    {
        return playerData;
    }

    public void SetInitialPosition(Vector3 pos)
    {
        initialPosition = pos;
    }

    public PlayerMover GetMover()
    {
        if (mover == null)
        {
            // Fetched on first use; until this has run, StopMove and CancelAllActions leave the
            // mover alone.
            mover = GetComponent<PlayerMover>();
        }

        return mover;
    }

    public Transform GetSkinnedMeshTransform()
    {
        if (skinnedMeshTransform == null)
        {
            // Throws if there is no SkinnedMeshRenderer under this object, because the result is
            // dereferenced at once.
            skinnedMeshTransform = transform.GetComponentInChildren<SkinnedMeshRenderer>().transform;
        }
        return skinnedMeshTransform;
    }

    /// <summary>
    /// Freezes the player after a pass: the current and queued actions are cancelled and movement
    /// stops. The flag does not block StartAction by itself; it is only reported through IsLocked,
    /// and Update clears it after one second if ClearPassLock has not already done so.
    /// </summary>
    public void LockUntilReceiveBall()
    {
        lockUntilReceiveBall = true;
        lockStartTime = DateTime.Now;
        CancelAllActions();
    }

    public bool IsLocked()
    {
        return lockUntilReceiveBall;
    }

    public void ClearPassLock()
    {
        lockUntilReceiveBall = false;
    }

    public void HidePlayer()
    {
        // Deactivating the GameObject also stops Update, and Think skips the behaviour tree while
        // it is inactive.
        gameObject.SetActive(false);
    }

    public void ShowPlayer()
    {
        gameObject.SetActive(true);
    }

    public void StopMove()
    {
        // mover is only set once GetMover has been called, so an unset mover is skipped.
        if(mover != null)
        {
            mover.StopMove();
        }
        if(playerAnimator == null)
        {
            playerAnimator = GetAnimator();
        }
        playerAnimator.SetBool("move", false);
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public void ResetYPosition()
    {
        // Puts the player at ground height 0 without changing x or z.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public bool TeamHasBall()
    {
        return team.HasBall();
    }

    public bool HasBall()
    {
        // Compares with the owner of the single Ball instance, so only that one player reports
        // true.
        return Ball.Instance.GetBallPlayerOwner() == this;
    }

    public string GetPlayerAppearanceId()
    {
        // Returns null rather than throwing when SetPlayerData has not run yet.
        return playerData != null ? playerData.AppearanceDefinition.pid : null;
    }

    public string GetPlayerId()
    {
        return playerData != null ? playerData.playerId : null;
    }

    public string GetName()
    {
        if(playerData != null)
        {
            return playerData.GetName();
        }

        // Logs the missing data and falls back to the GameObject name, so callers still get a
        // name.
        Debug.LogFormat("playerData is null for player {0}", this.name);
        return this.name;
    }

    public void SetName(string playerName)
    {
        gameObject.name = playerName;
    }

    public bool IsReadyToUse()
    {
        return playerData.IsReadyToUse();
    }

    public void FaceAt(Vector3 position)
    {
        transform.LookAt(position);
        // LookAt can tilt the transform toward a point at another height; keeping only the yaw
        // leaves the player upright.
        transform.localRotation = Quaternion.Euler(new Vector3(0, transform.localRotation.eulerAngles.y, 0));
    }

    public void FaceAt(PlayerLogic player)
    {
        // Same yaw-only facing as FaceAt(Vector3), aimed at the other player's position.
        transform.LookAt(player.Position);
        transform.localRotation = Quaternion.Euler(new Vector3(0, transform.localRotation.eulerAngles.y, 0));
    }

    public void FaceAtBall()
    {
        // Aims at the ball's ground point (y = 0) rather than at the ball itself.
        transform.LookAt(new Vector3(Ball.Instance.Position.x, 0, Ball.Instance.Position.z));
    }

    public void LookAtBall(bool val)
    {
        // The PlayerLookAt child is found on first use and must exist, or the call below throws.
        if(playerLookAt == null)
        {
            playerLookAt = GetComponentInChildren<PlayerLookAt>();
        }

        playerLookAt.LookAtBall(val);
    }

    public bool IsPlayingInField()
    {
        return !expulsed;
    }

    // Modifiers
    public void SetPlayerData(PlayerDataProps playerData, Team team, bool isGoalKeeper)
    {
        // The order matters: playerData and team must be set before the name, props and action
        // list, because InitActionList hands this player to every action and
        // PopulateSpecialActionLists reads playerData.playerId.
        this.playerData = playerData;
        this.team = team;
        teamSide = team.GetTeamSide();
        SetName(playerData.GetName());
        // Props are built from scratch, so any state held by an earlier PlayerProps object, such
        // as yellow cards or stamina, is replaced.
        playerProps = new PlayerProps(playerData);

        // Creates fresh action instances; an action already in currentAction keeps its old object
        // until it finishes or is cancelled.
        InitActionList();
        PopulateSpecialActionLists();

        teamSide = team.GetTeamSide();

        // playerUI comes from Awake, so this must run after Awake. The isGoalKeeper argument only
        // goes to the UI; the isGoalKeeper field is set through SetGoalKeeper.
        playerUI.Init(this, team, isGoalKeeper);
    }

    public PlayerDataProps GetPlayerData()
    {
        return playerData;
    }

    void Awake()
    {
        // Caches components and named bones from the first child; later code assumes that the
        // first child is the animated character.
        playerUI = GetComponent<PlayerUI>();
        playerAnimator = GetAnimator();
        ballProxyBone = transform.GetChild(0).Find("ExtraBone_Ball");
        attachProxyBone = transform.GetChild(0).Find("Character1_Neck");
        handProxyBone = transform.GetChild(0).Find("Character1_RightHand");

        SkinnedMeshRenderer smr = GetComponentInChildren<SkinnedMeshRenderer>();
        playerMaterial = smr.sharedMaterial;

        // new Material(source) copies the material assigned in the inspector, so SetColor and
        // mainTexture changes stay on this player.
        playerRegularMaterial = new Material(playerRegularMaterial);
        playerTransparentMaterial = new Material(playerTransparentMaterial);

        // Loads the particle prefabs from Resources once for each player.
        InitFX();
    }

    // Update is called once per frame
    void Update()
    {
        // Actions and the material fade only advance while MatchManager reports
        // IsControlledByPlayer; the stamina update, the pass lock and the recorder below run every
        // frame either way.
        if (MatchManager.Instance.IsControlledByPlayer())
        {
            if (currentAction != null)
            {
                UpdateAction();
            }

            //Animate change of transparency
            if (animatingMatAlphaDir != 0)
            {
                accumTime += Time.unscaledDeltaTime;
                // Example: after 1.0 s of a fade to transparent, Lerp(1.0, 0.25, 0.5) gives alpha
                // 0.625; once more than 2.0 s have passed, the end value is set and the fade
                // stops.
                if (accumTime > MaxAlphaAnimTime)
                {
                    // Snaps to the exact end value, so the fade does not stop at an in-between
                    // alpha from its last frame.
                    SetMaterialTransparentAlpha(animatingMatAlphaDir == -1 ? 0.25f : 1.0f);
                    animatingMatAlphaDir = 0;
                }
                else if (animatingMatAlphaDir == -1)
                {
                    SetMaterialTransparentAlpha(Mathf.Lerp(1.0f, 0.25f, accumTime / MaxAlphaAnimTime));
                }
                else
                {
                    // Both directions write only to the transparent material, through
                    // SetMaterialTransparentAlpha.
                    SetMaterialTransparentAlpha(Mathf.Lerp(0.25f, 1.0f, accumTime / MaxAlphaAnimTime));
                }
            }
        }

        //Update stamina when idle (this is done in StatusEffectsUpdate when not idle, so don't add it here again)
        if (GetCurrentActionType() == PlayerActionType.Idle && MatchManager.Instance.IsCurrentStatePlaying())
        {
            // Runs only in the playing state; a null currentAction also counts as Idle here.
            playerProps.UpdateStaminaDuringMatch(false, false, false);
        }

        //Should not happen, but in case the ball does not come back check if it should be locked anymore before even if ball passed.
        if (lockUntilReceiveBall)
        {
            // DateTime.Now is wall-clock time, so this one-second timeout ignores Time.timeScale
            // and pauses.
            if((DateTime.Now - lockStartTime).TotalSeconds > 1.0f)
            {
                ClearPassLock();
            }
        }

        if(recorder != null)
        {
            // Advances the recorder with scaled Time.deltaTime, unlike the fade above.
            recorder.Update(Time.deltaTime);
        }
    }


    #region Positions and Colliders

    /// <summary>
    /// Places the player at once rather than moving over time. Facing is set first, so FaceAt aims
    /// from the old position, and clamping applies only to the placed position, not to the facing
    /// target.
    /// </summary>
    public void MoveToPos(Vector3 newPos, bool lookAtPos = true, bool clampToField = false)
    {
        if (lookAtPos)
        {
            FaceAt(newPos);
        }
        transform.position = clampToField ? Field.Instance.ClampPositionToBeInsideField(newPos) : newPos;
    }

    /// <summary>
    /// Places and rotates the player at a formation slot for the given start type: the goalkeeper
    /// takes the keeper slot and the others use playerIdx. Both branches take the rotation from the
    /// formation's keeperPosition, and unlike SetPositionFormation no clamping or free-spot search
    /// is done.
    /// </summary>
    public void MoveToPosition(FormationStartingPositionType pt, bool attackTeam)
    {
        FormationPlayerStartingPositions positionFormation = team.GetFormation().GetStartingFormation(pt);
        if (isGoalKeeper)
        {
            FieldPlayerPosition fpos = positionFormation.GetGoalkeeperPosition(attackTeam);
            transform.position = fpos.GetWorldPosition(team.GetTeamSide());
            transform.localRotation = Quaternion.Euler(0, positionFormation.keeperPosition.GetWorldRotation(team.GetTeamSide()), 0);
        }
        else
        {
            FieldPlayerPosition fpos = positionFormation.GetPlayerPosition(playerIdx, attackTeam);
            transform.position = fpos.GetWorldPosition(team.GetTeamSide());
            transform.localRotation = Quaternion.Euler(0, positionFormation.keeperPosition.GetWorldRotation(team.GetTeamSide()), 0);
        }
    }

    public void CatchBall(bool catchBall)
    {
        GetAnimator().SetBool("catch", catchBall);
    }

    /// <summary>
    /// Builds deltaDistances with one slot per team player plus a last slot for the goalkeeper when
    /// there is one; this player's own slot stays null. Example: four players and a keeper give a
    /// length-5 array, with indexes 0 to 3 for the players and 4 for the keeper.
    /// </summary>
    public void SetInitialDistancesBetweenPlayers()
    {
        PlayerLogic[] players = team.GetPlayers();
        // With no players yet, deltaDistances is left as it was.
        if (players == null)
        {
            return;
        }

        PlayerLogic goalKeeper = team.GetGoalKeeper();
        deltaDistances = new PlayerDeltaDistance[players.Length + (goalKeeper == null ? 0 : 1)];

        Vector3 playerPosition = transform.position;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] != this)
            {
                deltaDistances[i] = new PlayerDeltaDistance(playerPosition, players[i].transform.position);
            }
        }

        if (goalKeeper != null)
        {
            deltaDistances[deltaDistances.Length - 1] =
                new PlayerDeltaDistance(playerPosition, goalKeeper.transform.position);
        }
    }

    /// <summary>
    /// Example: with offsetZ = 2 the slot's world z is moved by 2, then clamped inside the field
    /// and nudged to a free spot; SetPosition then keeps the current height.
    /// </summary>
    public void SetPositionFormation(FormationStartingPositionType posType, bool isAttacking = true, float offsetZ = 0)
    {
        FormationPlayerStartingPositions formationPositions = team.GetFormation().GetStartingFormation(posType);
        FieldPlayerPosition playerPos = formationPositions.GetPlayerPosition(GetPlayerIndex(), isAttacking);
        Vector3 worldPos = playerPos.GetWorldPosition(teamSide);
        worldPos = GetFreePosition(Field.Instance.ClampPositionToBeInsideField(new Vector3(worldPos.x, 0, worldPos.z + offsetZ)));
        SetPosition(worldPos);
        // Faces the ball after placement, so the direction is taken from the final position.
        FaceAtBall();
    }

    public void AttachCup(GameObject cupPrefab, Vector3 localPos, Quaternion localRot)
    {
        // The cup follows the right-hand bone; localPos and localRot are relative to that bone.
        GameObject cup = GameObject.Instantiate(cupPrefab);
        cup.transform.SetParent(handProxyBone);
        cup.transform.localPosition = localPos;
        cup.transform.localRotation = localRot;
    }

    /// <summary>
    /// Looks for a spot where a sphere of radius 1 overlaps nothing in layer mask 61440. Each probe
    /// shifts the previously tested, clamped position rather than the input, so the offsets add up
    /// over the eight tries; if every probe overlaps, the last probed position is returned.
    /// </summary>
    Vector3 GetFreePosition(Vector3 pos)
    {
        // The first try is the requested position itself.
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x + 1, 0, pos.z));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x - 1, 0, pos.z));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x, 0, pos.z + 1));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x, 0, pos.z - 1));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x + 1, 0, pos.z + 1));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x + 1, 0, pos.z - 1));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x - 1, 0, pos.z + 1));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        pos = Field.Instance.ClampPositionToBeInsideField(new Vector3(pos.x - 1, 0, pos.z - 1));
        if (!Physics.CheckSphere(pos, 1, 61440))
            return pos;

        // All positions are taken... hold our position.
        return pos;
    }

    #endregion

    #region Material Animation

    /// <summary>
    /// Gives the regular material copy the skinned mesh's current texture and assigns it to the
    /// skinned mesh and every cached MeshRenderer, then starts the fade toward alpha 1.0, which
    /// Update writes to the transparent material.
    /// </summary>
    public void SwitchMaterialToRegular()
    {
        SkinnedMeshRenderer smr = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        // The texture is read before the material is replaced, since it comes from the material
        // the mesh uses right now.
        playerRegularMaterial.mainTexture = smr.sharedMaterial.mainTexture;
        smr.sharedMaterial = playerRegularMaterial;

        if(meshRenderers == null)
        {
            meshRenderers = transform.GetComponentsInChildren<MeshRenderer>();
        }

        int count = meshRenderers.Length;
        for (int i = 0; i < count; i++)
        {
            meshRenderers[i].sharedMaterial = playerRegularMaterial;
        }

        animatingMatAlphaDir = 1;
        accumTime = 0;
    }

    public void SwitchMaterialToTransparent()
    {
        SkinnedMeshRenderer smr = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        playerTransparentMaterial.mainTexture = smr.sharedMaterial.mainTexture;
        smr.sharedMaterial = playerTransparentMaterial;

        if (meshRenderers == null)
        {
            meshRenderers = transform.GetComponentsInChildren<MeshRenderer>();
        }

        int count = meshRenderers.Length;
        for (int i = 0; i < count; i++)
        {
            meshRenderers[i].sharedMaterial = playerTransparentMaterial;
        }

        // Resets alpha to fully opaque, so the fade to 0.25 starts from 1.0 even if an earlier
        // fade left it lower.
        playerTransparentMaterial.SetColor("_Color", new Color(1, 1, 1, 1));

        animatingMatAlphaDir = -1;
        accumTime = 0;
    }

    public void SetMaterialTransparentAlpha(float val)
    {
        // Only the transparent material's _Color changes; the tint stays white and only alpha
        // varies.
        playerTransparentMaterial.SetColor("_Color", new Color(1, 1, 1, val));
    }

    #endregion

    #region mostly UI funcs.

    /// <summary>
    /// A selected player shows the selected marker; a deselected one shows the other marker and
    /// hides its stamina display.
    /// </summary>
    public void SetControlledPlayer(bool isControlledByPlayer, bool isAttacking = false)
    {
        if (isControlledByPlayer)
        {
            UI.ShowControllerMarkerSelected();
        }
        else
        {
            UI.ShowControlledMarkerNotSelected();
            playerUI.HideStamina();
        }
    }

    #endregion

    #region Skills effects

    private void InitFX()
    {
        // Seven slots indexed by (int)PlayerFX; an effect value of 7 or more falls outside this
        // array.
        particlesEffect = new GameObject[7];
        particlesEffect[(int)PlayerFX.CircularAura] = Resources.Load<GameObject>("Particles/CFXM_CircularLightWall");
        particlesEffect[(int)PlayerFX.Tornado] = Resources.Load<GameObject>("Particles/CFXM_Tornado");
        particlesEffect[(int)PlayerFX.Poison] = Resources.Load<GameObject>("Particles/CFXM2_PoisonCloud");

        particlesEffect[(int)PlayerFX.IceShield] = Resources.Load<GameObject>("Particles/CFXM3_Ice_Shield");
        particlesEffect[(int)PlayerFX.FireShield] = Resources.Load<GameObject>("Particles/CFXM3_Fire_Shield");
		particlesEffect[(int)PlayerFX.GroundAura] = Resources.Load<GameObject>("Particles/CFXM_GroundAura");
		particlesEffect[(int)PlayerFX.SmokeTrail] = Resources.Load<GameObject>("Particles/CFXM_SmokeTrail");
	}

    /// <summary>
    /// Keeps at most one effect: any existing effect is destroyed before the new prefab is
    /// instantiated, and PlayerFX.None only clears the current effect.
    /// </summary>
    public void ActivateFX(PlayerFX fx)
    {
        if (fx == PlayerFX.None)
        {
            DeactivateFX();
            return;
        }

		if (fx != PlayerFX.None)
		{
			DeactivateFX();
		}

		// Parented to the player at its local origin, so the effect follows the player around.
		currentEffect = GameObject.Instantiate(particlesEffect[(int)fx]);
        currentEffect.transform.SetParent(transform);
        currentEffect.transform.localPosition = Vector3.zero;

        currentEffectType = fx;

		if(fx == PlayerFX.SmokeTrail)
		{
			// SmokeTrail also gets its local rotation reset to line up with the player.
			currentEffect.transform.localRotation = Quaternion.identity;
		}
	}

    public void DeactivateFX()
    {
        if (currentEffect == null)
        {
            return;
        }

        // Destroy takes effect later in the frame, but the references are cleared now so that
        // ActivateFX can create a new effect at once.
        UnityEngine.Object.Destroy(currentEffect);
        currentEffect = null;
        currentEffectType = PlayerFX.None;
    }

    public void DeactivateSprintFX()
    {
        // Only CircularAura is treated as the sprint effect; any other effect keeps running.
        if (currentEffectType != PlayerFX.CircularAura)
        {
            return;
        }
        DeactivateFX();
    }

    #endregion

    #region Ball and Players events

    public void AskForBall(PlayerLogic playerAskForBall)
    {
        askingForBall = playerAskForBall;
    }

    public PlayerLogic GetPlayerAskingForBall()
    {
        // Read-and-clear: a second call without a new AskForBall returns null, while
        // IsAPlayerAskingForBall only checks without clearing.
        PlayerLogic pasking = askingForBall;
        askingForBall = null;
        return pasking;
    }

    public bool IsAPlayerAskingForBall()
    {
        return askingForBall != null;
    }

    #endregion

    #region Card events

    public void SetRedCard()
    {
        // Also hides the player, which stops Update and behaviour tree ticks; nothing in this
        // class sets expulsed back to false.
        expulsed = true;
        gameObject.SetActive(false);
    }

    public void SetYellowCard()
    {
        // The count lives in playerProps, so it starts over if SetPlayerData builds new props.
        playerProps.IncYellowCardCount();
    }

    public int GetYellowCardCount()
    {
        return playerProps.GetYellowCardCount();
    }

    #endregion

    #region behaviour tree checks

    public bool IsTheControlledPlayer()
    {
        // Compares with the controlled player held by the TeamManager singleton.
        return TeamManager.Instance.GetControlledPlayer() == this;
    }
    
    /// <summary>
    /// Ticks the behaviour tree once per call, so callers set the rate. The owner component is
    /// fetched on first use and must exist on this GameObject.
    /// </summary>
    public void Think()
    {
        if (bt == null)
        {
            bt = GetComponent<BehaviourTreeOwner>();
        }

        // Inactive players, whether hidden or sent off, skip the tick.
        if (gameObject.activeSelf)
        {
            bt.Tick();
        }
    }

    #endregion

    #region Recording

    public void StartRecording(int frameCount)
    {
        // Created on first use and kept, so later recordings reuse it; once it exists, Update
        // advances it every frame.
        if (recorder == null)
        {
            recorder = new Recorder();
        }

        // Records this transform and the cached animator for frameCount frames.
        recorder.StartRecording(transform, playerAnimator, frameCount);
    }

    /// <summary>
    /// This and the playback helpers below do nothing until StartRecording has created the
    /// recorder.
    /// </summary>
    public void StopRecording()
    {
        if (recorder != null)
        {
            recorder.StopRecording();
        }
    }

    public void ShowDebugInfo()
    {
        if (recorder != null)
        {
            recorder.ShowDebugInfo();
        }
    }

    public void FirstFrame()
    {
        if (recorder != null)
        {
            recorder.FirstFrame();
        }
    }

    public void LastFrame()
    {
        if (recorder != null)
        {
            recorder.LastFrame();
        }
    }

    public void NextFrame()
    {
        if (recorder != null)
        {
            recorder.NextFrame();
        }
    }

    public void PrevFrame()
    {
        if (recorder != null)
        {
            recorder.PrevFrame();
        }
    }

    public void StartPlayback(RecorderReplayEnd replayEnd = null)
    {
        if (recorder != null)
        {
            recorder.StartPlayback(replayEnd);
        }
    }

    public void PausePlayback()
    {
        if (recorder != null)
        {
            recorder.PausePlayback();
        }
    }

    public void StopPlayback()
    {
        if (recorder != null)
        {
            recorder.StopPlayback();
        }
    }

    public float GetPlaybackNormalizedTime()
    {
        if (recorder != null)
        {
            return recorder.GetPlaybackNormalizedTime();
        }

        // Without a recorder, playback is reported as being at its start.
        return 0;
    }

    public void MoveCursorToNormalizedTime(float normTime)
    {
        if (recorder != null)
        {
            recorder.MoveCursorToNormalizedTime(normTime);
        }
    }

    public void SetPlayBackSpeed(float speed)
    {
        if (recorder != null)
        {
            recorder.SetPlayBackSpeed(speed);
        }
    }

    #endregion

    #region Actions

    public PlayerAction GetCurrentAction()
    {
        return currentAction;
    }

    public PlayerActionType GetCurrentActionType()
    {
        // No current action is reported as Idle, which the idle stamina update in Update relies
        // on.
        if (currentAction != null)
        {
            return currentAction.GetActionType();
        }
        return PlayerActionType.Idle;
    }

    public SpecialActionType GetSuperKickAction()
    {
        return superKickAction;
    }

    /// <summary>
    /// The list order must match PlayerActionType's integer values: the StartAction_ helpers index
    /// it with (int)PlayerActionType and cast the entry, so a mismatch gives the wrong action or an
    /// InvalidCastException. Slot 0 holds null. Each entry receives this player and is reused every
    /// time its action type starts.
    /// </summary>
    void InitActionList()
    {
        PlayerLogic pl = this;
        List<PlayerAction> newActionList = new List<PlayerAction>
        {
            null,
            new PA_Exhausted(this), //1
            new PA_Stunned(this),
            new PA_KickToGoal(this),
            new PA_PassBall(this),
            new PA_PassBallGlobe(this),
            new PA_Tackle(this),
            new PA_Dribble(this), //7
            new PA_Celebrate(this),
            new PA_AttemptSteal(this),
            new PA_RunToDir(this),
            new PA_ShortSprint(this),
            new PA_WaitPassBall(this), //12
            new PA_WaitTime(this),
            new PA_Defeat(this), //14
            new PA_ThrowIn(this), //15
            new PA_FallDown(this), //16
            new PA_PenaltyKick(this), //17
            new PA_Injured(this), //18

			//Cloth particles kind of interfeer with this one...
			new PA_CupCelebrate(this), //19

			new PA_SpecialKick(this), //20
			new PA_GoalKeeperReaction(this), //21
			new PA_GoalKeeperReactionHumanOnPenalty(this), //22
			new PA_GoalKeeperMoveToCenter(this), //23
			new PA_GoalKeeperThrowBall(this), //24
			new PA_GoalKeeperTaunt(this), //25
			new PA_GoalKeeperCatchBall(this), //26
			new PA_GoalKeeperWalkLateralToPoint(this) //27
		};

        pl.actionList = newActionList;

    }

    void PopulateSpecialActionLists()
    {
        // Looks up this player's row by playerId; if there is no row, superKickAction stays
        // unchanged.
        PlayerPropertiesEntry entry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerData.playerId);
        if (entry != null)
        {
            // The AmAttack value is converted to int and cast straight to SpecialActionType, so a
            // number with no matching enum member is kept as it is.
            superKickAction = (SpecialActionType)Convert.ToInt32(entry.playerPropsDic["AmAttack"]);
        }
    }

    public bool IsActionFinished()
    {
        return currentAction == null || currentAction.IsActionFinished();
    }

    /// <summary>
    /// True exactly when StartAction would put a new action in place at once instead of queueing
    /// it.
    /// </summary>
    public bool CanReceiveNewAction()
    {
        return currentAction == null || currentAction.IsActionFinished() || currentAction.IsCancellable();
    }

    public bool IsActionFinishedOrIdle()
    {
        return currentAction == null || currentAction.IsActionFinished();
    }

    /// <summary>
    /// A non-null action has three outcomes: it starts at once if nothing is running or the current
    /// action has finished; it replaces the current action after Cancel if that action is
    /// cancellable; otherwise it is stored as nextAction and UpdateAction starts it when the
    /// current one finishes. With forceCancel, the current action and the queue are cleared first,
    /// so the first case applies.
    /// </summary>
    public void StartAction(PlayerAction pa, bool forceCancel = false)
    {
        if(forceCancel)
        {
            CancelAllActions();
        }

		if(pa != null)
		{
            if (currentAction == null || currentAction.IsActionFinished())
            {
                currentAction = pa;
                currentAction.Start();
            }
            else if (currentAction.IsCancellable())
            {
                currentAction.Cancel();
                currentAction = pa;
                currentAction.Start();
            }
            else
            {
                nextAction = pa;
                Debug.LogFormat("Cannot start the action {0} on {1} becase the action {2} is still running and forceCanel is {3}", pa.GetDebugName(), GetName(), currentAction.GetDebugName(), forceCancel);
            }
        }
        else
        {
            // Passing null drops the current action without calling its Cancel.
            currentAction = null;
        }
    }

    public void StartAction_RunToPoint(Vector3 targetWorldPos, Transform keepLookingTo = null, bool cancelPreviousAction = false, bool sprint = false)
    {
        // A run already under way is given a new target in place instead of restarting, so its
        // running state carries on.
        if (currentAction != null && currentAction.GetActionType() == PlayerActionType.RunToDir)
        {
            PA_RunToDir pa = (PA_RunToDir)currentAction;
            pa.SetStartParamsPoint(targetWorldPos, sprint);
        }
        else
        {
            PA_RunToDir pa = (PA_RunToDir)actionList[(int)PlayerActionType.RunToDir];
            pa.SetStartParamsPoint(targetWorldPos, sprint);
            StartAction(pa, cancelPreviousAction);
        }
    }

    public void StartAction_KickToGoal(Vector3 targetPos, float forceNorm, float magnusSpeedNorm = 0f, SpecialAction selectedSpecialAction = null, bool cancelPreviousAction = true)
    {
        // Resets the ball trail to normal before a regular shot.
        BallTrail.Instance.SetTrailType(BallTrailType.Normal);
        PA_KickToGoal pa = (PA_KickToGoal)actionList[(int)PlayerActionType.KickToGoal];
        pa.SetStartParams(targetPos, forceNorm, magnusSpeedNorm, selectedSpecialAction);
        StartAction(pa);
    }

    public void StartAction_SpecialKick(Vector3 targetPos, float forceNorm, float magnusSpeedNorm, SuperKickType kickType, bool cancelPreviousAction = true)
    {
        PA_SpecialKick pa = (PA_SpecialKick)actionList[(int)PlayerActionType.SpecialKick];
        pa.SetStartParams(targetPos, forceNorm, magnusSpeedNorm, kickType);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_SpecialAction_KickToGoal(SpecialAction selectedSpecialAction, Vector3 targetPos, float forceNorm, bool cancelPreviousAction = true)
    {
        // Only super kicks are handled; other special actions, and super kick types not listed
        // below, start nothing.
        if (selectedSpecialAction.isSuperKick)
        {
            Debug.LogFormat("SuperKick: {0}", selectedSpecialAction.specialActionType);

            float magnusSpeedNorm;

            // Maps each special type to a kick type and a Magnus spin amount; for example
            // PoisonShoot uses 0.4, and the three standard shots share FireShootScorpion with 0.2.
            switch (selectedSpecialAction.specialActionType)
            {
                case SpecialActionType.SuperShoot:
                case SpecialActionType.FireShoot:
                case SpecialActionType.CurveShoot:
                    magnusSpeedNorm = 0.2f;
                    StartAction_SpecialKick(targetPos, forceNorm, magnusSpeedNorm, SuperKickType.FireShootScorpion, cancelPreviousAction);
                    break;
                case SpecialActionType.Tornado:
                    magnusSpeedNorm = 0.2f;
                    StartAction_SpecialKick(targetPos, forceNorm, magnusSpeedNorm, SuperKickType.Tornado, cancelPreviousAction);
                    break;
                case SpecialActionType.IceShoot:
                    magnusSpeedNorm = 0.0f;
                    StartAction_SpecialKick(targetPos, forceNorm, magnusSpeedNorm, SuperKickType.IceShootChilena, cancelPreviousAction);
                    break;
                case SpecialActionType.Thunder:
                    magnusSpeedNorm = 0.0f;
                    StartAction_SpecialKick(targetPos, forceNorm, magnusSpeedNorm, SuperKickType.ThunderSuperHead, cancelPreviousAction);
                    break;
                case SpecialActionType.PoisonShoot:
                    magnusSpeedNorm = 0.4f;
                    StartAction_SpecialKick(targetPos, forceNorm, magnusSpeedNorm, SuperKickType.PoisonShootScissor, cancelPreviousAction);
                    break;
                case SpecialActionType.KillerShoot:
                    magnusSpeedNorm = 0.0f;
                    StartAction_SpecialKick(targetPos, forceNorm, magnusSpeedNorm, SuperKickType.KillerShootKarateKid, cancelPreviousAction);
                    break;
                default:
                    break;
            }
        }
    }

    public void StartAction_PenaltyKick(Vector3 targetPos, float forceNorm, float magnusSpeedNorm, bool cancelPreviousAction = true)
    {
        PA_PenaltyKick pa = (PA_PenaltyKick)actionList[(int)PlayerActionType.PenaltyKick];
        pa.SetStartParams(targetPos, forceNorm, magnusSpeedNorm);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_PassBall(PlayerLogic targetPlayer, PassType passType = PassType.Ground, bool cancelPreviousAction = true)
    {
        PA_PassBall pa = (PA_PassBall)actionList[(int)PlayerActionType.PassBall];
        pa.SetStartParams(targetPlayer,  passType);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_PassBallGlobe(PlayerLogic targetPlayer, bool cancelPreviousAction = true)
    {
        PA_PassBallGlobe pa = (PA_PassBallGlobe)actionList[(int)PlayerActionType.PassBallGlobe];
        pa.SetStartParams(targetPlayer);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_RunToBall(bool sprint = false, float npcSpeedMultiplier = 1, bool cancelPreviousAction = true)
    {
        // The direction is worked out once, from the ball's position at call time.
        Vector3 dirToBall = (Ball.Instance.Position - Position).normalized;
        if (currentAction != null && currentAction.GetActionType() == PlayerActionType.RunToDir)
        {
            PA_RunToDir pa = (PA_RunToDir)currentAction;
            // An existing run only gets a new direction and sprint flag; the ball target and the
            // speed multiplier are applied only when a new run starts.
            pa.ChangeDir(dirToBall, sprint);
        }
        else
        {
            PA_RunToDir pa = (PA_RunToDir)actionList[(int)PlayerActionType.RunToDir];
            pa.SetStartParams(dirToBall, sprint, Ball.Instance.transform, true, npcSpeedMultiplier);
            StartAction(pa, cancelPreviousAction);
        }
    }

    public void StartAction_Tackle(bool cancelPreviousAction = true)
    {
        PA_Tackle pa = (PA_Tackle)actionList[(int)PlayerActionType.Tackle];
        StartAction(pa);
    }

    public void StartAction_SpecialAction_HardTackle(bool fakeTackle, bool alwaysSuccesful = false, bool cancelPreviousAction = true)
    {
        // The poison effect starts even if StartAction ends up queueing the tackle.
        ActivateFX(PlayerFX.Poison);
        PA_Tackle pa = (PA_Tackle)actionList[(int)PlayerActionType.Tackle];
        pa.SetStartParams(fakeTackle, alwaysSuccesful);
        StartAction(pa);
    }

    /// <summary>
    /// DribbleType.Auto == random
    /// </summary>
    /// <param name="dribbleVariation"></param>
    public void StartAction_Dribble(DribbleType dribbleVariation = DribbleType.JumpDribble, bool cancelPreviousAction = true)
    {
        // Nothing happens without enough stamina or while injured; stamina is spent before the
        // variation is chosen.
        if (playerProps.HasEnoughStaminaToDribble() && !playerProps.progressData.IsInjured())
        {
            playerProps.UpdateStaminaByDribbling();
            if (dribbleVariation == DribbleType.Auto)
            {
                // Auto picks evenly: below 0.33 gives RollJump, below 0.66 gives ManySteps,
                // anything else JumpDribble; for example 0.5 gives ManySteps.
                float val = UnityEngine.Random.Range(0f, 1f);
                if (val < 0.33f)
                {
                    dribbleVariation = DribbleType.RollJump;
                }
                else if (val < 0.66f)
                {
                    dribbleVariation = DribbleType.ManySteps;
                }
                else
                {
                    dribbleVariation = DribbleType.JumpDribble;
                }
            }

            // A running player dribbles inside the run action instead of switching to the Dribble
            // action.
            PA_RunToDir pa = currentAction as PA_RunToDir;
            if (pa != null)
            {
                pa.Dribble(dribbleVariation);
            }
            else
            {
				PA_Dribble paDrib = (PA_Dribble)actionList[(int)PlayerActionType.Dribble];
				paDrib.SetStartParams(dribbleVariation);
				StartAction(paDrib, cancelPreviousAction);
			}
        }
    }

    public void StartAction_Celebrate(PlayerLogic followThisPlayer = null, bool staticCelebrate = false, int celebVariation = -1, bool loop = false, bool cancelPreviousAction = true)
    {
        PA_Celebrate pa = (PA_Celebrate)actionList[(int)PlayerActionType.Celebrate];
        pa.SetStartParams(followThisPlayer, staticCelebrate, celebVariation, loop);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_CupCelebrate(bool cancelPreviousAction = true)
    {
        PA_CupCelebrate pa = (PA_CupCelebrate)actionList[(int)PlayerActionType.CupCelebrate];
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_AttemptSteal(bool cancelPreviousAction = true)
    {
        PA_AttemptSteal pa = (PA_AttemptSteal)actionList[(int)PlayerActionType.AttemptSteal];
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_Stunned(float time, bool cancelPreviousAction = true)
    {
        PA_Stunned pa = (PA_Stunned)actionList[(int)PlayerActionType.Stunned];
        pa.SetStartParams(time);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_RunToDir(Vector3 dir, bool tryToSprint = false, Transform keepLookingTo = null, bool cancelPreviousAction = true)
    {
        // As in StartAction_RunToPoint, a run already under way only changes direction;
        // keepLookingTo applies only to a new run.
        if (currentAction != null && currentAction.GetActionType() == PlayerActionType.RunToDir)
        {
            PA_RunToDir pa = currentAction as PA_RunToDir;

            if (pa != null)
            {
                pa.ChangeDir(dir, tryToSprint);
            }
        }
        else
        {
            PA_RunToDir pa = (PA_RunToDir)actionList[(int)PlayerActionType.RunToDir];
            pa.SetStartParams(dir, tryToSprint, keepLookingTo);
            StartAction(pa, cancelPreviousAction);
        }
    }

    public void StartAction_ShortSprint(Vector3 dir, float distance, Transform keepLookingTo = null, bool cancelPreviousAction = true)
    {
        PA_ShortSprint pa = (PA_ShortSprint)actionList[(int)PlayerActionType.ShortSprint];
        pa.SetStartParams(dir, distance, keepLookingTo);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_WaitPassBall(PlayerLogic passFrom, bool cancelPreviousAction = true)
    {
        PA_WaitPassBall pa = (PA_WaitPassBall)actionList[(int)PlayerActionType.WaitPassBall];
        pa.SetStartParams(passFrom);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_WaitTime(float ttw, bool lookBall = true, bool cancelPreviousAction = true)
    {
        PA_WaitTime pa = (PA_WaitTime)actionList[(int)PlayerActionType.WaitTime];
        pa.SetStartParams(ttw, lookBall);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_Defeat(bool staticDefeat, float waitTime, bool cancelPreviousAction = true)
    {
        PA_Defeat pa = (PA_Defeat)actionList[(int)PlayerActionType.Defeat];
        pa.SetStartParams(staticDefeat, waitTime);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_ThrowIn(PlayerActionFinished onActionFinishedCb = null, bool cancelPreviousAction = true)
    {
        PA_ThrowIn pa = (PA_ThrowIn)actionList[(int)PlayerActionType.ThrowIn];
        pa.SetStartParams(onActionFinishedCb);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_FallDown(float angleDegDif, FallDownType fallDownType, bool cancelPreviousAction = true)
    {
        PA_FallDown pa = (PA_FallDown)actionList[(int)PlayerActionType.FallDown];
        pa.SetStartParams(angleDegDif, fallDownType);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_Reaction(bool willBeGoal, Vector3 collisionPointWithGoal, GoalCol flyToCol, GoalRow flyToRow, float eta, GoalKeeperReactionFinished cb, bool cancelPreviousAction = true)
    {
        PA_GoalKeeperReaction pa = (PA_GoalKeeperReaction)actionList[(int)PlayerActionType.GoalKeeperReaction];
        pa.SetStartParams(willBeGoal, collisionPointWithGoal, flyToCol, flyToRow, eta, cb);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_ReactionHumanOnPenalty(GoalCol gkCol, GoalRow gkRow, GoalCol shootCol, GoalRow shootRow, float eta, bool shouldCatch, GoalKeeperReactionFinished cb = null, bool cancelPreviousAction = true)
    {
        PA_GoalKeeperReactionHumanOnPenalty pa = (PA_GoalKeeperReactionHumanOnPenalty)actionList[(int)PlayerActionType.GoalKeeperReactionHumanOnPenalty];
        pa.SetStartParams(gkCol, gkRow, shootCol, shootRow, eta, shouldCatch, cb);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_GoalKeeperMoveToCenter(bool cancelPreviousAction = true)
    {
        PA_GoalKeeperMoveToCenter pa = (PA_GoalKeeperMoveToCenter)actionList[(int)PlayerActionType.GoalKeeperMoveToCenter];
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_GoalKeeperCatchBall(bool cancelPreviousAction = true)
    {
        PA_GoalKeeperCatchBall pa = (PA_GoalKeeperCatchBall)actionList[(int)PlayerActionType.GoalKeeperCatchBall];
        StartAction(pa ,cancelPreviousAction);
    }

    public void StartAction_ThrowBall(PlayerLogic targetPlayer, bool groundPass = true, bool cancelPreviousAction = true)
    {
        PA_GoalKeeperThrowBall pa = (PA_GoalKeeperThrowBall)actionList[(int)PlayerActionType.GoalKeeperThrowBall];
        pa.SetStartParams(targetPlayer, groundPass);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_Taunt(bool cancelPreviousAction = true)
    {
        PA_GoalKeeperTaunt pa = (PA_GoalKeeperTaunt)actionList[(int)PlayerActionType.GoalKeeperTaunt];
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_WalkLateralToPoint(Vector3 targetPoint, bool cancelPreviousAction = true)
    {
        // A lateral walk already under way only gets a new target point.
        if (currentAction != null && currentAction.GetActionType() == PlayerActionType.GoalKeeperWalkLateralToPoint)
        {
            PA_GoalKeeperWalkLateralToPoint pa = (PA_GoalKeeperWalkLateralToPoint)currentAction;
            pa.ChangePoint(targetPoint);
        }
        else
        {
            PA_GoalKeeperWalkLateralToPoint pa = (PA_GoalKeeperWalkLateralToPoint)actionList[(int)PlayerActionType.GoalKeeperWalkLateralToPoint];
            pa.SetStartParams(targetPoint);
            StartAction(pa, cancelPreviousAction);
        }
    }

    public void StartAction_Exhausted(float time, bool cancelPreviousAction = true)
    {
        PA_Exhausted pa = (PA_Exhausted)actionList[(int)PlayerActionType.Exhausted];
        pa.SetStartParams(time);
        StartAction(pa, cancelPreviousAction);
    }

    public void StartAction_Injured(int injuryType, bool cancelPreviousAction = true)
    {
        // The injury is stored in progress data before the action starts, so it is recorded even
        // if the action gets queued.
        playerProps.progressData.SetInjury(injuryType);

        PA_Injured pa = (PA_Injured)actionList[(int)PlayerActionType.Injured];
        StartAction(pa, cancelPreviousAction);
    }

    private void UpdateAction()
    {
        if (currentAction != null)
        {
			currentAction.Update();

			// The action's Update may end or replace currentAction, so it is checked again before
			// use.
			if (currentAction != null)
			{
				if (currentAction.IsActionFinished())
				{
					PlayerAction finishedAction = currentAction;
					// currentAction is cleared before the queued action starts, so StartAction
					// takes its direct-start branch.
					currentAction = null;

					if (nextAction != null)
					{
						finishedAction = nextAction;
						nextAction = null;
						StartAction(finishedAction);
					}
				}
			}
        }
    }

    /// <summary>
    /// With force, the default, even a non-cancellable action is cancelled; without it, a
    /// non-cancellable action keeps running. The queued nextAction is left untouched here.
    /// </summary>
    public void CancelAction(bool force = true)
    {
        if (currentAction != null)
        {
            if (force || currentAction.IsCancellable())
            {
                currentAction.Cancel();
                currentAction = null;
            }
        }
    }

    /// <summary>
    /// Call start(null) if you want to stop the current action. (StopMove basically)
    /// </summary>
    public void CancelAllActions(bool force = true)
    {
        // Emptying the queue first keeps UpdateAction from starting a queued action after the
        // cancel.
        nextAction = null;
        CancelAction(force);
        //Stop the player if he was moving.
        if(mover != null)
        {
            mover.StopMove();
            playerAnimator.SetBool("move", false);
        }
    }

    public void ResetMecanim()
    {
        // Rebind resets the Animator to its default state and binds its animated properties again.
        playerAnimator.Rebind();
    }

    #endregion

    #region Common Actions Checks

    /// <summary>
    /// Checks whether a player is performing very basic stuff
    /// </summary>
    /// <returns></returns>
    public bool IsIdleOrPerformingBasicActions()
    {
        PlayerAction action = GetCurrentAction();

        // A null action counts as basic.
        return action == null ||
               action.GetActionType() == PlayerActionType.Idle ||
               action.GetActionType() == PlayerActionType.RunToDir ||
               action.GetActionType() == PlayerActionType.WaitTime ||
               action.GetActionType() == PlayerActionType.ShortSprint;
    }

    /// <summary>
    /// Checks whether a person standing at this moment could perform a tackle in the startup
    /// </summary>
    /// <returns></returns>
    public bool IsTackleable()
    {
        PlayerAction action = GetCurrentAction();

        // Adds kicks and passes to the basic set, so a player in the middle of a shot or pass can
        // still be tackled.
        return action == null ||
               action.GetActionType() == PlayerActionType.Idle ||
               action.GetActionType() == PlayerActionType.RunToDir ||
               action.GetActionType() == PlayerActionType.WaitTime ||
               action.GetActionType() == PlayerActionType.ShortSprint ||
               action.GetActionType() == PlayerActionType.KickToGoal ||
               action.GetActionType() == PlayerActionType.PassBall ||
               action.GetActionType() == PlayerActionType.PassBallGlobe ||
               action.GetActionType() == PlayerActionType.SpecialKick;
    }

    public bool IsSprinting()
    {
        PlayerAction action = GetCurrentAction();
        // Short-circuit evaluation means the cast is only reached for RunToDir actions.
        return action != null &&
               action.GetActionType() == PlayerActionType.RunToDir &&
               (action as PA_RunToDir).IsSprinting();
    }

    public bool IsStunned()
    {
        PlayerAction action = GetCurrentAction();
        return action != null &&
               action.GetActionType() == PlayerActionType.Stunned;
    }

    public bool IsDribbling()
    {
        PlayerAction action = GetCurrentAction();
        // A RunToDir action also counts when it is dribbling inside the run, as set up by
        // StartAction_Dribble.
        if(action != null)
        {
            PlayerActionType actionType = action.GetActionType();
            if(actionType == PlayerActionType.Dribble)
            {
                return true;
            }else if(actionType == PlayerActionType.RunToDir)
            {
                PA_RunToDir runToDir = currentAction as PA_RunToDir;
                if (runToDir != null)
                {
                    return runToDir.IsDribbling();
                }
            }
        }

        return action != null && action.GetActionType() == PlayerActionType.Dribble;
    }

    #endregion
}
