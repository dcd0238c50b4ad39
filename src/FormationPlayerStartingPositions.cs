/*
 * Serializable position set for one starting situation: a goalkeeper slot and six outfield slots,
 * each kept twice, for holding the ball and for not holding it. Lookups pick the with-ball
 * variants when isAttacking is true. Init only logs when an array is not six long.
 */
using System;
using UnityEngine;

[Serializable]
public class FormationPlayerStartingPositions {

    public const int NUMBER_OF_PLAYERS_PLUS_GK = 7;
    public const int NUMBER_OF_PLAYERS_WO_GK = 6;

    public FormationStartingPositionType startingType;
    public FieldPlayerPosition keeperPosition;
    public FieldPlayerPosition keeperPositionWithBall;

    /// <summary>
    /// Default length is six, but serialized data can replace these arrays with other lengths,
    /// which Init reports.
    /// </summary>
    public FieldPlayerPosition[] playerPositions = new FieldPlayerPosition[NUMBER_OF_PLAYERS_WO_GK];
    public FieldPlayerPosition[] playerPositionsWithBall = new FieldPlayerPosition[NUMBER_OF_PLAYERS_WO_GK];

    public void Init() {
        // Only logs; nothing is resized, so a shorter array can still make later lookups throw.
        if (playerPositions.Length != NUMBER_OF_PLAYERS_WO_GK) {
            Debug.LogErrorFormat("Missing player positions. playerPositions.Length: {0} NUMBER_OF_PLAYERS-1: {1}", playerPositions.Length, NUMBER_OF_PLAYERS_WO_GK);
        }
        
        if (playerPositionsWithBall.Length != NUMBER_OF_PLAYERS_WO_GK) {
            Debug.LogErrorFormat("Missing player with ball positions. playerPositionsWithBall.Length: {0} NUMBER_OF_PLAYERS-1: {1}", playerPositionsWithBall.Length, NUMBER_OF_PLAYERS_WO_GK);
        }
    }

    public FieldPlayerPosition GetPlayerPosition(int playerNumber, bool isAttacking) {
        // Out-of-range numbers are pinned, e.g. 9 becomes 5 and -1 becomes 0, against the constant
        // rather than the actual array length.
        playerNumber = Mathf.Clamp(playerNumber, 0, NUMBER_OF_PLAYERS_WO_GK - 1);

        if (isAttacking) {
            // FieldPlayerPosition is a struct, so callers get a copy; editing it leaves the stored
            // slot unchanged.
            return playerPositionsWithBall[playerNumber];
        }
        return playerPositions[playerNumber];
    }

    public FieldPlayerPosition GetGoalkeeperPosition(bool isAttacking) {
        if (isAttacking) {
            return keeperPositionWithBall;
        }
        return keeperPosition;
    }

    /// <summary>
    /// Indices are not clamped here. Returns A minus B with y zeroed: A at (5, 1, 10) and B at (2,
    /// 0, 4) give (3, 0, 6).
    /// </summary>
    public Vector3 GetDeltaDistance(TeamSide ts, int idx1, int idx2, bool isAttacking) {
        Vector3 posA, posB;
        if (isAttacking) {
            posA = playerPositionsWithBall[idx1].GetWorldPosition(ts);
            posB = playerPositionsWithBall[idx2].GetWorldPosition(ts);
        } else {
            posA = playerPositions[idx1].GetWorldPosition(ts);
            posB = playerPositions[idx2].GetWorldPosition(ts);
        }

        return new Vector3(posA.x - posB.x, 0, posA.z - posB.z);
    }
}
