/*
 * Knocks a player down in reaction to a tackle or steal. SetStartParams turns the fall type into a
 * time on the floor and the angle between the two players into a front, side or back hit. OnStart
 * moves control away if this was the controlled player, picks a random animation for that hit,
 * plays one of four sounds and slides the player along the fall direction. OnUpdate steps through
 * falling, lying on the floor when the animation goes to the floor, and standing up, each timed
 * from the animation info.
 */
using UnityEngine;

public class PA_FallDown : PlayerAction
{
	public const string Id = "FallDown";
	
	private float accumTime;
	private enum State {FallDown, InFloor, StandingUp, Stunned}
	private State state;
	private TackleAngle tackleFromPosition;

	private PlayerMover mover;

	private FallDownAnimInfo animInfo;
	private GameObject currentEffect;

	private float timeInFloor;

	private FallDownType fallDownType;
	
	public PA_FallDown(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.FallDown;
		isCancellable = false;
		mover = player.GetMover();
	}

	public override string GetName()
	{
		return Id;
	}

	public void SetStartParams(float angleDegDif, FallDownType fallDownType)
	{
		this.fallDownType = fallDownType;

		// Stumble spends no time on the floor; FallDown lies 2 s and FallDownHard 3 s.
		switch (fallDownType)
		{
			case FallDownType.Stumble:
				timeInFloor = 0f;
				break;
			case FallDownType.FallDown:
				timeInFloor = 2f;
				break;
			case FallDownType.FallDownHard:
				timeInFloor = 3f;
				break;
		}
		
		// Bounds are strict: between -45 and 45 is Back, 45 to 135 of either sign is Side, and
		// everything else, including exactly 45 or 135, is Front. For example 30 gives Back, 100
		// Side and 170 Front.
		if (-45 < angleDegDif && angleDegDif < 45)
		{
			tackleFromPosition = TackleAngle.Back;
		} 
		else if ((-135 < angleDegDif && angleDegDif < -45) ||
		         (45 < angleDegDif && angleDegDif < 135))
		{
			tackleFromPosition = TackleAngle.Side;
		}
		else
		{
			tackleFromPosition = TackleAngle.Front;
		}
	}

	protected override void OnStart()
	{
		accumTime = 0;

		// If the fallen player was the controlled one, control moves to the team 1 player picked
		// by GetClosestPlayerToBallInDefense.
		if (player == MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer())
		{
			var ballPlayer = PlayerLogicHelper.GetClosestPlayerToBallInDefense(
				MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1(),player);
			MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(ballPlayer);
		}

		animInfo = FallDownAnims.GetRandomAnimInfo(tackleFromPosition, fallDownType);
		
		PlaySound();
		
		// Front hits slide the player forward and back hits backward, by fallDistance at
		// fallDownForce.
		switch (tackleFromPosition)
		{
				case TackleAngle.Front:
					mover.StartMoveNoEvade(player.Position + player.transform.forward * animInfo.fallDistance, 
						animInfo.fallDownForce, false, false, false);
					break;
				case TackleAngle.Back:
					mover.StartMoveNoEvade(player.Position + player.transform.forward * -animInfo.fallDistance, 
						animInfo.fallDownForce, false, false, false);
					break;
				case TackleAngle.Side:
					// Side hits pick a side at random; Mirror is set for the slide to the left so
					// the animation matches it.
					if (Random.Range(0f,1f) < 0.5f)
					{
						playerAnimator.SetBool(PlayerAnimatorParameters.Mirror, true);
						mover.StartMoveNoEvade(player.Position + player.transform.right * -animInfo.fallDistance, 
							animInfo.fallDownForce, false, false, false);
					}
					else
					{
						playerAnimator.SetBool(PlayerAnimatorParameters.Mirror, false);
						mover.StartMoveNoEvade(player.Position + player.transform.right * animInfo.fallDistance, 
							animInfo.fallDownForce, false, false, false);
					}
					break;
		}

		playerAnimator.SetInteger(PlayerAnimatorParameters.Variation, animInfo.varNum);
		playerAnimator.SetTrigger(PlayerAnimatorParameters.Fall);
        
		player.LookAtBall(false);
		
		state = State.FallDown;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		switch (state)
		{
			case State.FallDown:
				accumTime += Time.deltaTime;
				if (accumTime > animInfo.fallDownAnimLen)
				{
					mover.StopMove();
					accumTime = 0;
					// Animations that do not go to the floor skip straight to standing up, so
					// timeInFloor does not apply to them.
					if (animInfo.goToFloor)
					{
						state = State.InFloor;
					}
					else
					{
						state = State.StandingUp;
					}
				}
				break;
			
			case State.InFloor:
				accumTime += Time.deltaTime;
				if (accumTime > timeInFloor)
				{
					playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
                    playerAnimator.SetBool(PlayerAnimatorParameters.Stunned, false);
					accumTime = 0;
					state = State.StandingUp;
				}
				break;
			
			case State.StandingUp:
				accumTime += Time.deltaTime;
				if (accumTime > animInfo.standUpAnimLen)
				{
					currentEffect = null;
					SetActionFinished();
				}
				break;
		}
	}
	
	protected override void OnCancel()
	{
		ExitAction();
	}

	public override void OnFinish()
	{
		ExitAction();
	}

	private void ExitAction()
	{
		if (currentEffect != null)
		{
			Object.Destroy(currentEffect);
		}

		playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
		playerAnimator.SetBool(PlayerAnimatorParameters.Stunned, false);

		// Restores the ball tracking that OnStart turned off.
		player.LookAtBall(true);
	}

	private void PlaySound()
	{
		// Integer Random.Range excludes the upper bound, so pos is 0 to 3 and each of the four
		// sounds is equally likely.
		int pos = Random.Range(0, 4);
		switch (pos)
		{
			case 0:
				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_PUNCH_HIT_1);
				break;
			case 1:
				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_PUNCH_HIT_2);
				break;
			case 2:
				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_PUNCH_HIT_3);
				break;
			default:
				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_PUNCH_HIT_4);
				break;
		}
	}
}
