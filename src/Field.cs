using UnityEngine;

/// <summary>
/// The pitch, centred on the world origin: x across its width, z along its length. Team1 (Home)
/// defends the goal at +z and attacks towards -z; Team2 the other way. Side1/Area1 are Team1's
/// half and penalty area, Side2/Area2 Team2's.
/// </summary>
public class Field : MonoBehaviorSingleton<Field>
{
    public float width = 30f;
    public float length = 50f;
    public float goalWidth = 8f;
    public float goalHeight = 3f;
    /// <summary>
    /// Depth of a penalty area as a fraction of the length, and its width as a fraction of the
    /// width.
    /// </summary>
    public float areaLengthPerc = 0.18f;
    public float areaWidthPerc = 0.6f;

    public Transform goalTeam1;
    public Transform goalTeam2;

    /// <summary>
    /// Places the goal transforms on the two goal lines, making them when the scene has none.
    /// </summary>
    public void Init()
    {
        if (goalTeam1 == null)
        {
            goalTeam1 = new GameObject("GoalTeam1").transform;
            goalTeam1.SetParent(transform, false);
        }
        if (goalTeam2 == null)
        {
            goalTeam2 = new GameObject("GoalTeam2").transform;
            goalTeam2.SetParent(transform, false);
        }
        goalTeam1.position = GetGoalPos(TeamSide.Team1);
        goalTeam2.position = GetGoalPos(TeamSide.Team2);
    }

    public float GetWidth()
    {
        return width;
    }

    public float GetLength()
    {
        return length;
    }

    public float GetGoalWidth()
    {
        return goalWidth;
    }

    public float GetGoalHeight()
    {
        return goalHeight;
    }

    /// <summary>
    /// Centre of the goal line of the goal that ts defends.
    /// </summary>
    public Vector3 GetGoalPos(TeamSide ts)
    {
        return new Vector3(0f, 0f, (ts == TeamSide.Team1 ? 1f : -1f) * length / 2f);
    }

    public Transform GetGoalTransform(TeamSide ts)
    {
        if (goalTeam1 == null || goalTeam2 == null)
        {
            Init();
        }
        return ts == TeamSide.Team1 ? goalTeam1 : goalTeam2;
    }

    public bool IsPositionInField(Vector3 pos)
    {
        return Mathf.Abs(pos.x) <= width / 2f && Mathf.Abs(pos.z) <= length / 2f;
    }

    /// <summary>
    /// True when pos is on or behind a goal line, between the posts and under the bar.
    /// </summary>
    public bool IsPositionInGoal(Vector3 pos)
    {
        return Mathf.Abs(pos.z) >= length / 2f && Mathf.Abs(pos.x) < goalWidth / 2f && pos.y < goalHeight;
    }

    /// <summary>
    /// margin is a fraction of the half width and half length kept free from the lines; the
    /// height is kept.
    /// </summary>
    public Vector3 ClampPositionToBeInsideField(Vector3 pos, float margin = 0.05f)
    {
        float halfW = width / 2f * (1f - margin);
        float halfL = length / 2f * (1f - margin);
        return new Vector3(Mathf.Clamp(pos.x, -halfW, halfW), pos.y, Mathf.Clamp(pos.z, -halfL, halfL));
    }

    public FieldLocation GetPlayerFieldLocation(Vector3 pos)
    {
        float halfW = width / 2f;
        float halfL = length / 2f;
        if (pos.x < -halfW)
        {
            return FieldLocation.OOBLeft;
        }
        if (pos.x > halfW)
        {
            return FieldLocation.OOBRight;
        }
        if (pos.z > halfL)
        {
            return FieldLocation.OOBDown;
        }
        if (pos.z < -halfL)
        {
            return FieldLocation.OOBUp;
        }
        bool inAreaWidth = Mathf.Abs(pos.x) < halfW * areaWidthPerc;
        float areaStart = halfL - length * areaLengthPerc;
        if (pos.z >= 0f)
        {
            return inAreaWidth && pos.z > areaStart ? FieldLocation.Area1 : FieldLocation.Side1;
        }
        return inAreaWidth && pos.z < -areaStart ? FieldLocation.Area2 : FieldLocation.Side2;
    }
}
