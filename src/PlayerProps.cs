using UnityEngine;

/// <summary>
/// Class containing player skills.
/// </summary>
public class PlayerProps
{
	/// <summary>
	/// The progress data.
	/// </summary>
	public PlayerDataProps progressData;

	// base statistics
	private PlayerQuality initialQuality;
	private float baseSpeed = 0.5f;
	private float baseShoot = 0.5f;
	private float baseShootPrecision = 0.5f;
	private float baseDefense = 0.5f;
	private float baseDribbleSkill = 0.5f;
	private float basePhysic = 0.5f;
	private PlayerType playerType;
	
	// perks
	private PlayerPerks perk1;
	private PlayerPerks perk2;
	private PlayerPerks perk3;
	private PlayerPerks perk4;

	private float deltaStamina;
	private float currentStaminaMaxRecovery = 1f;

	private int yellowCardCount;

	/// <summary>
	/// Initializes a new instance of the <see cref="PlayerProps"/> class.
	/// </summary>
	/// <param name="pd">Pd.</param>
	public PlayerProps(PlayerDataProps pd)
	{
		progressData = pd;

		PlayerPropertiesEntry props_entry = progressData.GetPropertiesDef ();

		// A null entry is loaded from the properties definition before any field is read.
		if(props_entry == null)
		{
			// if NULL, it is the first time this player is loaded
			// config XML file must be loaded!
			props_entry = progressData.LoadPlayerPropertiesDef ();
		}

		initialQuality = props_entry.playerQuality;
		playerType = props_entry.playerType;

		baseSpeed = props_entry.baseSpeed;
		baseShoot = props_entry.baseShoot;
		baseShootPrecision = props_entry.baseShootPrecision;
		baseDefense = props_entry.baseDefense;
		baseDribbleSkill = props_entry.baseDribbleSkill;
		basePhysic = props_entry.basePhysic;

		perk1 = props_entry.perk1;
		perk2 = props_entry.perk2;
		perk3 = props_entry.perk3;
		perk4 = props_entry.perk4;
	}

	/// <summary>
	/// Gets the initial quality.
	/// </summary>
	/// <returns>The initial quality.</returns>
	public PlayerQuality GetInitialQuality()
	{
		return initialQuality;
	}

	/// <summary>
	/// Clears the perks.
	/// </summary>
	public void ClearPerks()
	{
		perk1 = PlayerPerks.None;
		perk2 = PlayerPerks.None;
		perk3 = PlayerPerks.None;
		perk4 = PlayerPerks.None;
	}

	/// <summary>
	/// Determines if the player has a given perk
	/// </summary>
	/// <returns><c>true</c>, if the player has the given perk, <c>false</c> otherwise.</returns>
	/// <param name="perk">Perk.</param>
	public bool HasPerk(PlayerPerks perk)
	{
		return (perk1 == perk || perk2 == perk || perk3 == perk || perk4 == perk);
	}

	/// <summary>
	/// Gets the lateral walk speed.
	/// </summary>
	/// <returns>The lateral walk speed, always 3m/s</returns>
	public float GetLateralWalkSpeed()
	{
		return 3f;
	}
	/// <summary>
	/// Gets the speed normalized.
	/// </summary>
	/// <returns>The speed normalized.</returns>
	public float GetSpeedN()
	{
		// absLevel must be at least 1: log10 of 0 is negative infinity, giving a normalized speed
		// of 0 after the clamp.
		return Mathf.Clamp01 ((baseSpeed + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);
	}

	/// <summary>
	/// Gets the speed normalized.
	/// </summary>
	/// <returns>The speed normalized.</returns>
	/// <param name="absLevel">Abs level.</param>
	public float GetSpeedN(int absLevel)
	{
		return Mathf.Clamp01 ((baseSpeed + (Mathf.Log10 (absLevel) / PlayerConstants.log54)) / 2f);
	}

	/// <summary>
	/// Gets the speed.
	/// </summary>
	/// <returns>The speed.</returns>
	public float GetSpeed()
	{
		float speedN = GetSpeedN ();
		// The 10% bonus is relative, e.g. 0.6 becomes 0.66, giving about 6.3 instead of 6.0.
		float speedNWithPerk = Mathf.Clamp01 (speedN + ((HasPerk (PlayerPerks.Speeder)) ? (speedN * 0.1f) : 0f)); // 10% bonus

		return Mathf.Lerp (3f, 8f, speedNWithPerk);
	}

	/// <summary>
	/// Gets the speed with ball.
	/// </summary>
	/// <returns>The speed with ball.</returns>
	public float GetSpeedWithBall()
	{
		float speedN = GetSpeedN ();

		if (HasPerk (PlayerPerks.PossessionSprinter))
		{
			// With PossessionSprinter, speed with the ball uses the same 3 to 8 range as without
			// it, but without the Speeder bonus.
			return Mathf.Lerp(3f, 8f, speedN);
		}

		return Mathf.Lerp (2f, 6f, speedN);
	}

	/// <summary>
	/// Gets the shoot force normalized.
	/// </summary>
	/// <returns>The shoot force normalized.</returns>
	public float GetShootForceN()
	{
		float forceN = Mathf.Clamp01 ((baseShoot + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);

		forceN = Mathf.Clamp01 (forceN + ((HasPerk (PlayerPerks.SuperShooter)) ? (forceN * 0.1f) : 0f)); // 10% bonus

		return forceN;
	}

	/// <summary>
	/// Gets the shoot force normalized.
	/// </summary>
	/// <returns>The shoot force normalized.</returns>
	/// <param name="absLevel">Abs level.</param>
	public float GetShootForceN(int absLevel)
	{
		float forceN = Mathf.Clamp01 ((baseShoot + (Mathf.Log10 (absLevel) / PlayerConstants.log54)) / 2f);

		forceN = Mathf.Clamp01 (forceN + ((HasPerk (PlayerPerks.SuperShooter)) ? (forceN * 0.1f) : 0f)); // 10% bonus

		return forceN;
	}

	/// <summary>
	/// Gets the shoot force.
	/// </summary>
	/// <returns>The shoot force.</returns>
	public float GetShootForce()
	{
		float forceNWithPerk = GetShootForceN ();
		return Mathf.Lerp (20f, 60f, forceNWithPerk);
	}

	/// <summary>
	/// Gets the shoot force.
	/// </summary>
	/// <returns>The shoot force.</returns>
	/// <param name="forceNormalized">Force normalized.</param>
	public float GetShootForce(float forceNormalized)
	{
		return Mathf.Lerp (20f, 60f, forceNormalized);
	}

	/// <summary>
	/// Gets the shoot precision normalized.
	/// </summary>
	/// <returns>The shoot precision normalized.</returns>
	public float GetShootPrecisionN()
	{
		float precisionN = Mathf.Clamp01 ((baseShootPrecision + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);
		
		return Mathf.Clamp01 (precisionN + ((HasPerk (PlayerPerks.SharpShooter)) ? (precisionN * 0.25f) : 0f)); // 25% bonus
	}

	/// <summary>
	/// Gets the shoot precision normalized.
	/// </summary>
	/// <returns>The shoot precision normalized.</returns>
	/// <param name="absLevel">Abs level.</param>
	public float GetShootPrecisionN(int absLevel)
	{
		float precisionN = Mathf.Clamp01 ((baseShootPrecision + (Mathf.Log10 (absLevel) / PlayerConstants.log54)) / 2f);
		
		return Mathf.Clamp01 (precisionN + ((HasPerk (PlayerPerks.SharpShooter)) ? (precisionN * 0.25f) : 0f)); // 25% bonus
	}

	/// <summary>
	/// Gets the shoot precision.
	/// </summary>
	/// <returns>The shoot precision.</returns>
	public float GetShootPrecision()
	{
		return Mathf.Lerp (0.4f, 1f, GetShootPrecisionN ());
	}

	/// <summary>
	/// Gets the dribbling skill normalized.
	/// </summary>
	/// <returns>The dribbling skill normalized.</returns>
	public float GetDribblingSkillN()
	{
		float dribblingSkillN = Mathf.Clamp01 ((baseDribbleSkill + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);

		// Dribbler scales the value by 1.2 instead of adding 10%, e.g. 0.5 becomes 0.6.
		float dribblingSkillWithPerk = Mathf.Clamp01 (((HasPerk (PlayerPerks.Dribbler)) ? (dribblingSkillN * 1.2f) : dribblingSkillN)); // 20% bonus

		return dribblingSkillWithPerk;
	}

	/// <summary>
	/// Gets the dribbling skill normalized.
	/// </summary>
	/// <returns>The dribbling skill normalized.</returns>
	/// <param name="absLevel">Abs level.</param>
	public float GetDribblingSkillN(int absLevel)
	{
		float dribblingSkillN = Mathf.Clamp01 ((baseDribbleSkill + (Mathf.Log10 (absLevel) / PlayerConstants.log54)) / 2f);
		
		float dribblingSkillWithPerk = Mathf.Clamp01 (((HasPerk (PlayerPerks.Dribbler)) ? (dribblingSkillN * 1.2f) : dribblingSkillN)); // 20% bonus
		
		return dribblingSkillWithPerk;
	}

	/// <summary>
	/// Gets the defense skill normalized.
	/// </summary>
	/// <returns>The defense skill normalized.</returns>
	public float GetDefenseSkillN()
	{
		float defenseSkillN = Mathf.Clamp01 ((baseDefense + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);

		return Mathf.Clamp01 (defenseSkillN + ((HasPerk (PlayerPerks.Tackler)) ? (defenseSkillN * 0.1f) : 0f)); // 10% bonus
	}

	/// <summary>
	/// Gets the defense skill normalized.
	/// </summary>
	/// <returns>The defense skill normalized.</returns>
	/// <param name="absLevel">Abs level.</param>
	public float GetDefenseSkillN(int absLevel)
	{
		float defenseSkillN = Mathf.Clamp01 ((baseDefense + (Mathf.Log10 (absLevel) / PlayerConstants.log54)) / 2f);
		
		return Mathf.Clamp01 (defenseSkillN + ((HasPerk (PlayerPerks.Tackler)) ? (defenseSkillN * 0.1f) : 0f)); // 10% bonus
	}

	/// <summary>
	/// Gets the defense skill chance.
	/// </summary>
	/// <returns>The defense skill chance.</returns>
	public float GetDefenseSkillChance()
	{
		return Mathf.Lerp (0.25f, 0.5f, GetDefenseSkillN ());
	}

	/// <summary>
	/// Gets the attempt steal recover time.
	/// </summary>
	/// <returns>The attempt steal recover time.</returns>
	public float GetAttemptStealRecoverTime()
	{
		float defenseSkillN = GetDefenseSkillN ();
		// Tackler and TackleRecovery stack because this adds 10% on top of a value that already
		// has Tackler; higher skill gives a shorter recovery, 1.2 s down to 0.2 s.
		float defenseSkillNWithPerk = Mathf.Clamp01 (defenseSkillN + ((HasPerk (PlayerPerks.TackleRecovery)) ? (defenseSkillN * 0.1f) : 0f)); // 10% bonus

		return Mathf.Lerp (1.2f, 0.2f, defenseSkillNWithPerk);
	}

	/// <summary>
	/// Gets the physic skill normalized.
	/// </summary>
	/// <returns>The physic skill normalized.</returns>
	public float GetPhysicSkillN()
	{
		return Mathf.Clamp01 ((basePhysic + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);
	}

	/// <summary>
	/// Gets the physic skill normalized.
	/// </summary>
	/// <returns>The physic skill normalized.</returns>
	/// <param name="absLevel">Abs level.</param>
	public float GetPhysicSkillN(int absLevel)
	{
		return Mathf.Clamp01 ((basePhysic + (Mathf.Log10 (absLevel) / PlayerConstants.log54)) / 2f);
	}

	/// <summary>
	/// Gets the sprint speed multiplier.
	/// </summary>
	/// <returns>The sprint speed multiplier.</returns>
	public float GetSprintSpeedMultiplier()
	{
		float physicN = GetPhysicSkillN ();
		physicN = Mathf.Clamp01 (physicN + ((HasPerk (PlayerPerks.Sprinter)) ? (physicN * 0.1f) : 0f)); // 10% bonus

		return Mathf.Lerp (1.3f, 1.8f, physicN);
	}

	/// <summary>
	/// Gets the penalty shoot skill level normalized.
	/// </summary>
	/// <returns>The penalty shoot skill level normalized.</returns>
	public float GetPenaltyShootSkillLevelNorm()
	{
		float _defShootSkillLevelNorm = Mathf.Clamp01 ((baseShootPrecision + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);

		return Mathf.Clamp01(_defShootSkillLevelNorm + ((HasPerk(PlayerPerks.PenaltyShooter))?(_defShootSkillLevelNorm*0.25f):0f)); // bonus 25% a mas
	}

	/// <summary>
	/// Gets the goal keeper penalty intuition level.
	/// </summary>
	/// <returns>The goal keeper penalty intuition level.</returns>
	public FiveLevelSkill GetGoalKeeperPenaltyIntuitionLevel()
	{
		// Outfield players always get level 2 regardless of perks.
		if( PlayerType.GOALKEEPER != playerType )
		{
			return FiveLevelSkill.SkillLevel2;
		}

		if( HasPerk(PlayerPerks.gkPenaltySpecialist) )
		{
			return FiveLevelSkill.SkillLevel4;
		}
		else
		{
			return FiveLevelSkill.SkillLevel3;
		}
	}

	/// <summary>
	/// Gets the goal keeper skill normalized.
	/// </summary>
	/// <returns>The goal keeper skill normalized.</returns>
	public float GetGoalKeeperSkillNorm()
	{
		Debug.LogFormat("GetGoalKeeperSkillNorm: lvl: {0} xp: {1}",progressData.absLevel,progressData.absXP);
		return Mathf.Clamp01 ((baseDefense + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);
	}

	/// <summary>
	/// Gets the goal keeper penalty skill normalized.
	/// </summary>
	/// <returns>The goal keeper penalty skill normalized.</returns>
	public float GetGoalKeeperPenaltySkillNorm()
	{
		float _gkSkillLevelNorm = Mathf.Clamp01 ((baseDefense + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);

		return Mathf.Clamp01 (_gkSkillLevelNorm + ((HasPerk (PlayerPerks.gkPenaltySpecialist))?(_gkSkillLevelNorm * 0.25f):0f)); // bonus 25% a mas
	}

	/// <summary>
	/// Gets the goal keeper catch ball prob.
	/// </summary>
	/// <returns>The goal keeper catch ball prob.</returns>
	public float GetGoalKeeperCatchBallProb()
	{
		if( HasPerk(PlayerPerks.gkCatcher) )
		{
			return 1f;
		}
		else
		{
			return 0.25f;
		}
	}

	/// <summary>
	/// Inits the stamina.
	/// </summary>
	public void InitStamina()
	{
		progressData.matchStamina = progressData.GetStamina ();
		currentStaminaMaxRecovery = 1f;
	}

	/// <summary>
	/// Updates the stamina during match.
	/// </summary>
	/// <param name="isRunning">If set to <c>true</c> is running.</param>
	/// <param name="isSprinting">If set to <c>true</c> is sprinting.</param>
	/// <param name="debug">If set to <c>true</c> debug.</param>
	public void UpdateStaminaDuringMatch(bool isRunning, bool isSprinting, bool debug = false)
	{
		// Stamina is frozen while the tutorial is active.
		if(MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
		{
			// stamina is not updated during the tutorial
			return;
		}

		float deltaTime = Time.deltaTime;

		float baseStamina = Mathf.Clamp01 ((basePhysic + (Mathf.Log10 (progressData.absLevel) / PlayerConstants.log54)) / 2f);
		baseStamina = Mathf.Clamp01 (baseStamina + ((HasPerk (PlayerPerks.HighEndurance)) ? (baseStamina * 0.1f) : 0f)); // bonus 10% a mas

		deltaStamina = 0;

		if (isSprinting)
		{
			float deltaDec = (float)(deltaTime * Mathf.Lerp(GameConstants.MinStaminaMatchDecPerSecond, GameConstants.MaxStaminaMatchDecPerSecond, baseStamina));
			// Sprinting also lowers the recovery cap for the rest of the match; only InitStamina
			// resets it to 1.
			currentStaminaMaxRecovery = Mathf.Clamp (currentStaminaMaxRecovery - deltaDec, 0f, 1f);

			deltaStamina = (float)(deltaTime * Mathf.Lerp(GameConstants.MinStaminaSprintDecPerSecond, GameConstants.MaxStaminaSprintDecPerSecond, baseStamina) * -1); // multiplied by -1
		}
		else if (isRunning)
		{
			deltaStamina = (float)(deltaTime * Mathf.Lerp(GameConstants.MinStaminaRunDecPerSecond, GameConstants.MaxStaminaRunDecPerSecond, baseStamina) * -1); // multiplied by -1
		}
		else
		{
			deltaStamina = (float)(deltaTime * Mathf.Lerp(GameConstants.MinStaminaIncPerSecond, GameConstants.MaxStaminaIncPerSecond, baseStamina));
		}

		// The value has no practical floor (-1000) but can never go above the current recovery
		// cap.
		progressData.matchStamina = Mathf.Clamp(progressData.matchStamina + deltaStamina,
		                                        -1000f, currentStaminaMaxRecovery);
	}

	/// <summary>
	/// Determines if the player has enough stamina to tackle.
	/// </summary>
	/// <returns><c>true</c> if has enough stamina to tackle; otherwise, <c>false</c>.</returns>
	public bool HasEnoughStaminaToTackle()
	{
		// Tackle and dribble both need more than 0.1 stamina and each uses 0.1, so a success never
		// leaves it below zero.
		return (progressData.matchStamina > 0.1f);
	}

	/// <summary>
	/// Updates the stamina by tackle.
	/// </summary>
	public void UpdateStaminaByTackle()
	{
		// The upper bound is the current value, so this can only lower stamina.
		progressData.matchStamina = Mathf.Clamp (progressData.matchStamina - 0.1f,
		    0, progressData.matchStamina);
	}

	/// <summary>
	/// Determines if the player has enough stamina to dribble.
	/// </summary>
	/// <returns><c>true</c> if has enough stamina to dribble; otherwise, <c>false</c>.</returns>
	public bool HasEnoughStaminaToDribble()
	{
		return (progressData.matchStamina > 0.1f);
	}

	/// <summary>
	/// Updates the stamina by dribbling.
	/// </summary>
	public void UpdateStaminaByDribbling()
	{
		progressData.matchStamina = Mathf.Clamp (progressData.matchStamina - 0.1f,
	    0, progressData.matchStamina);
	}

	/// <summary>
	/// Increments the yellow card count.
	/// </summary>
	public void IncYellowCardCount()
	{
		++yellowCardCount;
	}

	/// <summary>
	/// Gets the yellow card count.
	/// </summary>
	/// <returns>The yellow card count.</returns>
	public int GetYellowCardCount()
	{
		return yellowCardCount;
	}
}
