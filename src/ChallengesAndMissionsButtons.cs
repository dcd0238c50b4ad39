/*
 * Runs a bar screen that opens with either a menu transition or a popup transition, chosen by
 * static flags set before activation. ShowFullBar sets those flags and activates the screen only
 * if it is not already active, and InitCommon reads them when the screen initializes. When the
 * popup transition ends, the screen either sends flyingItemsAmount icons toward barTransform and
 * plays the outro after the last one lands, or closes at once.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ChallengesAndMissionsButtons : LordUIScreen
{
    public const string GUIName = "ChallengesAndMissionsButtons";
    /// <summary>
    /// This is static so it can be set before the screen instance exists; InitCommon applies it to
    /// blockerGo.
    /// </summary>
    public static bool showBlocker;

    public LordUITransitionPro menuTransition;
    public LordUITransitionPro popTransition;
    public GameObject blockerGo;

    [FoldoutGroup("Flying Icons")]
    public Transform barTransform;
    private static int flyingItemsAmount;
    private int currentFlyingItems;

    /// <summary>
    /// Chooses the intro in InitCommon: true plays the menu transition and false plays the popup.
    /// </summary>
    private static bool useMenuTransition = true;

    public static void ShowFullBar()
    {
        if (!MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(GUIName))
        {
            ChallengesAndMissionsButtons.useMenuTransition = true;
            flyingItemsAmount = 0;
            showBlocker = false;
            MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(ChallengesAndMissionsButtons.GUIName);
        }
    }

    protected override void OnAwake()
    {
        // Both handlers are attached once on wake, before InitCommon starts either transition.
        popTransition.TransitionEndEvent += OnPopTransitionEnd;
        menuTransition.TransitionEndEvent += OnMenuTransitionEnd;
    }

    protected override void InitCommon()
    {
        blockerGo.SetActive(ChallengesAndMissionsButtons.showBlocker);
        if (!ChallengesAndMissionsButtons.useMenuTransition)
        {
            ShowPopupTransition();
        }
        else
            ShowWithMenuTransition();
    }

    private void OnPopTransitionEnd(LordUIOnTransitionEndEvent evt)
    {
        // With no icons queued, the popup is hidden and the screen closed directly; otherwise
        // closing waits for the icons and the outro.
        if (flyingItemsAmount > 0)
        {
            MonoBehaviorSingleton<UIFlyingObjectsManager>.Instance.ShowFlyingObject(FlyingObjectTypes.BRONZE_METER, flyingItemsAmount, barTransform.position, OnFlyingObjectEnd);
        }
        else
        {
            popTransition.gameObject.SetActive(false);
            CloseScreen();
        }
    }

    private void OnMenuTransitionEnd(LordUIOnTransitionEndEvent evt)
    {
        menuTransition.gameObject.SetActive(false);
    }

    private void ShowPopupTransition()
    {
        popTransition.gameObject.SetActive(true);
        popTransition.Reset();
        popTransition.StartIntroTransition();
    }

    public void ShowWithMenuTransition()
    {
        menuTransition.gameObject.SetActive(true);
        menuTransition.Reset();
        menuTransition.StartIntroTransition();
    }

    public void HideFromMenu()
    {
        menuTransition.gameObject.SetActive(true);
        // Puts the menu transition on its first intro frame and stops it there.
        menuTransition.SetIntroInitialFrame();
        menuTransition.StopTransition();
    }

    private void OnFlyingObjectEnd()
    {
        // Counts landed icons, and the outro starts only when the count equals flyingItemsAmount
        // exactly.
        currentFlyingItems++;
        if (currentFlyingItems == flyingItemsAmount)
        {
            flyingItemsAmount = 0;
            popTransition.StartOutroTransition();
        }
    }

    public static void CloseScreen()
    {
        LordUI screen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(ChallengesAndMissionsButtons.GUIName);
        // Does nothing when the screen is not currently active.
        if (screen != null)
        {
            screen.DestroyOnHide = true;
            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(ChallengesAndMissionsButtons.GUIName);
        }
    }

}
