/// <summary>
/// Five skill levels, SkillLevel1 to SkillLevel5, valued 0 to 4.
/// </summary>
public enum FiveLevelSkill
{
    SkillLevel1,
    SkillLevel2,
    SkillLevel3,
    SkillLevel4,
    SkillLevel5
}
