/// <summary>
/// One tutorial: TutorialManager prepares and starts it, forwards the match and dialog happenings
/// to it and asks it which player actions are allowed.
/// </summary>
public interface ITutorialStep
{
    void Prepare();
    void Start();
    void Update();
    void Destroy();
    void ResetTutorial();
    void OnGoal();
    void OnBallChangeOwner();
    void OnSpecialActionStart();
    void OnSpecialActionEnd();
    void OnDialogEnd(string dialogId);
    void OnNewDialogText(string dialogId);
    void OnOutOfBounds();
    void ShootToGoal();
    void OnTimeOut();
    bool AllowMove();
    bool AllowPass();
    bool AllowShoot();
    void OnUIAction();
}
