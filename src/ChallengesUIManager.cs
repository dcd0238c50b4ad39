/*
 * Fills the challenge list when it starts, and rebuilds it once more after ProgressManager reports
 * a level-up.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChallengesUIManager : MonoBehaviorSingleton<ChallengesUIManager>
{
    public Transform challengesItemsParent;

    private bool viewUpdatedAfterUserLeveledUp;

    private void Start()
    {
        MonoBehaviorSingleton<ChallengeManager>.Instance.LoadChallengesFromUserData(challengesItemsParent);
        viewUpdatedAfterUserLeveledUp = false;
    }


    // Update is called once per frame
    void Update()
    {
        // The local flag limits this to one rebuild per instance, because UserJustLevelUp is not
        // reset here.
        if ( Singleton<ProgressManager>.Instance.UserJustLevelUp && !viewUpdatedAfterUserLeveledUp )
        {
            MonoBehaviorSingleton<ChallengeManager>.Instance.LoadChallengesFromUserData(challengesItemsParent);
            viewUpdatedAfterUserLeveledUp = true;
        }
    }
}
