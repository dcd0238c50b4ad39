/*
 * Lazily builds a fixed 7 by 8 table of sector centres spread evenly over the field, then returns
 * one for a team side. Team1 indices are mirrored, so the two sides count sectors from opposite
 * ends. DrawGizmos draws a cube at every centre.
 */
using UnityEngine;

public class FieldSectors {

    private static int Cols = 7;
    private static int Rows = 8;
    private static Vector3[,] sectorPos;

    private static void Init() {

        // Equals the width divided by Cols: a 70 wide field gives sectors 10 wide.
        float sectorWidth = Field.Instance.width/2f/(Cols/2f);
        float sectorLength = Field.Instance.length/2f/(Rows/2f);

        sectorPos = new Vector3[Cols,Rows];

        // An even count needs a half-sector shift so the sectors straddle zero, e.g. 5 along z for
        // 8 rows on an 80 long field.
        float offsetSizeX = (Cols%2 != 0 ? 0 : sectorWidth/2);
        float offsetSizeY = (Rows%2 != 0 ? 0 : sectorLength/2);

        float center_col = Cols%2 != 0 ? Cols/2 : Cols/2-1;
        float center_row = Rows%2 != 0 ? Rows/2 : Rows/2-1;
        
        for (int col = 0; col < Cols; col++) {
            for (int row = 0; row < Rows; row++) {
                // Example, 70 by 80 field: column 0 gives x -30 and column 6 gives 30; row 0 gives
                // z -35 and row 7 gives 35, all around the world origin.
                float x = -(sectorWidth*(center_col-col))-(offsetSizeX);
                float z = -(sectorLength*(center_row-row))-(offsetSizeY);
                sectorPos[col, row] = new Vector3(x,0,z);
            }
        }
    }

    public static Vector3 GetSectorPos(TeamSide ts, int col, int row) {
        // Built on first use and never rebuilt, so later changes to the field size are not
        // reflected.
        if (sectorPos == null) {
            Init();
        }
        
        // Team1 maps column c to 6 - c and row r to 7 - r; indices outside the table throw.
        return sectorPos[ts != TeamSide.Team1 ? col : Cols - 1 - col , ts != TeamSide.Team1 ? row : Rows - 1 - row];
        
    }

    public static void DrawGizmos() {
        for (int col = 0; col < Cols; col++) {

            TeamSide ts = TeamSide.Team2;
            for (int row = 0; row < Rows; row++) {
                if (col == 0 && row == 0) {
                    Gizmos.color = Color.red;
                } else {
                    Gizmos.color = Color.blue;
                }

                // ts is Team2, so indices pass through unchanged and GetSectorPos mirrors them as
                // Team1; the red cube marks Team1's sector 0,0.
                Gizmos.DrawCube(GetSectorPos(TeamSide.Team1, ts != TeamSide.Team1 ? col : Cols-1-col , ts != TeamSide.Team1 ? row : Rows-1-row),  Vector3.one);
            } 
        }
    }
}
