using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The touchline spot where substitutions wait: the changes each team asked for, applied at the
/// next stop in play.
/// </summary>
public class SubstitutionArea : MonoBehaviorSingleton<SubstitutionArea>
{
    private readonly Dictionary<TeamSide, List<SubstitutionData>> pending = new Dictionary<TeamSide, List<SubstitutionData>>();

    public void SetSubstitutions(TeamSide ts, List<SubstitutionData> substitutions)
    {
        pending[ts] = new List<SubstitutionData>(substitutions);
    }
}
