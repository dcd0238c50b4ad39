/*
 * Drives the penalty meter, where a marker sweeps back and forth and the shooter tries to stop it
 * over the goalkeeper's correct prediction. Show sets the marker speed from the shooter's skill.
 * It places between one and five prediction images according to the goalkeeper's intuition level
 * and secretly picks one of them as the target for the shot column. Update moves the marker only
 * in ActiveRunning. Stop freezes it, tests whether it lies inside the target window, and tints
 * every other image red. Hide fades out over one second, while HideNow clears everything at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PenaltyGoalKeeperMeter : MonoBehaviorSingleton<PenaltyGoalKeeperMeter>
{
    /// <summary>
    /// Inactive and ActiveNotRunning leave the marker still. Only ActiveRunning moves it, and
    /// Hiding counts down to HideNow.
    /// </summary>
    enum State
    {
        Inactive = 0,
        ActiveRunning = 1,
        ActiveNotRunning = 2,
        Hiding = 3
    }

    private const float GoalAreaMinWidth = 150f;
    private const float GoalAreaMaxWidth = 300f;
    /// <summary>
    /// Marker speed in anchored UI units per second. Show blends between these two by the shooter's
    /// normalized penalty skill.
    /// </summary>
    private const float MarkerMinSpeed = 300f;
    private const float MarkerMaxSpeed = 600f;
    
    public GameObject meterContainer;
    public Image goalArea;
    public Image shootMarker;
    public Image[] predictionImage; // Prediction images to the keeper

    float accumTimeToHide;
    float markerSpeed;
    /// <summary>
    /// Direction of the sweep: 1 moves right and -1 moves left. It flips at each edge of the
    /// container.
    /// </summary>
    int dir = 1;
    State state;

    // performance optimizations, compute things only once.
    float meterContainerWidthDiv2;
    float goalAreaWidthDiv2;
    RectTransform meterContainerRT;
    RectTransform goalAreaRT;
    RectTransform shootMarkerRT;
    /// <summary>
    /// Base x of the first prediction image; every prediction is placed relative to this position,
    /// not its own.
    /// </summary>
    float predImageRTPosX;

    /// <summary>
    /// Target centre in goal-area half-widths, between -1 and 1. It is multiplied by
    /// goalAreaWidthDiv2 to get UI units.
    /// </summary>
    float targetPosX;
    /// <summary>
    /// Scales the hit window in Stop; Show always sets it to 1.
    /// </summary>
    float areaWidth;
    int correctPredictionImageIdx;

    void Start()
    {
        meterContainerRT = meterContainer.GetComponent<RectTransform>();
        meterContainerWidthDiv2 = meterContainerRT.rect.width / 2f;

        goalAreaRT = goalArea.GetComponent<RectTransform>();
        goalAreaWidthDiv2 = goalAreaRT.rect.width / 2f;

        shootMarkerRT = shootMarker.transform.GetComponent<RectTransform>();

        predImageRTPosX = predictionImage[0].GetComponent<RectTransform>().transform.localPosition.x;

        // The meter starts hidden with every prediction off until Show is called.
        HideNow();
    }

    void Update()
    {
        switch (state)
        {
            case State.Hiding:
                accumTimeToHide += Time.deltaTime;

                // Gives the result one second on screen before the meter is cleared.
                if (accumTimeToHide >= 1f)
                {
                    HideNow();
                }
                
                break;
            case State.ActiveRunning:
                float dt = Time.deltaTime * markerSpeed;

                if (dir == 1)
                {
                    // Moves the marker while it stays inside the right edge. Otherwise it clamps
                    // to the edge and turns around, so it never leaves ±half the container width.
                    if (shootMarkerRT.anchoredPosition.x + dt < meterContainerWidthDiv2)
                    {
                        shootMarkerRT.anchoredPosition = new Vector2(shootMarkerRT.anchoredPosition.x + dt, shootMarkerRT.anchoredPosition.y);
                    }
                    else
                    {
                        shootMarkerRT.anchoredPosition = new Vector2(meterContainerWidthDiv2, shootMarkerRT.anchoredPosition.y);
                        dir = -1;
                    }
                }
                else if (dir == -1)
                {
                    if (shootMarkerRT.anchoredPosition.x - dt > -meterContainerWidthDiv2)
                    {
                        shootMarkerRT.anchoredPosition = new Vector2(shootMarkerRT.anchoredPosition.x - dt, shootMarkerRT.anchoredPosition.y);
                    }
                    else
                    {
                        shootMarkerRT.anchoredPosition = new Vector2(-meterContainerWidthDiv2, shootMarkerRT.anchoredPosition.y);
                        dir = 1;
                    }

                }

                break;
            default:
                break;
        }
    }

    public void Show(PlayerProps playerShooterProps,
                     PlayerProps goalkeeperProps,
                     GoalCol shootCol,
                     GoalRow shootRow)
    {
        // For example, a normalized skill of 0.5 gives a speed of 450 units per second.
        markerSpeed = Mathf.Lerp(MarkerMinSpeed, MarkerMaxSpeed, playerShooterProps.GetPenaltyShootSkillLevelNorm());

        // Colours left red by the previous Stop are reset to white.
        foreach (Image rt in predictionImage)
        {
            rt.color = Color.white;
        }

        areaWidth = 1.0f;

        // Higher intuition shows fewer predictions: level 1 shows five images and level 5 shows
        // one.
        switch (goalkeeperProps.GetGoalKeeperPenaltyIntuitionLevel())
        {
            case FiveLevelSkill.SkillLevel1:
                SetPredictionsForFive(shootCol, shootRow);
                break;
            case FiveLevelSkill.SkillLevel2:
                SetPredictionsForFour(shootCol, shootRow);
                break;
            case FiveLevelSkill.SkillLevel3:
                SetPredictionsForThree(shootCol, shootRow);
                break;
            case FiveLevelSkill.SkillLevel4:
                SetPredictionsForTwo(shootCol, shootRow);
                break;
            case FiveLevelSkill.SkillLevel5:
                SetPredictionsForOne(shootCol, shootRow);
                break;
        }

        meterContainer.SetActive(true);
        state = State.ActiveRunning;
    }

    /// <summary>
    /// Shifts the image horizontally by xpos goal-area half-widths from the base position and makes
    /// it visible; width does not affect placement.
    /// </summary>
    void SetPrediction(int predNum, float xpos, float width)
    {
        // Move and rescale
        RectTransform predImageRT = predictionImage[predNum].GetComponent<RectTransform>();
        predImageRT.transform.localPosition = new Vector3(predImageRTPosX + xpos * goalAreaWidthDiv2, predImageRT.transform.localPosition.y, predImageRT.transform.localPosition.z);

        // Make it visible
        predictionImage[predNum].enabled = true;
    }

    void HideAllPredictions()
    {
        foreach (Image rt in predictionImage)
        {
            rt.enabled = false;
        }
    }

    /// <summary>
    /// Only starts the one-second countdown in Update; the meter stays visible until HideNow runs.
    /// </summary>
    public void Hide()
    {
        accumTimeToHide = 0;
        state = State.Hiding;
    }

    public void HideNow()
    {
        HideAllPredictions();
        meterContainer.SetActive(false);
        state = State.Inactive;
    }

    /// <summary>
    /// Stop the meter, and return true when the goalkeeper is supposed to predict.
    /// </summary>
    public bool Stop()
    {
        state = State.ActiveNotRunning;
        bool aux = (targetPosX*goalAreaWidthDiv2 - (areaWidth*25f)) < shootMarkerRT.anchoredPosition.x &&
                    shootMarkerRT.anchoredPosition.x < (targetPosX*goalAreaWidthDiv2 + (areaWidth*25f));

        // Every image except the correct one turns red, which reveals the answer whether or not
        // the marker hit.
        for (int i = 0; i < predictionImage.Length; ++i)
        {
            if (i != correctPredictionImageIdx)
            {
                predictionImage[i].color = Color.red;
            }
        }

        return aux;
    }

    /// <summary>
    /// Returns the marker position in goal-area half-widths. It can go past ±1 when the container
    /// is wider than the goal area.
    /// </summary>
    public float GetMarkerPos()
    {
        return shootMarkerRT.anchoredPosition.x / goalAreaWidthDiv2;
    }

    public void UpdateKickPower(float pow)
    {
    }

    /// <summary>
    /// Shows five evenly spaced images. A left shot (or no column) picks one of the two left images
    /// at random, a middle shot picks the centre, and a right shot picks one of the two right
    /// images.
    /// </summary>
    void SetPredictionsForFive(GoalCol shootCol, GoalRow shootRow)
    {
        
        SetPrediction(0, -0.8f, areaWidth);
        SetPrediction(1, -0.4f, areaWidth);
        SetPrediction(2, 0f, areaWidth);
        SetPrediction(3, 0.4f, areaWidth);
        SetPrediction(4, 0.8f, areaWidth);
        
        if (shootCol == GoalCol.None || shootCol == GoalCol.Left)
        {
            if (RandomTable.GetRandom() < 0.5f)
            {
                targetPosX = -0.8f;
                correctPredictionImageIdx = 0;
            }
            else
            {
                targetPosX = -0.4f;
                correctPredictionImageIdx = 1;
            }
        }
        else if (shootCol == GoalCol.Middle)
        {
            targetPosX = 0f;
            correctPredictionImageIdx = 2;
        }
        else if (shootCol == GoalCol.FarRight || shootCol == GoalCol.Right)
        {
            if (RandomTable.GetRandom() < 0.5f)
            {
                targetPosX = 0.4f;
                correctPredictionImageIdx = 3;
            }
            else
            {
                targetPosX = 0.8f;
                correctPredictionImageIdx = 4;
            }
        }
    }

    /// <summary>
    /// Images 0 and 3 sit at the outer edges and image 1 at the centre. Image 2 goes to -0.4 or 0.4
    /// depending on rnd, and the same rnd later decides the target.
    /// </summary>
    void SetPredictionsForFour(GoalCol shootCol, GoalRow shootRow)
    {
        SetPrediction(0, -0.8f, areaWidth);
        SetPrediction(3, 0.8f, areaWidth);
        float rnd = RandomTable.GetRandom();

        if (rnd < 0.5f)
        {
            SetPrediction(1, 0f, areaWidth);
            SetPrediction(2, -0.4f, areaWidth);           
        }
        else
        {
            SetPrediction(1, 0f, areaWidth);
            SetPrediction(2, 0.4f, areaWidth);
        }

        if (shootCol == GoalCol.None || shootCol == GoalCol.Left)
        {
            // With image 2 on the left, a left shot picks image 0 or 2 at random. With image 2 on
            // the right, only image 0 covers the left. The right-shot branch mirrors this.
            if (rnd < 0.5f)
            {
                if (RandomTable.GetRandom() < 0.5f)
                {
                    targetPosX = -0.8f;
                    correctPredictionImageIdx = 0;
                }
                else
                {
                    targetPosX = -0.4f;
                    correctPredictionImageIdx = 2;
                }
            }
            else
            {
                targetPosX = -0.8f;
                correctPredictionImageIdx = 0;
            }
        }
        else if (shootCol == GoalCol.Middle)
        {
            targetPosX = 0f;
            correctPredictionImageIdx = 1;
        }
        else if (shootCol == GoalCol.FarRight || shootCol == GoalCol.Right)
        {
            if (rnd < 0.5f)
            {
                targetPosX = 0.8f;
                correctPredictionImageIdx = 3;
            }
            else
            {
                if (RandomTable.GetRandom() < 0.5f)
                {
                    targetPosX = 0.4f;
                    correctPredictionImageIdx = 2;
                }
                else
                {
                    targetPosX = 0.8f;
                    correctPredictionImageIdx = 3;
                }
            }
        }
    }

    /// <summary>
    /// Three fixed positions at -0.7, 0 and 0.7; the target is the one matching the shot column.
    /// </summary>
    void SetPredictionsForThree(GoalCol shootCol, GoalRow shootRow)
    {
        SetPrediction(0, -0.7f, areaWidth);
        SetPrediction(1, 0f, areaWidth);
        SetPrediction(2, 0.7f, areaWidth);

        if (shootCol == GoalCol.None || shootCol == GoalCol.Left)
        {
            targetPosX = -0.7f;
            correctPredictionImageIdx = 0;
        }
        else if (shootCol == GoalCol.Middle)
        {
            targetPosX = 0;
            correctPredictionImageIdx = 1;
        }
        else if (shootCol == GoalCol.FarRight || shootCol == GoalCol.Right)
        {
            targetPosX = 0.7f;
            correctPredictionImageIdx = 2;
        }

    }

    /// <summary>
    /// Image 0 is always the correct one and sits on the shot's side. Image 1 is a decoy placed at
    /// random on one of the other two positions.
    /// </summary>
    void SetPredictionsForTwo(GoalCol shootCol, GoalRow shootRow)
    {
        correctPredictionImageIdx = 0;

        if (shootCol == GoalCol.None || shootCol == GoalCol.Left)
        {
            SetPrediction(0, -0.7f, areaWidth);
            targetPosX = -0.7f;

            if (RandomTable.GetRandom() < 0.5f)
            {
                SetPrediction(1, 0.0f, areaWidth);
            }
            else
            {
                SetPrediction(1, 0.7f, areaWidth);
            }
        }
        else if (shootCol == GoalCol.FarRight || shootCol == GoalCol.Right)
        {
            SetPrediction(0, 0.7f, areaWidth);
            targetPosX = 0.7f;

            if (RandomTable.GetRandom() < 0.5f)
            {
                SetPrediction(1, 0f, areaWidth);
            }
            else
            {
                SetPrediction(1, -0.7f, areaWidth);
            }
        }
        else
        {
            SetPrediction(0, 0f, areaWidth);
            targetPosX = 0f;
            
            if (RandomTable.GetRandom() < 0.5f)
            {
                SetPrediction(1, -0.7f, areaWidth);
            }
            else
            {
                SetPrediction(1, 0.7f, areaWidth);
            }
        }
    }
    
    /// <summary>
    /// A single image at the shot's position, which is always the target.
    /// </summary>
    void SetPredictionsForOne(GoalCol shootCol, GoalRow shootRow)
    {
        correctPredictionImageIdx = 0;
        
        if (shootCol == GoalCol.None || shootCol == GoalCol.Left)
        {
            SetPrediction(0, -0.7f, areaWidth);
            targetPosX = -0.7f;
        }
        else if (shootCol == GoalCol.FarRight || shootCol == GoalCol.Right)
        {
            SetPrediction(0, 0.7f, areaWidth);
            targetPosX = 0.7f;
        }
        else
        {
            SetPrediction(0, 0f, areaWidth);
            targetPosX = 0f;
        }
    }
}
