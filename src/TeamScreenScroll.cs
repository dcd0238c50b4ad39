/*
 * Sizes a scroll content rect to fit its stacked sections and glides it vertically by a given
 * offset. MustUpdateSize only raises a flag, and the next Update recomputes the height. Scroll
 * records a start and target y and restarts the timer created in Start, and Update moves the
 * content on unscaled time until the timer finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamScreenScroll : MonoBehaviour
{
    private const float Y_OFFSET = 50f;
    private const float MOVEMENT_SPEED = 0.2f;
    public ScrollRect scrollRect;
    public TeamScreenDragEvents dragEvents;
    public RectTransform contentTransform;
    public RectTransform buttonsTransform;
    public RectTransform teamPanelTransform;
    public RectTransform formationSetsTransform;
    public RectTransform reserveTitlesTransform;
    public RectTransform reservePanelTransform;

    private float height;
    private bool mustUpdateSize;
    private bool moveContent;
    private float contentNewY;
    private float contentStartY;
    private CounterTimer timer;

    private void Start()
    {
        timer = new CounterTimer(MOVEMENT_SPEED);
    }

    public void MustUpdateSize()
    {
        mustUpdateSize = true;
    }

    private void Update()
    {
        // Deferring to Update lets several requests in one frame cost a single recompute.
        if (mustUpdateSize)
        {
            UpdateSize();
        }
        if (moveContent)
        {
            timer.Update(Time.unscaledDeltaTime);
            Vector3 newPos = contentTransform.position;
            // Uses world position, not anchored position. The move lasts the 0.2 given to the
            // timer.
            newPos.y = Mathf.Lerp(contentStartY, contentNewY, timer.NormalizedTime);
            contentTransform.position = newPos;
            if (timer.Finished)
            {
                moveContent = false;
            }
        }
    }

    private void UpdateSize()
    {
        mustUpdateSize = false;
        height = 0f;
        height += buttonsTransform.sizeDelta.y;
        height += teamPanelTransform.sizeDelta.y;
        height += formationSetsTransform.sizeDelta.y;
        height += reserveTitlesTransform.sizeDelta.y;
        height += reservePanelTransform.sizeDelta.y;
        // For example, sections of 100, 400, 80, 40 and 300 plus the 50 offset give a height of
        // 970.
        height += Y_OFFSET;
        contentTransform.sizeDelta = new Vector2(contentTransform.sizeDelta.x, height);
    }

    public void Scroll(float diff)
    {
        timer.Reset();
        moveContent = true;
        // Starting from the current position lets a new Scroll call during a move continue
        // smoothly from where the content is.
        contentStartY = contentTransform.position.y;
        contentNewY = contentStartY + diff;
    }
}
