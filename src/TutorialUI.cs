/*
 * Each method checks its serialized field for null before touching it, so an overlay built without
 * a title, counter or button skips that part instead of failing. Showing and hiding set the
 * GameObject's active state, and the pass count reaches its text through SetTags.
 */
using UnityEngine;

/// <summary>
/// The in-match tutorial overlay: title, pass counter and the retry and skip buttons.
/// </summary>
public class TutorialUI : MonoBehaviorSingleton<TutorialUI>
{
    public GameObject titlePanel;
    public LordUITextMeshPro titleText;
    public GameObject passCounter;
    public LordUITextMeshPro passCounterText;
    public GameObject retryButton;
    public GameObject skipButton;

    /// <summary>
    /// The text is set before the panel is activated, so the panel opens on the new title.
    /// </summary>
    public void ShowTutorialTitle(string title)
    {
        if (titleText != null)
            titleText.text = title;
        if (titlePanel != null)
            titlePanel.SetActive(true);
    }

    public void HideTutorialTitle()
    {
        if (titlePanel != null)
            titlePanel.SetActive(false);
    }

    /// <summary>
    /// Takes a flag so one call can show or hide the counter; HidePassCounter is this call with
    /// false.
    /// </summary>
    public void ShowPassCounter(bool value)
    {
        if (passCounter != null)
            passCounter.SetActive(value);
    }

    public void HidePassCounter()
    {
        ShowPassCounter(false);
    }

    public void SetNumOfPasses(int passes)
    {
        if (passCounterText != null)
            passCounterText.SetTags(passes);
    }

    public void ToggleRetryButton(bool value)
    {
        if (retryButton != null)
            retryButton.SetActive(value);
    }

    public void ToggleSkipButton(bool value)
    {
        if (skipButton != null)
            skipButton.SetActive(value);
    }

    /// <summary>
    /// Shows the retry and skip buttons again.
    /// </summary>
    public void EnableButtons()
    {
        ToggleRetryButton(true);
        ToggleSkipButton(true);
    }
}
