/// <summary>
/// One daily mission: its row reads as a challenge's does.
/// </summary>
public class MissionsEntry : ChallengesEntry
{
}
