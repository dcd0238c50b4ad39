/*
 * A level-up popup. It sets the new level text and a stadium image layout for that level, and
 * fills a list of unlock rows taken from a pool. The close button does nothing until the
 * transition finishes; at that point the main menu's stadium loading screen appears and the
 * stadium reloads. Rows go back to the pool when the popup hides.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class LevelUpScreen : LordUIScreen 
{
    public const string GUIName = "LevelUpPopup";

    public LordUITextMeshPro newLevelText;
    public LordUILayout stadiumImageLayout;
    public LordUIButton closeButton;
    public LordUITransitionPro transition;

    public Transform unlockListParent;
    public GameObject unlockListPrefab;

    UserData userData;

    /// <summary>
    /// Set only in OnTransitionEnd; until then Close returns without hiding the popup.
    /// </summary>
    bool canClose;

    List<PoolGameObject> poolObjects = new List<PoolGameObject>();

    /////////////////////////////////////////////////////////////////////////////////////
    protected override void InitCommon() 
    {
        userData = UserDataManager.Instance.UserData;

        // Setup callbacks
        closeButton.onClick.AddListener(Close);
        transition.TransitionEndEvent += OnTransitionEnd;

        newLevelText.SetTags(userData.userLevel);
        // The layout name is built from the level, so level 3 loads "StadiumLevel3".
        stadiumImageLayout.LoadFromLayout(string.Format("StadiumLevel{0}", userData.userLevel));

        // The pool is looked up by the prefab's name. One pooled row is created for each unlock
        // granted at the current level.
        Pool pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(unlockListPrefab.name);
        List<UnlockFeature> levelUnlocks = Singleton<UserUnlocksData>.Instance.GetLevelUnlocks(userData.userLevel);

        for (int i = 0; i < levelUnlocks.Count; ++i)
        {
            PoolGameObject go = pool.Retrieve();
            go.transform.SetParent(unlockListParent);
            go.transform.localScale = Vector3.one;

            UnlockListItem unlockItem = go.GetComponent<UnlockListItem>();
            unlockItem.Init(levelUnlocks[i].Id, levelUnlocks[i].UnlockType);

            poolObjects.Add(go);
        }
    }

    protected override void OnAboutToBeHidden()
    {
        // Returns every row taken in InitCommon to its pool.
        for (int i = 0; i < poolObjects.Count; ++i)
        {
            poolObjects[i].Return();
        }
    }

    void OnTransitionEnd(LordUIOnTransitionEndEvent evt)
    {
        // Needs the main menu GUI to be active; it shows its stadium loading screen before the
        // reload starts.
        MainMenuScreen mainMenuScreen = ((LordUIManager.Instance.GetActiveGUI(MainMenuScreen.GUIName)).GetComponent<MainMenuScreen>());
        mainMenuScreen.ActivateLoadingScreen(GameLogic.LOADING_STADIUM_SCREEN);
        SceneLoader.Instance.ReloadStadium();
        canClose = true;
    }

    void Close()
    {
        if (!canClose)
        {
            return;
        }

        LordUIManager.Instance.DeactivateGUI(GUIName);
    }
}
