/*
 * Screen with three how-to-play pages: shootouts, passes and the action game. Each Show method
 * turns on only its page and stores an optional close handler. Close, from the button or
 * CloseScreen, closes the screen and then runs that handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Explains a game mode on one of its pages; closing calls the handler given with the page.
/// </summary>
public class HowToPlayScreen : LordUIScreen
{
    public static string GUIName = "HowToPlayScreen";

    public GameObject shootoutsPage;
    public GameObject passesPage;
    public GameObject actionGamePage;
    public Button closeButton;

    Action onClose;

    protected override void OnAwake()
    {
        closeButton.onClick.AddListener(Close);
    }

    public void ShowShootoutsPage(Action onClose = null)
    {
        ShowPage(shootoutsPage, onClose);
    }

    public void ShowPassesPage(Action onClose = null)
    {
        ShowPage(passesPage, onClose);
    }

    public void ShowActionGamePage(Action onClose = null)
    {
        ShowPage(actionGamePage, onClose);
    }

    void ShowPage(GameObject page, Action onClose)
    {
        this.onClose = onClose;
        // Each page is compared to the one asked for, so it alone is shown and the other two are
        // hidden.
        shootoutsPage.SetActive(page == shootoutsPage);
        passesPage.SetActive(page == passesPage);
        actionGamePage.SetActive(page == actionGamePage);
    }

    public void CloseScreen()
    {
        Close();
    }

    public override void Close()
    {
        base.Close();
        // Clearing before the call makes the handler run once, and lets it call a Show method that
        // stores a new handler without losing it.
        Action handler = onClose;
        onClose = null;
        if (handler != null)
            handler();
    }
}
