/*
 * Lets the player page through the balls they own, shown by the BallUICamera, and equip one.
 * InitCommon collects owned ball ids in ascending order and starts on the currently selected ball.
 * Each arrow press moves and clamps the index, and UpdateBall then refreshes the preview, the name
 * and which arrows are shown. Confirm selects the shown ball and closes; closing by either button
 * hides the preview camera.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ball equip popup.
/// </summary>
public class BallSelectorPopup : LordUIScreen
{
    public static string GUIName = "BallSelectorPopUp";

    public LordUITextMeshPro ballNameText;
    public LordUIButton previousButton;
    public LordUIButton nextButton;
    public LordUIButton confirmButton;
    public LordUIButton closeButton;

    private int currentIndex = 0;
    private BallUICamera ballUICamera;
    private BallManager ballManager;
    private List<int> userBalls = new List<int>();

    void Start()
    {
        previousButton.onClick.AddListener(OnPreviousClick);
        nextButton.onClick.AddListener(OnNextClick);
        confirmButton.onClick.AddListener(OnConfirmClick);
        closeButton.onClick.AddListener(OnCloseClick);
    }

    protected override void InitCommon()
    {
        ballUICamera = MonoBehaviorSingleton<BallUICamera>.Instance;
        ballManager = MonoBehaviorSingleton<BallManager>.Instance;

        var currentBallId = ballManager.GetSelectedBallId();
        // Ids run from 1 to GetMaxBallsCount inclusive, so with a max of 5, owned balls 2 and 4,
        // and 4 selected, userBalls is [2, 4] and currentIndex is 1.
        for (int i = 1; i < ballManager.GetMaxBallsCount() + 1; i++)
        {
            if (ballManager.HasBall(i))
            {
                userBalls.Add(i);
                if (i == currentBallId)
                {
                    currentIndex = userBalls.Count - 1;
                }
            }
        }

        UpdateBall();
    }

    /// <summary>
    /// Hiding the previous arrow at index 0 and the next arrow at the last index keeps the clamps
    /// in the click handlers as a backstop.
    /// </summary>
    private void UpdateBall()
    {
        ballUICamera.ShowBall(userBalls[currentIndex]);
        previousButton.gameObject.SetActive(currentIndex > 0);
        nextButton.gameObject.SetActive(currentIndex < userBalls.Count - 1);

        ballNameText.SetTags(ballManager.GetBallName(userBalls[currentIndex]));
    }

    private void OnPreviousClick()
    {
        currentIndex--;
        currentIndex = Mathf.Max(currentIndex, 0);
        UpdateBall();
    }

    private void OnNextClick()
    {
        currentIndex++;
        currentIndex = Mathf.Min(currentIndex, userBalls.Count - 1);
        UpdateBall();
    }

    private void OnConfirmClick()
    {
        ballManager.SelectBall(userBalls[currentIndex]);
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
    }

    private void OnCloseClick()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);

    }

    protected override void OnAboutToBeHidden()
    {
        ballUICamera.Hide();
    }
}
