/*
 * Plays an on-screen swipe hint: a hand image and a line move from a start point along a set
 * offset, repeated a fixed number of times. Each ShowFor method picks the offset, start point and
 * line material, then Show starts a timed state machine that Update advances. Step1 shows the
 * pressing hand, Step2 slides it along the path, Step3 holds, and Step4 pauses before Show
 * restarts it. Positions are computed in screen pixels and scaled by ratio into reference canvas
 * units, and any left click hides the hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeUI : MonoBehaviorSingleton<SwipeUI>
{
    public const float Size = 192;
    const float RefHeight = 1334;
    const float MaxDistance = 128;
    public const int RepeatCount = 5;
    public Transform refT;
    public Image hand1;
    public Image hand2;
    public LineRenderer lineRnd;
    private float ratio;
    private Vector2 pos1;
    private Vector2 deltaPos;
    private State state;
    private SwipeType swipeType;
    private float accumTime;
    private int repeatNum;
    public Material matLinePasses;
    public Material matLineShoot;
    public static Vector2 deltaPasses1;
    public static Vector2 deltaPasses2;
    public static Vector2 deltaPasses3;
    public static Vector2 deltaShoots;

    enum State { None, Step1, Step2, Step3, Step4, Step5 }
    enum SwipeType { Pass, Shoot }

    void Start()
    {
        // Converts pixels to canvas units; on a 667-pixel-high screen ratio is 2, so a point at
        // (100,50) pixels is anchored at (200,100).
        ratio = RefHeight / Screen.height;
        state = State.None;
        pos1 = Vector2.zero;
        // The offsets hold the screen size seen when Start ran; the ShowFor methods read them.
        deltaPasses1 = new Vector2(Screen.width / -2.0f, 0);
        deltaPasses2 = new Vector2(Screen.width / 2.0f, 0);
        deltaPasses3 = new Vector2(Screen.width / -2.0f, 0);
        deltaShoots = new Vector2(Screen.width / 12.0f, Screen.height / 4.0f);
        lineRnd.enabled = false;
        Camera cam = GetCanvasCam();
        // The culling mask and the line's layer 28 are applied only when the canvas camera is set.
        if (cam != null)
        {
            cam.cullingMask = 268435488;
            lineRnd.transform.gameObject.layer = 28;
        }
    }

    Camera GetCanvasCam()
    {
        LordUICanvas canvas = transform.GetComponentInParent<LordUICanvas>();
        return canvas.cam;
    }

    void Update()
    {
        switch (state)
        {
            case State.Step1:
                accumTime += Time.deltaTime;
                if (accumTime > 0.1f)
                {
                    hand1.gameObject.SetActive(false);
                    hand2.gameObject.SetActive(true);

                    accumTime = 0;
                    state = State.Step2;
                }
                break;

            case State.Step2:
                // Scaling time makes t reach 1 in about 1/18 s for passes and 1/22 s for shots;
                // Lerp clamps t beyond 1.
                accumTime += Time.deltaTime * ((swipeType == SwipeType.Pass) ? 18 : 22);
                Vector2 lerpValue = Vector2.Lerp(pos1, new Vector2(pos1.x + deltaPos.x, pos1.y + deltaPos.y), accumTime);
                refT.GetComponent<RectTransform>().anchoredPosition = new Vector2(lerpValue.x * ratio, lerpValue.y * ratio);
                // Point 0 stays at the start set in Show while point 1 follows the hand, so the
                // line grows with it.
                lineRnd.SetPosition(1, refT.position);
                if (accumTime > 1)
                {
                    accumTime = 0;
                    state = State.Step3;
                }
                break;

            case State.Step3:
                accumTime += Time.deltaTime;
                if (accumTime > 1)
                {
                    hand2.gameObject.SetActive(false);
                    accumTime = 0;
                    repeatNum++;
                    // repeatNum counts finished runs: with RepeatCount 5 the hint plays five times
                    // before state returns to None.
                    if (repeatNum < RepeatCount)
                    {
                        hand1.gameObject.SetActive(false);
                        hand2.gameObject.SetActive(false);
                        lineRnd.enabled = false;
                        state = State.Step4;
                    }
                    else
                    {
                        lineRnd.enabled = false;
                        state = State.None;
                    }
                }
                break;

            case State.Step4:
                accumTime += Time.deltaTime;
                if (accumTime > .5f)
                {
                    // Show resets accumTime and sets Step1 but leaves repeatNum, so the count
                    // continues across replays.
                    Show();
                }
                break;
        }

        // Checked after the state update, so a click hides the hint even in a frame where Step4
        // just restarted it.
        if (Input.GetMouseButtonDown(0))
        {
            Hide();
        }
    }

    public void ShowForPasses1()
    {
        swipeType = SwipeType.Pass;
        deltaPos = deltaPasses1;
        // Centers the path horizontally: on a 1000-pixel-wide screen deltaPasses1 is (-500,0), so
        // the hand starts at x 750 and ends at 250.
        pos1 = new Vector2(Screen.width / 2.0f - deltaPos.x / 2.0f, Screen.height / 6.0f);
        lineRnd.material = matLinePasses;
        Show();

        // Show does not touch repeatNum, so clearing it here restarts the count each time a
        // ShowFor method is called.
        repeatNum = 0;
    }

    public void ShowForPasses2()
    {
        swipeType = SwipeType.Pass;
        deltaPos = deltaPasses2;
        pos1 = new Vector2(Screen.width / 2.0f - deltaPos.x / 2.0f, Screen.height / 6.0f);
        lineRnd.material = matLinePasses;
        Show();

        repeatNum = 0;
    }

    public void ShowForPasses3()
    {
        swipeType = SwipeType.Pass;
        deltaPos = deltaPasses3;
        // Starts at a third of the screen height instead of the sixth used by the other hints.
        pos1 = new Vector2(Screen.width / 2.0f - deltaPos.x / 2.0f, Screen.height / 3.0f);
        lineRnd.material = matLinePasses;
        Show();

        repeatNum = 0;
    }

    public void ShowForShoots()
    {
        swipeType = SwipeType.Shoot;
        deltaPos = deltaShoots;
        pos1 = new Vector2(Screen.width / 2.0f - deltaPos.x / 2.0f, Screen.height / 6.0f);
        lineRnd.material = matLineShoot;

        Show();

        repeatNum = 0;
    }

    void Show()
    {
        hand1.gameObject.SetActive(true);
        hand2.gameObject.SetActive(false);
        accumTime = 0;
        lineRnd.enabled = true;

        refT.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos1.x * ratio, pos1.y * ratio);
        lineRnd.SetPosition(0, refT.position);
        lineRnd.SetPosition(1, refT.position);
        state = State.Step1;
    }

    public void Hide()
    {
        hand1.gameObject.SetActive(false);
        hand2.gameObject.SetActive(false);
        lineRnd.enabled = false;
        state = State.None;
    }
}
