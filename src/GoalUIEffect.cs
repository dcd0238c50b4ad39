/*
 * Shows a headline banner on a main label and its shadow label, plays an intro transition, then
 * hides the banner after a given number of seconds. Each public activator writes the same text to
 * both labels and then calls Activate, which restarts the timer and enters the Active state.
 * Update adds frame time only while Active and calls Hide once the elapsed time exceeds the
 * duration. Awake hides the banner, so it starts invisible.
 */
using UnityEngine;

public class GoalUIEffect : MonoBehaviorSingleton<GoalUIEffect>
{
    public LordUITextMeshPro lblGoal;

    public LordUITextMeshPro lblGoalShadow;

    public LordUITextMeshPro lblGoal2;

    public LordUITextMeshPro lblGoal2Shadow;

    private float activeTime;

    private float accumTime;

    private GoalEffectState state;

    private LordUITransitionPro transition;

    private void Awake()
    {
        base.Awake();
        // The transition comes from this same GameObject, and Activate uses it on every call.
        transition = GetComponent<LordUITransitionPro>();
        Hide();
    }

    private void Update()
    {
        if (state != GoalEffectState.Active)
        {
            return;
        }
        accumTime += Time.deltaTime;
        // Strict comparison: with at = 2, the banner hides on the first frame where the
        // accumulated time passes 2 seconds; with at = 0, it hides on the first frame with a
        // nonzero deltaTime.
        if (accumTime > activeTime)
        {
            Hide();
        }
    }

    public void ActivateChampionNotification(float at)
    {
        string text = LordUILocalization.Instance.GetText("HUD", "Champions", "CHAMPIONS!!!");
        lblGoal.SetTags(text);
        lblGoalShadow.SetTags(text);
        Activate(at);
    }

    public void ActivateGoalNotification(float at)
    {
        string text = LordUILocalization.Instance.GetText("HUD", "Goal", "GOAL!!!");
        lblGoal.SetTags(text);
        lblGoalShadow.SetTags(text);
        Activate(at);
    }

    public void ActivateCustomNotification(string msg, float at)
    {
        lblGoal.SetTags(msg);
        lblGoalShadow.SetTags(msg);
        Activate(at);
    }

    private void Activate(float at)
    {
        activeTime = at;
        // Resetting the counter means a second activation while one is showing runs for the new
        // duration, measured from this call.
        accumTime = 0f;
        lblGoal.gameObject.SetActive(value: true);
        lblGoalShadow.gameObject.SetActive(value: true);
        // The second label pair is switched off here, and Hide does not touch it.
        lblGoal2.gameObject.SetActive(value: false);
        lblGoal2Shadow.gameObject.SetActive(value: false);
        transition.SetIntroInitialFrame();
        transition.StartIntroTransition();
        state = GoalEffectState.Active;
    }

    public void Hide()
    {
        lblGoal.gameObject.SetActive(value: false);
        lblGoalShadow.gameObject.SetActive(value: false);
        state = GoalEffectState.NotActive;
    }
}
