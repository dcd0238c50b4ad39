/*
 * Runs a one-time intro sequence when the progress flag asks for it or forceSign is set, clearing
 * the flag so it does not repeat. In that case Start switches from the main camera to the sign
 * camera, spawns the sign prefab under introSignParent, hands its Animator to introSignCamera and
 * subscribes to dialog-end events. Update keeps trying to hide the top bar, challenge buttons and
 * main menu until each is found, and hiding the main menu opens the first dialog. Dialog-end
 * events then drive the camera fade and sign fall. Once the camera reports finished, a second
 * dialog is shown, and its end restores the hidden UI and may start the UI tutorials.
 */
using UnityEngine;

public class IntroSignManager : MonoBehaviorSingleton<IntroSignManager>
{
    public GameObject mainCameraGO;

    public IntroSignCamera introSignCamera;
    public Transform introSignParent;

    public bool forceSign;
    private bool showIntroSign;
    /// <summary>
    /// Makes the second dialog be requested only once per run; Reset clears it.
    /// </summary>
    private bool finished;
    public float dialogAfterFallDelay = 1f;

    public string animationTrigger = "fallFront";

    /// <summary>
    /// Each flag is set only after its screen was found and hidden, so Update retries every frame
    /// until then.
    /// </summary>
    private bool topBarHided;
    private bool mainMenuHided;
    private bool bronzeMeterHided;
    private MainMenuScreen mainMenu;
    private TopBarScreen topBar;
    private ChallengesAndMissionsButtons challengesAndMissionsButtons;
    private bool isActive;

    void Start()
    {
        showIntroSign = Singleton<ProgressManager>.Instance.showIntroSign || forceSign;
        // Cleared after reading so later loads skip the sequence unless forceSign is set.
        Singleton<ProgressManager>.Instance.showIntroSign = false;

        // The fader starts transparent whether or not the sequence runs.
        MonoBehaviorSingleton<CameraFader>.Instance.SetAlpha(0);
        if (showIntroSign)
        {
            SetSignCamera();
            GameObject signPrefab = Resources.Load<GameObject>("Stadiums/IntroSign/Intro_Sign");
            GameObject sign = Instantiate(signPrefab);
            sign.transform.SetParent(introSignParent);
            sign.transform.localPosition = Vector3.zero;
            sign.transform.localRotation = Quaternion.identity;
            sign.transform.localScale = Vector3.one;

            introSignCamera.signCameraAnimator = sign.GetComponent<Animator>();

            if (MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable())
            {
                // Registered only when the sequence runs; OnDisable removes it under the same name
                // either way.
                MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnDialogEnded", OnDialogEnd, "IntroSignManager");
            }
        }
        else
        {
            SetMainCamera();
        }
    }

    private void OnDisable()
    {
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnDialogEnded", OnDialogEnd, "IntroSignManager");
        }
    }

    void SetMainCamera()
    {
        mainCameraGO.SetActive(true);

        introSignCamera.gameObject.SetActive(false);
        isActive = false;
    }

    void SetSignCamera()
    {
        mainCameraGO.SetActive(false);

        introSignCamera.gameObject.SetActive(true);
        isActive = true;
    }

    public bool IsActive()
    {
        return isActive;
    }

    void Update()
    {
        if (showIntroSign)
        {
            if (!topBarHided)
                HideTopBar();

            if (!bronzeMeterHided)
                HideBronzeMeter();

            if (!mainMenuHided)
                HideMainMenu();

            if (!finished)
            {
                if (introSignCamera.Finished())
                {
                    ShowDialog("tutorialFired2_1", dialogAfterFallDelay);
                    finished = true;
                }
            }

            if (Cheats.IsCheatsOn())
            {
                if (Input.GetKeyDown(KeyCode.B))
                {
                    // Reset calls the hide methods directly, so HideMainMenu opens the first
                    // dialog again.
                    Reset();
                }
                else if (Input.GetKeyDown(KeyCode.N))
                {
                    StartTransition();
                }
            }
        }
    }

    public void Reset()
    {
        finished = false;
        SetSignCamera();
        introSignCamera.Reset();
        HideTopBar();
        HideBronzeMeter();
        HideMainMenu();
    }

    public void StartTransition()
    {
        introSignCamera.StartMovement(animationTrigger);
    }

    void HideTopBar()
    {
        if (!MonoBehaviorSingleton<LordUIManager>.IsAvailable())
        {
            return;
        }

        LordUI activeGUIGo = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(TopBarScreen.GUIName);
        if (activeGUIGo != null)
        {
            topBar = activeGUIGo.GetComponent<TopBarScreen>();
            topBar.Hide();
        }
        else
        {
            // Returning before the flag is set makes Update call this again next frame.
            return;
        }

        topBarHided = true;
    }
    
    void HideMainMenu()
    {
        if (!MonoBehaviorSingleton<LordUIManager>.IsAvailable() || !MonoBehaviorSingleton<DialogManager>.IsAvailable() || !MonoBehaviorSingleton<DialogManager>.Instance.FinishLoading)
        {
            return;
        }

        LordUI activeGUIGo = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MainMenuScreen.GUIName);
        if (activeGUIGo != null)
        {
            mainMenu = activeGUIGo.GetComponent<MainMenuScreen>();
            mainMenu.Hide();
        }
        else
        {
            return;
        }

        // Reached only after a successful hide, so the first dialog is requested once per hide.
        OnHideMainMenu();

        mainMenuHided = true;
    }

    void HideBronzeMeter()
    {
        if (!MonoBehaviorSingleton<LordUIManager>.IsAvailable())
        {
            return;
        }

        LordUI activeGUIGo = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI("ChallengesAndMissionsButtons");
        if (activeGUIGo != null)
        {
            challengesAndMissionsButtons = activeGUIGo.GetComponent<ChallengesAndMissionsButtons>();
            challengesAndMissionsButtons.HideFromMenu();
        }
        else
        {
            return;
        }

        bronzeMeterHided = true;
    }

    void OnHideMainMenu()
    {
        ShowDialog("tutorialFired1_1", 0f, true);
    }

    void ShowDialog(string id, float delay = 0f, bool fullAlpha = false) {
        // A dialog requested before the dialog manager finishes loading is dropped, not queued.
        // HideMainMenu waits for loading; other callers' flags are still set, so those requests are not retried.
        if (!MonoBehaviorSingleton<DialogManager>.IsAvailable() || !MonoBehaviorSingleton<DialogManager>.Instance.FinishLoading) {
            return;
        }
        MonoBehaviorSingleton<DialogManager>.Instance.StartDialog(id, delay, fullAlpha);
    }

    void OnDialogEnd(object sender, GameEvent e) {
        var ev = e as EvnDialogEnded;
        // Dialog ids other than the two compared here are ignored.
        if (StringUtil.Compare(ev.dialogId, "tutorialFired1") == 0) {
            MonoBehaviorSingleton<CameraFader>.Instance.SetAlpha(1);
            // The screen is made fully opaque and then faded in over 1, with OnFadeIn as callback,
            // which plays the fall sound and starts the sign animation.
            MonoBehaviorSingleton<CameraFader>.Instance.FadeIn(1, OnFadeIn);
        }
        else if (StringUtil.Compare(ev.dialogId, "tutorialFired2") == 0) {
            // Each screen is restored only if an earlier hide found it; one never found is still
            // null and is skipped.
            if (mainMenu != null)
                mainMenu.ShowWithTransition();

            if (challengesAndMissionsButtons != null)
            {
                challengesAndMissionsButtons.ShowWithMenuTransition();
            }

            if (topBar != null)
                topBar.ShowWithTransition();
            
            StartUITutorials();
        }
    }

    void OnFadeIn()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("tutorialSignFall");
        introSignCamera.StartMovement(animationTrigger);
    }

    void StartUITutorials()
    {
        // Users who finished the UI tutorial skip this; otherwise the tutorials are initialised
        // before the booster pack one is prepared and started.
        if (Singleton<UserDataManager>.Instance.UserData.uiTutorialDone) return;

        MonoBehaviorSingleton<TutorialManager>.Instance.InitUITutorials();
        MonoBehaviorSingleton<TutorialManager>.Instance.PrepareTutorial(TutorialType.UI_BOOSTER_PACK);
        MonoBehaviorSingleton<TutorialManager>.Instance.StartTutorial();
    }

    public bool GetShowIntroSign()
    {
        return showIntroSign;
    }
}
