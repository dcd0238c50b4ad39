/*
 * Converts between goal sections and points. GetGoalSection builds a target point for a column and
 * row on a team's goal, and ClassifyGoalPoint sorts a collision point back into a column and row.
 * Both cache the goal width and height from Field on first use. Far columns and the over-top row
 * use random factors, so those points land beyond half the goal width or above its height.
 */
using UnityEngine;

public static class GoalInfo {

    static float width;
    static float widthDiv2;
    static float height;

    public static Vector3 GetGoalSection(TeamSide ts, GoalCol col, GoalRow row) {

        // A zero width marks the cache as unfilled, so a field reporting zero width is queried on
        // every call.
        if (width == 0) {
            width = Field.Instance.GetGoalWidth();
            widthDiv2 = width / 2;
            height = Field.Instance.GetGoalHeight();
        }
        float xPos;
        if (col == GoalCol.FarLeft) {
            // The side factor is 1 for Team2 and -1 for Team1, mirroring columns between the
            // goals. Far columns scale half the width by a random 1.1 to 2; Left and Right use
            // 0.85, so width 6 gives ±2.55.
            xPos = -widthDiv2 * (ts != TeamSide.Team1 ? 1 : -1) * RandomTable.GetRandom(1.1f, 2f);
        } else if (col ==  GoalCol.Left) {
            xPos = -widthDiv2 * (ts != TeamSide.Team1 ? 1 : -1) * 0.85f;
        } else if (col == GoalCol.Middle) {
            xPos = 0;
        } else if (col == GoalCol.Right) {
            xPos = widthDiv2 * (ts != TeamSide.Team1 ? 1 : -1) * 0.85f; 
        } else {
            xPos = widthDiv2 * (ts != TeamSide.Team1 ? 1 : -1) * RandomTable.GetRandom(1.1f, 2f);
            Debug.LogFormat("xpos: {0} widthDiv2: {1}", xPos, widthDiv2);
        }

        float yPos;
        if (row == GoalRow.Bottom) {
            // Fixed heights fall inside ClassifyGoalPoint's bands: 0.25 in Bottom, 1.6 in Middle,
            // 2.6 in Top; any other row uses 1.1 to 1.5 times the goal height.
            yPos = 0.25f;
        } else if (row == GoalRow.Middle) {
            yPos = 1.6f;
        } else if (row == GoalRow.Top) {
            yPos = 2.6f;
        } else {
            yPos = height * RandomTable.GetRandom(1.1f, 1.5f);
        }

        // Team1's goal sits at positive z and Team2's at negative z, each half the field length
        // from the world origin.
        float zPos = Field.Instance.length/2 * (ts != TeamSide.Team1 ? -1 : 1);
        
        return new Vector3(xPos, yPos, zPos);
    }

    public static void ClassifyGoalPoint(Vector3 collisionPoint, out GoalCol col, out GoalRow row) {

        if (width == 0f) {
            width = Field.Instance.GetGoalWidth();
            widthDiv2 = width / 2f;
            height = Field.Instance.GetGoalHeight();
        }

        // Column bands use 35 percent of half the width: with widthDiv2 3, x 1.2 is at least 1.05
        // and under 3, so it is Right.
        if (collisionPoint.x > widthDiv2) {
            col = GoalCol.FarRight;
        } else if (widthDiv2*0.35f <= collisionPoint.x && collisionPoint.x <  widthDiv2) {
            col = GoalCol.Right;
        } else if (widthDiv2*-0.35f <= collisionPoint.x && collisionPoint.x < widthDiv2*0.35f) {
            col = GoalCol.Middle;
        } else if (-widthDiv2 <= collisionPoint.x && collisionPoint.x < widthDiv2 * -0.35f) {
            col = GoalCol.Left;
        } else {
            col = GoalCol.FarLeft;
        }

        // Rows use fixed heights: under 0.6 is Bottom, under 2 Middle, under 3 Top, otherwise
        // OverTop.
        if (0 <= collisionPoint.y && collisionPoint.y < 0.6f) {
            row = GoalRow.Bottom;
        } else if (0.6f <= collisionPoint.y && collisionPoint.y < 2f) {
            row = GoalRow.Middle;
        } else if (2f <= collisionPoint.y && collisionPoint.y < 3f) {
            row = GoalRow.Top;
        } else {
            row = GoalRow.OverTop;
        }

        // On the positive-z goal, left and right labels swap, undoing GetGoalSection's Team1 flip:
        // Team1 Left is built at x +2.55, classified Right, then swapped back to Left. Middle is
        // left as is.
        if (collisionPoint.z > 0) {
            switch (col) {
                case GoalCol.FarLeft:
                    col = GoalCol.FarRight;
                    break;
                case GoalCol.Left:
                    col = GoalCol.Right;
                    break;
                case GoalCol.Right:
                    col = GoalCol.Left;
                    break;
                case GoalCol.FarRight:
                    col = GoalCol.FarLeft;
                    break;
            }
        }

    }    
}
