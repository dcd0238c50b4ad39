/*
 * Runs a timing mini-game for a defender: a marker slides back and forth across a horizontal
 * meter, and the goal is to stop it on a randomly placed ball. Show sets the marker speed from the
 * defender's skill and places the ball; Update moves the marker only in the ActiveRunning state.
 * Stop freezes the marker, and HasSuccess then compares its position with the ball and colours the
 * ball. Hide keeps the meter visible for one unscaled second before HideNow deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefenseMiniGameMeter : MonoBehaviorSingleton<DefenseMiniGameMeter>
{
    /// <summary>
    /// Hiding is the one-second wait before the meter is turned off; ActiveNotRunning keeps the
    /// meter visible with the marker frozen.
    /// </summary>
    private enum State
    {
        Inactive,
        ActiveRunning,
        ActiveNotRunning,
        Hiding
    }

    /// <summary>
    /// Speed range for the marker; higher defence skill gives the slower end.
    /// </summary>
    private const float MinMarkerSpeed = 1f;
    private const float MaxMarkerSpeed = 6f;
    public GameObject meterContainer;

    public Image marker;
    public Image ball;

    private RectTransform meterContainerRT;
    private RectTransform markerRT;
    private RectTransform ballRT;

    private float accumTimeToHide;
    private float markerSpeed;
    /// <summary>
    /// Marker direction, +1 to the right and -1 to the left.
    /// </summary>
    private float dir = 1f;
    private State state;

    /// <summary>
    /// Half the meter width, read once in Start, so later resizing of the container is not picked
    /// up.
    /// </summary>
    private float meterContainerWidthDiv2;

    //* Initialization
    void Start()
    {
        this.meterContainerRT = meterContainer.GetComponent<RectTransform>();
        this.meterContainerWidthDiv2 = this.meterContainerRT.rect.width / 2f;
        this.markerRT = this.marker.transform.GetComponent<RectTransform>();
        this.ballRT = this.ball.rectTransform;
        // Starts hidden and Inactive until Show is called.
        this.HideNow();
    }

    //* Cleanup
    void OnDestroy()
    {
        base.OnDestroy();

    }
    //* Update
    void Update()
    {
        switch (this.state)
        {
            case State.Hiding:
                // Unscaled time lets the hide delay and the marker keep running when time scale is
                // zero.
                this.accumTimeToHide += Time.unscaledDeltaTime;
                if(this.accumTimeToHide >= 1f) {
                    this.HideNow();
                }
                break;
            case State.ActiveRunning:
                // Step for this frame: at speed 6 and 0.016 seconds the marker moves 0.096 units.
                float speed = Time.unscaledDeltaTime * this.markerSpeed;
                // Moves only if the next step stays within half the width on that side; otherwise
                // the direction flips and the marker stays put for that frame.
                if((this.dir > 0f) && ((this.markerRT.anchoredPosition.x + speed) < meterContainerWidthDiv2)) {
                    this.marker.transform.position = new Vector3(this.marker.transform.position.x+speed, this.marker.transform.position.y);
                } else if((this.dir < 0f) && ((this.markerRT.anchoredPosition.x - speed) > -meterContainerWidthDiv2)) {
                    this.marker.transform.position = new Vector3(this.marker.transform.position.x-speed, this.marker.transform.position.y);
                } else { 
                    this.dir *= -1f;
                }
                break;
        }
    }

    public void Show(PlayerProps defensePlayerProps, PlayerProps attackerPlayerProps)
    {
        // Lerp clamps skill to 0..1: skill 0 gives 6, 0.5 gives 3.5 and 1 gives 1.
        this.markerSpeed = Mathf.Lerp(MaxMarkerSpeed, MinMarkerSpeed, defensePlayerProps.GetDefenseSkillN());
        Debug.LogFormat("markerSpeed: {0} Defense: {1}", this.markerSpeed, defensePlayerProps.GetDefenseSkillN());
        // The ball stays within 90 percent of half the width; for a 400-wide meter that is -180 to
        // 180.
        float ballPos = UnityEngine.Random.Range(meterContainerWidthDiv2*-0.9f, meterContainerWidthDiv2*0.9f);
        this.ballRT.anchoredPosition = new Vector2(ballPos, this.ballRT.anchoredPosition.y);
        // Clears the green or red left by the previous HasSuccess.
        this.ball.color = Color.white;
        this.meterContainer.SetActive( true );
        this.state = State.ActiveRunning;
    }

    public void Hide()
    {
        this.accumTimeToHide = 0;
        // The meter stays visible; Update turns it off once a second has passed.
        this.state = State.Hiding;
    }

    public void HideNow() {
        this.meterContainer.SetActive( false );
        this.state = State.Inactive;
    }

    public void Stop()
    {
        this.state = State.ActiveNotRunning;
    }

    public bool HasSuccess()
    {
        float dist = Mathf.Abs(this.markerRT.anchoredPosition.x - this.ballRT.anchoredPosition.x);
        // Success when the gap is under 1.1 times the ball width; with a 40-wide ball the marker
        // must be within 44.
        bool hasSuccess = dist < (this.ballRT.rect.width * 1.1f);
        if(hasSuccess) {
            this.ball.color = Color.green;
        } else {
            this.ball.color = Color.red;
        }
        return hasSuccess;
    }
}
