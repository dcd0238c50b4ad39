/*
 * Holds one player's persistent state: identity, quality tier, absolute level and XP, stamina, and
 * timed injury, suspension and workout states, along with links to master-list definitions. The
 * constructor takes quality and type from the properties master list and starts level and XP at
 * the base for that quality. XP goes through AddXP, which raises the level by at most one per call
 * and records previousAbsLevel and justLeveledUp until ClearJustLeveledUpFlag brings them back in
 * step. Each timed state is stored as a start in ticks plus a duration, and its getter works out
 * the time left from DateTimeManager's local clock on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerDataProps
{
    public string playerId;
    public PlayerQuality quality;
    public string appearanceId;
    public PlayerType playerType;
    /// <summary>
    /// Level and XP are absolute: the relative level is absLevel minus the per-quality offset in
    /// qualityLevelDiff, as computed by GetQualityLevel.
    /// </summary>
    public int absXP; // Absolute XP across the player's progression

    //Having these as longs allow time manipulation both in editor and in the device, not possible using a float
    public long staminaUpdateTimeStampTicks;
    /// <summary>
    /// Zero means no injury. IsInjured resets it to zero once the injury's time has run out.
    /// </summary>
    public int injuryType;
    public long injureStartTimeTicks;
    public int injureDurationInSeconds;
    public long suspensionStartTimeTicks;
    public int suspensionDurationInSeconds;

    public long workingoutStartTimeTicks;
    public int workingoutDurationInSeconds;
    /// <summary>
    /// Set by SetWorkingOut and cleared only by ClearWorkingOut. Running out of time does not clear
    /// it; IsTrainingTimeFinished reports that instead.
    /// </summary>
    public bool isWorkingOut;
    /// <summary>
    /// Reset to false when a workout starts and set to true by ApplyWorkingOutXP.
    /// </summary>
    public bool workingOutXPApplied;

    //Stamina, 1 equals full stamina, at 0 player is exhausted and can not participate in matches
    public float stamina = 1f;
    /// <summary>
    /// Only read back by GetMatchStamina. Nothing in this class changes it after it is initialised.
    /// </summary>
    public float matchStamina = 1f;

    /// <summary>
    /// Relative level saved by SetUpgradeData just before it overwrites level and XP.
    /// </summary>
    public int previousQualityLevel = 1;
    //Abs Level and XP
    public int absLevel = 1;

    /// <summary>
    /// Abs can be use to chek de Quality and Quality Level
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="appearanceId"></param>
    public PlayerDataProps(string playerId, string appearanceId)
    {
        this.playerId = playerId;
        this.appearanceId = appearanceId;
        // The master list needs an entry for playerId, because quality and playerType are read
        // from it straight away.
        propertiesDefinition = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerId);
        this.quality = propertiesDefinition.playerQuality;
        this.playerType = this.propertiesDefinition.playerType;
        // Level and XP start at the base values for this quality. previousAbsLevel is set to match
        // so that no level change is pending.
        this.absLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetBaseAbsLevelForQuality(quality);
        this.absXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetBaseAbsXPForLevel(this.quality, this.absLevel);
        previousAbsLevel = this.absLevel;

        PlayerAppearance playerTemplateDefinition = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetPlayerAppearanceDefinitionFromId(appearanceId);
        // The appearance is stored as a clone. If the lookup returns null, appearanceDefinition
        // stays null until the AppearanceDefinition getter tries again.
        InitDefinition(playerTemplateDefinition);
    }

    public PlayerQuality GetQuality()
    {
        return quality;
    }
    //All these properties are over-writted by id
    public void Evolve()
    {
        // Moves up exactly one tier. MYTHICAL, or any other value, is left as it is. Level and XP
        // are not changed.
        if (quality == PlayerQuality.COMMON) { this.quality = PlayerQuality.RARE; }
        else if(quality == PlayerQuality.RARE) { this.quality = PlayerQuality.EPIC; }
        else if(quality == PlayerQuality.EPIC) { this.quality = PlayerQuality.LEGENDARY; }
        else if(quality == PlayerQuality.LEGENDARY) { this.quality = PlayerQuality.MYTHICAL; }
    }
    PlayerPropertiesEntry propertiesDefinition;
    public PlayerPropertiesEntry GetPropertiesDef()
    {
        return propertiesDefinition;
    }

    public void SetPlayerPropertiesDef(PlayerPropertiesEntry ppe)
    {
        propertiesDefinition = ppe;
    }

    public PlayerPropertiesEntry LoadPlayerPropertiesDef()
    {
        propertiesDefinition = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(this.playerId);
        return propertiesDefinition;
    }

    PlayerAppearance appearanceDefinition;
    public PlayerAppearance GetPlayerAppearanceDef()
    {
        return appearanceDefinition;
    }

    public void SetPlayerAppearanceDef(PlayerAppearance pa)
    {
        appearanceDefinition = pa;
    }


    [SerializeField]
    public List<PlayerCustomization> customizations = new List<PlayerCustomization>();


    #region Utils
    float lastXpPercentage;
    public float LastXpPercentage
    {
        get { return lastXpPercentage; }
    }

    int previousAbsLevel;
    public int PreviousAbsLevel
    {
        get { return previousAbsLevel; }
    }

    bool justLeveledUp;
    public bool JustLeveledUp
    {
        get { return justLeveledUp; }
    }

    /// <summary>
    /// Call this after showing a level-up. It clears the flag and makes previousAbsLevel equal to
    /// the current level.
    /// </summary>
    public void ClearJustLeveledUpFlag()
    {
        justLeveledUp = false;
        previousAbsLevel = absLevel;
    }

    public PlayerAppearance AppearanceDefinition
    {
        get
        {
            // Rebuilds the definition from appearanceId the first time it is read while null. If
            // the lookup still gives null, this returns null.
            if (appearanceDefinition == null)
            {//Quick fix for old selection format interface char
                InitDefinition(MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetPlayerAppearanceDefinitionFromId(appearanceId));
            }
            return appearanceDefinition;
        }
    }

    public bool xpAdded = false;
    public string GetName()
    {
        // Falls back to a fixed placeholder when no properties definition has been loaded.
        if (propertiesDefinition != null)
        {
            return propertiesDefinition.playerName;
        }
        return "Nonamed";
    }
    public int GetAbsXP()
    {
        return absXP;
    }

    public int GetQualityLevel()
    {
        return GetQualityLevel(this.quality, this.absLevel);
    }

    public PlayerQuality GetMinQualityFromAbsLevel(int absLevel)
    {
        // The ranges overlap and the first match wins, so level 5 gives COMMON. RARE is only
        // returned for 16–24, EPIC for 25–34, and every level that no branch matches gives
        // LEGENDARY.
        if (1 <= absLevel && absLevel <= 15)
        {
            return PlayerQuality.COMMON;
        } else if(5 <= absLevel && absLevel <= 24)
        {
            return PlayerQuality.RARE;
        } else if(10 <= absLevel && absLevel <= 34)
        {
            return PlayerQuality.EPIC;
        } else
        {
            return PlayerQuality.LEGENDARY;
        }
    }

    public bool IsValidQualityForAbsLevel(PlayerQuality quality, int absLevel)
    {
        // Checks each tier's own range, so overlapping levels count as valid for more than one
        // quality. For example, level 12 is valid for COMMON, RARE and EPIC. MYTHICAL always
        // returns false.
        if(quality == PlayerQuality.COMMON && 1 <= absLevel && absLevel <= 15)
        {
            return true;
        }
        else if (quality == PlayerQuality.RARE && 5 <= absLevel && absLevel <= 24)
        {
            return true;
        }
        else if (quality == PlayerQuality.EPIC && 10 <= absLevel && absLevel <= 34)
        {
            return true;
        } else if (quality == PlayerQuality.LEGENDARY && 15 <= absLevel && absLevel <= 44)
        {
            return true;
        }
        return false;
    }

    public int GetPreviousQualityLevel()
    {
        // Reads qualityLevelDiff directly, so the table must already be filled and must have an
        // entry for the current quality.
        int diff = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.qualityLevelDiff[(int)this.quality];
        int Level = previousAbsLevel - diff;
    
        return Level;
    }

    /// <summary>
    /// Returns the relative Level (it will produce values from 1 to 20)
    /// Common player starts at Lvl 1 while Rare at lvl 5
    /// </summary>
    /// <param name="quality"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetQualityLevel(PlayerQuality quality, int level)
    {
        // Fills the offset table on demand when it is null or empty, before any lookup is made.
        if(MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.qualityLevelDiff == null || MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.qualityLevelDiff.Length == 0)
        {
            MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.SetMaximumLevels();
        }
        int qualityIndex = (int)quality;
        if (qualityIndex < MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.qualityLevelDiff.Length)
        {
            int diff = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.qualityLevelDiff[qualityIndex];
            // Relative level equals the absolute level minus this quality's offset. For example,
            // if RARE's offset were 4, absolute level 5 would give relative level 1.
            return level - diff;
        }
        else
        {
            Debug.LogErrorFormat("GetQualityLevel error. Index out of range. qualityLevelDiff.Length: {0} quality: {1}", MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.qualityLevelDiff.Length, quality);
            // A quality with no entry in the table is logged and treated as relative level 1.
            return 1;
        }
    }


    public void InitDefinition(PlayerAppearance templateDefinition)
    {
        if (templateDefinition == null)
        {
            return;
        }
        this.appearanceDefinition = templateDefinition.GetClone();
    }

    public bool HasReachedMaxLevel()
    {
        // Uses an exact match with the maximum level for the current quality, so a level above
        // that maximum does not count.
        return this.absLevel == MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(this.quality);
    }

	public bool IsMinQuality(PlayerQuality q)
	{
		switch (q)
		{
			case PlayerQuality.RARE:
				// True when the player's quality is at least q in the order COMMON < RARE < EPIC <
				// LEGENDARY < MYTHICAL.
				return quality == PlayerQuality.RARE || quality == PlayerQuality.EPIC || quality == PlayerQuality.LEGENDARY || quality == PlayerQuality.MYTHICAL;
			case PlayerQuality.EPIC:
				return quality == PlayerQuality.EPIC || quality == PlayerQuality.LEGENDARY || quality == PlayerQuality.MYTHICAL;
			case PlayerQuality.LEGENDARY:
				return quality == PlayerQuality.LEGENDARY || quality == PlayerQuality.MYTHICAL;
            default:
                // COMMON and any unlisted quality pass; MYTHICAL is counted as meeting RARE,
                // EPIC and LEGENDARY.
                return true;
        }
    }

	public bool WouldReachedMaxLevel(int newAbsLevel)
    {
        // Same exact-equality check as HasReachedMaxLevel, but for a candidate level instead of
        // the current one.
        return newAbsLevel == MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(this.quality);
    }

    /// <summary>
    /// Uses the player quality level as Parameter -This parameter is somehow related to evolution process-
    /// </summary>
    /// <param name="xp"></param>
    public bool AddXP(int xp)
    {

        // Both flags are reset on every call, even one that adds nothing, so earlier level-up
        // state is lost.
        justLeveledUp = false;
        previousAbsLevel = absLevel;
        // Adding zero XP, or adding XP at the quality's maximum level, changes nothing and returns
        // false.
        if ( this.HasReachedMaxLevel() || xp == 0)
        {
            xpAdded = false;
            return xpAdded;
        }

        xpAdded = true;
        // The threshold is read for the level before the XP is added. At most one level is gained
        // per call: if the base is 100, the threshold 200 and a call adds 250 XP, absXP becomes
        // 350 but the level only rises by one.
        int requiredXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(quality, absLevel);
        // Keeps the progress fraction from before the add, for display.
        lastXpPercentage = GetLevelXPNorm();
        absXP += xp;
        if (absXP >= requiredXP)
        {
            this.absLevel++;
            this.justLeveledUp = true;

            if(this.ReachedMaxAbsLevelForQuality())
            {
                // On reaching the maximum level, absXP is set to that level's required XP, so any
                // extra is dropped.
                this.absXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(quality, this.absLevel);
            }
        }
        return xpAdded;
    }

    public void ResetXP()
    {
        // Puts level and XP back to the quality's base values without touching the justLeveledUp
        // flag.
        PlayerLevelProgressMasterList levelProgressML = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance;
        absLevel = levelProgressML.GetBaseAbsLevelForQuality(quality);
        absXP = levelProgressML.GetBaseAbsXPForLevel(quality, absLevel);
        previousAbsLevel = absLevel;
    }

    public bool justAdded = false;


    public bool ReachedMaxAbsLevelForQuality()
    {
        return absLevel == MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(quality);
    }

    public float GetLevelXPNorm()
    {
        // Gives the fraction of the way from this level's base XP to its required XP. For example,
        // with base 100, required 200 and absXP 150 the result is 0.5. Values can go above 1 after
        // AddXP carries XP over.
        int baseXpForLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetBaseAbsXPForLevel(quality, absLevel);
        int amountRequiredForNextLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(quality, absLevel);
        // If the required XP is not above the base, there is no span to divide by, so 0 is
        // returned.
        if (amountRequiredForNextLevel > baseXpForLevel)
        {
            return (float)(absXP - baseXpForLevel) / (float)(amountRequiredForNextLevel - baseXpForLevel); //Aprox XP is taken into account
        }
        return 0f;
    }

    //-----------------------------------------
    public static float GetLevelXPNorm(PlayerQuality quality, int absLevel, int absXP)
    {
        int baseXpForLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetBaseAbsXPForLevel(quality, absLevel);
        int amountRequiredForNextLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(quality, absLevel);
        // Logs the raw ratio before the guard below checks it.
        Debug.LogFormat("absLevel: {0} absXP: {1} baseAbsXPForLevel: {2} amountRequiredForNextLevel: {3} value: {4}", absLevel, absXP, baseXpForLevel, amountRequiredForNextLevel, (float)(absXP - baseXpForLevel) / (float)(amountRequiredForNextLevel - baseXpForLevel));
        if (amountRequiredForNextLevel > baseXpForLevel)
        {
            return (float)(absXP - baseXpForLevel) / (float)(amountRequiredForNextLevel - baseXpForLevel); //Aprox XP is taken into account
        }
        return 0f;
    }
    //-----------------------------------------
    public void SetUpgradeData(int newAbsLevel, int newAbsXP)
    {
        // The relative level is taken from the old level and quality before the new values replace
        // them.
        previousQualityLevel = this.GetQualityLevel();
        absLevel = newAbsLevel;
        absXP = newAbsXP;
    }

    #endregion


    #region public PlayerDataSet

    public bool IsReadyToUse()
    {
        // Note that IsInjured may clear an injury that has run out as a side effect.
        return !IsLowOnStamina() && !IsInjured() && !IsSuspended() && !IsWorkingOut();
    }

    public float GetStamina()
    {
        // Stamina recovers in a straight line from the value last stored. For example, if full
        // recovery took 3600 seconds, stamina of 0.5 would reach 0.75 after 900 seconds. Elapsed
        // time is rounded down to whole seconds, and a timestamp of zero gives full stamina.
        float recoverPerTick = 1f / GameConstants.recoverFullStaminaInSeconds;
        long secondElapsed = ((MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks - this.staminaUpdateTimeStampTicks) / TimeSpan.TicksPerSecond);
        return Mathf.Clamp(this.stamina + (float)(recoverPerTick * secondElapsed), 0f, 1f);
    }

    public bool IsLowOnStamina()
    {
        // Below a quarter of full stamina the player is not ready to use.
        return GetStamina() < 0.25f;
    }

    public bool IsFullOnStamina()
    {
        return GetStamina() > 0.99f;
    }

    public float GetMatchStamina()
    {
        return this.matchStamina;
    }

    public void UpdateStaminaValue(float val)
    {
        this.stamina = val;
        // Resetting the timestamp makes recovery start from the new value at this moment.
        this.staminaUpdateTimeStampTicks = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
    }

    public float GetStaminaRecoveryTimeInSecs()
    {
        // Example: if full recovery took 3600 seconds, current stamina of 0.75 would need 900
        // seconds more.
        float recoverPerTick = 1f / GameConstants.recoverFullStaminaInSeconds;
        // Based on GetStamina, so recovery that has already happened since the last update is
        // subtracted.
        float val = (1f - GetStamina()) / recoverPerTick;
        return val;
    }

    public bool IsInjured()
    {
        // The check uses less than one second left, not zero. This is because the remaining time
        // is counted in whole elapsed seconds.
        if(this.injuryType > 0 && GetInjuryRecoveryTimeInSecs() < 1f)
        {
            this.injuryType = 0;
        }

        return (this.injuryType != 0);
    }

    public void ClearInjury()
    {
        this.injuryType = 0;
    }

    public void SetInjury(int injuryType)
    {
        this.injuryType = injuryType;
        // The master list gives the duration in minutes, which depends on the player's current
        // quality. It is stored as seconds.
        int durationInMinutes = MasterList<InjuriesMasterList, InjuriesEntry>.Instance.GetDurationByPlayerQuality(injuryType, GetQuality());
        this.injureDurationInSeconds = durationInMinutes * 60;
        this.injureStartTimeTicks = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
    }

    public float GetInjuryRecoveryTimeInSecs()
    {
        long secondElapsed = ((MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks - this.injureStartTimeTicks) / TimeSpan.TicksPerSecond);
        // Clamped at zero, so a finished injury reports 0 and never a negative value.
        float val = Mathf.Clamp(this.injureDurationInSeconds - (float)secondElapsed, 0f, float.MaxValue);
        return val;
    }

    public bool IsSuspended()
    {
        // Suspension is worked out purely from time. ClearSuspension sets the duration to zero,
        // which makes this false at once.
        return GetSuspensionRecoveryTimeInSecs() > 0f;
    }

    public void ClearSuspension()
    {
        suspensionDurationInSeconds = 0;
    }

    public void SetSuspension(int durationInSecs)
    {
        suspensionDurationInSeconds = durationInSecs;
        suspensionStartTimeTicks = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
    }

    public float GetSuspensionRecoveryTimeInSecs()
    {
        long secondElapsed = ((MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks - this.suspensionStartTimeTicks) / TimeSpan.TicksPerSecond);
        float val = Mathf.Clamp(this.suspensionDurationInSeconds - (float)secondElapsed, 0f, float.MaxValue);
        return val;
    }


    public bool IsWorkingOut()
    {
        return isWorkingOut;
    }

    public bool IsTrainingTimeFinished()
    {
        // Only checks the clock. The workout stays active in IsWorkingOut until ClearWorkingOut is
        // called.
        return GetWorkingOutRecoveryTimeInSecs() <= 0f;
    }

    public void ClearWorkingOut()
    {
        this.workingoutDurationInSeconds = 0;
        this.isWorkingOut = false;
    }

    public void SetWorkingOut(int durationInSecs)
    {
        this.isWorkingOut = true;
        this.workingOutXPApplied = false;
        this.workingoutDurationInSeconds = durationInSecs;
        this.workingoutStartTimeTicks = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
    }

    public float GetWorkingOutRecoveryTimeInSecs()
    {
        long secondElapsed = ((MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks - this.workingoutStartTimeTicks) / TimeSpan.TicksPerSecond);
        float val = Mathf.Clamp(this.workingoutDurationInSeconds - (float)secondElapsed, 0f, float.MaxValue);
        return val;
    }

    public void ApplyWorkingOutXP(int newAbsLevel, int newAbsXP)
    {
        // Sets the flag only after the new level and XP are in place, so the gain is marked as
        // applied for this workout.
        this.SetUpgradeData(newAbsLevel, newAbsXP);
        this.workingOutXPApplied = true;
    }
    #endregion

}
